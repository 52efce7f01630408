using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml;
using calraFen.Storage;

namespace calraFen.Upgrade;

/// <summary>
/// Takes over the data written by version 6: settings, categories, objects,
/// columns, rules and accounts.
///
/// A complete copy of the old files is written first, as
/// before-migration-&lt;date&gt;.zip, and checked. Only then is anything
/// changed, and the old files are moved to a folder named after the archive.
/// </summary>
public static class Version6Migration {
    #region Types

    /// <summary>Where an account of version 6 was found.</summary>
    public enum AccountSource {
        DataFolder,   // listed, and in the data folder
        Outside,      // listed, but in another folder
        NotOpen       // not listed, but in the data folder
    }

    /// <summary>
    /// The order in which Run reports its progress.
    /// </summary>
    public enum Step {
        Backup,
        Load,
        Accounts,
        Settings,
        CleanUp
    }

    /// <summary>
    /// One account of version 6: the file it is taken from, the file in the
    /// data folder it is taken over to, and where it was found.
    /// </summary>
    public sealed record AccountFile(string From, string To,
        AccountSource Source);

    /// <summary>
    /// What the takeover would do, before anything is written.
    /// </summary>
    public sealed class Plan {

        public string DataFolder {
            get;
            init;
        } = "";
        /// <summary>
        /// The folder the files of version 6 are moved to: the backup path
        /// without its extension.
        /// </summary>
        public string Version6Folder => Path.ChangeExtension(BackupPath, null);
        public string BackupPath {
            get;
            init;
        } = "";
        public List<AccountFile> Accounts {
            get;
        } = new List<AccountFile>();
        public List<string> AccountsMissing {
            get;
        } = new List<string>();
        public List<string> LegacyFiles {
            get;
        } = new List<string>();
        /// <summary>Each folder that needs to be written, with what is wrong
        /// with it (null when it is fine).</summary>
        public List<(string Folder, Exception Failure)> Folders {
            get;
        } = new List<(string Folder, Exception Failure)>();
        /// <summary>
        /// An empty list would count as runnable; Prepare always adds the data folder and the
        /// backup folder.
        /// </summary>
        public bool CanRun => Folders.All(f => f.Failure == null);

        /// <summary>
        /// The diagnostic-mode switch, as version 6 saved it.
        /// </summary>
        public bool? Diagnostic {
            get;
            init;
        }

        /// <summary>
        /// Where the backup is written.
        /// </summary>
        internal Storage.IStorageProvider BackupStorage {
            get;
            init;
        } = null!;
        /// <summary>
        /// Everything copied into the backup: the files of version 6, then
        /// the accounts.
        /// </summary>
        internal List<string> FilesToBackUp {
            // Can hold the same file twice. VerifyBackup counts each path only once.
            get;
        } = new List<string>();
    }

    /// <summary>What was done beyond what the plan lists.</summary>
    public sealed class Result {

        /// <summary>Accounts listed as open by version 6 that could not be
        /// opened, and were copied over closed.</summary>
        public List<string> TakenOverClosed {
            get;
        } = new List<string>();
        /// <summary>Files that could not be tidied away, each with its
        /// error.</summary>
        public List<string> Warnings {
            get;
        } = new List<string>();
    }
    #endregion

    #region Prepare
    /// <summary>
    /// Settings of version 6 that version 7 keeps per device.
    /// </summary>
    private static readonly string[] DesktopValues = {
        // taken over under the same names
        "ListGrouping", "ChangeByCategory", "SplitInput", "ShowArchive",
        "UseAlternatingRowColor",

        // the donation reminder
        "DonateInfo", "LastDonateInfo"
    };

    /// <summary>Appended to a file of version 6 that could not be moved to
    /// the backup folder.</summary>
    public const string Version6Suffix = ".v6";

    /// <summary>
    /// Form settings under this prefix are kept with the application settings.
    /// </summary>
    private const string StatisticSettingsPrefix = "Statistic.";

