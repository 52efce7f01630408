using calraFen.ML;
using calraFen.Payees;
using calraFen.Properties;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;

namespace calraFen.Categorizing;

using static calraFen.Data;

public static partial class AutoCategorizer
{
    /// <summary>
    /// At most this many of a recipient's latest decisions are weighed. Of three, two in agreement
    /// decide.
    /// </summary>
    private const int Decisions = 3;

    private const int RecentMonths = 12;

    /// Keys computed during one pass, so each row's key is computed only once.
    [ThreadStatic]
    private static Dictionary<EntriesRow, string> _keys;

    /// How many days before a refund its bill may have been booked.
    public const int RefundDays = 90;

    public static event Action<AutoCategorizeReason, AutoCategorizerResult> Ran;

    /// Raised when <see cref="OfferSameChange"/> finds same transactions this change applies to as well.
    public static event Action<SameChangeOffer> Offered;

    /// <summary>
    /// The other transactions like <paramref name="changed"/> that are still on the category it replaced,
    /// so the same change may apply to them as well.<br/>
    /// Null when there is none.
    /// </summary>
    public static SameChangeOffer OfferSameChange(IEnumerable<EntriesRow> changed)
    {
        var mine = changed.ToList();
        var sameAs = mine.ToHashSet();
        // TakeReplaced runs for every row before the loop, even though at most one offer is
        // returned.
        var candidates = mine.Select(row => (row, replaced: CategoryOrigin.TakeReplaced(row))).ToList();

        foreach (var (row, taken) in candidates)
        {
            // A row is skipped if it had no replaced category, now has none, is back on the
            // replaced one, or is not usable.
            if (taken is not Guid replaced || row.IsCategoryIDNull() || row.CategoryID == replaced || !IsUsable(row))
                continue;
            var key = KeyOf(row);
            if (key is null)
                continue;

            // Only rows still on the replaced category by an automatic origin qualify, in the same
            // account and under the same key. KeyOf is not cached here, since this runs outside
            // WithKeys.
            var others = Global.dataStorage.Entries.Where(
                r => !sameAs.Contains(r) && IsUsable(r) && r.AccountID == row.AccountID && CategoryOrigin.IsAutomatic(r) && !r.IsCategoryIDNull() && r.CategoryID == replaced && KeyOf(r) == key).ToList();
            if (others.Count == 0)
                continue;

            // Only the first changed row with matching others yields an offer.
            var offer = new SameChangeOffer(
                others.Count == 1 ? Resources.AutoCategorizeOfferChangeOne : string.Format(Resources.AutoCategorizeOfferChange, others.Count),
                others,
                row.CategoryID,
                replaced,
                CommonRecipient(others.Append(row)));
            Offered?.Invoke(offer);
            return offer;
        }
        return null;
    }

    public static int Accept(SameChangeOffer offer)
    {
        var count = 0;
        foreach (var other in offer.Entries)
        {
            // Count what still is there and still is on the category the user meant to change.
            if (!IsUsable(other) || !CategoryOrigin.IsAutomatic(other) || other.IsCategoryIDNull() || other.CategoryID != offer.ReplacedId)
                continue;
            // A null origin turns the row into a user decision, so History and Suggest learn from
            // it.
            CategoryOrigin.Set(other, offer.CategoryId, null);
            Global.MarkAsModified(other.AccountID);
            count++;
        }
        if (count > 0)
            Global.OnDataWritten(new[] { "entriesInPlace" });
        return count;
    }

    public static void Report(AutoCategorizeReason reason, AutoCategorizerResult result)
    {
        Ran?.Invoke(reason, result);
    }

    /// <summary>
    /// Without settings, auto-categorizing counts as enabled.
    /// </summary>
    public static bool IsEnabled => Global.Settings?.AutoCategorize ?? true;

    public static AutoCategorizerResult RunOnNew(IEnumerable<EntriesRow> entries)
    {
        var result = Run(entries);
        if (result.Categorized > 0 || result.Open > 0)
            Ran?.Invoke(AutoCategorizeReason.NewEntries, result);
        return result;
    }

