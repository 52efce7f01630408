using System.Data;

namespace calraFen.Analytics;

public sealed class UsageSnapshot
{
    public int Accounts { get; private init; }
    public int Entries { get; private init; }
    public int Orders { get; private init; }
    public double? UncategorizedPercent { get; private init; }
    public int? DaysSinceNewestEntry { get; private init; }

    /// <summary>
    /// Counts the accounts, entries and orders, the share of entries needing a category that have
    /// none, and the days since the newest entry up to today that belongs to no order.
    /// </summary>
    /// <param name="data">The dataset to count in.</param>
    /// <param name="today">User's current date since timestamps are in UTC</param>
    public static UsageSnapshot Of(Data data, DateTime today)
    {
        // Deleted rows are left out: their fields cannot be read, and they no longer count as
        // entries.
        var entries = data.Entries.Cast<Data.EntriesRow>().Where(e => e.RowState != DataRowState.Deleted).ToList();
        // NotNeeded entries are left out of the share's base. Example: 3 missing of 8 that need a
        // category gives 37.5.
        var states = entries.Select(EntryActivity.StateOf).Where(s => s != CategoryState.NotNeeded).ToList();
        // Entries belonging to an order, and entries dated after today, are ignored. With none
        // left, DaysSinceNewestEntry is null.
        var lastEntries = entries.Where(e => e.IsOrderIDNull() && e.Date.Date <= today.Date)
            .Select(e => e.Date.Date).ToList();
        return new UsageSnapshot
        {
            Accounts = data.Accounts.Count,
            Entries = entries.Count,
            Orders = data.Orders.Count,
            UncategorizedPercent = states.Count is 0
                ? null
                : Math.Round(100.0 * states.Count(s => s == CategoryState.Missing) / states.Count, 1),
            DaysSinceNewestEntry = lastEntries.Count is 0
                ? null
                : (int)((today.Date - lastEntries.Max()).TotalDays)
        };
    }
}