    /// <summary>
    /// A readable report of the plan, of the result when there is one, and
    /// of the failure when there was one.
    /// </summary>
    public static string Protocol(Plan plan, Result? result, Exception? failure) {
        // A failure decides the heading even when a result was passed as well.
        var lines = new List<string> {
            $"Takeover of calraFen 6 {(failure != null ? "failed" : result != null ? "completed" : "not started")}",
            $"  Data folder: {plan.DataFolder}",
            $"  Backup: {plan.BackupPath}"
        };
        foreach (var account in plan.Accounts) {
            // The order of the arms matters. Outside accounts always read "renamed". Once there is
            // a result, every other account reads "moved", and NotOpen shows "(closed)" only
            // before the run.
            var detail = account.Source switch {
                AccountSource.Outside =>
                    " (copied in, original renamed to .moved-<date>)",
                _ when result != null => " (original moved to " + plan.Version6Folder + ")",
                AccountSource.NotOpen => " (closed)",
                _ => ""
            };
            lines.Add($"  Account: {account.From} -> {account.To}{detail}");
        }
        foreach (var missing in plan.AccountsMissing) {
            lines.Add($"  Listed, file missing: {missing}");
        }
        foreach (var legacy in plan.LegacyFiles) {
            lines.Add($"  Moved: {legacy} -> {plan.Version6Folder}");
        }
        foreach (var blocked in plan.Folders.Where(f => f.Failure != null)) {
            lines.Add($"  Not writable: {blocked.Folder}: {blocked.Failure.Message}");
        }
        if (result != null) {
            foreach (var closed in result.TakenOverClosed) {
                lines.Add($"  Taken over closed, could not be opened: {closed}");
            }
            foreach (var warning in result.Warnings) {
                lines.Add($"  Not tidied away: {warning}");
            }
        }
        if (failure != null) {
            lines.Add($"  Error: {failure.GetType().Name}: {failure.Message}");
        }
        return string.Join(Environment.NewLine, lines);
    }

    /// <summary>
    /// Works out what Run(...) would do &#8212; without writing anything.
    /// </summary>
    public static Plan Prepare(DateTime now, string backupFolder,
            Storage.IStorageProvider backupStorage) {
        var helper = new GlobalHelper();
        var folder = Global.ProjectFolderPath;
        var plan = new Plan {
            DataFolder = folder,
            BackupPath = Path.Combine(backupFolder,
                "before-migration-" + now.ToString("yyyy-MM-dd-HHmmss",
                    CultureInfo.InvariantCulture) + ".zip"),
            BackupStorage = backupStorage,
            Diagnostic = bool.TryParse(ReadVersion6Value(
                Path.Combine(folder, helper.FileSettingsVersion6), "Diagnostic"),
                out var diagnostic) ? diagnostic : null
        };
        var listed = Global.ResolveAccountList(folder);
        var opened = listed.Found;
        plan.AccountsMissing.AddRange(listed.Missing);

        // Two files in different folders can have the same name; the name
        // taken second then comes out with a number.
        var targets = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        void Add(string path, AccountSource source) {
            plan.Accounts.Add(new AccountFile(path,
                Path.Combine(folder, TargetName(path, targets)), source));
        }
        foreach (var path in opened.Where(p =>
                Global.IsSameFolder(Path.GetDirectoryName(p), folder))) {
            Add(path, AccountSource.DataFolder);
        }
        foreach (var path in opened.Where(p =>
                !Global.IsSameFolder(Path.GetDirectoryName(p), folder))) {
            Add(path, AccountSource.Outside);
        }

        // closed accounts: XML in the folder, and not among the open ones —
        // matched by full path, ignoring case
        var resolved = new HashSet<string>(opened.Select(Path.GetFullPath),
            StringComparer.OrdinalIgnoreCase);
        foreach (var name in Global.GetAccountFileNames(".xml")) {
            var path = Path.Combine(folder, name);
            if (!resolved.Contains(Path.GetFullPath(path))) {
                Add(path, AccountSource.NotOpen);
            }
        }

        // Only version 6 files that exist are listed and later moved.
        foreach (var version6Name in helper.FilesVersion6) {
            var path = Path.Combine(folder, version6Name);
            if (Global.StorageProvider.FileExists(path)) {
                plan.LegacyFiles.Add(path);
            }
        }

        plan.Folders.Add((folder, Global.CheckDataFolder(folder)));
        plan.Folders.Add((backupFolder,
            Global.CheckDataFolder(backupStorage, backupFolder, create: true)));

        // Legacy files come first, then the account files, so the archive is written in this
        // order.
        plan.FilesToBackUp.AddRange(plan.LegacyFiles);
        plan.FilesToBackUp.AddRange(plan.Accounts.Select(a => a.From));

        return plan;
    }
    #endregion
    #region Run

