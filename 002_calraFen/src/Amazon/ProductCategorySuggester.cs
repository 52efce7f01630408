using static calraFen.Data;
using calraFen.Categorizing;

namespace calraFen.Amazon;

/// <summary>
/// Suggests a category for one Amazon product, taken from where it sits in the Amazon
/// category tree.
/// </summary>
public sealed class ProductCategorySuggester
{
    private readonly KeywordMatcher _keywords;

    public ProductCategorySuggester(IEnumerable<CategoriesRow> categories)
    {
        _keywords = new KeywordMatcher(categories);
    }

    /// <summary>
    /// Null when the item has no category path or no level matches. The first level that matches
    /// wins, and the levels above it are not tried.
    /// </summary>
    public Guid? Suggest(AmazonItem item)
    {
        // Deepest level first: the product's own category is the most precise name the
        // order hands over, and what the trees above it say is only how it is archived.
        for (var level = item.CategoryPath.Count - 1; level >= 0; level--)
        {
            var suggested = _keywords.Match(item.CategoryPath[level], null, false);
            if (suggested is not null)
                return suggested;
        }

        return null;
    }
}