    public static AutoCategorizerResult RunForSameRecipients(IEnumerable<EntriesRow> changed)
    {
        var keys = new HashSet<(Guid AccountId, string Key)>();
        foreach (var row in changed)
        {
            if (!IsUsable(row))
                continue;
            var key = KeyOf(row);
            if (key is null)
                continue;
            // The key starts with the amount's sign, so "-r:foo" also adds "+r:foo".
            keys.Add((row.AccountID, key));
            // Refunds from the same recipient, too.
            if (key[0] == '-')
                keys.Add((row.AccountID, "+" + key[1..]));
        }
        if (keys.Count == 0)
            return AutoCategorizerResult.Nothing;

        var accounts = keys.Select(k => k.AccountId).ToHashSet();
        // KeyOf runs uncached here, once per entry of the table.
        var open = Global.dataStorage.Entries.Where(r => accounts.Contains(r.AccountID) && IsUsable(r) && KeyOf(r) is { } key && keys.Contains((r.AccountID, key))).ToList();
        var result = Run(open);
        if (result.Categorized > 0)
            Ran?.Invoke(AutoCategorizeReason.SameRecipient, result with { Open = 0 });
        return result;
    }

    /// <summary>
    /// One set per Data instance. The weak table drops it along with that instance, so new data
    /// starts fresh.
    /// </summary>
    private static readonly ConditionalWeakTable<Data, HashSet<Guid>> _opened = new();

    public static AutoCategorizerResult RunForAccount(Guid accountId)
    {
        var opened = _opened.GetValue(Global.dataStorage, _ => []);
        // Add returns false for an account already opened, so each account runs once per data
        // until Reconsider.
        if (!opened.Add(accountId))
            // Switching a tab back and forth need not say the same twice.
            return AutoCategorizerResult.Nothing;

        var open = Global.dataStorage.Entries.Where(r => IsUsable(r) && r.AccountID == accountId && IsRecent(r)).ToList();
        var result = Run(open);
        if (result.Categorized > 0)
            Ran?.Invoke(AutoCategorizeReason.AccountOpened, result with { Open = 0 });
        return result;
    }

    /// <summary>
    /// Forgets which accounts were already categorized when opened, so opening them runs again.
    /// </summary>
    public static void Reconsider()
    {
        _opened.Remove(Global.dataStorage);
    }
}

partial class AutoCategorizer
{
    public static AutoCategorizerResult Run(IEnumerable<EntriesRow> entries)
    {
        // Only Run checks the setting; Suggest answers regardless.
        if (!IsEnabled)
            return AutoCategorizerResult.Nothing;
        return WithKeys(() => RunWithKeys(entries));
    }

    /// <summary>
    /// What an entry would be categorised as, without changing anything.<br/>
    /// The entry need not be saved.<br/>
    /// Yields Null when there is no suggestion.
    /// </summary>
    public static Guid? Suggest(EntriesRow row)
    {
        return WithKeys(() => SuggestWithKeys(row));
    }

    public static Guid? Suggest(Guid accountId, DateTime date, decimal value, string recipient, string purpose)
    {
        // The row is never added to the table and stays detached. ComputeKey then resolves its
        // payee from recipient and purpose.
        var row = Global.dataStorage.Entries.NewEntriesRow();
        row.ID = Guid.NewGuid();
        row.AccountID = accountId;
        row.Date = date;
        row.Value = value;
        row.Recipient = recipient ?? "";
        row.Purpose = purpose ?? "";
        return Suggest(row);
    }

    private static T WithKeys<T>(Func<T> work)
    {
        // Only the outermost call creates and clears the cache; nested calls reuse it. The field
        // is ThreadStatic, so each thread has its own cache.
        var sets = _keys is null;
        _keys ??= new Dictionary<EntriesRow, string>();
        try
        {
            return work();
        }
        finally
        {
            if (sets)
                _keys = null;
        }
    }
}

