namespace calraFen.Storage;

/// <summary>
/// One switch between where a profile's files are kept, built from the provider
/// before the change and allowed to commit it.
/// </summary>
public sealed class StorageSwitch
{
    /// <summary>
    /// Must be built before Global switches, so it holds the old provider, folder and file list.
    /// The members below read Global again when called, so call them after the switch.
    /// </summary>
    public StorageSwitch(bool copyExistingData)
    {
        Previous = Global.StorageProvider;
        PreviousFolder = Global.ProjectFolderPath;
        // The file list is taken from the old location now. CopyAsync and MarkPreviousAsMovedAsync
        // pass it on unchecked, so call them only when CopiesData is true.
        Files = copyExistingData ? Global.GetDataFilePaths().ToList() : null;
    }

    /// <summary>The location the files are about to leave.</summary>
    public IStorageProvider Previous { get; }

    /// <summary>Its folder path, kept so <see cref="ReturnAccounts"/> can take the accounts back.</summary>
    public string PreviousFolder { get; }

    /// <summary>
    /// What in it should follow to the new place, or null when there is
    /// nothing to copy.
    /// </summary>
    public IReadOnlyList<string>? Files { get; }

    /// <summary>Whether there is a copy step at all.</summary>
    public bool CopiesData => Files != null;

    /// <summary>
    /// Copies the files to the new place, flushing when it is a cloud.
    /// </summary>
    public Task<StorageMigrationResult> CopyAsync() =>
        StorageMigrator.CopyAsync(Previous, Global.StorageProvider, Global.ProjectFolderPath, Files!);

    /// <summary>Moves the account files to the folder the profile now lives in.</summary>
    public void RelocateAccounts() => Global.RelocateAccountFiles(Global.ProjectFolderPath);

    /// <summary>Moves the account files back, for when the copy did not get there.</summary>
    public void ReturnAccounts() => Global.RelocateAccountFiles(PreviousFolder);

    /// <summary>
    /// Marks the old copies rather than deleting them, and flushes the old
    /// location when it can be flushed.
    /// </summary>
    public Task MarkPreviousAsMovedAsync() =>
        StorageMigrator.MarkAsMovedAsync(Previous, PreviousFolder, Files!, DateTime.Today);
}
