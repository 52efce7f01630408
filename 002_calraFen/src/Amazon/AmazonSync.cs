using static calraFen.Data;
using calraFen.Categorizing;
using calraFen.Payees;

namespace calraFen.Amazon;

/// <summary>
/// Books categories and order numbers from Amazon orders onto the
/// matching debits. The debit only names Amazon; the orders name the
/// items.
/// </summary>
public static class AmazonSync
{
	/// <summary>
	/// Days after a charge within which its debit is looked for.
	/// </summary>
	internal const int DaysToBooking = 6;

	/// <summary>
	/// How many days back <see cref="OpenEntries"/> looks for open debits.
	/// </summary>
	public const int OpenDays = 60;

	private const string AmazonPayee = "Amazon";

	/// <summary>
	/// Books the categories and order numbers the orders can justify.
	/// Only entries still plain are touched, so whatever the user
	/// decided - by hand or by another rule - is never overwritten.
	/// </summary>
	/// <param name="log">
	/// The outcome of every charge met, or null.
	/// </param>
	public static AutoCategorizerResult Run(
		IReadOnlyList<AmazonOrder> orders,
		ICollection<AmazonSyncLine>? log = null)
	{
		// One suggester serves the whole run, so each item is looked up against the same category
		// list.
		var suggester = new ProductCategorySuggester(Global.dataStorage.Categories);

		int categorized = 0;
		int open = 0;
		// No account filter here: charges are paired with debits of every account.
		foreach (var match in Match(orders, Global.dataStorage.Entries))
		{
			if (match.Entry == null)
			{
				if (log != null)
					log.Add(WhyNoEntry(match.Order, match.Charge, Global.dataStorage.Entries));
				continue;
			}
			if (match.AlreadySynced)
			{
				if (log != null)
					log.Add(new AmazonSyncLine(
						match.Order, match.Charge, match.Entry, AmazonSyncOutcome.AlreadySynced));
				continue;
			}

			// The plan is sized to the charge, not the order total. Each part of a split payment
			// therefore gets its own plan.
			var plan = AmazonBookingPlan.Create(
				match.Order,
				match.Charge.Amount,
				item => suggester.Suggest(item),
				match.Charge.IsPart);
			if (Apply(match.Entry, plan))
			{
				categorized++;
				if (log != null)
					log.Add(new AmazonSyncLine(
						match.Order, match.Charge, match.Entry, AmazonSyncOutcome.Categorized));
				continue;
			}

			// Only entries still plain and without a category count as open. Entries that another
			// writer categorized are not counted.
			if (match.Entry.IsCategoryIDNull() && match.Entry.Type == "")
				open++;
			if (log != null)
				log.Add(WhyNotBooked(match, plan, suggester));
		}

		var result = new AutoCategorizerResult(categorized, open);
		if (categorized > 0 || open > 0)
		{
			Global.OnDataWritten("entries");
			AutoCategorizer.Report(AutoCategorizeReason.AmazonOrders, result);
		}
		return result;
	}

	/// <summary>
	/// Finds why an Amazon charge reached nobody: the debits of that
	/// amount around its span, and whether they come from Amazon at all.
	/// </summary>
	private static AmazonSyncLine WhyNoEntry(
		AmazonOrder order,
		AmazonCharge charge,
		System.Collections.Generic.IEnumerable<EntriesRow> entries)
	{
		// This uses the same window as Find. A charge dated day 10 looks at debits from day 10 up
		// to, but not including, day 16.
		var from = charge.Date ?? order.Date;
		// Unlike Find, this ignores debits already taken and those filed with another order
		// number. So a single Amazon debit found here, where Match found none, was one that Match
		// left out for those reasons.
		var debits = entries
			.Where(e => e.RowState is not (System.Data.DataRowState.Detached or System.Data.DataRowState.Deleted))
			.Where(e => !e.IsValueNull())
			.Where(e => e.Value == -charge.Amount
				&& e.Date >= from
				&& e.Date < from.AddDays(DaysToBooking))
			.OrderBy(e => e.Date)
			.ToList();
		var fromHere = debits.Where(IsFromAmazon).ToList();
		// The count is checked before the Amazon filter, so NoDebit means no debit of that amount
		// exists in the span at all.
		if (debits.Count == 0)
			return new AmazonSyncLine(order, charge, null, AmazonSyncOutcome.NoDebit);
		return fromHere.Count switch
		{
			0 => new AmazonSyncLine(order, charge, debits[0], AmazonSyncOutcome.NotFromAmazon),
			1 => new AmazonSyncLine(order, charge, fromHere[0], AmazonSyncOutcome.DebitTaken),
			_ => new AmazonSyncLine(order, charge, null, AmazonSyncOutcome.SeveralDebits),
		};
	}