    /// <summary>
    /// Takes version 6 over. Backup first, entirely, and checked — only then does anything change.
    /// </summary>
    public static Result Run(Plan plan, Action<Step> progress,
            Action<calraFenSettings> keepDeviceValues,
            Func<bool> transfer, DateTime now) {
        // CanRun is checked again here, because a plan with a failed folder check must not start.
        if (!plan.CanRun) {
            throw new InvalidOperationException("The folders cannot be written to.");
        }

        var helper = new GlobalHelper();
        var result = new Result();
        var folder = plan.DataFolder;

        // 1. The backup comes first, and is checked — only then does anything change.
        progress(Step.Backup);
        plan.BackupStorage.CreateDirectory(
            Path.GetDirectoryName(plan.BackupPath)!);
        plan.BackupStorage.WriteFile(plan.BackupPath, stream =>
            Global.CreateBackup(stream, plan.FilesToBackUp));
        // Throws InvalidDataException when the archive does not match, before the data folder has
        // been touched.
        VerifyBackup(plan);

        // 2. Load the data of version 6.
        progress(Step.Load);
        Global.OpenSettings(Path.Combine(folder, helper.FileSettingsVersion6));
        Global.LoadCategories(Path.Combine(folder, helper.FileCategoriesVersion6));
        Global.LoadObjects(Path.Combine(folder, helper.FileObjectsVersion6));
        Global.LoadColumns();
        Global.LoadRules(Path.Combine(folder, helper.FileRulesVersion6));
        // Messages raised while loading the account list are not shown; an
        // account that fails to open is reported in the Protocol instead.
        // Questions are still passed on.
        var outerDialog = Global.DialogService;
        // A null dialog service stays null, so no wrapper is made.
        Global.DialogService = outerDialog == null
            ? null
            : new WithoutMessages(outerDialog);
        try {
            Global.LoadAccountList(folder);
        } finally {
            // Restored even when loading throws.
            Global.DialogService = outerDialog;
        }

        // The loaded account rows, by full path.
        var rows = new Dictionary<string, Data.AccountsRow>(StringComparer.OrdinalIgnoreCase);
        foreach (Data.AccountsRow row in Global.dataStorage.Accounts.Rows) {
            // Keyed by full path, like the comparisons with plan.Accounts below. Deleted rows and
            // rows without a file name are left out.
            if (row.RowState != DataRowState.Deleted && !row.IsFilenameNull()) {
                rows[Path.GetFullPath(row.Filename)] = row;
            }
        }
        // Listed accounts that did not load are taken over like closed ones.
        var alreadyTransferred = new HashSet<string>(
            plan.Accounts.Where(a =>
                a.Source != AccountSource.NotOpen && !rows.ContainsKey(Path.GetFullPath(a.From)))
              .Select(a => Path.GetFullPath(a.From)), StringComparer.OrdinalIgnoreCase);

        // The settings are taken over before any account is written. An unreadable columns file
        // throws out of Run while no account has been saved yet.
        TakeOverSettings(helper, folder);

        // Loaded accounts keep their row and are saved under their new name.
        // All others are copied byte for byte and listed as excluded.
        progress(Step.Accounts);
        // Cleared after the settings takeover, so the list ends up holding exactly the accounts
        // copied below.
        Global.Settings.ExcludedAccounts.Clear();
        foreach (var account in plan.Accounts) {
            var takenOverAlready = account.Source == AccountSource.NotOpen
                || alreadyTransferred.Contains(Path.GetFullPath(account.From));
            if (takenOverAlready) {
                if (account.Source != AccountSource.NotOpen) {
                    result.TakenOverClosed.Add(account.From);
                }
                // read fully first, then written
                byte[] content;
                using (var source = Global.StorageProvider.OpenRead(account.From))
                using (var buffer = new MemoryStream()) {
                    source.CopyTo(buffer);
                    content = buffer.ToArray();
                }
                Global.StorageProvider.WriteFile(account.To,
                    stream => stream.Write(content, 0, content.Length));
                // Stored by file name only.
                Global.Settings.ExcludedAccounts.Add(Path.GetFileName(account.To));
                continue;
            }

            // Every account that reaches this line had a row; accounts without one were caught by
            // alreadyTransferred. So the indexer does not throw.
            var row = rows[Path.GetFullPath(account.From)];
            row.Filename = account.To;
            Global.MarkAsModified(row.ID); // the row is only written when marked
            // A failed save aborts Run. Files already written stay, and the checked backup
            // remains.
            if (!Global.SaveAccount(row, true)) {
                throw new IOException(account.To);
            }
        }
        if (!Global.SaveSharedData()) {
            throw new IOException(Path.Combine(folder, helper.FileShared));
        }
        // The callback reports whether the data could be transferred.
        if (!transfer()) {
            throw new IOException(folder);
        }

        progress(Step.Settings);
        // keep the values of this device when rewriting...
        keepDeviceValues(Global.Settings);
        // ...and drop the keys that no setting maps.
        Global.Settings.DropUnmapped();
        if (!Global.SaveSettings()) {
            throw new IOException(Path.Combine(folder, helper.FileSettings));
        }

        progress(Step.CleanUp);
        // Added to outside accounts instead of moving them into the backup folder.
        var backedUp = ".moved-" + StorageFiles.Stamp(now);
        foreach (var path in plan.LegacyFiles) {
            MoveToBackup(plan, path, result);
        }
        // Outside accounts are renamed in their own folder. Accounts from the data folder, open or
        // closed, are moved to the backup folder.
        foreach (var account in plan.Accounts) {
            if (account.Source == AccountSource.Outside) {
                Rename(account.From, account.From + backedUp, result);
            } else {
                MoveToBackup(plan, account.From, result);
            }
        }
        if (!transfer()) {
            throw new IOException(folder);
        }
        return result;
    }

