using calraFen.Cloud;

namespace calraFen.Storage;

/// <summary>
/// Where a profile keeps its file.
/// </summary>
public class StorageLocationConfig
{
    public StorageLocationKind Kind { get; set; }
    public string FolderId { get; set; } = "";
    public string FolderName { get; set; } = "";

    /// <summary>
    /// Every kind but Local counts as cloud, whether or not Provider maps it.
    /// </summary>
    public bool IsCloud => Kind != StorageLocationKind.Local;

    /// <summary>The cloud service behind <see cref="Kind"/>, or nothing for a local folder.</summary>
    public CloudProvider? Provider => Kind switch
    {
        StorageLocationKind.OneDrive    => CloudProvider.OneDrive,
        StorageLocationKind.GoogleDrive => CloudProvider.Google,
        _                               => null,
    };

    /// <summary>
    /// Every provider other than OneDrive maps to GoogleDrive.
    /// </summary>
    public static StorageLocationKind FromProvider(CloudProvider provider) =>
        provider == CloudProvider.OneDrive ? StorageLocationKind.OneDrive : StorageLocationKind.GoogleDrive;

    public StorageLocationConfig Clone() => new()
    {
        Kind       = Kind,
        FolderId   = FolderId,
        FolderName = FolderName,
    };
}
