/*
 * Runs a storage folder through up to four checks in a fixed order (exists, listable, writable,
 * and data files readable) and stops at the first failure. Each check appends a CheckStep to
 * Steps, and a failing one also adds text to Details, sets FailedStep and usually Error. A failing
 * step carries CheckActions whose delegates return a CheckOutcome when the user picks them, such
 * as copying the data files elsewhere or setting damaged files aside. The file check runs only for
 * the active folder.
 */
using System.IO;
using calraFen;
using calraFen.Storage;

namespace valbeZa.Storage;

/// <summary>
/// The checks a storage folder must pass, and the first step that failed.
///
/// Each check answers one question and stops at once: a folder that is gone has nothing to
/// list, and a folder that cannot be listed says nothing about writing.
/// </summary>
internal sealed class FolderCheck
{
    /// <summary>
    /// Holds one entry per check that ran, in run order; on a failure the last entry is the failed
    /// one, because Run returns right after it.
    /// </summary>
    public List<CheckStep> Steps { get; } = new();

    /// <summary>
    /// Holds failure descriptions built by StorageFailure.Describe; the file check can add several,
    /// one per unreadable file.
    /// </summary>
    public List<string> Details { get; } = new();

    private FolderCheck(string folder)
    {
        Folder = folder;
    }

    public string Folder { get; }

    /// <summary>
    /// Set only through the object initializer in Run, so it is fixed before any check builds its
    /// text.
    /// </summary>
    private string? _locationHint;

    /// <summary>
    /// Puts the hint after a blank line. For example, text "D:\Data" and hint "H" give "D:\Data",
    /// two newlines, then "H". With no hint the text is returned unchanged.
    /// </summary>
    private string WithHint(string text)
        => _locationHint is null ? text : text + Environment.NewLine + Environment.NewLine + _locationHint;

    /// <summary>True when every step passed.</summary>
    public bool Passed => Steps.All(s => s.State == CheckState.Ok);

    /// <summary>The check that stopped the run, or null when all passed.</summary>
    public string? FailedStep { get; private set; }

    /// <summary>The error the failed check hit, or null when it passed or there was none to show.</summary>
    public Exception? Error { get; private set; }

    /// <summary>
    /// Runs the checks in order. <paramref name="canChooseLocation"/> and <paramref name="copyTarget"/>
    /// only shape the actions offered on a failure; the checks themselves do not change.
    /// </summary>
    public static FolderCheck Run(string folder, bool isActive, bool canChooseLocation = false, string? copyTarget = null, string? locationHint = null)
    {
        // Each check below returns false once it has recorded its failure, and Run then returns at
        // once, so later checks never see a folder that an earlier check rejected.
        var check = new FolderCheck(folder)
        {
            _locationHint = locationHint,
        };
        if (!check.CheckExists(canChooseLocation))
        {
            return check;
        }

        if (!check.CheckListable())
        {
            return check;
        }

        if (!check.CheckWritable(copyTarget, canChooseLocation))
        {
            return check;
        }

        // The file check needs no pass/fail return because it is the last step.
        if (isActive)
        {
            check.CheckFiles();
        }

        return check;
    }

    private bool CheckExists(bool canChooseLocation)
    {
        bool exists;

        try
        {
            // Any probe error other than IOException or UnauthorizedAccessException is not caught
            // here and leaves Run.
            exists = Directory.Exists(Folder);
        }
        catch (Exception exception) when (exception is IOException or UnauthorizedAccessException)
        {
            // A folder that cannot be probed counts as missing.
            exists = false;
        }

        if (exists)
        {
            Steps.Add(new CheckStep(Properties.Resources.CheckFolderExists, CheckState.Ok, Folder));
            return true;
        }

        // The failed step's text names the folder, adds the missing-folder hint on a new line,
        // then appends the location hint, if any, after a blank line.
        var step = new CheckStep(
            Properties.Resources.CheckFolderExists,
            CheckState.Failed,
            WithHint(Folder + Environment.NewLine + Properties.Resources.StorageHintFolderMissing));

        step.Actions.Add(new CheckAction(
            Properties.Resources.CheckRecheck,
            () => new CheckOutcome.Recheck())
            { Id = "StepRecheck" });

        // Choosing another location is offered only when the caller allows it; Recheck is always
        // offered.
        if (canChooseLocation)
        {
            step.Actions.Add(new CheckAction(
                Properties.Resources.CheckChooseLocation,
                () => new CheckOutcome.ChooseLocation())
                { Id = "ChooseLocation" });
        }

        Steps.Add(step);
        // No exception was actually thrown here, so a DirectoryNotFoundException is made up only
        // to build the detail text, and Error stays null.
        Details.Add(StorageFailure.Describe(StorageFailure.Record(new DirectoryNotFoundException(Folder), "check folder", Folder)));
        FailedStep = "Exists";
        return false;
    }

