using System;
using System.IO;
using calraFen.Storage;
using valbeZa.Storage;

namespace valbeZa.Upgrade;

/// <summary>
/// Tracks down an existing copy of the accounts kept by the Windows Store version.
/// </summary>
internal static class StoreCopy
{
    /// <summary>
    /// Store installation folders under Packages are named this, then an underscore and a suffix.
    /// CopyOfAnotherInstallation matches on that pattern.
    /// </summary>
    private const string PackageName = "37965Bravavio.org.calrafen";
    private const string FolderName = "calraFen";

    /// <summary>
    /// The search runs once per process, so a copy that appears or vanishes later is not noticed.
    /// </summary>
    private static readonly Lazy<string> _folder = new(Find);

    /// <summary>
    /// Returns the folder a copy of the data tree holds accounts in, or null if no copy is known.
    /// </summary>
    public static string Folder => _folder.Value;

    /// <summary>
    /// Returns the folder a copy of the data tree holds accounts in, or null if no copy is known.
    /// </summary>
    private static string Find()
    {
        try
        {
            // A folder known from the global folders wins. If it holds no accounts the result is
            // null, and no other place is searched.
            var known = calraFen.Global.Folders.StoreCopy;

            if (known != null)
            {
                return HoldsAccounts(known) ? known : null;
            }

            // A packaged install looks at its own private copy, and an unpackaged one at the
            // folders of a Store installation.
            return PackagedAppData.IsPackaged ? OwnCopy() : CopyOfAnotherInstallation();
        }
        catch (Exception exception)
        {
            // The upgrade is only a migration, so a failure here must not stop the accounts being opened.
            if (exception is not (IOException or UnauthorizedAccessException))
            {
                // Access and I/O failures are expected here and are not logged.
                AnalyticsHelper.Current.LogException(exception);
            }

            return null;
        }
    }

    /// <summary>
    /// Returns the installation's own redirected copy of the roaming folder, or null if that is gone or does not belong
    /// to it.
    /// </summary>
    private static string OwnCopy()
    {
        var own = Path.Combine(global::Windows.Storage.ApplicationData.Current.LocalCacheFolder.Path, "Roaming", FolderName);
        var genuine = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), FolderName);

        // When writes to the genuine folder are redirected, the private copy is the live data
        // folder rather than a separate copy, so it does not count.
        return HoldsAccounts(own) && PackagedAppData.RedirectedTo(genuine) == null ? own : null;
    }

    /// <summary>
    /// Returns the Roaming copy of the data tree of another installation of the app, or null if there is none.
    /// </summary>
    private static string CopyOfAnotherInstallation()
    {
        var packages = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Packages");

        if (!Directory.Exists(packages))
        {
            return null;
        }

        // The first matching package that holds accounts is taken. The order in which the folders
        // are listed is not defined.
        foreach (var package in Directory.GetDirectories(packages, PackageName + "_*"))
        {
            var candidate = Path.Combine(package, "LocalCache", "Roaming", FolderName);

            if (HoldsAccounts(candidate))
            {
                return candidate;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns true if the folder exists and has at least one account in it.
    /// </summary>
    private static bool HoldsAccounts(string folder)
    {
        return Directory.Exists(folder) && calraFen.Storage.AccountFileSummary.ForFolder(folder).Count > 0;
    }

    /// <summary>
    /// Copies the known copy of the data tree, if any, into a new dated folder inside the backup folder.
    /// </summary>
    public static void KeepIn(string backupFolder)
    {
        var source = Folder;

        if (source == null)
        {
            return;
        }

        try
        {
            // The folder is named "Store-" followed by today's stamp, passed through UnusedName.
            var target = calraFen.Storage.StorageFiles.UnusedName(Local, Path.Combine(backupFolder, "Store-" + calraFen.Storage.StorageFiles.Stamp(DateTime.Today)));

            CopyTree(source, target);
        }
        catch (Exception exception) when (exception is IOException or UnauthorizedAccessException)
        {
            // The error is logged and swallowed, so the upgrade goes on without this backup. Files
            // copied so far stay where they are.
            AnalyticsHelper.Current.LogException(exception);
        }
    }

    private static readonly WindowsStorageProvider Local = new();

    /// <summary>
    /// Copies a folder, file by file, without overwriting what already sits at the target.
    /// </summary>
    private static void CopyTree(string sourceFolder, string targetFolder)
    {
        Directory.CreateDirectory(targetFolder);

        foreach (var file in Directory.GetFiles(sourceFolder))
        {
            // An existing file makes File.Copy throw. That ends the whole copy, and KeepIn logs
            // it.
            File.Copy(file, Path.Combine(targetFolder, Path.GetFileName(file)), overwrite: false);
        }

        foreach (var folder in Directory.GetDirectories(sourceFolder))
        {
            CopyTree(folder, Path.Combine(targetFolder, Path.GetFileName(folder)));
        }
    }
}
