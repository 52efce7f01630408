namespace valbeZa.Storage;

/// <summary>
/// One line under a step: what to do, what it returns, and whether anything must be confirmed first.
/// </summary>
internal sealed record CheckAction(string Label, Func<CheckOutcome?> Run, string? Confirmation = null)
{
    /// <summary>Stable machine name for the action.</summary>
    public string Id { get; init; } = "";
}
