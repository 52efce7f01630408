using static calraFen.Data;

namespace calraFen.Amazon;

/// <summary>
/// A charge of an order and the debit it belongs to, when there is one.
/// A charge without a debit keeps a null entry.
/// </summary>
public sealed record AmazonMatch(
	AmazonOrder Order,
	AmazonCharge Charge,
	EntriesRow? Entry,
	bool AlreadySynced);
