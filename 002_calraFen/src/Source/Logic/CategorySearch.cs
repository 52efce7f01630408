using System.Collections.Generic;
using System.Linq;

namespace calraFen.Logic;

/// <summary>
/// A category a search matched, and the key phrase that matched it.
/// </summary>
/// <remarks>
/// <see cref="Keyword"/> is <see langword="null"/> when the name itself matched.
/// </remarks>
public readonly record struct CategoryHit<T>(T Item, string Keyword);

/// <summary>
/// Finding categories by what the user types, whether they remember the name or the key phrase.
/// </summary>
public static class CategorySearch
{
    private const System.StringComparison Compare = System.StringComparison.CurrentCultureIgnoreCase;

    /// <summary>
    /// Filters a list of categories down to the ones that match a query, best matches first.
    /// </summary>
    /// <remarks>
    /// A name that starts with the query, or whose part after the first colon does, ranks first; then a
    /// name that only contains it; then a key phrase starting with it; then a key phrase containing it.
    /// </remarks>
    public static List<CategoryHit<T>> Find<T>(IEnumerable<T> categories, string query,
        System.Func<T, string> fullName, System.Func<T, string> keywords)
    {
        // The query must not be null. A blank query finds nothing rather than everything.
        string needle = query.Trim();
        if (needle.Length == 0)
            return new List<CategoryHit<T>>();

        List<(CategoryHit<T> Hit, int Rank)> found = new();
        foreach (T category in categories)
        {
            // A null name reads as empty, so the category can still be found by its key phrases.
            string name = fullName(category) ?? "";

            // Each category is added at most once, at its best rank; a name match hides any key
            // phrase match.
            if (NameStartsWith(name, needle))
                found.Add((new CategoryHit<T>(category, null), 0));
            else if (name.Contains(needle, Compare))
                found.Add((new CategoryHit<T>(category, null), 1));
            else if (KeywordMatch(keywords(category), needle) is { } match)
                found.Add((new CategoryHit<T>(category, match.Keyword), match.Rank));
        }

        // OrderBy is stable, so hits of equal rank keep the order of the input.
        return found.OrderBy(h => h.Rank).Select(h => h.Hit).ToList();
    }

    /// <summary>
    /// The individual key phrases of a category's key.
    /// </summary>
    public static IEnumerable<string> Keywords(string keywords)
    {
        // Empty phrases, as from ",," or a trailing comma, are dropped.
        return (keywords ?? "").Split(',').Select(k => k.Trim()).Where(k => k.Length > 0);
    }

    /// <summary>
    /// Whether the query reaches the start of the name, or of its part after the first colon.
    /// </summary>
    static bool NameStartsWith(string name, string q)
    {
        // Only the first colon counts: in "A:B:C" the query "B" matches at the start, "C" does
        // not.
        int colon = name.IndexOf(':');
        return name.StartsWith(q, Compare)
            || (colon >= 0 && name[(colon + 1)..].StartsWith(q, Compare));
    }

    /// <summary>
    /// The phrase a key has to offer, and how it measures up.
    /// </summary>
    /// <remarks>
    /// A phrase <i>starting</i> with the query outranks one only <i>containing</i> it.
    /// </remarks>
    static (string Keyword, int Rank)? KeywordMatch(string keywords, string q)
    {
        List<string> phrases = Keywords(keywords).ToList();

        // The first phrase in the key's order wins, not the closest one.
        if (phrases.FirstOrDefault(k => k.StartsWith(q, Compare)) is { } starting)
            return (starting, 2);
        if (phrases.FirstOrDefault(k => k.Contains(q, Compare)) is { } containing)
            return (containing, 3);
        return null;
    }
}