	/// <summary>
	/// Explains the entry that has a debit, yet kept no category: it is
	/// no longer plain, another writer owns its category, some of its
	/// items have no category, or the plan cannot be divided.
	/// </summary>
	private static AmazonSyncLine WhyNotBooked(
		AmazonMatch match,
		AmazonBookingPlan plan,
		ProductCategorySuggester suggester)
	{
		var entry = match.Entry!;
		AmazonSyncLine Line(AmazonSyncOutcome outcome) =>
			new(match.Order, match.Charge, entry, outcome);

		// The checks run in the same order as Apply's own checks, so the outcome names the first
		// gate that refused.
		if (entry.Type != "")
			return Line(AmazonSyncOutcome.NotPlain);
		if (!CategoryOrigin.MayWrite(entry, "amazon"))
			return Line(AmazonSyncOutcome.CategoryTaken);

		// Items are asked again, one by one. Only items on lines without a category that the
		// suggester still cannot place are listed.
		var unknown = plan.Lines
			.Where(l => l.CategoryId == null)
			.SelectMany(l => l.Items)
			.Where(i => suggester.Suggest(i) == null)
			.ToList();
		// When every item has a category and the plan was still not sure, the remaining reason is
		// the division.
		return unknown.Count > 0
			? Line(AmazonSyncOutcome.NoCategory) with { ItemsWithoutCategory = unknown }
			: Line(AmazonSyncOutcome.NotDivisible);
	}

	/// <summary>
	/// The Amazon debits of the last <see cref="OpenDays"/> days that are
	/// not booked yet.
	/// </summary>
	public static IReadOnlyList<EntriesRow> OpenEntries(
		System.Collections.Generic.IEnumerable<EntriesRow> entries, DateTime today)
	{
		// Midnight, 60 days back, and that day counts. Today being day 100 includes debits from
		// day 40 on.
		var since = today.Date.AddDays(-OpenDays);
		return entries
			.Where(e => e.RowState is not (System.Data.DataRowState.Detached or System.Data.DataRowState.Deleted))
			.Where(e => !e.IsValueNull())
			.Where(e => e.Value < 0
				&& e.Date >= since
				&& !IsBooked(e)
				&& IsFromAmazon(e))
			.ToList();
	}

	/// <summary>
	/// The date since which debits could still lack an order: a margin
	/// before the earliest open debit. Null when none is open.
	/// </summary>
	public static DateTime? OpenSince(
		System.Collections.Generic.IEnumerable<EntriesRow> entries, DateTime today)
	{
		var open = OpenEntries(entries, today);
		if (open.Count == 0)
			return null;
		// The margin is DaysToBooking because a debit may follow its charge by up to that many
		// days. An earliest open debit on day 50 gives day 44.
		var min = open.Min(e => e.Date).Date;
		return min.AddDays(-DaysToBooking);
	}

	/// <summary>
	/// True when debits are open since a date and even the oldest order
	/// begins after it, i.e. charges before that date are unknown.
	/// </summary>
	public static bool NeedsOlderOrders(IReadOnlyList<AmazonOrder> orders, DateTime? since)
	{
		// With no orders at all this is false, since there is no oldest order to compare with.
		return since != null && orders.Count > 0 && orders.Min(o => o.Date) > since.Value;
	}

	/// <summary>
	/// Connects charges and debits. A charge pairs with the debit of its
	/// amount in the span after it. A debit already filed with the order
	/// and booked counts as already synced.
	/// </summary>
	public static IReadOnlyList<AmazonMatch> Match(
		System.Collections.Generic.IEnumerable<AmazonOrder> orders,
		System.Collections.Generic.IEnumerable<EntriesRow> entries)
	{
		return Match(orders, entries, _ => true);
	}

	/// <summary>
	/// Like <see cref="Match(System.Collections.Generic.IEnumerable{AmazonOrder},System.Collections.Generic.IEnumerable{EntriesRow})"/>,
	/// but only debits of the given account count.
	/// </summary>
	public static IReadOnlyList<AmazonMatch> Match(
		System.Collections.Generic.IEnumerable<AmazonOrder> orders,
		System.Collections.Generic.IEnumerable<EntriesRow> entries,
		Guid accountId)
	{
		return Match(orders, entries, e => e.AccountID == accountId);
	}

