using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using valbeZa.Controls;

namespace valbeZa.Providers;

/// <summary>
/// Provides suggestions based on a cached/predefined list of strings.
/// </summary>
public class StringListSuggestionProvider : IKorSuggestionProvider
{
    /// <summary>
    /// Holds only non-blank entries, sorted ignoring case, with no case-only duplicates; SetSource
    /// replaces the whole list.
    /// </summary>
    private readonly List<string> _source = new();
    private readonly object _lock = new();
    private static readonly StringComparer Comparer = StringComparer.OrdinalIgnoreCase;
    private const int MaxSuggestions = 15;

    /// <summary>
    /// Sets the source collection for the provider.
    /// </summary>
    public void SetSource(IEnumerable<string> items)
    {
        lock (_lock)
        {
            // A null source leaves the list empty rather than keeping the previous entries.
            _source.Clear();
            if (items != null)
            {
                // Deduplicate case-insensitively so later dropdowns (e.g. category)
                // don't show the same value several times; keep one casing.
                foreach (var item in items
                    .Where(x => !string.IsNullOrWhiteSpace(x))
                    .Distinct(Comparer)
                    .OrderBy(x => x, Comparer))
                {
                    _source.Add(item);
                }
            }
        }
    }

    /// <inheritdoc/>
    public IEnumerable GetSuggestions(string filter)
    {
        if (string.IsNullOrWhiteSpace(filter))
            return _source.Take(MaxSuggestions).ToList();

        lock (_lock)
        {
            // Matches anywhere in the entry, ignoring case, keeping sorted order; at most 15
            // results, so filter "ar" on "Bar", "Car" yields both.
            return _source
                .Where(s => s.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0)
                .Take(MaxSuggestions)
                .ToList();
        }
    }
}
