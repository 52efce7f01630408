using calraFen.Analytics;
using calraFen.Logic;

namespace calraFen.Categorizing;

/// <summary>
/// The price dialog's suggestion: a confirmed refund first, then a rule, then the word list.
/// Where a rule matches several categories, none is suggested and the dialog stays silent,
/// instead of preselecting a category picked on no better grounds and inviting it to be approved
/// by the Enter key. That case turns up in the booking rules, two categories with the same
/// purpose and name but never the same counterparty. A recipient with no rule behind it may
/// instead continue one, see <see cref="KnownRecipients.SuggestedPurpose"/>. When a rule matches
/// the recipient but none matches the purpose, <see cref="RecipientRules.SharedCategory"/>
/// suggests the one category already put on that recipient's entries, dated only. This matches
/// <c>CategorySearch.ApplyRules</c>, which every save that does not go through the dialog uses,
/// while the historical word list is the dialog's own fallback, as
/// <c>CategorySearch.ApplyHistory</c> is for those saves. The word list is no source of
/// expenditure categories: a <c>Keyword</c> only weighs recipients (see there); the transfer
/// keyword of the income categories still survives here, for that to stay one reference.
///
/// Income and expense is taken from the transaction sign, and a surviving one decides it until
/// the user changes it. A confirmed refund stands whatever the sign, though, since the order
/// determines the side; so does a rule, which has answered a sufficiently precise match the user
/// may have deliberately reversed (see <see cref="RecipientRules.Suggest"/>).
/// </summary>
public static class CategorySuggester
{
    /// <summary>
    /// Whether the selected entry carries an unwanted "no category": Missing in the inbox's
    /// terms, which expects exactly a priced transaction with nothing decided. NotNeeded and a
    /// standing category content it too; a zero, a family entry without its recipient/purpose,
    /// and anything unpriced or undated have no subject to suggest from. The silent flow dims the
    /// button and leaves the form untouched otherwise (see
    /// <c>DesktopFrontend.CategoryAssignment.AssignSilently</c>).
    /// </summary>
    public static bool SuggestsForSelected(Data.EntriesRow row) =>
        EntryActivity.StateOf(row) == CategoryState.Missing
        && row.Value != 0m
        && !row.IsRecipientNull() && !string.IsNullOrEmpty(row.Recipient)
        && !row.IsPurposeNull() && !string.IsNullOrEmpty(row.Purpose);

    /// <summary>
    /// Whether the inbox's <i>New</i> mode may continue the form as suggestion while a recipient
    /// is typed: a priced entry the user only names, with no category of their own. Plain entries
    /// only, because the family's forms ask authored questions whose category must not land
    /// undecided; and no category chosen, because every explicit category outranks the
    /// suggestion. Edit mode restores the editing entry's own category instead (see <see
    /// cref="DesktopFrontend.DelayedEntryForm"/>).
    /// </summary>
    public static bool SuggestsInForm(bool plainEntry, decimal value, string recipient, bool categoryChosen) =>
        plainEntry && value != 0m && !string.IsNullOrEmpty(recipient) && !categoryChosen;

    /// <summary>
    /// The suggested category, or <c>null</c> when there is none. Income is taken over: a
    /// suggestion is a guess, cheap to override.
    /// </summary>
    /// <remarks>
    /// Kept in lock step with <see cref="AutoCategorizer.Suggest"/>, which the UI-less saves call
    /// instead of going through here (see its remarks); only the editing dialog's silent flow asks
    /// for this row's own values rather than ones typed in elsewhere.
    /// </remarks>
    public static Guid? Suggest(Data.EntriesRow row) =>
        AutoCategorizer.Suggest(row);

    /// <summary>
    /// The suggested category from loose values, for <c>EntryForm</c> (the editing dialog on the
    /// corrupt-file screen), which builds no row until it is saved.
    /// </summary>
    public static Guid? Suggest(Guid accountId, DateTime date, decimal value, string? recipient, string? purpose) =>
        AutoCategorizer.Suggest(accountId, date, value, recipient, purpose);
}