    /// <summary>
    /// The file name a version-6 account is taken over under: its own name
    /// with .koracc, numbered when that name is taken already.
    /// </summary>
    private static string TargetName(string path, HashSet<string> taken) {
        var name = Path.GetFileNameWithoutExtension(path);
        // taken.Add returns false for a name already used (ignoring case), which makes
        // NumberedName try another. For example, two Giro.xml from different folders become
        // Giro.koracc and a numbered Giro name.
        return StorageFiles.NumberedName(name, ".koracc", taken.Add);
    }

    /// <summary>
    /// Reads the finished ZIP back, entry by entry, and compares the number
    /// of entries and their total size with the files that went in.
    /// </summary>
    private static void VerifyBackup(Plan plan) {
        // Duplicates are counted once, and files that no longer exist are left out. The archive
        // must match on these same terms or the check fails.
        var files = plan.FilesToBackUp.Distinct(StringComparer.OrdinalIgnoreCase)
            .Where(Global.StorageProvider.FileExists).ToList();
        var expectedBytes = 0L;
        foreach (var path in files) {
            using var stream = Global.StorageProvider.OpenRead(path);
            expectedBytes += stream.Length;
        }
        var readBytes = 0L;
        var entries = 0;
        using (var file = plan.BackupStorage.OpenRead(plan.BackupPath))
        using (var archive = new ZipArchive(file, ZipArchiveMode.Read)) {
            foreach (var entry in archive.Entries) {
                // Every entry is read to its end, so an entry that cannot be decompressed throws
                // here. The size counted is the length the archive records.
                using var stream = entry.Open();
                stream.CopyTo(System.IO.Stream.Null);
                readBytes += entry.Length;
                entries++;
            }
        }
        // For example, three files of 10, 20 and 30 bytes expect three entries and 60 bytes.
        if (entries != files.Count || readBytes != expectedBytes) {
            throw new InvalidDataException(plan.BackupPath);
        }
    }

