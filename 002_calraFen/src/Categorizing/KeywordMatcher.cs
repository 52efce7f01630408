using System.Data;
using System.Text.RegularExpressions;
using calraFen.Logic;

namespace calraFen.Categorizing;

/// <summary>
/// The word-list fallback as one immutable lookup, built once per save instead of
/// reinterpreting every category's free text for each checked row (see
/// <see cref="CategorySearch.ApplyKeywords"/>). A word matches on its own, where the earlier
/// substring test let a short word match inside unrelated longer words: the booking "ER" matched
/// "englisch", and the century's word lists register nothing but such words, so entire runs of
/// recipients went unmatched. Only a recognized plural or regular inflection may follow a word;
/// compounds such as "Krankenkasse" stay apart.
/// </summary>
public sealed class KeywordMatcher
{
    /// <summary>
    /// The endings a word of at least <see cref="MinimumInflectedLength"/> letters may carry.
    /// Without that cap, the five-letter recipient "Siehe" would match the booking "ie" of a
    /// travel account instead (see <c>libOwnershipTest.categoryMatchingIgnoresWordsInsideOtherWords</c>).
    /// </summary>
    private const string Endings = @"(?:e|en|n|s|es|er|ern)?";

    /// <summary>
    /// Words shorter than this take no ending: a short word with one added would match words it
    /// was never meant for.
    /// </summary>
    private const int MinimumInflectedLength = 4;

    public KeywordMatcher()
        : this(Global.dataStorage.Categories)
    {
    }

    private readonly List<(Guid Id, bool Income, Regex Pattern)> _categories = [];

    public KeywordMatcher(IEnumerable<Data.CategoriesRow> categories)
    {
        foreach (var category in categories)
        {
            if (category.RowState == DataRowState.Deleted || category.IsKeywordsNull())
                continue;
            // Single-character words are dropped, since they would match nearly any text.
            var keywords = CategorySearch.Keywords(category.Keywords)
                .Where(k => k.Length >= 2).ToArray();
            if (keywords.Length == 0)
                continue;
            // Requires no letter or digit on either side of the word. Example: "kasse" matches
            // "Kassen" but not "Krankenkasse", where a letter comes before it.
            var pattern = new Regex(
                "(?<![\\p{L}\\p{N}])(?:" + Alternatives(keywords) + @")(?![\p{L}\p{N}])",
                RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
            // Data files saved before this column became mandatory have no value in it; their
            // word lists then decide for both sides, as they always did. The same holds for a
            // (class-built) row added only now that the column is there.
            bool income;
            // StrongTypingException covers reading a DBNull value the generated property cannot
            // convert. Such a category counts as not income.
            try { income = !category.IsIncomeNull() && category.Income; }
            catch (StrongTypingException) { income = false; }
            _categories.Add((category.ID, income, pattern));
        }
    }

    /// <summary>
    /// One group per word: a word spelled with a space ("vers. wiedergutmachung", "Rueckkauf Weee")
    /// cannot sit before a single left boundary, because only the whole word decides containment.
    /// </summary>
    private static string Alternatives(IEnumerable<string> keywords) =>
        string.Join("|", keywords.Select(k =>
            Regex.Escape(k) + (k.Length >= MinimumInflectedLength ? Endings : "")));

    /// <summary>
    /// No row carried any keyword, so everything word-related is skipped at once.
    /// </summary>
    public bool IsEmpty => _categories.Count == 0;

    public Guid? Match(string? recipient, string? purpose, decimal value) =>
        Match(recipient, purpose, value > 0m);

    /// <summary>
    /// Only the category's own side takes the word, the way <c>Suggest</c> already kept the
    /// dialog apart: a word in an income category must not get an outgoing recipient and vice
    /// versa. With no side given (a caller outside the booking rule), every category matches, as
    /// they all did before the side existed.
    /// </summary>
    public Guid? Match(string? recipient, string? purpose, bool? income)
    {
        // Null parts join as empty strings. Text that is only white space matches nothing.
        var text = recipient + " " + purpose;
        if (string.IsNullOrWhiteSpace(text))
            return null;
        Guid? result = null;
        foreach (var (id, categoryIncome, pattern) in _categories)
        {
            if (income.HasValue && categoryIncome != income.Value)
                continue;
            if (!pattern.IsMatch(text))
                continue;
            // When a second category matches, the result is null, so the order of the categories
            // never decides the result.
            if (result != null)
                return null;
            result = id;
        }
        return result;
    }
}