partial class AutoCategorizer
{
    private static AutoCategorizerResult RunWithKeys(IEnumerable<EntriesRow> entries)
    {
        // By date, then by sorter, so the order does not depend on the order in the data.
        var open = entries.Where(r => IsUsable(r) && IsCandidate(r)).OrderBy(r => r.Date).ThenBy(r => r.IsSorterNull() ? 0L : r.Sorter).ToList();
        if (open.Count == 0)
            return AutoCategorizerResult.Nothing;
        var accounts = open.Select(r => r.AccountID).ToHashSet();
        // Decisions are read from all entries of these accounts, not only from the entries passed
        // in.
        var (memory, decided) = History(accounts);

        // The indexes are built on first need, since many runs never need them.
        KeywordMatcher keywords = null;
        RefundIndex refunds = null;
        TransferIndex transfers = null;
        var categorized = 0;
        var open2 = 0;
        // Accounts with changed entries, marked as modified once at the end.
        var touched = new HashSet<Guid>();
        foreach (var row in open)
        {
            var key = KeyOf(row);

            Guid? want = null;
            var origin = "history";

            // A refund takes the category of its bill.
            EntriesRow apple = null;
            // Only credits look for the bill they refund, and a refund outranks history and
            // keywords.
            if (row.Value > 0)
            {
                refunds ??= new RefundIndex(accounts);
                apple = refunds.Find(row);
            }
            if (apple is not null)
            {
                want = apple.CategoryID;
                origin = "refund";
            }
            else if (key is not null && memory.TryGetValue((row.AccountID, key), out var remembered))
            {
                // This may be null when the majority decided on no category; the step further down
                // acts on that.
                want = remembered;
            }
            // Keywords only where the recipient has no decisions of its own.
            else if (key is null || !decided.Contains((row.AccountID, key)))
            {
                // A recipient with decisions but no majority also skips keywords, so want stays
                // null.
                keywords ??= new KeywordMatcher();
                // Also the recognized payee's name.
                var recipient = row.IsRecipientNull() ? null : row.Recipient;
                if (Global.Payees.IsRecognized(row))
                    recipient = recipient + " " + Global.Payees.NameOf(row);
                want = keywords.Match(recipient, row.IsPurposeNull() ? null : row.Purpose, row.Value);
                origin = "keyword";
            }

            // This holds true when the row has a category.
            var uncategorized = !row.IsCategoryIDNull();

            // A transfer between own accounts gets no category.
            transfers ??= new TransferIndex(open);
            // Transfer detection runs after want is chosen and overrides it. The index covers only
            // the rows of this run.
            if (transfers.HalfOf(row) is { } half)
            {
                if (uncategorized)
                {
                    touched.Add(row.AccountID);
                    CategoryOrigin.Set(row, null, null);
                }
                // The row is counted as open, not as categorized.
                Mark(row, half);
                open2++;
                continue;
            }
            // A row that no longer has a half loses an earlier transfer mark.
            Unmark(row);

            // The recipient's recent decisions were to leave it without a category.
            if (apple is null && key is not null && memory.TryGetValue((row.AccountID, key), out var carried) && carried is null && uncategorized && CategoryOrigin.MayWrite(row, "history"))
            {
                // For example, latest decisions of none, none and Food clear the category,
                // provided the history origin may write.
                CategoryOrigin.Set(row, null, null);
                touched.Add(row.AccountID);
                open2++;
                continue;
            }
            if (want is Guid cat)
            {
                // A row already on the wanted category is left as it is and is not counted.
                if (!uncategorized || row.CategoryID != cat)
                {
                    // When writing is refused, the row falls through to the open count below.
                    if (CategoryOrigin.MayWrite(row, origin))
                    {
                        CategoryOrigin.Set(row, cat, origin);
                        touched.Add(row.AccountID);
                        categorized++;
                        continue;
                    }
                }
            }
            // Only rows left without a category count as open.
            if (!uncategorized)
                open2++;
        }
        // Each touched account is marked once, not once per row.
        foreach (var accountId in touched)
            Global.MarkAsModified(accountId);

        return new AutoCategorizerResult(categorized, open2);
    }

