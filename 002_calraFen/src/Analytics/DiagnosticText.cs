using System.Text.RegularExpressions;

namespace calraFen.Analytics;

/// <summary>
/// Removes the local file system path a .NET exception text carries before such text is put
/// somewhere a user publishes it. The caller's account carries the project numbers and names
/// (see <see cref="Issue"/>), and a run from an extracted version folder writes a
/// DirectoryNotFoundException text with that folder's real path into the exception file (see
/// <see cref="Log.Underlying"/>): nothing that names the project may travel off the caller's
/// computer this way. Guarded by <c>DesktopFrontend.IssueReport</c>.
/// </summary>
public static class DiagnosticText
{
    /// <summary>
    /// Put in where a path stood. A simple placeholder, because the exception text has no
    /// separator convention anyway: Windows paths appear with both <c>\</c> and <c>/</c>.
    /// </summary>
    public const string PathPlaceholder = "<path>";

    /// <summary>
    /// Put in for the file called by name (the database file's name doubling as account name).
    /// </summary>
    public const string FilePlaceholder = "<file>";

    // A root the way .NET writes it: <c>C:\</c>, <c>file://C:/</c> or a UNC <c>\\server\share\</c>,
    // with at least one more separator after it, so a message's own colon ("... hr: wird ...",
    // "... folgt: 192.168.0.1\C$\") is not a path. A path without a drive anywhere in the Windows
    // exceptions (relative ones, rooted at the current directory) still begins with one.
    private const string PathStart = @"(?:file:/+[A-Za-z]:|(?<![A-Za-z0-9])[A-Za-z]:|\\\\[^\\/\s'""]+)[\\/]";

    /// <summary>
    /// Quoted with any quote character .NET uses for file names (', ", „“”). The path below spans
    /// no line break and no quote, so neither an apostrophe in a following message nor a
    /// missing closing quote runs it on, and the account name after the closing quote survives.
    /// </summary>
    private static readonly Regex QuotedPath = new(
        @"(?<open>['""„“”])(?<path>" + PathStart + @"[^'""„“”\r\n]*)(?<close>['""„“”])",
        RegexOptions.CultureInvariant);

    /// <summary>
    /// Unquoted, as a bare message or a StackTrace file/line ("in C:\...:line 3", several per
    /// trace). Ends at white space, a quote or a character Windows does not allow in a file name:
    /// the account name after a path is kept, and a path followed straight by a quote is cut at it.
    /// </summary>
    private static readonly Regex BarePath = new(
        PathStart + @"(?:[^\\/\r\n'""<>|*?:]*[\\/])*[^\s\\/'""<>|*?:]*",
        RegexOptions.CultureInvariant);

    /// <summary>
    /// The save files called by name; the suffixes follow
    /// <c>calraFen.Desktop.DesktopApplication.FileType</c>.
    /// </summary>
    private static readonly Regex KorFile = new(
        @"[^\s\\/'""<>|*?:„“”]+\.(?<extension>koracc|kordata|korcfg|korbak)\b",
        RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

    /// <summary>
    /// The extension a masked path ended in, kept after the placeholder so the kind of file
    /// stays readable.
    /// </summary>
    private static readonly Regex Extension = new(@"\.[A-Za-z0-9]{1,8}$", RegexOptions.CultureInvariant);

    /// <summary>
    /// Replaces every file system path in <paramref name="text"/> by <see cref="PathPlaceholder"/>,
    /// keeping the path's extension, and every save file's name by <see cref="FilePlaceholder"/>.
    /// Null and empty text come back as they are.
    /// </summary>
    [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull(nameof(text))]
    public static string? Mask(string? text)
    {
        if (string.IsNullOrEmpty(text))
            return text;
        // Quoted paths go first, because the quotes bound a path that contains spaces. The
        // "<path>" put in has no drive or UNC root, so the bare pass below cannot match it again.
        text = QuotedPath.Replace(text, m => m.Groups["open"].Value + Placeholder(m.Groups["path"].Value) + m.Groups["close"].Value);
        // Bare paths end at white space, so a path with spaces is only wholly masked if the quoted
        // pass already caught it.
        text = BarePath.Replace(text, m => Placeholder(m.Value));
        return KorFile.Replace(text, m => FilePlaceholder + "." + m.Groups["extension"].Value);
    }

    private static string Placeholder(string path)
    {
        // A sentence-ending separator after the path is kept: the placeholder is not sentence
        // punctuation, so " nicht gefunden C:\Temp\dev." would leave no full stop otherwise.
        var trimmed = path.TrimEnd('.', ',', ';', ')');
        // Example: "C:\Temp\dev.txt." gives "<path>.txt." and "C:\Temp\dev." gives "<path>.". The
        // trailing punctuation is cut off before looking for the extension and put back after it.
        return PathPlaceholder + Extension.Match(trimmed).Value + path[trimmed.Length..];
    }
}
