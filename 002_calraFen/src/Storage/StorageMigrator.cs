using calraFen.Cloud;

namespace calraFen.Storage;

/// <summary>
/// Copies a profile's files from one storage location to another, and retires
/// the copies it leaves behind.
///
/// <para>
/// Nothing here knows what the files are: the callers pass the paths the source
/// reports.
/// </para>
/// </summary>
public static class StorageMigrator
{
    /// <summary>
    /// Copies <paramref name="sourcePaths"/> into <paramref name="targetFolder"/> of
    /// <paramref name="target"/>.
    ///
    /// <para>
    /// Each file is attempted on its own: the copies that succeed are left in
    /// place, each that fails is listed with its cause, and a target that has
    /// to be flushed reports a failed flush apart, as the upload error.
    /// </para>
    /// </summary>
    public static async Task<StorageMigrationResult> CopyAsync(IStorageProvider source, IStorageProvider target, string targetFolder, IEnumerable<string> sourcePaths)
    {
        var result = new StorageMigrationResult();

        foreach (var sourcePath in sourcePaths)
        {
            var name = Path.GetFileName(sourcePath);
            // A path with no file name part is skipped, and lands in neither Copied nor Failed.
            if (string.IsNullOrEmpty(name))
                continue;

            // A source file that does not exist is skipped silently, and lands in neither list.
            try
            {
                // Buffered first so the write is handed the bytes rather than
                // held open across the read, and so a provider that streams its
                // source still has a fixed length to declare.
                if (!source.FileExists(sourcePath))
                    continue;

                byte[] bytes;
                using (var input = source.OpenRead(sourcePath))
                using (var buffered = new MemoryStream())
                {
                    input.CopyTo(buffered);
                    bytes = buffered.ToArray();
                }

                target.WriteFile(Path.Combine(targetFolder, name), output => output.Write(bytes, 0, bytes.Length));
                result.Copied.Add(name);
            }
            catch (Exception ex)
            {
                // Recorded under the bare file name, and the loop goes on with the next file.
                result.Failed.Add((name, ex));
            }
        }

        // Flushes even when nothing was copied or every copy failed.
        if (target is IFlushableStorage flushable)
        {
            try
            {
                await flushable.FlushAsync();
            }
            catch (Exception ex)
            {
                result.UploadError = ex;
            }
        }

        return result;
    }

    /// <summary>
    /// Leaves the copies marked as moved rather than deleted, so the user still
    /// has a recent one to go back to in case the new location turns out to be
    /// wrong — and flushes the source when it can be flushed.
    /// </summary>
    public static async Task MarkAsMovedAsync(IStorageProvider source, string sourceFolder, IEnumerable<string> paths, DateTime movedOn)
    {
        // Appended after the whole name, e.g. "x.dat" becomes "x.dat.moved-" followed by the
        // yyyy-MM-dd stamp.
        var marker = ".moved-" + StorageFiles.Stamp(movedOn);

        foreach (var path in paths)
        {
            try
            {
                // Asked rather than tolerated, so the marker is never spent on
                // a name nothing sits under.
                if (!source.FileExists(path))
                    continue;

                // A bare file name is resolved against sourceFolder. Otherwise the file is renamed
                // in its own folder.
                var directory = Path.GetDirectoryName(path);
                var folder = string.IsNullOrEmpty(directory) ? sourceFolder : directory;
                source.MoveFile(path, Path.Combine(folder!, Path.GetFileName(path) + marker));
            }
            catch
            {
                // A file that cannot be marked is left as it is.
            }
        }

        if (source is IFlushableStorage flushable)
        {
            try
            {
                await flushable.FlushAsync();
            }
            catch
            {
                // A failed flush leaves the marked files as they are.
            }
        }
    }
}
