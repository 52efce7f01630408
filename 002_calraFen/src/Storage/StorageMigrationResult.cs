namespace calraFen.Storage;

/// <summary>
/// What moving a profile's file should tell its user, rather than only log:
/// which files reached the new place, which did not and why, and whether
/// committing them there also reached the cloud.
/// </summary>
public class StorageMigrationResult
{
    /// <summary>Nothing failed, and the copy was committed.</summary>
    public bool Success => Failed.Count == 0 && UploadError == null;

    /// <summary>The files that now exist in the target.</summary>
    public List<string> Copied { get; } = new();

    /// <summary>Each file that could not be copied, with the cause.</summary>
    public List<(string File, Exception Error)> Failed { get; } = new();

    /// <summary>
    /// Why the copy did not get as far as the cloud; null when it did, or when
    /// the target has no cloud to reach.
    /// </summary>
    public Exception? UploadError { get; set; }
}