    /// <summary>
    /// For every recipient of the given accounts, the category most of its last decisions agree on,
    /// else none.<br/>
    /// Also yields every recipient that has decisions at all.
    /// </summary>
    private static (Dictionary<(Guid AccountId, string Key), Guid?> Memory, HashSet<(Guid AccountId, string Key)> Decided) History(HashSet<Guid> accounts)
    {
        var decisions = new Dictionary<(Guid, string), List<EntriesRow>>();
        foreach (var row in Global.dataStorage.Entries)
        {
            // Only user decisions are collected; automatic categories never vote.
            if (!IsUsable(row) || !accounts.Contains(row.AccountID) || !IsDecision(row))
                continue;
            var key = KeyOf(row);
            if (key is null)
                continue;
            if (!decisions.TryGetValue((row.AccountID, key), out var list))
                decisions[(row.AccountID, key)] = list = [];
            list.Add(row);
        }

        var memory = new Dictionary<(Guid, string), Guid?>();
        foreach (var ((accountId, key), list) in decisions)
        {
            // Latest decisions first.
            var recent = list.OrderByDescending(r => r.Date).ThenByDescending(r => r.IsSorterNull() ? 0L : r.Sorter).Take(Decisions).Select(r => r.IsCategoryIDNull() ? null : (Guid?)r.CategoryID).ToList();
            // {A, A, B} keeps A because 2*2 > 3. {A, B, null} and {A, B} keep nothing. A single
            // decision {A} keeps A.
            var common = recent.GroupBy(c => c).OrderByDescending(g => g.Count()).First();
            // Only a majority counts; a tie decides nothing.
            if (common.Count() * 2 > recent.Count)
                memory[(accountId, key)] = common.Key;
        }
        // Decided also holds keys without a majority, so keywords are skipped for them as well.
        return (memory, decisions.Keys.ToHashSet());
    }

    /// <summary>
    /// Only plain rows with a non-zero value take part.
    /// </summary>
    private static bool IsUsable(EntriesRow row)
    {
        return row.RowState is not (DataRowState.Detached or DataRowState.Deleted)
            && row.Type == ""
            && !row.IsValueNull() && row.Value != 0;
    }
}

partial class AutoCategorizer
{
    /// <summary>
    /// The other half of a transfer between own accounts: the same amount the other way in
    /// another account, within days.<br/>
    /// Null when there is none or it is not clear which one.
    /// </summary>
    public static EntriesRow TransferHalf(EntriesRow row)
    {
        var transfers = new TransferIndex([row]);
        return transfers.HalfOf(row);
    }

    /// <summary>
    /// Like <see cref="TransferHalf"/>, for many rows with one lookup.
    /// </summary>
    public static Func<EntriesRow, EntriesRow> TransferHalves(IEnumerable<EntriesRow> rows)
    {
        var index = new TransferIndex(rows);
        return index.HalfOf;
    }

    /// <summary>
    /// The closest candidate in another account within four days.<br/>
    /// Among several equally close ones, the only one with the same purpose, else Null.
    /// </summary>
    private static EntriesRow ClearestHalf(EntriesRow row, IEnumerable<EntriesRow> candidates, EntriesRow partner)
    {
        // The partner passes whatever its type, so the back check can find the row it started
        // from.
        var nearby = candidates.Where(other => !ReferenceEquals(other, row)
            && other.RowState is not (DataRowState.Detached or DataRowState.Deleted)
            && other.AccountID != row.AccountID
            && (other.Type == "" || ReferenceEquals(other, partner) || IsOrphanedTransfer(other))
            && Distance(row, other) <= 4).ToList();
        // With one candidate or none, no purpose check is made.
        if (nearby.Count <= 1)
            return nearby.FirstOrDefault();
        // Distances are whole calendar days. Four days apart still counts; five does not.
        var nearest = nearby.Min(other => Distance(row, other));
        var closest = nearby.Where(other => Distance(row, other) == nearest).ToList();
        if (closest.Count == 1)
            return closest[0];

        // Equally close: the one with the same purpose decides.
        var purpose = CleanPurposeOf(row);
        // An empty purpose cannot break a tie.
        if (purpose.Length == 0)
            return null;
        var twins = closest.Where(other => CleanPurposeOf(other) == purpose).ToList();
        return twins.Count == 1 ? twins[0] : null;
    }

    /// <summary>
    /// A transfer booking that has lost its contra entry.
    /// </summary>
    private static bool IsOrphanedTransfer(EntriesRow row)
    {
        return row.Type == "u" && !row.HasContraEntry();
    }

    private static int Distance(EntriesRow row, EntriesRow other)
    {
        // The time of day is ignored.
        return Math.Abs((other.Date.Date - row.Date.Date).Days);
    }

    private static string CleanPurposeOf(EntriesRow row)
    {
        return row.IsPurposeNull() ? "" : PredictionText.CleanPurpose(row.Purpose).Trim().ToLowerInvariant();
    }
}

partial class AutoCategorizer
{
    /// <summary>Raised when <see cref="RecheckTransfers"/> finds entries whose half is no longer there.</summary>
    public static event Action<IReadOnlyList<EntriesRow>> TransfersLost;

