using System.Globalization;

namespace calraFen.Storage;

/// <summary>
/// Small helpers a provider does not know anything about.
/// </summary>
public static class StorageFiles
{
    /// <summary>The date as it is written into the name of a displaced or moved copy.</summary>
    public static string Stamp(DateTime day) => day.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

    /// <summary>
    /// The first name free under <paramref name="stem"/>, with " (2)", " (3)" and
    /// so on before the extension, as Windows numbers copies.  With
    /// <paramref name="numbered"/> the bare name counts as taken from the
    /// start, so the first copy is already " (2)".
    /// </summary>
    public static string NumberedName(string stem, string extension, Func<string, bool> isFree, bool numbered = false)
    {
        // No upper bound: it tries until isFree accepts. "Report" with ".pdf" tries "Report.pdf",
        // then "Report (2).pdf".
        for (var copy = numbered ? 2 : 1; ; copy++)
        {
            var name = (copy == 1 ? stem : $"{stem} ({copy})") + extension;
            if (isFree(name))
                return name;
        }
    }
    /// <summary>
    /// The first of <paramref name="path"/> and <c>path-2</c>, <c>path-3</c>,
    /// … that nothing occupies — file or folder.
    /// </summary>
    public static string UnusedName(IStorageProvider storage, string path)
    {
        var candidate = path;
        // The suffix goes after the whole path, extension included: "a.txt" becomes "a.txt-2". It
        // keeps trying until neither a file nor a folder is there.
        for (var copy = 2; storage.FileExists(candidate) || storage.DirectoryExists(candidate); copy++)
            candidate = path + "-" + copy;
        return candidate;
    }
    /// <summary>
    /// Whether two files hold the same bytes.
    /// </summary>
    public static bool SameContent(IStorageProvider storage, string a, string b)
    {
        // Both files are read whole into memory. Different lengths compare unequal.
        using var first = new MemoryStream();
        using var second = new MemoryStream();
        using (var input = storage.OpenRead(a))
            input.CopyTo(first);
        using (var input = storage.OpenRead(b))
            input.CopyTo(second);
        return first.ToArray().AsSpan().SequenceEqual(second.ToArray());
    }
    /// <summary>
    /// Copies <paramref name="from"/> over <paramref name="to"/>, but if another
    /// file already stands there with different content, moves it to a kept
    /// name first and says where, instead of overwriting it.
    ///
    /// <para>
    /// Returns where the old file went, or <c>null</c> when nothing stood at
    /// <paramref name="to"/> (or an identical copy already did, in which case
    /// nothing is written).
    /// </para>
    /// </summary>
    public static string? CopyKeepingDisplaced(IStorageProvider storage, string from, string to, string stamp)
    {
        string? displaced = null;
        if (storage.FileExists(to))
        {
            // Identical content means nothing is moved and nothing is written.
            if (SameContent(storage, from, to))
                return null;

            // Becomes to + ".replaced-" + stamp, with -2, -3 and so on added when that is taken.
            displaced = UnusedName(storage, to + ".replaced-" + stamp);
            // Moved away before the write, so the old content survives. If the write then fails,
            // nothing stands at to.
            storage.MoveFile(to, displaced);
        }

        storage.WriteFile(to, stream =>
        {
            using var input = storage.OpenRead(from);
            input.CopyTo(stream);
        });
        return displaced;
    }
}
