using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using calraFen;
using calraFen.Cloud;
using calraFen.Storage;
using valbeZa.Cloud;
using valbeZa.Controls;
using valbeZa.Dialogs;
using valbeZa.Upgrade;

namespace valbeZa.Storage;

internal static class StorageBootstrap
{
    /// <summary>
    /// Blank until settings are loaded or first start records them.
    /// </summary>
    public static DeviceSettings Device { get; private set; } = new();

    private static DeviceSettingsStore Store = new(DeviceSettingsStore.LocalConfigFolder);
    /// <summary>
    /// Gates the writes to the settings file made by SaveCloudTokens and ApplyDeviceSettings. Until
    /// settings were loaded or recorded, Device is only a blank default, and writing it would
    /// replace the stored settings.
    /// </summary>
    private static bool _deviceKnown;
    public static CloudStorageConnector Connector { get; } = new();

    /// <summary>The location the program currently works in.</summary>
    public static StorageLocationConfig Current
    {
        get => _current;
        // Every assignment also reports the location tag to analytics.
        private set
        {
            _current = value;
            AnalyticsHelper.SetStorageLocation(LocationTag(value));
        }
    }

    private static StorageLocationConfig _current = new();

    /// <summary>One entry per folder choice analytics tells apart.</summary>
    internal static string LocationTag(StorageLocationConfig config)
        => IsPortable ? "Portable" : config.Kind switch
        {
            StorageLocationKind.OneDrive => "OneDrive",
            StorageLocationKind.GoogleDrive => "GoogleDrive",
            _ when !string.IsNullOrEmpty(config.FolderId)
                   && !Global.IsSameFolder(config.FolderId, Global.DefaultDataFolderPath) => "Folder",
            _ => "Default",
        };

    /// <summary>
    /// Portable exactly when a base settings data folder is set.
    /// </summary>
    public static bool IsPortable => Global.BaseSettingsDataFolder != null;

    public static bool InitializeAtStartup()
    {
        if (IsPortable)
        {
            // Nothing is loaded before the portable folder is open. The fresh settings stand in
            // until the portable store is read.
            Device = new DeviceSettings();
            if (!OpenAtStartup())
                return false;

            // The portable store lives under Global.ProjectFolderPath, so it is read only after
            // OpenAtStartup has made the folder usable.
            Store = DeviceSettingsStore.ForPortable(Global.ProjectFolderPath);
            if (!TryLoadDeviceSettings(out DeviceSettings? portableSettings))
                return false;

            Device = portableSettings ?? new DeviceSettings();
            // A portable install always works locally, whatever location the loaded settings
            // carried.
            Device.Location = new StorageLocationConfig { Kind = StorageLocationKind.Local };
            _deviceKnown = true;
            return UpgradeStart.ConvertIfNeeded() && WarnIfElevated();
        }

        if (!TryLoadDeviceSettings(out DeviceSettings? savedSettings))
            return false;

        // Null means no settings file yet. _deviceKnown stays false, so nothing is written until
        // the first start has recorded a location.
        if (savedSettings == null)
        {
            if (!UpgradeStart.FirstStart())
                return false;
        }
        else
        {
            Device = savedSettings;
            _deviceKnown = true;
        }
        // Each step runs only when the one before succeeded; any false stops startup.
        return OpenAtStartup() && UpgradeStart.ConvertIfNeeded() && WarnIfElevated();
    }

    /// <summary>End of the chain: a person who refused has either
    /// restarted, or judged the consequences and said go ahead.</summary>
    private static bool WarnIfElevated()
        => UpgradeStart.ElevationAccepted || !Elevation.IsElevatedByUac || Elevation.AskToRestartNormally();

    /// <summary>A settings file we cannot read blocks startup: continuing would fall
    /// through to OpenAtStartup and could write a fresh — empty — data folder.</summary>
    private static bool TryLoadDeviceSettings(out DeviceSettings? device)
    {
        // Loops until the file loads or the person picks anything but Retry. Only I/O, access and
        // XML errors are caught; others propagate.
        while (true)
        {
            try
            {
                device = Store.Load();
                return true;
            }
            catch (Exception problem) when (problem is IOException || problem is UnauthorizedAccessException
                                                                   || problem is System.Xml.XmlException)
            {
                var problem2 = StorageProblem.FilesUnreadable([new UnreadableFile(Store.FilePath, problem)]);
                if (StorageUnavailableWindow.Ask(problem2) != StorageUnavailableChoice.Retry)
                {
                    device = null;
                    return false;
                }
            }
        }
    }

    /// <summary>The cloud sign-in stored on this device, as text.</summary>
    internal static string? LoadCloudTokens() => Store.CloudTokensJson;

    /// <summary>Keeps the sign-in on the device it was granted for.</summary>
    internal static void SaveCloudTokens(string? json)
    {
        // The tokens are always handed to the store, but reach disk only once the device is known.
        // Before that they wait for the next save.
        Store.CloudTokensJson = json;
        if (_deviceKnown)
            Store.Save(Device);
    }

