namespace calraFen.Amazon;

/// <summary>The split of a charge for an order into one <see cref="AmazonBookingLine"/> per category that its items are booked on.</summary>
public sealed class AmazonBookingPlan {
    /// <summary>Above this number of shipments the combinations of which one paid for a single charge are no longer enumerated.</summary>
    private const int MaxShipmentsToCombine = 12;

    public AmazonOrder Order { get; }

    /// <summary>The amount to book, as a positive number.</summary>
    public decimal Amount { get; }

    /// <summary>The lines of the booking, one for each category.</summary>
    public IReadOnlyList<AmazonBookingLine> Lines { get; }

    /// <summary>Whether the amount was split between several categories.</summary>
    public bool IsSplit => Lines.Count > 1;

    /// <summary>Whether every line has a category to book on.</summary>
    public bool IsSure => Lines.All(l => l.CategoryId is not null);

    /// <param name="order">The order to book.</param>
    /// <param name="amount">The amount to book, as a positive number.</param>
    /// <param name="lines">The lines of the booking.</param>
    private AmazonBookingPlan(AmazonOrder order, decimal amount, IReadOnlyList<AmazonBookingLine> lines) {
        Order = order;
        Amount = amount;
        Lines = lines;
    }

    /// <summary>Plans the booking of <paramref name="order"/> for <paramref name="amount"/>.</summary>
    /// <param name="order">The order to book.</param>
    /// <param name="amount">The amount that was charged, as a positive number.</param>
    /// <param name="categoryOf">The category matched to each item.</param>
    /// <param name="isPart">Whether the charge is known to be only part of the order.</param>
    public static AmazonBookingPlan Create(AmazonOrder order, decimal amount, Func<AmazonItem, Guid?> categoryOf, bool isPart = false) {
        // Charges may arrive with either sign; everything below works on the magnitude.
        amount = Math.Abs(amount);

        var items = ItemsPaidBy(order, amount, isPart);
        if (items is null)
            return new AmazonBookingPlan(order, amount, [new AmazonBookingLine(TextOf(order.Items), amount, [.. order.Items], null)]);
        if (items.Count == 0)
            return new AmazonBookingPlan(order, amount, [new AmazonBookingLine("", amount, items, null)]);

        var categories = items.Select(categoryOf).ToList();

        // Items without a total cannot be weighted, so they stay on one line, categorized only
        // when every item matched the same category.
        if (items.Count > 1 && items.Any(i => i.Total is null)) {
            var category = categories.Distinct().Count() == 1 ? categories[0] : null;
            return new AmazonBookingPlan(order, amount, [new AmazonBookingLine(TextOf(items), amount, items, category)]);
        }

        // A missing total can only reach here for a single item, whose share is then the whole
        // amount.
        var shares = Distribute(amount, items.Select(i => i.Total ?? amount).ToList());

        var lines = new List<AmazonBookingLine>();
        foreach (var group in items
                     .Select((item, i) => (item, amount: shares[i], categoryId: categories[i]))
                     .GroupBy(p => p.categoryId ?? Guid.NewGuid())) {
            var groupItems = group.Select(p => p.item).ToList();
            lines.Add(new AmazonBookingLine(TextOf(groupItems), group.Sum(p => p.amount), groupItems, group.First().categoryId));
        }

        return new AmazonBookingPlan(order, amount, lines);
    }

    /// <summary>The items that were paid for by a charge of the given <paramref name="amount"/>.</summary>
    /// <param name="order">The order.</param>
    /// <param name="amount">The amount that was charged, as a positive number.</param>
    /// <param name="isPart">Whether the charge is known to be only part of the order.</param>
    /// <returns>The items, or <see langword="null"/> if it cannot be told which items they are.</returns>
    private static IReadOnlyList<AmazonItem>? ItemsPaidBy(AmazonOrder order, decimal amount, bool isPart) {
        var shipments = order.Shipments;
        // Only two to twelve shipments, all with item totals, can be matched; twelve already means
        // 4095 combinations.
        var ambiguous = shipments.Count <= 1 || shipments.Count > MaxShipmentsToCombine ||
                        shipments.Any(s => s.Items.Any(i => i.Total is null));
        // A partial charge that cannot be matched to shipments yields one uncategorized line over
        // all items.
        if (isPart && ambiguous) return null;
        if (amount == order.Total || ambiguous) return [.. order.Items];

        var bestMask = (1 << shipments.Count) - 1;
        var bestError = decimal.MaxValue;
        // Starts at 1 so the empty set is never chosen; on equal error the first mask found is
        // kept.
        for (var mask = 1; mask < 1 << shipments.Count; mask++) {
            decimal total = 0;
            for (var i = 0; i < shipments.Count; i++) {
                if ((mask & 1 << i) != 0)
                    total += shipments[i].Items.Sum(item => item.Total!.Value);
            }

            var error = Math.Abs(total - amount);
            if (error < bestError) {
                bestError = error;
                bestMask = mask;
            }
        }
        // The allowed error is the larger of 1 and 10% of the amount: 2.50 for 25.00, but 1 for
        // 5.00.
        if (isPart && bestError > Math.Max(1m, amount * PartTolerance)) return null;

        return shipments.Where((_, i) => (bestMask & 1 << i) != 0).SelectMany(s => s.Items).ToList();
    }

    /// <summary>The share of the amount by which a partial charge may differ from the shipments it paid for, at least one unit.</summary>
    private const decimal PartTolerance = 0.1m;

    /// <summary>Distributes <paramref name="amount" /> over the items, proportionally to their totals and rounded to whole cents,
    /// with the cents lost to rounding put back on the most expensive item so that they add up to <paramref name="amount" />.</summary>
    /// <param name="amount">The amount to be distributed.</param>
    /// <param name="weights">The totals of the items being distributed over.</param>
    internal static IReadOnlyList<decimal> Distribute(decimal amount, IReadOnlyList<decimal> weights)
    {
        // Negative weights count as zero; if nothing is left the amount is split evenly.
        var total = weights.Sum(w => Math.Max(w, 0));
        var shares = weights.Select(w => total > 0
                ? Math.Round(amount * Math.Max(w, 0) / total, 2, MidpointRounding.AwayFromZero)
                : Math.Round(amount / weights.Count, 2, MidpointRounding.AwayFromZero)).ToList();

        // For 10.00 over three equal weights the shares are 3.33 each; the lost 0.01 goes to the
        // first largest, giving 3.34.
        var remainder = amount - shares.Sum();
        if (remainder != 0 && shares.Count > 0)
        {
            var index = shares.IndexOf(shares.Max());
            shares[index] += remainder;
        }

        return shares;
    }

    private static string TextOf(IEnumerable<AmazonItem> items) =>
        string.Join(", ", items.Select(i => i.Quantity > 1 ? $"{i.Quantity}× {i.Title}" : i.Title));
}