	private static IReadOnlyList<AmazonMatch> Match(
		System.Collections.Generic.IEnumerable<AmazonOrder> orders,
		System.Collections.Generic.IEnumerable<EntriesRow> entries,
		System.Func<EntriesRow, bool> inScope)
	{
		// Only debits with a value that are not deleted or detached can pair with a charge.
		var candidates = entries
			.Where(e => e.RowState is not (System.Data.DataRowState.Detached or System.Data.DataRowState.Deleted))
			.Where(e => !e.IsValueNull())
			.Where(e => e.Value < 0 && inScope(e))
			.ToList();

		// Each debit pairs with at most one charge across all orders. Earlier orders in the
		// sequence get the first pick.
		var taken = new System.Collections.Generic.HashSet<Guid>();
		var matches = new List<AmazonMatch>();
		foreach (var order in orders)
		{
			foreach (var charge in order.EffectiveCharges)
			{
				// A payment may be split: no debit of the exact
				// amount, but a smaller one naming the order. Further
				// parts are gathered while they fit the rest.
				var entry = Find(candidates, order, charge, taken);
				// Only FindPart yields a debit smaller than the charge; every other path in Find
				// matches the exact amount.
				if (entry != null && -entry.Value < charge.Amount)
				{
					var rest = charge.Amount;
					var parts = new List<EntriesRow>();
					for (var part = entry;
						part != null;
						part = FindPart(candidates, order, charge.Date ?? order.Date, rest, taken))
					{
						taken.Add(part.ID);
						// Value is negative, so adding it shrinks the rest.
						rest += part.Value;
						parts.Add(part);
					}
					// IsPart is true only when more than one part was found. A single smaller
					// debit stands as a whole charge of its own amount.
					foreach (var part in parts)
						matches.Add(new AmazonMatch(
							order,
							// Each part becomes its own charge of the
							// part's amount.
							new AmazonCharge(part.Date, -part.Value) { IsPart = parts.Count > 1 },
							part,
							IsSyncedWith(part, order) && IsBooked(part)));
					continue;
				}
				if (entry != null)
					taken.Add(entry.ID);

				// A charge without a debit still yields a match, so Run can log why.
				matches.Add(new AmazonMatch(
					order,
					charge,
					entry,
					entry != null && IsSyncedWith(entry, order) && IsBooked(entry)));
			}
		}
		return matches;
	}

	/// <summary>
	/// The debit of the charge and order. Among free debits of that
	/// amount in the span, the earliest one naming the order wins, else
	/// the only one from Amazon; with several from Amazon none is taken.
	/// Without any, a part of a split payment is looked for.
	/// </summary>
	private static EntriesRow? Find(
		List<EntriesRow> candidates,
		AmazonOrder order,
		AmazonCharge charge,
		System.Collections.Generic.HashSet<Guid> taken)
	{
		var from = charge.Date ?? order.Date;
		// Debits filed with another order number are excluded. A null or empty order number counts
		// as not filed.
		var inWindow = candidates
			.Where(e => !taken.Contains(e.ID))
			.Where(e => e.Date >= from && e.Date < from.AddDays(DaysToBooking))
			.Where(e => e.IsAmazonOrderNumberNull() || e.AmazonOrderNumber.Length == 0 || e.AmazonOrderNumber == order.OrderNumber)
			.Select(e => (entry: e, named: NamesOrder(e, order)))
			.ToList();

		var sameAmount = inWindow.Where(c => c.entry.Value == -charge.Amount).ToList();
		// A debit naming the order wins whatever its payee, and the earliest one is taken. Without
		// one, the tuple's entry is null.
		var named = sameAmount.Where(c => c.named).OrderBy(c => c.entry.Date).FirstOrDefault();
		if (named.entry != null)
			return named.entry;

		var fromAmazon = sameAmount.Where(c => IsFromAmazon(c.entry)).ToList();
		if (fromAmazon.Count == 1)
			return fromAmazon[0].entry;
		// When several Amazon debits match, none is taken, and no part is looked for either.
		if (fromAmazon.Count > 1)
			return null;

		return FindPart(candidates, order, from, charge.Amount, taken);
	}

	/// <summary>
	/// A named debit below the rest: one part of a split payment. Only a
	/// name counts - a cheaper debit of another date and payee is no
	/// proof.
	/// </summary>
	private static EntriesRow? FindPart(
		List<EntriesRow> candidates,
		AmazonOrder order,
		DateTime from,
		decimal rest,
		System.Collections.Generic.HashSet<Guid> taken)
	{
		// A rest of zero or less ends the gathering. This also stops a charge whose amount is zero
		// or negative.
		if (rest <= 0)
			return null;
		// The payee is not checked here; the debit must name the order and not exceed the rest.
		return candidates
			.Where(e => !taken.Contains(e.ID))
			.Where(e => e.Date >= from && e.Date < from.AddDays(DaysToBooking))
			.Where(e => (e.IsAmazonOrderNumberNull() || e.AmazonOrderNumber.Length == 0 || e.AmazonOrderNumber == order.OrderNumber)
				&& NamesOrder(e, order)
				&& -e.Value <= rest)
			.OrderBy(e => e.Date)
			.FirstOrDefault();
	}

