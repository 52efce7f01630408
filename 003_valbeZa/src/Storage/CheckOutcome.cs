namespace valbeZa.Storage;

/// <summary>
/// What the user chose at a storage check.
/// </summary>
internal abstract record CheckOutcome
{
    /// <summary>
    /// Carries no state, so two outcomes are equal only when they are the same nested record with
    /// equal fields.
    /// </summary>
    protected CheckOutcome() { }

    /// <summary>Run the checks again without leaving the screen.</summary>
    public sealed record Recheck : CheckOutcome;

    /// <summary>Use this folder instead of the configured one.</summary>
    public sealed record UseFolder(string Folder) : CheckOutcome;

    /// <summary>Leave the check.</summary>
    public sealed record Exit : CheckOutcome;

    /// <summary>Choose a different storage location.</summary>
    public sealed record ChooseLocation : CheckOutcome;
}
