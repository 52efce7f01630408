namespace calraFen.Storage;

/// <summary>What could not be read, and why, so a message can point at the file even through a wrapping error.</summary>
public class StorageLoadException : IOException
{
    public StorageLoadException(IEnumerable<string> files, string message, Exception? inner = null) : base(message, inner)
    {
        // A copy of files is taken, so later changes to the caller's collection do not reach
        // Files.
        Files = new List<string>(files);
    }

    public IReadOnlyList<string> Files { get; }
}