	private static bool IsSyncedWith(EntriesRow entry, AmazonOrder order) =>
		!entry.IsAmazonOrderNumberNull() && entry.AmazonOrderNumber == order.OrderNumber;

	/// <summary>
	/// True when the entry is no longer plain, its category belongs to
	/// another writer, or this sync already booked it.
	/// </summary>
	internal static bool IsBooked(EntriesRow entry) =>
		entry.Type != ""
			|| !CategoryOrigin.MayWrite(entry, "amazon")
			|| CategoryOrigin.Of(entry) == "amazon";

	private static bool NamesOrder(EntriesRow entry, AmazonOrder order) =>
		!entry.IsPurposeNull() && entry.Purpose.Contains(order.OrderNumber, StringComparison.OrdinalIgnoreCase);

	/// <summary>
	/// True when the entry's payee is Amazon. Without a known payee, it
	/// is resolved from recipient and purpose.
	/// </summary>
	public static bool IsFromAmazon(EntriesRow entry)
	{
		if (entry.IsValueNull())
			return false;
		// A payee already recorded under any other key settles it as not Amazon, without reading
		// the text.
		if (Global.Payees.NameOf(entry) == AmazonPayee)
			return true;
		if (Global.Payees.KeyOf(entry) != null)
			return false;
		var payee = PayeeResolver.Resolve(
			entry.IsRecipientNull() ? null : entry.Recipient,
			entry.IsPurposeNull() ? null : entry.Purpose,
			entry.Value);
		return payee?.Name == AmazonPayee;
	}

	/// <summary>
	/// Files a sure plan on the entry. Returns false when the plan is not
	/// sure, the entry is no longer plain or its category belongs to
	/// another writer.
	/// </summary>
	public static bool Apply(EntriesRow entry, AmazonBookingPlan plan)
	{
		// These are the same gates that WhyNotBooked explains, in the same order.
		if (!plan.IsSure || entry.Type != "" || !CategoryOrigin.MayWrite(entry, "amazon"))
			return false;

		// The order number, together with the "amazon" origin set below, makes Match report this
		// entry as already synced on later runs.
		entry.AmazonOrderNumber = plan.Order.OrderNumber;

		var titles = string.Join(Environment.NewLine, plan.Lines.SelectMany(l => l.Items).Select(i => i.Title));
		var notes = entry.IsNotesNull() ? "" : entry.Notes;
		// Titles are appended only when they are not already in the notes, so running again does
		// not repeat them.
		if (titles.Length > 0 && !notes.Contains(titles, StringComparison.Ordinal))
			entry.Notes = notes.Length == 0 ? titles : notes + Environment.NewLine + titles;

		// Marked before the branch, so both the single-category path and the split path are saved.
		Global.MarkAsModified(entry.AccountID);

		if (plan.Lines.Count == 1)
		{
			CategoryOrigin.Set(entry, plan.Lines[0].CategoryId, "amazon");
			return true;
		}

		// Several lines make the entry a split.
		entry.Type = "s";
		entry.Formula = "";
		CategoryOrigin.Set(entry, null, "amazon");
		AddSplits(entry, plan.Lines);
		return true;
	}

	private static void AddSplits(EntriesRow entry, IReadOnlyList<AmazonBookingLine> lines)
	{
		var data = (Data)entry.Table.DataSet!;
		// Shares are computed on the absolute value, and the entry's sign is restored on each
		// split row.
		var shares = AmazonBookingPlan.Distribute(
			Math.Abs(entry.Value),
			lines.Select(l => l.Amount).ToList());
		var sign = entry.Value < 0 ? -1m : 1m;

		for (int i = 0; i < lines.Count; i++)
		{
			var split = data.SplitEntries.NewSplitEntriesRow();
			split.ID = Guid.NewGuid();
			split.EntryID = entry.ID;
			split.Text = lines[i].Text;
			split.Value = sign * shares[i];
			CategoryOrigin.Set(split, lines[i].CategoryId, "amazon");
			data.SplitEntries.AddSplitEntriesRow(split);
		}
	}
}