    internal static void Forget(EntriesRow row)
    {
        Unmark(row);
    }

    /// <summary>
    /// Weak tables, so marked rows are not kept alive by this class.
    /// </summary>
    private static readonly ConditionalWeakTable<EntriesRow, EntriesRow> _halves = new();

    private static readonly ConditionalWeakTable<Data, HashSet<EntriesRow>> _marked = new();

    private static void Mark(EntriesRow row, EntriesRow half)
    {
        // A row already marked keeps its origin; only the remembered half is updated.
        if (!CategoryOrigin.IsRecognizedTransfer(row))
            CategoryOrigin.Set(row, null, "transfer");
        _halves.AddOrUpdate(row, half);
        _marked.GetValue(Global.dataStorage, _ => []).Add(row);
    }

    private static void Unmark(EntriesRow row)
    {
        // Only a transfer mark is cleared; any other origin stays.
        if (CategoryOrigin.IsRecognizedTransfer(row))
            CategoryOrigin.Set(row, null, null);
        _halves.Remove(row);
    }

    /// <summary>
    /// Checks that the entries marked as transfers still have their other half. Unmarks those that
    /// lost it and raises <see cref="TransfersLost"/> for them.
    /// </summary>
    public static void RecheckTransfers()
    {
        if (!_marked.TryGetValue(Global.dataStorage, out var marked) || marked.Count == 0)
            return;
        // Rows deleted since, or whose origin is no longer "transfer", are dropped without being
        // reported.
        marked.RemoveWhere(row => row.RowState is DataRowState.Detached or DataRowState.Deleted || !CategoryOrigin.IsRecognizedTransfer(row));
        if (marked.Count == 0)
            return;

        var rows = marked.ToList();
        // One index serves all the remaining rows.
        var halves = TransferHalves(rows);
        List<EntriesRow> lost = null;
        foreach (var row in rows)
        {
            var half = halves(row);
            if (half is not null)
            {
                _halves.AddOrUpdate(row, half);
            }
            else
            {
                Unmark(row);
                // Removing is safe here because the loop runs over a copy.
                marked.Remove(row);
                (lost ??= []).Add(row);
            }
        }
        if (lost is not null)
            TransfersLost?.Invoke(lost);
    }

    /// <summary>
    /// Marks the entries without a category that are one half of a transfer, and unmarks those
    /// that no longer are.
    /// </summary>
    public static void MarkTransfers(IEnumerable<EntriesRow> rows)
    {
        // Only rows without a category whose origin is null or "transfer" are considered. Distinct
        // keeps a row from being handled twice.
        var candidates = rows.Where(r => IsUsable(r) && IsCandidate(r) && r.IsCategoryIDNull() && CategoryOrigin.Of(r) is null or "transfer").Distinct().ToList();
        if (candidates.Count == 0)
            return;
        var halves = TransferHalves(candidates);
        foreach (var row in candidates)
        {
            var half = halves(row);
            if (half is not null)
                Mark(row, half);
            else
                Unmark(row);
        }
    }

    /// <summary>
    /// Whether the remembered half still is the other half of the booking.
    /// </summary>
    private static bool StillFits(EntriesRow row, EntriesRow half)
    {
        // The half must still be plain, have the exact opposite amount, be in another account, and
        // be at most four days away.
        return half.RowState is not (DataRowState.Detached or DataRowState.Deleted)
            && half.Type == "" && !half.HasContraEntry()
            && !half.IsValueNull() && !row.IsValueNull()
            && half.Value == -row.Value
            && half.AccountID != row.AccountID
            && Distance(row, half) <= 4;
    }

    /// <summary>Booked within the last <see cref="RecentMonths"/> months.</summary>
    private static bool IsRecent(EntriesRow row)
    {
        // Uses the local date. An entry dated exactly 12 months ago counts.
        return row.Date >= DateTime.Today.AddMonths(-RecentMonths);
    }

    /// <summary>
    /// Whether categorising may write on it at all.
    /// </summary>
    private static bool IsCandidate(EntriesRow row)
    {
        return CategoryOrigin.MayWrite(row, "refund");
    }

