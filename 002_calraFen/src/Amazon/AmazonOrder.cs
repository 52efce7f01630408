namespace calraFen.Amazon;

/// <summary>An item of an Amazon order.</summary>
/// <param name="Title">The item's title.</param>
/// <param name="Asin">The item's Amazon Standard Identification Number (ASIN).</param>
/// <param name="Price">The price of one copy, if it is known.</param>
/// <param name="Quantity">The number of copies bought.</param>
/// <param name="CategoryPath">The item's Amazon category path, top-most category first. Empty when Amazon does not say.</param>
public sealed record AmazonItem(string Title, string? Asin, decimal? Price, int Quantity, IReadOnlyList<string> CategoryPath) {
    /// <summary>The totals of the copies bought, if the price is known.</summary>
    public decimal? Total => Price * Math.Max(Quantity, 1);
}

/// <summary>The shipment of an Amazon order.</summary>
/// <param name="Items">The items in the shipment.</param>
public sealed record AmazonShipment(IReadOnlyList<AmazonItem> Items);

/// <summary>A charge taken from an Amazon account.</summary>
/// <param name="Date">The date of the charge. Null when the order page only names the card but no date, calraFen then dates the charge by the order.</param>
/// <param name="Amount">The amount of the charge; the matching debit has the negative amount.</param>
public sealed record AmazonCharge(DateTime? Date, decimal Amount) {
    /// <summary>Whether the charge is known to be only part of the <see cref="AmazonOrder.Total"/> of the order.</summary>
    public bool IsPart { get; init; }
}
