using System.IO;
using calraFen.Storage;
using Microsoft.Win32;

namespace valbeZa.Storage;

/// <summary>
/// What Windows says about a folder: where it really lies, on what kind of drive, and which of its
/// folders are not fit to keep data in.
/// </summary>
internal static class WindowsFolders
{
    /// <summary>
    /// Read from HKEY_LOCAL_MACHINE by ControlledFolderAccessOn.
    /// </summary>
    private const string ControlledFolderAccessKey =
        @"SOFTWARE\Microsoft\Windows Defender\Windows Defender Exploit Guard\Controlled Folder Access";

    /// <summary>The full path of a folder, with a link or junction at its end followed to its target.</summary>
    public static string Resolve(string folder)
    {
        var full = Path.GetFullPath(folder);
        try
        {
            // Only the folder itself is checked for being a link, and true follows a chain of
            // links to its final target. A folder that is not a link, or does not exist, keeps its
            // full path.
            return Directory.Exists(full) ? new DirectoryInfo(full).ResolveLinkTarget(true)?.FullName ?? full : full;
        }
        catch (Exception problem) when (problem is IOException or UnauthorizedAccessException)
        {
            return full;
        }
    }

    /// <summary>The kind of drive a folder lies on; a network path is a network drive.</summary>
    public static DriveType DriveTypeOf(string folder)
    {
        var full = Path.GetFullPath(folder);
        // UNC paths count as network without the drive being queried.
        if (full.StartsWith(@"\\", StringComparison.Ordinal))
            return DriveType.Network;
        try
        {
            // A path without a usable root gives Unknown instead of throwing.
            return new DriveInfo(Path.GetPathRoot(full)!).DriveType;
        }
        catch (Exception problem) when (problem is ArgumentException or IOException)
        {
            return DriveType.Unknown;
        }
    }

    /// <summary>The folders of this computer that are never safe for account data.</summary>
    public static KnownFolders Known() => new()
    {
        // A packaged app's writes to the application data folders land in the package's private copy.
        Redirected = PackagedAppData.IsPackaged
            ? Folders(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolder.LocalApplicationData)
            : [],
        System = Folders(Environment.SpecialFolder.Windows, Environment.SpecialFolder.System,
            Environment.SpecialFolder.SystemX86, Environment.SpecialFolder.ProgramFiles,
            Environment.SpecialFolder.ProgramFilesX86),
        Temporary = [Path.GetTempPath(), .. Folders(Environment.SpecialFolder.InternetCache)],
        Protected = ControlledFolderAccessOn()
            ? Folders(Environment.SpecialFolder.MyDocuments, Environment.SpecialFolder.MyPictures,
                Environment.SpecialFolder.MyVideos, Environment.SpecialFolder.MyMusic,
                Environment.SpecialFolder.Desktop, Environment.SpecialFolder.Favorites)
            : [],
        OneDrive = new[] { "OneDrive", "OneDriveConsumer", "OneDriveCommercial" }
            .Select(Environment.GetEnvironmentVariable)
            .Where(p => !string.IsNullOrEmpty(p)).Select(p => p!).Distinct(StringComparer.OrdinalIgnoreCase).ToList(),
    };

    /// <summary>
    /// GetFolderPath returns an empty string for a folder this system does not have, and those
    /// entries are dropped.
    /// </summary>
    private static List<string> Folders(params Environment.SpecialFolder[] folders)
        => folders.Select(Environment.GetFolderPath).Where(p => p.Length > 0).ToList();

    /// <summary>Whether Windows' controlled folder access guards the user's folders.</summary>
    private static bool ControlledFolderAccessOn()
    {
        // Keeps the registry call away from other platforms.
        if (!OperatingSystem.IsWindows())
            return false;
        try
        {
            using var key = Registry.LocalMachine.OpenSubKey(ControlledFolderAccessKey);
            // Only the value 1 counts as on. A missing key, a missing value or any other number
            // counts as off.
            return key?.GetValue("EnableControlledFolderAccess") is int mode && mode == 1;
        }
        catch (Exception problem) when (problem is System.Security.SecurityException or UnauthorizedAccessException or IOException)
        {
            return false;
        }
    }
}
