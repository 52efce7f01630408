using System.Data;
using static calraFen.Data;

namespace calraFen.Logic;

/// Finds duplicated transactions.
///
/// Two rows count as a duplicate when they lie in the same account on the same day and carry the same value.
public static class DuplicateFinder {

	/// The duplicate set following 'after' in review order, or the first set when 'after' is null or no set
	/// follows it.
	///
	/// Review order takes the accounts in display order, starting at the current account and wrapping
	/// around. Within an account the most recent day comes first, then the lower value. A set that is still
	/// there but has lost duplicates since 'after' was taken is returned again.
	public static Group? Next(Guid currentAccountId, Group? after) {
		var order = Global.dataStorage.Accounts.InDisplayOrder().Select(account => account.ID).ToList();
		// IndexOf gives -1 when the current account is not listed; clamping it to 0 starts the
		// rotation at the first account in display order.
		var start = Math.Max(0, order.IndexOf(currentAccountId));

		int Position(Guid accountId) {
			var index = order.IndexOf(accountId);
			// Rotates the indices so the current account gets 0. With four accounts and start 2,
			// indices 2, 3, 0, 1 become 0, 1, 2, 3. An account missing from the order sorts after
			// all others.
			return index >= 0 ? (index - start + order.Count) % order.Count : int.MaxValue;
		}

		var groups = Global.dataStorage.Entries.Cast<EntriesRow>()
			.Where(row => row.RowState is not (DataRowState.Detached or DataRowState.Deleted) && !row.IsAccountIDNull() && !row.IsDateNull() && !row.IsValueNull() && row.Value != 0)
			.GroupBy(row => (row.AccountID, Day: row.Date.Date, row.Value))
			.Where(g => g.Count() > 1)
			.Select(g => new Group(g.Key.AccountID, g.Key.Day, g.Key.Value, g.OrderBy(row => row.IsSorterNull() ? 0L : row.Sorter).ToList()))
			.OrderBy(g => Position(g.AccountId))
			.ThenByDescending(g => g.Day)
			.ThenBy(g => g.Amount)
			.ToList();

		if (after is not null) {
			var same = groups.FirstOrDefault(g => g.IsSameAs(after));
			// Only a set that shrank is offered again; an unchanged or grown set moves on to the
			// next one.
			if (same is not null && same.Entries.Count < after.Entries.Count) {
				return same;
			}

			// The day is negated so this tuple compares in the same order as the sort above, where
			// later days come first. The first group greater than the key is the next one.
			var key = (Position(after.AccountId), -after.Day.Ticks, after.Amount);
			foreach (var group in groups) {
				if ((Position(group.AccountId), -group.Day.Ticks, group.Amount).CompareTo(key) > 0) {
					return group;
				}
			}
		}

		return groups.FirstOrDefault();
	}

	/// A set of transactions duplicated twice or more.
	public sealed record Group(Guid AccountId, DateTime Day, decimal Amount, IReadOnlyList<EntriesRow> Entries) {

		/// True when the other set lies in the same account on the same day with the same value.
		public bool IsSameAs(Group? other) => other is not null &&
			other.AccountId == AccountId && other.Day == Day && other.Amount == Amount;
	}
}