    public static void ApplyDeviceSettings()
    {
        Device.ApplyTo(Global.Settings);
        // Saves only when the call returns true, and only for a known device.
        if (Device.EnsureDeviceIdentity(DeviceSettingsStore.ComputerKey()) && _deviceKnown)
            Store.Save(Device);
        Global.DeviceId = Device.DeviceId;
    }

    public static void StoreDevice() => Store.Save(Device);

    public static void SaveDeviceSettings()
    {
        Device.CaptureFrom(Global.Settings);
        Store.Save(Device);
    }

    // ---- startup: does what we stored still work? ----

    /// <summary>Makes the data folder usable, or goes no further: cancelling here ends
    /// the program rather than run without the data it needs.</summary>
    private static bool OpenAtStartup()
    {
        if (!Device.Location.IsCloud)
            return OpenLocalFolderAtStartup();

        // The first attempt uses the stored sign-in without prompting. A retry signs in only when
        // the shown problem asks for it.
        var signIn = false;
        while (true)
        {
            var problem = TryActivate(Device.Location, null, signIn);
            // Data files are checked only once the location itself was reached.
            var unreadable = problem is null ? Global.FindUnreadableDataFiles() : [];
            // A location that cannot be used takes precedence over unreadable files.
            var shown = problem is not null ? WithWayOut(problem)
                      : unreadable.Count > 0 ? WithSetAside(StorageProblem.FilesUnreadable(unreadable), unreadable)
                      : null;
            if (shown is null) return true;

            switch (StorageUnavailableWindow.Ask(shown))
            {
                case StorageUnavailableChoice.Retry:
                    // The next attempt signs in afresh where the problem asks for it.
                    signIn = shown.SignsIn;
                    continue;
                // This guarded case must stay above the plain Alternative case. Otherwise a
                // set-aside offer for unreadable files would open the location picker instead.
                case StorageUnavailableChoice.Alternative when problem is null:
                    // The folder reached: the files in it could not be read.
                    var notSetAside = FolderCheck.SetAside(unreadable);
                    if (notSetAside is null) continue; // all set aside — open again
                    if (StorageUnavailableWindow.Ask(StorageProblem.FilesUnreadable([notSetAside]))
                        == StorageUnavailableChoice.Retry)
                        continue;       // ready to try reading them again
                    return false;
                case StorageUnavailableChoice.Alternative:
                    // The result is ignored: after a cancelled choice the loop simply retries the
                    // same location.
                    ChooseOtherLocation();
                    continue;
                default:
                    return false;
            }
        }
    }

    /// <summary>
    /// Resolves a local location through the folder checks.
    /// Returns false only when the whole startup chain should stop.
    /// </summary>
    private static bool OpenLocalFolderAtStartup()
    {
        while (true)
        {
            var unavailable = TryActivate(Device.Location, null);
            var path = ResolveLocalFolder(Device.Location);
            // The default folder is passed only when not portable and the resolved path differs
            // from it; otherwise null.
            var unchanged = IsPortable || Global.IsSameFolder(path, Global.DefaultDataFolderPath) ? null : Global.DefaultDataFolderPath;
            var check = FolderCheck.Run(path, unavailable is null, !IsPortable, unchanged,
                IsPortable ? string.Format(Properties.Resources.StorageHintBaseSettings, Global.BaseSettingsFilePath) : null);
            if (check.Passed)
            {
                // The folder checks passed but activation failed: Retry loops, anything else stops
                // startup.
                if (unavailable is null) return true;
                if (StorageUnavailableWindow.Ask(unavailable) == StorageUnavailableChoice.Retry) continue;
                return false;
            }

            switch (StartupCheckWindow.Ask(check))
            {
                case CheckOutcome.Recheck:
                    continue;
                case CheckOutcome.UseFolder use:
                    // Saved at once, so the next start opens the chosen folder. The default folder
                    // is stored unpinned as "".
                    Device.Location = LocalFolder(PinnedFolderId(use.Folder));
                    Store.Save(Device);
                    continue;
                case CheckOutcome.ChooseLocation:
                    // Breaking out of the switch happens only when the newly chosen location is a
                    // cloud. Control then reaches the final return, which reopens through the
                    // cloud path. A local choice just loops and checks the new folder.
                    if (ChooseOtherLocation() && Device.Location.IsCloud) break;
                    continue;
                default:
                    return false;
            }
            // Reached only through the break above; every other case either loops or returns.
            return OpenAtStartup();
        }
    }

    /// <summary>
    /// A portable install cannot pick another location. It gets a hint about the base settings file
    /// instead of an alternative.
    /// </summary>
    private static StorageProblem WithWayOut(StorageProblem problem)
        => IsPortable
            ? problem with
            {
                Hints = problem.Hints + Environment.NewLine + Environment.NewLine
                      + string.Format(Properties.Resources.StorageHintBaseSettings, Global.BaseSettingsFilePath)
            }
            : problem with
            {
                Alternative = new StorageAlternative(
                    Properties.Resources.StorageChooseOther,
                    Properties.Resources.StorageChooseOtherWarning)
            };

