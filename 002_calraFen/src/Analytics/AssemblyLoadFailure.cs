namespace calraFen.Analytics;

/// <summary>
/// Recognizes the usual symptom of an unclean installation: a dependency assembly that does not
/// line up with the program assembly, so it is loaded from the mixed directory instead and fails
/// there with its version numbers inside the file name. The startup dialog (see
/// <see cref="StartupDiagnostics"/>) then names the affected feature instead of only reporting
/// the raw .NET text.
/// </summary>
public static class AssemblyLoadFailure
{
    /// <summary>
    /// The outermost load failure in the chain, if any. Only a file load failure or a file not
    /// found whose name carries version numbers counts: an <see cref="ArgumentException"/> is no
    /// load failure even when it names a file, as is a .NET assembly name that lost its
    /// "Version=" part.
    /// </summary>
    public static Exception? In(Exception error)
    {
        // Walks from the outer exception inward, so the first match found is the outermost one. A
        // chain with no match returns null.
        for (Exception? current = error; current != null; current = current.InnerException)
        {
            // A FileLoadException counts whatever its name. A FileNotFoundException counts only
            // with an assembly name, so a missing ordinary file is not reported as a load failure.
            if (current is System.IO.FileLoadException
                || (current is System.IO.FileNotFoundException { FileName: var name }
                    && name != null && IsAssemblyName(name)))
                return current;
        }
        return null;
    }

    /// <summary>
    /// A full .NET assembly name: a "Version=" part and no directory separator, so a file path
    /// that happens to reach one of these exceptions does not count as an assembly name.
    /// </summary>
    private static bool IsAssemblyName(string name) =>
        name.Contains("Version=", StringComparison.Ordinal)
        && name.IndexOfAny(['\\', '/']) < 0;
}