    /// <summary>
    /// Takes over the settings of version 6.
    /// </summary>
    private static void TakeOverSettings(GlobalHelper helper, string folder) {
        var settings = Global.Settings;

        // settings that version 7 keeps per device
        foreach (var name in DesktopValues) {
            // Names starting with "Last" (LastDonateInfo) hold dates; the rest hold booleans.
            if (name.StartsWith("Last", StringComparison.Ordinal)) {
                TakeOverDateTime(name, v => Global.AppSettings.StoreSetting(name, v));
            } else {
                TakeOverBool(name, v => Global.AppSettings.StoreSetting(name, v));
            }
        }
        // the window position and size
        TakeOverBool("WindowMaximized", v => settings.WindowMaximized = v);
        TakeOverInt("WindowHeight", v => settings.WindowHeight = v);
        TakeOverInt("WindowWidth", v => settings.WindowWidth = v);
        TakeOverInt("WindowX", v => settings.WindowX = v);
        TakeOverInt("WindowY", v => settings.WindowY = v);

        // the export folder
        var defaultExportPath = settings.ReadUnmapped("DefaultExportPath");
        if (defaultExportPath != null) {
            settings.DefaultExportPath = defaultExportPath;
        }
        // the identity of this installation
        var randomId = settings.ReadUnmapped("RandomID");
        // A RandomID that does not parse leaves the version 7 value.
        if (randomId != null && Guid.TryParse(randomId, out var guid)) {
            settings.RandomID = guid;
        }

        TakeOverBool("UpdateInfo", v => settings.UpdateInfo = v);
        TakeOverDateTime("LastUpdateInfo", v => settings.LastUpdateInfo = v);
        TakeOverBool("OsSupportInfo", v => settings.OsSupportInfo = v);
        TakeOverDateTime("LastOsSupportInfo", v => settings.LastOsSupportInfo = v);
        TakeOverBool("Diagnostic", v => settings.Diagnostic = v);
        TakeOverBool("DarkMode", v => settings.DarkMode = v);

        // the form settings of version 6 have their own file; those of the
        // statistic views are kept with the application settings
        var formSettingsPath = Path.Combine(folder, helper.FileFormSettingsVersion6);
        if (Global.StorageProvider.FileExists(formSettingsPath)) {
            var formSettings = new FormSettings();
            formSettings.LoadFromFile(formSettingsPath);
            // brought up to date first
            FormSettingsMigrations.Run(formSettings);
            // A snapshot of the keys, taken before any setting is stored.
            foreach (var key in formSettings.Keys.ToList()) {
                var value = formSettings.GetSetting<object?>(key, null);
                if (key.StartsWith(StatisticSettingsPrefix, StringComparison.Ordinal)) {
                    Global.AppSettings.StoreSetting(key, value);
                } else {
                    Global.formSettings.StoreSetting(key, value);
                }
            }
        }

        // the columns had a file of their own; its root element is stored as it is
        var columnsPath = Path.Combine(folder, helper.FileColumnsVersion6);
        if (Global.StorageProvider.FileExists(columnsPath)) {
            var xml = new XmlDocument();
            using (var file = Global.StorageProvider.OpenRead(columnsPath)) {
                xml.Load(file);
            }
            // The element is stored as it is, and the stored layout is applied at once.
            Global.AppSettings.StoreSetting("Columns", xml.DocumentElement);
            Global.ApplyStoredColumnLayout();
        }

        void TakeOverBool(string name, Action<bool> set) {
            TakeOverValue<bool>(name, XmlConvert.ToBoolean, set);
        }

        void TakeOverInt(string name, Action<int> set) {
            TakeOverValue<int>(name, XmlConvert.ToInt32, set);
        }

        void TakeOverDateTime(string name, Action<DateTime> set) {
            // RoundtripKind keeps the kind given by the text: "Z" gives Utc, an offset gives
            // Local, neither gives Unspecified.
            TakeOverValue<DateTime>(name,
                text => XmlConvert.ToDateTime(text, XmlDateTimeSerializationMode.RoundtripKind), set);
        }

        // One value of the version 6 settings under its name, but only when
        // it is there and parses — otherwise the version 7 default stays.
        void TakeOverValue<T>(string name, Func<string, T> parse, Action<T> set) {
            var text = settings.ReadUnmapped(name);
            // A missing value keeps the version 7 default.
            if (text == null) {
                return;
            }
            T value;
            try {
                value = parse(text);
            } catch (Exception exception) when (exception is FormatException or OverflowException) {
                return;
            }
            set(value);
        }
    }

