namespace valbeZa.Storage;

/// <summary>
/// One check, its result, and what can be done about it.
/// </summary>
internal sealed class CheckStep
{
    /// <summary>
    /// Text defaults to empty rather than null, so callers can show it without checking.
    /// </summary>
    public CheckStep(string title, CheckState state, string text = "")
    {
        Title = title;
        State = state;
        Text = text;
    }

    public string Title { get; }
    public CheckState State { get; }
    public string Text { get; }

    /// <summary>What can be done about this check when it failed. Empty otherwise.</summary>
    public List<CheckAction> Actions { get; } = new();
}
