/*
 * Defines string filtering modes and a source of suggestions for a filter.
 */
using System.Collections;

namespace valbeZa.Controls;

public enum FilterMode {
    Contains,
    StartsWith,
}

public interface IKorSuggestionProvider {
    IEnumerable GetSuggestions(string? filter);
}