    /// <summary>
    /// Whether the row's category, or its lack of one, was decided by the user.
    /// </summary>
    private static bool IsDecision(EntriesRow row)
    {
        // With a category, a null origin is a decision. Without one, only the origin "none" is.
        var origin = CategoryOrigin.Of(row);
        return row.IsCategoryIDNull() ? origin is "none" : origin is null;
    }

    /// <summary>
    /// The message the user interface shows for what categorising did.
    /// Yields Null when there was nothing to say.
    /// </summary>
    public static string Notice(AutoCategorizeReason reason, AutoCategorizerResult result)
    {
        // New entries are reported even when only open ones remain; the other reasons only when
        // something was categorized.
        return reason switch
        {
            AutoCategorizeReason.NewEntries when result.Categorized > 0 || result.Open > 0 => string.Format(Resources.AutoCategorizedNew, result.Categorized, result.Open),
            AutoCategorizeReason.SameRecipient when result.Categorized > 0 => string.Format(Resources.AutoCategorizedSameRecipient, result.Categorized),
            AutoCategorizeReason.AccountOpened when result.Categorized > 0 => string.Format(Resources.AutoCategorizedAccount, result.Categorized),
            AutoCategorizeReason.AmazonOrders when result.Categorized > 0 => string.Format(Resources.AutoCategorizedAmazon, result.Categorized),
            _ => null
        };
    }

    /// <summary>
    /// Why the row has its category, in the words the listing shows.<br/>
    /// Yields Null when the user decided it.
    /// </summary>
    public static string Reason(DataRow row)
    {
        switch (CategoryOrigin.Of(row))
        {
            case null:
            case "none":
                return null;
            case "rule":
                return Resources.AutoCategoryByRule;
            case "refund" when row is EntriesRow refund:
                {
                    // The bill is searched again on every call. When none is found any more, the
                    // generic text is shown.
                    var apple = new RefundIndex([refund.AccountID]).Find(refund);
                    return apple is not null ? string.Format(Resources.AutoCategoryByRefund, apple.Date) : Resources.AutoCategoryOther;
                }
            // Only a remembered half that still fits names its account and date; otherwise the
            // generic transfer text is shown.
            case "transfer" when row is EntriesRow booking && _halves.TryGetValue(booking, out var half) && StillFits(booking, half):
                return string.Format(Resources.AutoCategoryTransfer, Global.dataStorage.Accounts.FindByID(half.AccountID)?.Accountname, half.Date);
            case "transfer":
                return Resources.TransferRecognized;
            case "history":
                return Resources.AutoCategoryByHistory;
            case "keyword":
                return Resources.AutoCategoryByKeyword;
            case "amazon":
                return string.Format(Resources.AutoCategoryByAmazon, AmazonOrderOf(row));
            default:
                return Resources.AutoCategoryOther;
        }
    }

    /// <summary>The Amazon order number of the row, or of the booking a split row belongs to.</summary>
    private static string AmazonOrderOf(DataRow row)
    {
        // A split row shows the order number of the booking it belongs to.
        var booking = row as EntriesRow ?? (row as SplitEntriesRow)?.EntriesRow;
        return booking is not null && !booking.IsAmazonOrderNumberNull() ? booking.AmazonOrderNumber : "";
    }
}

partial class AutoCategorizer
{
    /// <summary>The leading recipient words all of the entries share; else the recipient of the last entry.</summary>
    internal static string CommonRecipient(IEnumerable<EntriesRow> rows)
    {
        var words = rows.Select(r => r.IsRecipientNull() ? [] : r.Recipient.Split(' ', StringSplitOptions.RemoveEmptyEntries)).ToList();
        if (words.Count == 0)
            return "";
        var first = words[0];
        // Words are compared in their cleaned form, but the first row's own words are returned.
        // "Foo Bar 12" and "Foo Bar 7" give "Foo Bar".
        var common = first.Length;
        foreach (var other in words.Skip(1))
        {
            var i = 0;
            while (i < common && i < other.Length && Same(first[i], other[i]))
                i++;
            common = i;
        }
        // For example, "Foo Bar," becomes "Foo Bar".
        if (common > 0)
            // Trailing punctuation of the last shared word cut off.
            return string.Join(" ", first.Take(common).Select((w, i) => i == common - 1 ? w.TrimEnd('.', ',', ';', ':', '*') : w));
        // Words compare by their cleaned form.
        bool Same(string a, string g) => string.Equals(PredictionText.CleanRecipient(a), PredictionText.CleanRecipient(g), StringComparison.Ordinal);
        // With nothing shared, the last row's recipient is used, but only when there are at least
        // two rows.
        return words.Count > 1 && words[^1].Length > 0 ? string.Join(" ", words[^1]) : "";
    }
}

