namespace calraFen.Amazon;

/// <summary>An amount of an <see cref="AmazonBookingPlan">booking plan</see>, to be booked on one category.</summary>
/// <param name="Text">The item titles on the amount.</param>
/// <param name="Amount">The amount, as a positive number.</param>
/// <param name="Items">The items paid for with the amount.</param>
/// <param name="CategoryId">The identifier of the category the amount is booked on, if it has been matched.</param>
public sealed record AmazonBookingLine(string Text, decimal Amount, IReadOnlyList<AmazonItem> Items, Guid? CategoryId);