    /// <summary>Only when the folder allows the files to be renamed.</summary>
    private static StorageProblem WithSetAside(StorageProblem problem,
        IReadOnlyList<UnreadableFile> files) =>
        FolderCheck.CanSetAside(files) ? problem with
        {
            Alternative = new StorageAlternative(
                Properties.Resources.StorageSetAside,
                Properties.Resources.StorageSetAsideWarning)
        } : problem;

    private static bool ChooseOtherLocation()
    {
        if (Elevation.RefuseLocationChange())
            return false;

        var window = new StorageLocationWindow(Device.Location);
        // ShowDialog returns bool?; only true with a selection counts.
        if (window.ShowDialog() != true || window.SelectedLocation is null)
            return false;

        Device.Location = window.SelectedLocation;
        Store.Save(Device);
        return true;
    }

    /// <summary>The last chance before the program stops on an error it
    /// could not fix itself.</summary>
    [System.Diagnostics.CodeAnalysis.DoesNotReturn]
    public static void ExitAfterLoadFailure(Exception error)
    {
        // Retry starts a new process; this one exits either way, with code 0.
        if (StorageUnavailableWindow.Ask(StorageProblem.LoadFailed(error))
            == StorageUnavailableChoice.Retry)
            StartAgain();
        Environment.Exit(0);
    }

