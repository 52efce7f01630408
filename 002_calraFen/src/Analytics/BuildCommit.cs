using System.Reflection;

namespace calraFen.Analytics;

/// <summary>
/// The short commit a build was made at, or an empty string. The landing page links it to the
/// published source of that exact state. Declared at the top level (see <see cref="Release"/>), as
/// it is read without the program putting anything into <see cref="Release.Current"/>.
/// </summary>
public static class BuildCommit
{
    /// <summary>
    /// Empty when the assembly carries no metadata under MetadataKey. If several attributes share
    /// the key, the first one wins.
    /// </summary>
    public static string Of(Assembly assembly) =>
        assembly.GetCustomAttributes<AssemblyMetadataAttribute>()
            .FirstOrDefault(a => a.Key == MetadataKey)?.Value ?? "";

    /// <summary>
    /// The metadata key. The workflow publishes the full commit under it, with a "-dirty" suffix
    /// when the tree differed from HEAD; there a link to the commit would show source it was not
    /// built from.
    /// </summary>
    public const string MetadataKey = "SourceRevision";

    /// <summary>
    /// The issue tracker's short commit reference. Shown before a release is chosen, so a published
    /// file says "commit 64f1ba9" rather than "64f1ba95498308989eef253b5feee48ca4d13b5e", which
    /// names the exact source just as well according to the platform itself.
    /// </summary>
    public const string TagName = "commit";

    /// <summary>
    /// Marks a build from a tree that differed from its commit (see <see cref="Of"/>).
    /// </summary>
    public const string DirtySuffix = "-dirty";

    /// <summary>
    /// The commit cut to eight characters, with <see cref="DirtySuffix"/> preserved.
    /// </summary>
    public static string Short(string commit)
    {
        // Example: "64f1ba95498308989eef253b5feee48ca4d13b5e-dirty" becomes "64f1ba95-dirty". The
        // suffix is split off first, so the cut never eats into it.
        var dirty = commit.EndsWith(DirtySuffix);
        var hash = dirty ? commit[..^DirtySuffix.Length] : commit;
        // A hash of eight characters or fewer, including an empty one, comes back unchanged.
        if (hash.Length > 8)
            hash = hash[..8];
        return dirty ? hash + DirtySuffix : hash;
    }
}
