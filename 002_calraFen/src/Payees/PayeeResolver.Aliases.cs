namespace calraFen.Payees;

public static partial class PayeeResolver
{
    /// <summary>
    /// The name of the chain the key is a known alias of; null when it is none.<br/>
    /// A whole key matches, else the longest run of its words that an alias has. The run must open
    /// the name (chain words before it aside); on a card, where the terminal may put other words in
    /// front of the shop, it may stand anywhere. A surname counts only beside the words that make
    /// it a shop's name.
    /// </summary>
    private static string? AliasOf(string key, bool card)
    {
        var aliases = Aliases.Value;
        var words = key.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return null;

        // Chain words in front ("SB", "Markt") do not move the name's start.
        var opening = 0;
        // This stops one word short, so a key made only of chain words keeps its last word as a
        // candidate. For "SB Markt", opening stays at 1.
        while (opening < words.Length - 1 && ChainWords.Contains(words[opening]))
            opening++;

        // Longer runs are tried first, so the longest matching alias wins.
        for (var length = Math.Min(_longestAlias, words.Length); length > 0; length--)
        {
            // Outside cards a run may start only up to the first non-chain word. For "SB Markt A
            // B", opening is 2, so starts 0 to 2 are tried.
            var lastStart = card ? words.Length - length : Math.Min(opening, words.Length - length);
            for (var start = 0; start <= lastStart; start++)
            {
                var part = string.Join(' ', words, start, length);
                if (!aliases.TryGetValue(part, out var name))
                    continue;
                // A surname alias counts only if one of its companion words stands outside the
                // run.
                if (SurnameAliases.TryGetValue(part, out var companions) &&
                    !words.Where((_, i) => i < start || i >= start + length).Any(companions.Contains))
                    continue;
                return name;
            }
        }

        return null;
    }
}