    private bool CheckListable()
    {
        try
        {
            var directory = new DirectoryInfo(Folder);
            // Only files that Global.IsDataFileName accepts are counted, and subdirectories are
            // not listed.
            var dataFiles = directory.GetFiles()
                                     .Where(f => Global.IsDataFileName(f.Name))
                                     .ToList();

            // The empty case needs its own text because Max over an empty sequence throws. With
            // three data files, the summary is formatted with 3 and the newest LastWriteTime among
            // them.
            Steps.Add(new CheckStep(
                Properties.Resources.CheckFolderReadable,
                CheckState.Ok,
                dataFiles.Count == 0
                    ? Properties.Resources.StorageFolderSummaryEmpty
                    : string.Format(Properties.Resources.StorageFolderSummary, dataFiles.Count, dataFiles.Max(f => f.LastWriteTime))));
            return true;
        }
        catch (Exception exception) when (exception is IOException or UnauthorizedAccessException)
        {
            Steps.Add(new CheckStep(Properties.Resources.CheckFolderReadable, CheckState.Failed));
            Details.Add(StorageFailure.Describe(StorageFailure.Record(exception, "check folder", Folder)));
            Error = exception;
            FailedStep = "Listable";
            return false;
        }
    }

    private bool CheckWritable(string? copyTarget, bool canChooseLocation)
    {
        // A null result means the folder passed; any other result is the exception that the write
        // check hit.
        var error = Global.CheckDataFolder(Folder);
        if (error is null)
        {
            Steps.Add(new CheckStep(Properties.Resources.CheckFolderWritable, CheckState.Ok));
            return true;
        }

        // Action order is copy, choose another location, recheck, then help, and whichever of
        // these are offered are added in that order.
        var step = new CheckStep(Properties.Resources.CheckFolderWritable, CheckState.Failed, WithHint(WriteProblem(error)));

        // Copying out is the way past a read-only folder, but not into a folder that already holds accounts.
        if (copyTarget is not null
            && !Global.IsSameFolder(copyTarget, Folder)
            && !Global.FolderHasAccounts(copyTarget))
        {
            step.Actions.Add(new CheckAction(
                string.Format(Properties.Resources.CheckCopyAndUse, copyTarget),
                () => CopyInto(copyTarget),
                string.Format(Properties.Resources.CheckConfirmCopy, copyTarget))
                { Id = "CopyAndUse" });
        }

        if (canChooseLocation)
        {
            step.Actions.Add(new CheckAction(
                Properties.Resources.StorageChooseOther,
                () => new CheckOutcome.ChooseLocation(),
                Properties.Resources.StorageChooseOtherWarning)
                { Id = "ChooseOtherLocation" });
        }

        step.Actions.Add(new CheckAction(
            Properties.Resources.CheckRecheck,
            () => new CheckOutcome.Recheck())
            { Id = "StepRecheck" });
        // A sharing violation is explained by the locked-file text, so the help link is left out
        // in that case.
        if (!SharingRetry.IsSharingViolation(error))
        {
            step.Actions.Add(new CheckAction(
                Properties.Resources.CheckHelp,
                OpenHelp)
                { Id = "Help" });
        }

        Steps.Add(step);
        Details.Add(StorageFailure.Describe(error));
        Error = error;
        FailedStep = "Writable";
        return false;
    }

