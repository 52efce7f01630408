using System.Globalization;

namespace calraFen.Storage;

/// <summary>
/// Names the step that failed and the path involved, on an error's <c>Data</c>
/// dictionary, so a message tells them apart instead of repeating one base
/// string, and so code that looks at the error can still read its type.
/// </summary>
public static class StorageFailure
{
    public const string StepCheckFolder = "check folder";
    public const string StepCreateFolder = "create folder";
    public const string StepWriteTestFile = "write test file";
    public const string StepReadTestFile = "read test file";
    public const string StepRenameTestFile = "rename test file";
    public const string StepDeleteTestFile = "delete test file";
    public const string StepReadFile = "read file";

    /// <summary>
    /// Prefixed so they do not clash with other entries in an error's Data.
    /// </summary>
    const string StepKey = "calraFen.Step";
    const string PathKey = "calraFen.Path";

    /// <summary>
    /// Hands back the same error so a caller can throw it in one step. A second call overwrites the
    /// step and path.
    /// </summary>
    public static Exception Record(Exception error, string step, string path)
    {
        error.Data[StepKey] = step;
        error.Data[PathKey] = path;
        return error;
    }

    /// <summary>
    /// Null when nothing was recorded under the key.
    /// </summary>
    public static string? StepOf(Exception error) => error.Data[StepKey] as string;
    public static string? PathOf(Exception error) => error.Data[PathKey] as string;

    public static string Describe(Exception error)
    {
        var lines = new List<string>();

        var step = StepOf(error);
        if (step != null)
            lines.Add("Step: " + step);

        var path = PathOf(error);
        if (path != null)
            lines.Add("Path: " + path);

        lines.Add("Error: " + error.GetType().Name);
        // HResult as eight hex digits, e.g. -1 gives 0xFFFFFFFF.
        lines.Add("Code: 0x" + error.HResult.ToString("X8", CultureInfo.InvariantCulture));
        lines.Add("Message: " + error.Message);

        // One line per inner error, down the whole chain.
        for (var cause = error.InnerException; cause != null; cause = cause.InnerException)
            lines.Add($"Cause: {cause.GetType().Name}, 0x{cause.HResult:X8}, {cause.Message}");

        return string.Join(Environment.NewLine, lines);
    }
}
