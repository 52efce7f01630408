namespace calraFen.Amazon;

/// <summary>
///   An Amazon order: when it was placed, what it cost in all and which items came with it.
/// </summary>
public sealed record AmazonOrder(string OrderNumber, DateTime Date, decimal Total,
                                 IReadOnlyList<AmazonShipment> Shipments,
                                 IReadOnlyList<AmazonCharge> Charges) {
    /// <summary>All items of all shipments.</summary>
    public IEnumerable<AmazonItem> Items => Shipments.SelectMany(s => s.Items);

    /// <summary>
    ///   The charges of the order. An order without charges yields its <see cref="Total"/> as one charge
    ///   without a date.
    /// </summary>
    public IReadOnlyList<AmazonCharge> EffectiveCharges =>
        Charges.Count > 0 ? Charges : [new AmazonCharge(null, Total)];
}

/// <summary>
///   On what an Amazon account was charged on which day. The day is <c>null</c> when the order page only
///   names the card but no date, calraFen then dates the charge by the order.
/// </summary>
public sealed record AmazonCharge(DateTime? Date, decimal Amount);

/// <summary>One delivery of an order, an order may be delivered in several cardboard boxes.</summary>
public sealed record AmazonShipment(IReadOnlyList<AmazonItem> Items);

/// <summary>One product line of an Amazon shipment.</summary>
public sealed record AmazonItem(
    string Name,
    string? Asin,
    /// <summary>The amount of the line, in euros.</summary>
    decimal? Price,
    /// <summary>How often the item was ordered.</summary>
    int Quantity,
    /// <summary>
    ///   Where Amazon files the product, top-most category first. Empty when Amazon does not say.
    /// </summary>
    IReadOnlyList<string> CategoryPath);