    private void CheckFiles()
    {
        // This does not take Folder; it works on whatever Global.FindUnreadableDataFiles reports.
        var unreadable = Global.FindUnreadableDataFiles();
        if (unreadable.Count == 0)
        {
            Steps.Add(new CheckStep(Properties.Resources.CheckFilesReadable, CheckState.Ok));
            return;
        }

        // Builds one line per file, "name: reason". The reason is damaged for an XmlException,
        // locked for a sharing violation, and unreadable otherwise.
        var step = new CheckStep(
            Properties.Resources.CheckFilesReadable,
            CheckState.Failed,
            string.Join(Environment.NewLine, unreadable.Select(f => Path.GetFileName(f.Path) + ": "
                + (f.Error is System.Xml.XmlException
                    ? Properties.Resources.CheckFileDamaged
                    : SharingRetry.IsSharingViolation(f.Error)
                        ? Properties.Resources.CheckFileLocked
                        : Properties.Resources.CheckFileUnreadable))));

        // Setting aside is offered only when CanSetAside holds for the whole list, so a single
        // locked file or the damaged account list hides it.
        if (CanSetAside(unreadable))
        {
            step.Actions.Add(new CheckAction(
                Properties.Resources.StorageSetAside,
                () =>
                {
                    // After the files are moved, Recheck makes the checks run again, which shows
                    // whether the files are now readable.
                    SetAside(unreadable);
                    return new CheckOutcome.Recheck();
                })
                { Id = "SetAside" });
        }

        step.Actions.Add(new CheckAction(
            Properties.Resources.CheckRecheck,
            () => new CheckOutcome.Recheck())
            { Id = "StepRecheck" });

        Steps.Add(step);
        Details.AddRange(unreadable.Select(f => StorageFailure.Describe(f.Error)));

        // Indexing is safe because the empty case returned above; only the first file's error is
        // kept in Error.
        Error = unreadable[0].Error;
        FailedStep = "Files";
    }

    private static string WriteProblem(Exception error) => SharingRetry.IsSharingViolation(error)
        ? Properties.Resources.CheckWriteLocked
        : Properties.Resources.CheckWriteFailed;

    private CheckOutcome? CopyInto(string target)
    {
        try
        {
            Directory.CreateDirectory(target);
            // One stamp is taken for the whole copy, so every displaced file from this run gets
            // the same date.
            var stamp = StorageFiles.Stamp(DateTime.Today);

            var provider = new WindowsStorageProvider();
            foreach (var file in new DirectoryInfo(Folder).GetFiles().Where(f => Global.IsDataFileName(f.Name)))
            {
                StorageFiles.CopyKeepingDisplaced(provider, file.FullName, Path.Combine(target, file.Name), stamp);
            }

            // Success tells the caller to switch to the target folder instead of the configured
            // one.
            return new CheckOutcome.UseFolder(target);
        }
        catch (Exception exception) when (exception is IOException or UnauthorizedAccessException)
        {
            // Files copied before the failure stay in the target. The warning is shown, then
            // Recheck keeps the user on the check screen.
            System.Windows.MessageBox.Show(
                exception.Message, Properties.Resources.CheckTitle, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
            return new CheckOutcome.Recheck();
        }
    }

    /// <summary>
    /// Whether every unreadable file is damaged XML and not the account list, so it can be set aside.
    /// </summary>
    internal static bool CanSetAside(IReadOnlyList<UnreadableFile> files)
        => files.All(f => f.Error is System.Xml.XmlException && !Global.IsAccountList(f.Path));

    /// <summary>
    /// Moves each damaged file out of the way.
    /// Stops and returns the file it could not move, or null when all were moved.
    /// </summary>
    internal static UnreadableFile? SetAside(IReadOnlyList<UnreadableFile> files)
    {
        foreach (var file in files)
        {
            try
            {
                Global.SetAsideDamagedFile(file.Path);
            }
            catch (Exception exception) when (exception is IOException or UnauthorizedAccessException)
            {
                // Files earlier in the list stay moved; the returned record pairs the path with
                // the new error, not the original one.
                return new UnreadableFile(file.Path, exception);
            }
        }

        return null;
    }

    /// <summary>
    /// Returns null rather than an outcome, since opening help leaves the check's state unchanged.
    /// </summary>
    private static CheckOutcome? OpenHelp()
    {
        try
        {
            calraFen.bralevoURLBuilder.OpenURL(calraFen.bralevoURLBuilder.URLTarget.StorageError, "StartupCheck");
        }
        catch (System.ComponentModel.Win32Exception)
        {
            // No browser to show it in.
        }

        return null;
    }
}
