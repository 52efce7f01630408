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

// AmazonCharge, AmazonShipment and AmazonItem are in calraFen/Amazon/AmazonOrder.cs.
