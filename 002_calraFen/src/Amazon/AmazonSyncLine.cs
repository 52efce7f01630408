/*
 * Turns the result of syncing one Amazon order into a log line, and folds many results into a
 * one-line summary. Text joins the order number, the order date, the charged amount and a reason
 * picked by Outcome. Most reasons embed EntryText, which looks up the entry's account name in
 * Global.dataStorage. Summary puts the Categorized count first and the other outcomes after it,
 * each formatted through SummaryText.
 */
using static calraFen.Data;
using calraFen;

namespace calraFen.Amazon;

/// <summary>
/// What happened for one order, as the log shows it next to the bank entry.
/// The text is always in the currently selected language, because it is translated when it is shown.
/// </summary>
public sealed record AmazonSyncLine(AmazonOrder Order, AmazonCharge Charge, EntriesRow? Entry, AmazonSyncOutcome Outcome)
{
    /// <summary>
    /// The items of the order that have no category yet - only <see cref="AmazonSyncOutcome.NoCategory"/>
    /// has any. Spelled out in the log as well.
    /// </summary>
    public IReadOnlyList<AmazonItem> ItemsWithoutCategory { get; init; } = Array.Empty<AmazonItem>();

    /// <summary>
    /// The amount uses Global.NumberFormat, and the order date uses the current culture's short
    /// date pattern.
    /// </summary>
    public string Text => string.Format(calraFen.Properties.Resources.AmazonLogLine, Order.OrderNumber, Order.Date.ToShortDateString(), Charge.Amount.ToString(Global.NumberFormat), Reason);

    private string Reason
    {
        get
        {
            // The charge date is preferred over the order date; NoDebit names that day and the day
            // five days later, e.g. a charge dated the 3rd shows the 3rd and the 8th.
            var day = (Charge.Date ?? Order.Date).Date;
            // NotFromAmazon shows an empty recipient when there is no entry or its recipient is
            // null; any outcome not listed, NotDivisible included, takes the last arm.
            return Outcome switch
            {
                AmazonSyncOutcome.Categorized => string.Format(calraFen.Properties.Resources.AmazonLogCategorized, EntryText),
                AmazonSyncOutcome.AlreadySynced => string.Format(calraFen.Properties.Resources.AmazonLogAlreadySynced, EntryText),
                AmazonSyncOutcome.NoDebit => string.Format(calraFen.Properties.Resources.AmazonLogNoDebit, day.ToShortDateString(), day.AddDays(5).ToShortDateString()),
                AmazonSyncOutcome.NotFromAmazon => string.Format(calraFen.Properties.Resources.AmazonLogNotFromAmazon, EntryText, Entry is null || Entry.IsRecipientNull() ? "" : Entry.Recipient),
                AmazonSyncOutcome.SeveralDebits => calraFen.Properties.Resources.AmazonLogSeveralDebits,
                AmazonSyncOutcome.DebitTaken => string.Format(calraFen.Properties.Resources.AmazonLogDebitTaken, EntryText),
                AmazonSyncOutcome.NotPlain => string.Format(calraFen.Properties.Resources.AmazonLogNotPlain, EntryText),
                AmazonSyncOutcome.CategoryTaken => string.Format(calraFen.Properties.Resources.AmazonLogCategoryTaken, EntryText),
                AmazonSyncOutcome.NoCategory => string.Format(calraFen.Properties.Resources.AmazonLogNoCategory, EntryText, string.Join("; ", ItemsWithoutCategory.Select(ItemText))),
                _ => string.Format(calraFen.Properties.Resources.AmazonLogNotDivisible, EntryText),
            };
        }
    }

    /// <summary>How many lines there are of each outcome besides the successful ones, biggest first.</summary>
    public static string Summary(IEnumerable<AmazonSyncLine> lines)
    {
        // Categorized is left out here because it always leads the summary; equal counts are
        // ordered by enum value so the order does not vary.
        var outcomes = lines
            .GroupBy(l => l.Outcome)
            .Select(g => (Outcome: g.Key, Count: g.Count()))
            .Where(c => c.Outcome != AmazonSyncOutcome.Categorized)
            .OrderByDescending(c => c.Count)
            .ThenBy(c => c.Outcome)
            .ToList();

        var categorized = lines.Count(l => l.Outcome == AmazonSyncOutcome.Categorized);
        // Empty input gives an empty string, but once any line exists the Categorized part is
        // shown even at zero.
        if (categorized == 0 && outcomes.Count == 0)
            return "";

        var parts = new List<string> { string.Format(calraFen.Properties.Resources.AmazonSummaryCategorized, categorized) };
        // E.g. 3 NoDebit lines and 1 NotPlain line give the Categorized part, then NoDebit with 3,
        // then NotPlain with 1, joined by middle dots.
        parts.AddRange(outcomes.Select(c => string.Format(SummaryText(c.Outcome), c.Count)));
        return string.Join(" · ", parts);
    }

    /// <summary>
    /// Categorized has no arm and would get the NotDivisible text, but Summary never passes it
    /// here.
    /// </summary>
    private static string SummaryText(AmazonSyncOutcome outcome) => outcome switch
    {
        AmazonSyncOutcome.AlreadySynced => calraFen.Properties.Resources.AmazonSummaryAlreadySynced,
        AmazonSyncOutcome.NoDebit => calraFen.Properties.Resources.AmazonSummaryNoDebit,
        AmazonSyncOutcome.NotFromAmazon => calraFen.Properties.Resources.AmazonSummaryNotFromAmazon,
        AmazonSyncOutcome.SeveralDebits => calraFen.Properties.Resources.AmazonSummarySeveralDebits,
        AmazonSyncOutcome.DebitTaken => calraFen.Properties.Resources.AmazonSummaryDebitTaken,
        AmazonSyncOutcome.NotPlain => calraFen.Properties.Resources.AmazonSummaryNotPlain,
        AmazonSyncOutcome.CategoryTaken => calraFen.Properties.Resources.AmazonSummaryCategoryTaken,
        AmazonSyncOutcome.NoCategory => calraFen.Properties.Resources.AmazonSummaryNoCategory,
        _ => calraFen.Properties.Resources.AmazonSummaryNotDivisible,
    };

    private string EntryText
    {
        get
        {
            // Lines without an entry get no entry text.
            if (Entry is null)
                return "";

            // A missing account row or a null account name leaves the account part blank.
            var accountsRow = Global.dataStorage.Accounts.FindByID(Entry.AccountID);
            var account = accountsRow != null && !accountsRow.IsAccountnameNull() ? accountsRow.Accountname : "";
            return string.Format(calraFen.Properties.Resources.AmazonLogEntry, Entry.Date.ToShortDateString(), account);
        }
    }

    /// <summary>
    /// An empty category path picks a format without the path; otherwise the levels are joined with
    /// ' › '.
    /// </summary>
    private static string ItemText(AmazonItem item) => string.Format(item.CategoryPath.Count == 0 ? calraFen.Properties.Resources.AmazonLogItemWithoutPath : calraFen.Properties.Resources.AmazonLogItem, item.Title, string.Join(" › ", item.CategoryPath));
}