    /// <summary>
    /// Relaunches the installed executable through the shell, so the copy that
    /// opens is independent of this one and it is safe for the caller to exit
    /// right after.
    /// </summary>
    internal static void StartAgain()
    {
        var exe = System.Diagnostics.Process.GetCurrentProcess().MainModule!.FileName;
        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(exe, "--restart")
        {
            UseShellExecute = true,
        });
    }

    /// <summary>Snapshots go with the data: in the program folder when portable,
    /// else in the default data folder.</summary>
    public static string BackupFolder =>
        IsPortable ? Path.Combine(Global.ProjectFolderPath, "Backups")
                   : Path.Combine(Global.DefaultDataFolderPath, "Backups");

    /// <summary>The folder to write a snapshot into: the backup folder,
    /// or failing that one in the config folder.
    /// A silent write into one that is not writable would just look like it worked.</summary>
    internal static string? UsableBackupFolder(
        out IReadOnlyList<(string folder, string problem)> refused)
    {
        var problems = new List<(string, string)>();
        refused = problems;
        // Backup folder first, the config folder as fallback; portable tries only the first.
        var candidates = IsPortable
            ? new[] { BackupFolder }
            : new[] { BackupFolder, Path.Combine(Global.CreateAndGetConfigFolderPath(), "Backups") };
        foreach (var folder in candidates)
        {
            // create: true makes the folder when missing.
            var problem = Global.CheckDataFolder(new WindowsStorageProvider(), folder, create: true);
            if (problem is null) return folder;
            problems.Add((folder, problem.Message));
        }
        return null;
    }

    /// <summary>Where a folder chosen in code (a restored backup) belongs: a pinned one keeps its pin,
    /// the ordinary location stays the ordinary location.</summary>
    internal static StorageLocationConfig LocalLocation(string folder) => LocalFolder(PinnedFolderId(folder));

    /// <summary>Points the program at a local folder.</summary>
    internal static void PointAtLocalFolder(string folder)
    {
        Global.StorageProvider = new WindowsStorageProvider();
        UseLocalFolder(folder);
        Current = LocalLocation(folder);
    }

    /// <summary>Records a folder change the data layer already made — restoring a backup, leaving the
    /// one that was deleted — so the next start opens where the user now works and not
    /// at a folder that is gone.</summary>
    internal static void RecordLocation(StorageLocationConfig location)
    {
        Device.Location = location;
        SaveKnownDevice();
    }

    /// <summary>True only after the change has reached the device settings file.</summary>
    internal static bool TryRecordLocation(StorageLocationConfig location)
    {
        while (true)
        {
            try
            {
                RecordLocation(location);
                return true;
            }
            catch (IOException problem)
            {
                // SaveKnownDevice throws an IOException wrapping Store.SaveError as its inner
                // exception, so that inner error is the one shown.
                var problem2 = StorageProblem.DeviceSettingsNotWritable(Store.FilePath, problem.InnerException ?? problem);
                if (StorageUnavailableWindow.Ask(problem2) != StorageUnavailableChoice.Retry)
                    return false;
            }
        }
    }

    /// <summary>
    /// Device values are applied first, so they win over the given settings. The combined result is
    /// then captured back and saved.
    /// </summary>
    internal static void KeepDeviceValues(calraFenSettings settings)
    {
        Device.ApplyTo(settings);
        Device.CaptureFrom(settings);
        SaveKnownDevice();
    }

    private static void SaveKnownDevice()
    {
        // Set before saving, so later saves reach the file even when this one fails and throws.
        _deviceKnown = true;
        if (!Store.Save(Device))
            throw new IOException(Store.FilePath, Store.SaveError);
    }

    private static StorageLocationConfig LocalFolder(string folderId)
        => new() { Kind = StorageLocationKind.Local, FolderId = folderId };

    /// <summary>
    /// Example: a folder equal to DefaultDataFolderPath gives "". Such a location keeps following
    /// the default folder rather than a fixed path.
    /// </summary>
    private static string PinnedFolderId(string folder)
        => Global.IsSameFolder(folder, Global.DefaultDataFolderPath) ? "" : folder;

    /// <summary>
    /// Portable ignores FolderId; an empty FolderId means the default folder.
    /// </summary>
    private static string ResolveLocalFolder(StorageLocationConfig config)
        => IsPortable ? Global.BaseSettingsDataFolder!
            : (string.IsNullOrEmpty(config.FolderId) ? Global.DefaultDataFolderPath : config.FolderId);

    /// <summary>
    /// The default folder is set as null, matching the unpinned form.
    /// </summary>
    private static void UseLocalFolder(string folder)
        => Global.SetDataFolderPath(Global.IsSameFolder(folder, Global.DefaultDataFolderPath) ? null : folder);

    /// <summary>
    /// Points the program at a location and reports how that went, touching
    /// nothing the caller did not ask for.
    /// </summary>
    private static StorageProblem? TryActivate(StorageLocationConfig config, System.Windows.Window? owner, bool signIn = true)
    {
        if (!config.IsCloud)
        {
            Global.StorageProvider = new WindowsStorageProvider();
            var path = ResolveLocalFolder(config);
            var problem = Global.CheckDataFolder(path, Global.IsSameFolder(path, Global.DefaultDataFolderPath));
            if (problem is not null) return StorageProblem.FolderUnreachable(path, problem);

            UseLocalFolder(path);
            Current = config;
            return null;
        }

        // A cloud location must carry a provider.
        var provider = config.Provider!.Value;
        IFlushableStorage? storage = null;
        var refused = false;
        var cloudProblem = AsyncProgressWindow.RunCancellable(owner,
            LoadStep.SigningIn(provider).Text,
            signIn ? Properties.Resources.StorageLocationSignInWaiting : null, async (cancel, step) =>
        {
            var filesLoaded = CountFiles(provider, step);

            // `is false` lets through any result other than false. The refused flag separates a
            // refused sign-in from other failures of the task.
            if (signIn && await Connector.EnsureSignedInAsync(provider, cancel) is false)
            {
                refused = true;
                throw new InvalidOperationException(string.Format(Properties.Resources.CloudSignInFailed, ProviderName(provider)));
            }
            storage = await Connector.OpenFolderAsync(provider, config.FolderId, filesLoaded: filesLoaded);
        });

        // A cancel that leaves no token counts as the person abandoning sign-in, not as an
        // unreachable cloud. This applies only when sign-in was asked for.
        var neededSignIn = signIn && cloudProblem is OperationCanceledException
            && Connector.GetToken(provider) is null;
        var properties = new Dictionary<string, string>
        {
            ["Provider"] = provider.ToString(),
            ["AtStartup"] = (owner is null).ToString(),
        };
        // Sign-in problems are reported before unreachability.
        if (refused || neededSignIn)
        {
            AnalyticsHelper.Current.LogStorage("CloudOpen",
                refused ? "SignInNeeded" : "SignInCancelled", properties);
            return StorageProblem.CloudSignInNeeded(provider);
        }
        // A task that ended without opening storage counts as unreachable too.
        if (cloudProblem is not null || storage is null)
        {
            AnalyticsHelper.Current.LogStorage("CloudOpen", "Unreachable", properties, cloudProblem);
            return StorageProblem.CloudUnreachable(provider, cloudProblem);
        }

        AnalyticsHelper.Current.LogStorage("CloudOpen", "Opened", properties);
        Global.StorageProvider = (IStorageProvider)storage;
        Current = config;
        return null;
    }

    /// <summary>Reports downloaded file counts as steps of the wait window.</summary>
    private static Action<int, int> CountFiles(CloudProvider provider, IProgress<string> step)
    {
        // Progress<T> posts each report to the synchronization context present when it was
        // created. The download callback may therefore be called from any thread.
        IProgress<(int done, int total)> files = new Progress<(int done, int total)>(f => step.Report(
            LoadStep.Downloading(provider, f.done, f.total).Text));
        return (done, total) => files.Report((done, total));
    }

    // ---- picking a location ----

    /// <summary>
    /// OneDrive's own folder, as a choice the program can offer. False on a
    /// portable install, when a cloud is already in use, and where this build
    /// has no application for OneDrive.
    /// </summary>
    public static bool CanOfferOneDrive
        => !IsPortable
        && !Current.IsCloud
        && CloudStorageConnector.IsAvailable(CloudProvider.OneDrive);

    /// <summary>
    /// Offers OneDrive — existing data copied into it, or merged with what
    /// another computer already keeps there — and switches when the person
    /// agrees. False when they do not, or when the folder could not be reached.
    /// </summary>
    public static bool ConnectOneDrive(System.Windows.Window owner)
    {
        // Checked again because the current location may have changed since the offer was made.
        if (!CanOfferOneDrive) return false;
        if (Elevation.RefuseLocationChange(owner)) return false;

        DataFolderContent cloudContent = DataFolderContent.Empty;  // a garbage default would offer the merge
        IFlushableStorage? cloud = null;
        bool signedIn = false;

        var failure = AsyncProgressWindow.RunCancellable(owner, LoadStep.SigningIn(CloudProvider.OneDrive).Text,
            Properties.Resources.StorageLocationSignInWaiting, async (cancel, step) =>
        {
            var filesLoaded = CountFiles(CloudProvider.OneDrive, step);

            if (await Connector.EnsureSignedInAsync(CloudProvider.OneDrive, cancel) is false)
                throw new InvalidOperationException(string.Format(
                    Properties.Resources.CloudSignInFailed,
                    "OneDrive"));
            // Marks that sign-in succeeded, so later failures are logged as OpenFailed rather than
            // SignInFailed.
            signedIn = true;

            cloud = await Connector.OpenFolderAsync(CloudProvider.OneDrive, "", filesLoaded: filesLoaded);
            cloudContent = Global.ReadDataFolder((IStorageProvider)cloud, "");
        });

        if (failure is OperationCanceledException)
        {
            LogConnect("Cancelled");
            return false;
        }
        if (failure is not null)
        {
            LogConnect(failure is CloudUnreachableException ? "Unreachable"
                : signedIn ? "OpenFailed" : "SignInFailed", error: failure);
            System.Windows.MessageBox.Show(owner, failure.Message,
                Properties.Resources.StorageLocationTitle,
                System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
            return false;
        }
        // Data written by a newer program is never taken over.
        if (cloudContent == DataFolderContent.Newer)
        {
            LogConnect("DataTooNew");
            System.Windows.MessageBox.Show(owner, Properties.Resources.DataTooNew,
                Properties.Resources.StorageLocationTitle,
                System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
            return false;
        }

        var target = new StorageLocationConfig { Kind = StorageLocationKind.OneDrive };
        bool cloudHasData = cloudContent != DataFolderContent.Empty;
        bool hasLocalData = Global.dataStorage.Entries.Count > 0;

        // A merge happens only when both sides hold data.
        if (cloudHasData && hasLocalData)
            return MergeIntoOneDrive(owner, cloud!, target);

        // Nothing in the cloud yet: accounts kept here are copied over.
        bool giveAccountsUp = !cloudHasData && Global.dataStorage.Accounts.Count > 0;
        bool done = Switch(owner, target, copyExistingData: giveAccountsUp);
        LogConnect(!done ? "SwitchFailed" : giveAccountsUp ? "CopiedHere"
            : cloudHasData ? "TookOneDrive" : "Empty");
        return done;
    }

    private static void LogConnect(string outcome,
        IReadOnlyDictionary<string, string>? tags = null, Exception? error = null)
        => AnalyticsHelper.Current.LogStorage("OneDriveConnect", outcome, tags, error);

    /// <summary>
    /// One computer's work and another's, kept in one folder. Nothing is
    /// switched until the merged files have reached the cloud, and the cloud's
    /// files as they were are saved as a backup first.
    /// </summary>
    private static bool MergeIntoOneDrive(System.Windows.Window owner, IFlushableStorage cloud,
        StorageLocationConfig target)
    {
        // Here pending work is saved without asking. The merge stops if anything remains unsaved
        // or unuploaded.
        if (Global.HasUnsavedChanges)
        {
            Global.SaveAllModified();
            if (!FlushPendingUploads(owner) || Global.HasUnsavedChanges)
            {
                LogConnect("MergePendingUploadFailed");
                return false;
            }
        }

        // A backup location is required before anything in the cloud changes.
        var backupFolder = UsableBackupFolder(out var refused);
        if (backupFolder is null)
        {
            LogConnect("MergeNoBackupFolder");
            System.Windows.MessageBox.Show(owner, Properties.Resources.UpgradeBlockedIntro,
                Properties.Resources.StorageLocationTitle,
                System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
            return false;
        }

        // Captured before the switch changes ProjectFolderPath.
        var here = Global.ProjectFolderPath;

        // Seconds resolution in invariant digits. It names both the workspace and the backup zip,
        // so both stay unique per second.
        var stamp = DateTime.Now.ToString("yyyy-MM-dd-HHmmss",
            System.Globalization.CultureInfo.InvariantCulture);
        var workspace = Path.Combine(Global.CreateAndGetConfigFolderPath(),
            "OneDriveMerge", stamp);
        var fetched = Path.Combine(workspace, "OneDrive");
        var merged = Path.Combine(workspace, "Merged");
        var local = new WindowsStorageProvider();
        var cloudStorage = (IStorageProvider)cloud;

        try
        {
            Directory.CreateDirectory(fetched);
            Directory.CreateDirectory(merged);

            // Every current data file in the cloud, into a folder of its own.
            StorageMigrationResult? download = null;
            var failure = AsyncProgressWindow.Run(owner, Properties.Resources.OneDriveMergeLoading, async () =>
                download = await StorageMigrator.CopyAsync(cloudStorage, local, fetched,
                    cloudStorage.GetFiles("", "*").Where(Global.IsCurrentDataFileName).ToList()));
            // Any file that failed to download aborts the merge before comparing.
            if (failure is not null || download?.Failed.Count > 0)
            {
                LogConnect("MergeDownloadFailed", error: CopyError(download, failure));
                ReportCopyFailure(owner, download, failure);
                return false;
            }

            // Both folders compared; where there is a choice of account
            // states, the person decides which to keep.
            var rescue = DataRescue.Compare(new[] { fetched, here });
            var choice = new AccountStatesChoice(rescue, fetched,
                folder => Global.IsSameFolder(folder, fetched) ? "OneDrive"
                                                               : Properties.Resources.OneDriveMergeThisComputer);
            var properties = new Dictionary<string, string> { ["Asked"] = choice.HasChoice.ToString() };
            // Without a choice to make, no dialog is shown and the merge goes straight on.
            if (choice.HasChoice
                && new DataMergeWindow(choice) { Owner = owner }.ShowDialog() != true)
            {
                // Nothing opened, nothing moved, the files fetched go with the workspace.
                LogConnect("MergeDeclined", properties);
                return false;
            }
            properties["StatesKeptBoth"] = choice.KeepBoth.Count.ToString();

            rescue.Apply(merged, choice.Sources, fetched, DateTime.Today, choice.KeepBoth);

            // The cloud's files as they were, so a lost merge can be restored.
            System.IO.Compression.ZipFile.CreateFromDirectory(fetched,
                Path.Combine(backupFolder, "before-onedrive-merge-" + stamp + ".zip"));

            StorageMigrationResult? upload = null;
            failure = AsyncProgressWindow.Run(owner, Properties.Resources.StorageLocationCopying, async () =>
                upload = await StorageMigrator.CopyAsync(local, cloudStorage, "",
                    Directory.GetFiles(merged).Where(Global.IsCurrentDataFileName).ToList()));
            // Anything short of a full success aborts before the switch, so the location stays
            // where it was.
            if (failure is not null || upload?.Success is not true)
            {
                LogConnect("MergeUploadFailed", properties, error: CopyError(upload, failure));
                ReportCopyFailure(owner, upload, failure);
                return false;
            }

            // This computer's files, taken before the switch changes the data folder.
            var hereFiles = Global.GetDataFilePaths().Where(f => File.Exists(f)).ToList();

            // No copy here: the merged files have already been uploaded.
            if (!Switch(owner, target, copyExistingData: false))
            {
                LogConnect("MergeSwitchFailed", properties);
                return false;
            }
            // The result of marking is not checked; the switch already stands.
            AsyncProgressWindow.Run(owner, Properties.Resources.StorageLocationMarkingOldFiles,
                () => StorageMigrator.MarkAsMovedAsync(local, here, hereFiles, DateTime.Today));
            LogConnect("Merged", properties);
            return true;
        }
        catch (Exception problem) when (problem is IOException or UnauthorizedAccessException
                                                    or System.Xml.XmlException)
        {
            LogConnect("MergeFailed", error: problem);
            System.Windows.MessageBox.Show(owner, problem.Message, Properties.Resources.StorageLocationTitle,
                System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
            return false;
        }
        finally
        {
            // The workspace is always removed, on success too. The backup zip lives elsewhere, and
            // errors from the delete are ignored.
            try { Directory.Delete(workspace, recursive: true); }
            catch (Exception problem) when (problem is IOException or UnauthorizedAccessException) { }
        }
    }

    /// <summary>
    /// True when the target is the location already in use: the same cloud,
    /// or the same folder once an unpinned one is read as the default folder.
    /// </summary>
    public static bool IsCurrent(StorageLocationConfig target)
        => target.Kind == Current.Kind && (target.IsCloud
           || Global.IsSameFolder(
               string.IsNullOrEmpty(target.FolderId) ? Global.DefaultDataFolderPath : target.FolderId,
               Global.ProjectFolderPath));

    /// <summary>
    /// Switches the data folder to another location: flushes or confirms
    /// unsaved work, opens the new folder, copies the data when asked, and
    /// rolls back when any part of it fails. Shared by the configuration
    /// window and connecting OneDrive.
    /// </summary>
    public static bool Switch(Window owner, StorageLocationConfig target, bool copyExistingData)
    {
        // A portable install has no chosen folder behind it: its folder is the
        // program folder itself, so there is nothing here to switch to.
        if (IsPortable) return false;
        // Choosing the location already in use is a no-op that reports false.
        if (IsCurrent(target)) return false;
        if (Elevation.RefuseLocationChange(owner)) return false;

        // Only Yes goes on; No and Cancel both leave the location as it is.
        if (Global.HasUnsavedChanges)
        {
            var answer = System.Windows.MessageBox.Show(owner,
                Properties.Resources.StorageLocationUnsavedChanges,
                Properties.Resources.StorageLocationTitle, System.Windows.MessageBoxButton.YesNoCancel,
                System.Windows.MessageBoxImage.Question);
            if (answer != System.Windows.MessageBoxResult.Yes) return false;
            Global.SaveAllModified();
            if (!FlushPendingUploads(owner) || Global.HasUnsavedChanges) return false;
        }

        // Taken before TryActivate replaces the provider, data folder and Current, so any failure
        // below can put them back.
        var before = CaptureState();
        var change = new StorageSwitch(copyExistingData);
        var tags = new Dictionary<string, string>
        {
            ["From"] = LocationTag(before.Config),
            ["To"] = LocationTag(target),
            ["Copy"] = copyExistingData.ToString(),
        };
        void Record(string outcome, Exception? error = null)
            => AnalyticsHelper.Current.LogStorage("LocationChange", outcome, tags, error);

        var openError = TryActivate(target, owner);
        if (openError is not null)
        {
            tags["Problem"] = openError.Kind;
            Record("OpenFailed", openError.Error);
            ReportProblem(owner, openError);
            Restore(before);
            return false;
        }

        // Copying data is the only case that needs this step.
        if (change.CopiesData)
        {
            StorageMigrationResult? result = null;
            var failure = AsyncProgressWindow.Run(owner, Properties.Resources.StorageLocationCopying,
                async () => result = await change.CopyAsync());
            if (failure is not null || result?.Success != true)
            {
                Record("CopyFailed", CopyError(result, failure));
                ReportCopyFailure(owner, result, failure);
                Restore(before);
                return false;
            }
        }

        // Accounts are relocated only after the copy succeeded. Each later failure hands them back
        // with ReturnAccounts.
        if (change.CopiesData)
        {
            change.RelocateAccounts();
            if (!FlushPendingUploads(owner))
            {
                Record("UploadFailed");
                change.ReturnAccounts();
                Restore(before);
                return false;
            }
        }

        // Only now, once every step has worked.
        var previousLocation = Device.Location;
        // Loops with Retry until the file is written or the person gives up.
        if (!TryRecordLocation(target))
        {
            Device.Location = previousLocation;
            Record("SaveFailed");
            if (change.CopiesData)
                change.ReturnAccounts();
            Restore(before);
            return false;
        }
        // And only now that the whole change has been accepted are the old files marked as moved.
        if (change.CopiesData)
            AsyncProgressWindow.Run(owner, Properties.Resources.StorageLocationMarkingOldFiles, change.MarkPreviousAsMovedAsync);
        Record("Changed");
        return true;
    }

    private readonly record struct StorageState(
        IStorageProvider Provider, StorageLocationConfig Config, string DataFolderPath);

    /// <summary>
    /// Cloned so the snapshot is not altered through the shared Current object.
    /// </summary>
    private static StorageState CaptureState() => new(Global.StorageProvider, Current.Clone(), Global.ProjectFolderPath);

    private static void Restore(StorageState state)
    {
        // A cloud location has no local data folder path.
        if (state.Config.IsCloud)
            Global.SetDataFolderPath(null);
        else
            UseLocalFolder(state.DataFolderPath);
        Global.StorageProvider = state.Provider;
        Current = state.Config;
    }

    /// <summary>Shown when switching to another location fails to open it.</summary>
    private static void ReportProblem(System.Windows.Window owner, StorageProblem problem)
    {
        OwnedMessageBox.Show(owner,
            problem.Message + "\n" + problem.Location + "\n\n" + problem.Hints,
            problem.Heading, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.None);
    }

    /// <summary>One error to describe, for the log: the one given, else the upload's own,
    /// else the first file that failed.</summary>
    private static Exception? CopyError(StorageMigrationResult? result, Exception? error)
        => error
        ?? result?.UploadError
        ?? result?.Failed.Select(f => f.Error).FirstOrDefault();

    private static void ReportCopyFailure(System.Windows.Window owner, StorageMigrationResult? result, Exception? error)
    {
        var detail = error?.Message
            ?? result?.UploadError?.Message
            ?? string.Join("\n", (result?.Failed ?? []).Select(f => f.File + ": " + f.Error.Message));
        System.Windows.MessageBox.Show(owner,
            Properties.Resources.StorageLocationCopyFailed + "\n\n" + detail,
            Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Warning);
    }

    // ---- upload before letting go ----

    /// <summary>
    /// The in-memory data still needs to end up in the cloud folder before
    /// the program lets go of it. A failed upload is retried, or the session
    /// saved to the device as a rescue backup, rather than ever being dropped
    /// silently. Returns true when the program has no pending work or the
    /// work has somewhere to go.
    /// </summary>
    public static bool FlushPendingUploads(System.Windows.Window? owner, bool closing = false)
    {
        // Nothing waiting means no window and no question.
        if (!Global.HasUnflushedChanges) return true;

        // OneDrive serves only as the name shown when no cloud provider is current.
        var provider = Current.Provider ?? CloudProvider.OneDrive;
        Exception? error = AsyncProgressWindow.Run(owner,
            string.Format(Properties.Resources.StorageLocationUploading, ProviderName(provider)),
            Global.FlushStorageAsync);
        if (error is null) return true;

        AnalyticsHelper.Current.LogStorage("Upload",
            error is StorageConflictException ? "Conflict" : "Failed",
            new Dictionary<string, string> { ["Location"] = LocationTag(Current), ["OnExit"] = closing.ToString() },
            error);

        if (error is StorageConflictException conflict)
            return ResolveConflict(owner, conflict, closing);

        return AskAfterFailure(owner, error.Message, closing);
    }

    /// <summary>
    /// After an upload that could not finish: Yes retries, No writes a rescue
    /// backup on this computer, Cancel keeps the work where it is.
    /// </summary>
    private static bool AskAfterFailure(Window? owner, string detail, bool closing)
    {
        var message = string.Format(closing
            ? Properties.Resources.StorageUploadFailedQuestionClosing
            : Properties.Resources.StorageUploadFailedQuestion,
            ProviderName(Current.Provider ?? CloudProvider.OneDrive))
                  + "\n\n" + detail;
        var answer = Ask(owner, message, MessageBoxButton.YesNoCancel);
        switch (answer)
        {
            case MessageBoxResult.Yes:
                AnalyticsHelper.Current.LogStorage("Upload", "Retried");
                // Retries repeat for as long as the person keeps choosing Yes.
                return FlushPendingUploads(owner, closing);
            case MessageBoxResult.No:
                var written = CreateRescueBackup();
                Ask(owner, written is null
                        ? Properties.Resources.StorageRescueBackupFailed
                        : string.Format(Properties.Resources.StorageRescueBackupCreated, written),
                    MessageBoxButton.OK);
                // A rescue backup lets go of the work only when closing. Otherwise the caller
                // keeps its current location.
                return closing && written is not null;
            default:
                return false;
        }
    }

    /// <summary>
    /// A rescue backup that fails must say so: the data is still in memory,
    /// and returns null so the caller does not let go of it.
    /// </summary>
    private static string? CreateRescueBackup()
    {
        try
        {
            // Written to BackupFolder directly. Any failure is caught and reported as null.
            var file = Path.Combine(BackupFolder, $"calraFen-emergency-backup-{DateTime.Now:yyyy-MM-dd-HHmm}.korbak");
            Global.CreateBackup(file);
            AnalyticsHelper.Current.LogStorage("Upload", "RescueBackupCreated");
            return file;
        }
        catch (Exception backupError)
        {
            AnalyticsHelper.Current.LogStorage("Upload", "RescueBackupFailed", error: backupError);
            Global.TrackException(backupError);
            return null;
        }
    }

    private static MessageBoxResult Ask(Window? owner, string message, MessageBoxButton buttons)
        => OwnedMessageBox.Show(owner, message, Properties.Resources.StorageLocationTitle, buttons,
            MessageBoxImage.Warning, MessageBoxResult.None);

    /// <summary>
    /// Another device wrote these files since this one read them. Yes
    /// overwrites them with this device's work; otherwise the failure is
    /// handled like any other upload failure.
    /// </summary>
    private static bool ResolveConflict(Window? owner, StorageConflictException conflict, bool closing)
    {
        var overwrite = Ask(owner,
            string.Format(Properties.Resources.StorageConflictQuestion,
                string.Join("\n", conflict.Files)), MessageBoxButton.YesNo);
        if (overwrite != MessageBoxResult.Yes)
            return AskAfterFailure(owner, conflict.Message, closing);

        AnalyticsHelper.Current.LogStorage("Upload", "ConflictOverwritten");
        (Global.StorageProvider as IFlushableStorage)?.OverwriteOnNextFlush();
        return FlushPendingUploads(owner, closing);
    }

    /// <summary>
    /// Any provider other than OneDrive is named Google Drive.
    /// </summary>
    internal static string ProviderName(CloudProvider provider)
        => provider == CloudProvider.OneDrive ? "OneDrive" : "Google Drive";

    internal static string CloudFolderDescription(CloudProvider provider)
        => provider == CloudProvider.OneDrive
            ? "OneDrive › Apps › calraFen"
            : "Google Drive › calraFen";

    /// <summary>
    /// An unpinned local location is described by the current ProjectFolderPath.
    /// </summary>
    internal static string Describe(StorageLocationConfig config)
        => config.Kind switch
        {
            StorageLocationKind.OneDrive => CloudFolderDescription(CloudProvider.OneDrive),
            StorageLocationKind.GoogleDrive => CloudFolderDescription(CloudProvider.Google),
            _ => string.IsNullOrEmpty(config.FolderId) ? Global.ProjectFolderPath : config.FolderId,
        };
}
