namespace calraFen.Categorizing;

/// <summary>
/// What a pass of automatic categorising did: how many entries it gave a category and how many it
/// left without one.
/// </summary>
/// <param name="Categorized">Entries that got a category.</param>
/// <param name="Open">Entries still without a category.</param>
public sealed record AutoCategorizerResult(int Categorized, int Open)
{
    /// <summary>Nothing categorised and nothing left open.</summary>
    public static AutoCategorizerResult Nothing { get; } = new(0, 0);
}