    /// <summary>
    /// The text of a child element of a version 6 settings file, null when
    /// the file or the element is missing or the file cannot be read.
    /// </summary>
    private static string? ReadVersion6Value(string path, string name) {
        try {
            if (!Global.StorageProvider.FileExists(path)) {
                return null;
            }
            var xml = new XmlDocument();
            using (var file = Global.StorageProvider.OpenRead(path)) {
                xml.Load(file);
            }
            // Null when the document has no root or the root has no child element of that name;
            // the first such child counts.
            return xml.DocumentElement?[name]?.InnerText;
        } catch (Exception exception) when (exception is IOException or XmlException) {
            return null;
        }
    }

    /// <summary>
    /// Copies the file into the backup folder, compares the copy byte for byte, and only then
    /// deletes the original. Any failure leaves the original in place, renamed with Version6Suffix.
    /// </summary>
    private static void MoveToBackup(Plan plan, string path,
            Result result) {
        // a file that cannot be copied to the backup folder is renamed in place
        try {
            // read fully, written, and read back to compare
            byte[] content;
            using (var source = Global.StorageProvider.OpenRead(path))
            using (var buffer = new MemoryStream()) {
                source.CopyTo(buffer);
                content = buffer.ToArray();
            }
            var target = Path.Combine(plan.Version6Folder, Path.GetFileName(path));
            plan.BackupStorage.CreateDirectory(plan.Version6Folder);
            plan.BackupStorage.WriteFile(target,
                stream => stream.Write(content, 0, content.Length));
            using (var written = plan.BackupStorage.OpenRead(target))
            using (var back = new MemoryStream()) {
                written.CopyTo(back);
                // A copy that differs is treated like a failed copy.
                if (!back.ToArray().AsSpan().SequenceEqual(content)) {
                    throw new IOException(target);
                }
            }
        } catch (Exception exception) when (exception is IOException or UnauthorizedAccessException) {
            // A failed rename becomes a warning in its own turn, and the clean-up goes on.
            Rename(path, path + Version6Suffix, result); // renamed in place, with its own mark
            return;
        }
        // the original is deleted only once its copy checks out
        try {
            Global.StorageProvider.DeleteFile(path);
        } catch (Exception exception) when (exception is IOException or UnauthorizedAccessException) {
            // Here the checked copy exists already, so the renamed original is a second copy.
            Rename(path, path + Version6Suffix, result);
        }
    }

    /// <summary>
    /// Renames a file; when that fails, the failure is only noted as a
    /// warning.
    /// </summary>
    private static void Rename(string from, string to,
            Result result) {
        try {
            Global.StorageProvider.MoveFile(from, to);
        } catch (Exception exception) when (exception is IOException or UnauthorizedAccessException) {
            // Recorded instead of thrown, so one stuck file does not stop the clean-up of the
            // others.
            result.Warnings.Add(from + ": " + exception.Message);
        }
    }

    /// <summary>
    /// Passes questions on to the dialog service it wraps, but shows no
    /// messages.
    /// </summary>
    private sealed class WithoutMessages : calraFen.Dialogs.IDialogService {
        private calraFen.Dialogs.IDialogService inner;
        public WithoutMessages(calraFen.Dialogs.IDialogService inner) {
            this.inner = inner;
        }
        public bool Confirm(string message, string title) {
            return inner.Confirm(message, title);
        }
        public string? RequestPassword(PasswordRequest request, string accountName) {
            return inner.RequestPassword(request, accountName);
        }
        /// <summary>
        /// Messages are dropped; Confirm and RequestPassword still reach the user.
        /// </summary>
        public void ShowMessage(string message, string title) {
        }
    }
    #endregion
}