partial class AutoCategorizer
{
    /// <summary>
    /// What <see cref="Suggest(EntriesRow)"/> yields: the category of a refunded bill, else the one the
    /// recipient's decisions agree on most, else a keyword match.
    /// </summary>
    private static Guid? SuggestWithKeys(EntriesRow row)
    {
        if (row.IsValueNull() || row.Value == 0)
            return null;
        // The category of a refunded bill wins over everything else.
        if (row.Value > 0 && new RefundIndex([row.AccountID]).Find(row) is { } apple)
            return apple.CategoryID;

        var key = KeyOf(row);
        if (key is not null)
        {
            var agreed = new Dictionary<Guid, (int Count, DateTime Latest)>();
            var matched = false;
            foreach (var other in Global.dataStorage.Entries)
            {
                // Unlike History, every decision counts, not only the latest three.
                if (ReferenceEquals(other, row) || !IsUsable(other) || other.AccountID != row.AccountID || !IsDecision(other) || KeyOf(other) != key)
                    continue;
                matched = true;
                // A decision for no category still counts as a match, but casts no vote.
                if (other.IsCategoryIDNull())
                    continue;
                var (count, latest) = agreed.GetValueOrDefault(other.CategoryID);
                agreed[other.CategoryID] = (count + 1, other.Date > latest ? other.Date : latest);
            }
            // Any category vote beats any number of decisions for none. The most votes wins; ties
            // go to the latest date.
            if (agreed.Count > 0)
                return agreed.OrderByDescending(c => c.Value.Count).ThenByDescending(c => c.Value.Latest).First().Key;
            // The user's decisions to leave it without a category stand.
            if (matched)
                return null;
        }

        // Unlike RunWithKeys, no recognized payee name is added to the recipient here.
        return new KeywordMatcher().Match(
            row.IsRecipientNull() ? null : row.Recipient,
            row.IsPurposeNull() ? null : row.Purpose,
            row.Value);
    }

    /// <summary>Entries by value, to find the other half of a transfer.</summary>
    private sealed class TransferIndex
    {
        private readonly Dictionary<decimal, List<EntriesRow>> _byValue = new();

        public TransferIndex(IEnumerable<EntriesRow> rows)
        {
            // Both signs are stored, so the index finds the opposite amount of every row.
            var values = new HashSet<decimal>();
            foreach (var row in rows)
            {
                if (row.IsValueNull())
                    continue;
                values.Add(row.Value);
                values.Add(-row.Value);
            }
            if (values.Count == 0)
                return;
            // Rows of every type are indexed; ClearestHalf filters them later.
            foreach (var row in Global.dataStorage.Entries)
            {
                if (row.RowState is DataRowState.Detached or DataRowState.Deleted || row.IsValueNull() || !values.Contains(row.Value))
                    continue;
                if (!_byValue.TryGetValue(row.Value, out var list))
                    _byValue[row.Value] = list = [];
                list.Add(row);
            }
        }

        public EntriesRow HalfOf(EntriesRow row)
        {
            // Splits and rows that already have a contra entry never get a half.
            if (row.RowState is DataRowState.Detached or DataRowState.Deleted || row.Type == "s" || row.HasContraEntry())
                return null;
            // A half is accepted only if it also picks this row back.
            var half = ClearestHalf(row, Opposite(row), null);
            // Only when each is the other's clearest half.
            return half is not null && ReferenceEquals(ClearestHalf(half, Opposite(half), row), row) ? half : null;
        }

        /// <summary>The rows with the opposite amount; only those of the transfer account when the entry names an existing one.</summary>
        private IEnumerable<EntriesRow> Opposite(EntriesRow row)
        {
            if (row.IsValueNull() || !_byValue.TryGetValue(-row.Value, out var list))
                return [];
            // When no existing transfer account is named, every row with the opposite amount is a
            // candidate.
            if (row.IsTransferAccountIDNull() || Global.dataStorage.Accounts.FindByID(row.TransferAccountID) is null)
                return list;
            var account = row.TransferAccountID;
            return list.Where(other => other.AccountID == account);
        }
    }
}

