namespace calraFen.Storage;

/// <summary>
/// A file that held data and could not be parsed.
/// </summary>
public sealed record UnreadableFile(string Path, Exception Error);