partial class AutoCategorizer
{
    /// <summary>
    /// The expenses of the given accounts by recipient and amount, to find the bill a refund pays back.
    /// </summary>
    private sealed class RefundIndex
    {
        private readonly Dictionary<(Guid AccountId, string Recipient, decimal Value), List<EntriesRow>> _expenses = new();

        public RefundIndex(IEnumerable<Guid> accounts)
        {
            var set = accounts.ToHashSet();
            foreach (var row in Global.dataStorage.Entries)
            {
                // Only usable expenses of the given accounts are indexed.
                if (!IsUsable(row) || row.Value >= 0 || !set.Contains(row.AccountID))
                    continue;
                var key = RecipientOf(row);
                if (key is null)
                    continue;
                // Stored under the positive amount, so a refund looks up its own value directly.
                var complete = (row.AccountID, key, -row.Value);
                if (!_expenses.TryGetValue(complete, out var list))
                    _expenses[complete] = list = [];
                list.Add(row);
            }
        }

        public EntriesRow Find(EntriesRow refund)
        {
            if (refund.IsValueNull() || refund.Value <= 0)
                return null;
            var key = RecipientOf(refund);
            if (key is null || !_expenses.TryGetValue((refund.AccountID, key, refund.Value), out var bills))
                return null;
            // The latest bill booked no later than the refund and at most RefundDays before it.
            var earliest = refund.Date.Date.AddDays(-RefundDays);
            // A refund on day 100 looks at bills from day 10 to day 100. Only bills with a
            // category qualify, and the latest wins.
            return bills
                .Where(e => !ReferenceEquals(e, refund) && !e.IsCategoryIDNull() && e.Date.Date <= refund.Date.Date && e.Date.Date >= earliest && e.RowState is not (DataRowState.Detached or DataRowState.Deleted))
                .OrderByDescending(e => e.Date).ThenByDescending(e => e.IsSorterNull() ? 0L : e.Sorter)
                .FirstOrDefault();
        }

        private static string RecipientOf(EntriesRow row)
        {
            var key = KeyOf(row);
            // The sign is dropped, so an expense "-r:x" and a refund "+r:x" share "r:x".
            return key is null ? null : key[1..];
        }
    }
}

partial class AutoCategorizer
{
    /// <summary>
    /// The key of the entry's recipient: its payee, else the cleaned recipient, else the cleaned
    /// purpose, prefixed with the sign of its amount.
    /// Null when the entry has nothing to be known by.
    /// </summary>
    internal static string KeyOf(EntriesRow row)
    {
        // Outside WithKeys every call computes the key anew.
        if (_keys is null)
            return ComputeKey(row);
        if (!_keys.TryGetValue(row, out var key))
            _keys[row] = key = ComputeKey(row);
        return key;
    }

    private static string ComputeKey(EntriesRow row)
    {
        if (row.IsValueNull())
            return null;
        var prefix = row.Value > 0 ? "+" : "-";
        var payee = Global.Payees.KeyOf(row);
        if (payee is not null)
            return prefix + "r:" + payee;
        // A row not yet in the table has no payee record; resolve it from its text.
        if (row.RowState == DataRowState.Detached)
        {
            // Only detached rows are resolved this way. A row in the table without a payee record
            // falls back to its text.
            var resolved = PayeeResolver.Resolve(row.IsRecipientNull() ? null : row.Recipient, row.IsPurposeNull() ? null : row.Purpose, row.Value)?.Key;
            if (resolved is not null)
                return prefix + "r:" + resolved;
        }
        var recipient = row.IsRecipientNull() ? "" : PredictionText.CleanRecipient(row.Recipient);
        // A cleaned recipient shares the "r:" prefix with payee keys. For example, a debit whose
        // cleaned recipient is "Foo Bar" gets "-r:foo bar".
        if (!string.IsNullOrWhiteSpace(recipient))
            return prefix + "r:" + recipient.ToLowerInvariant();
        var purpose = row.IsPurposeNull() ? "" : PredictionText.CleanPurpose(row.Purpose);
        if (!string.IsNullOrWhiteSpace(purpose))
            return prefix + "p:" + purpose.ToLowerInvariant();
        return null;
    }
}
