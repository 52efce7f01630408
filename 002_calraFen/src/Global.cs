/*
 * Keeps the program's shared state and the file handling around it: most properties and events
 * forward to the current AppState, which Initialize replaces as a whole. CheckBasePath picks the
 * data folder from the base settings file, OpenSettings reads the settings, and LoadData reads the
 * shared file of categories, objects and rules and then every account file not excluded, with the
 * tables' new-row handlers detached while loading. Edits mark an account's id in ModifiedAccounts;
 * SaveAccount and SaveSharedData write XML through the storage provider, encrypting an account
 * when a key is known, and tell RecordChanges which records and deletion records each file now
 * holds. Backup, restore, folder classification, write tests and checks for unreadable files work
 * around the data folder.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using calraFen.Cloud;
using calraFen.Download;
using calraFen.Logic;
using calraFen.Rules;
using calraFen.Storage;
using ExpressionEvaluation;
using calraFen.Payees;
using calraFen.Categorizing;
using calraFen.Analytics;
using calraFen.Dialogs;
using Rule = calraFen.Rules.Rule;

namespace calraFen {
    /// <summary>
    /// Many methods that build file names call EnsureGlobalHelper first, because helper starts as
    /// null and is only created on demand or by CheckBasePath; the few that use helper without that
    /// call rely on one of those having run.
    /// </summary>
    public static class Global {
        /// <summary>Version of the settings file this build writes.</summary>
        internal const int SettingsFileVersion = 1;

        /// <summary>Version of the shared data file this build writes.</summary>
        internal const int SharedDataVersion = 1;

        /// <summary>
        /// The account file version this build writes. A file with a higher version
        /// was written by a newer build and is not opened.
        /// </summary>
        private const string AccountFileVersion = "6";

        /// <summary>
        /// The data folder taken from the base settings file or set through SetDataFolderPath;
        /// ProjectFolderPath falls back to the profile folder while it is null or empty.
        /// CheckBasePath clears it, sets it only for a candidate that exists as a directory, and
        /// clears it again when that folder fails the write test.
        /// </summary>
        private static string? ManuallyConfiguredDefaultPath = null;

        // \ can't be used: on MS Windows systems it conflicts with NTFS directory separators when saving filenames
        // " can't be used: on MS Windows systems filenames may not include this sign
        private const char PathSeparatorSign = '*';

        /// <summary>
        /// Serves both as the grid column LoadColumns adds for tags and as the element name that
        /// wraps an entry's tags in the account file, so a change here changes the file format too.
        /// </summary>
        public const string TagsDisplayColumnName = "Tags";

        /// <summary>
        /// Used until Initialize supplies another state; the forwarding members read this field on
        /// each call, so swapping it redirects every later access of theirs at once.
        /// </summary>
        private static AppState _state = new AppState(null, null);

        /// <summary>
        /// Backing field of CurrentAccount; null means the next read selects the first account in
        /// display order, or creates one when the table has no rows.
        /// </summary>
        private static Data.AccountsRow? currentAccount = null;

        /// <summary>
        /// Writes a fresh zip of the data files to a path and returns how many files went in. The
        /// backup file itself is created on the local file system, not through the storage
        /// provider; the content it archives is read through the provider.
        /// </summary>
        public static int CreateBackup(string backupFilePath) {
            EnsureGlobalHelper();
            // A blank path is rejected before any folder is created.
            if (string.IsNullOrWhiteSpace(backupFilePath)) {
                throw new ArgumentException("Backup path is empty.", nameof(backupFilePath));
            }

            // A bare file name yields an empty directory part; then nothing is created and the
            // file is resolved against the current directory.
            string directoryPath = Path.GetDirectoryName(backupFilePath);
            if (!string.IsNullOrWhiteSpace(directoryPath)) {
                Directory.CreateDirectory(directoryPath);
            }

            string fullBackupFilePath = Path.GetFullPath(backupFilePath);
            // An existing backup is deleted first because FileMode.CreateNew throws when the file
            // is already there.
            if (File.Exists(fullBackupFilePath)) {
                File.Delete(fullBackupFilePath);
            }

            using (var destinationStream = new FileStream(fullBackupFilePath, FileMode.CreateNew, FileAccess.Write, FileShare.None)) {
                return CreateBackup(destinationStream);
            }
        }

        /// <summary>
        /// Archives the files GetDataFilePaths yields into an already open stream; the stream stays
        /// open for the caller, since the inner overload opens the archive with leaveOpen set.
        /// </summary>
        public static int CreateBackup(Stream destination) {
            EnsureGlobalHelper();
            return CreateBackup(destination, GetDataFilePaths());
        }

        /// <summary>
        /// Writes the given files into a backup archive.
        /// Files that do not exist are skipped.
        /// </summary>
        internal static int CreateBackup(Stream destination, IEnumerable<string> paths) {
            // Entry names are compared without case, so two source files with the same name from
            // different folders, or differing only in case, get distinct entries such as
            // main.koracc and main_1.koracc.
            var addedEntryNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var itemCount = 0;
            // leaveOpen is true: disposing the archive writes the zip directory at its end but
            // keeps the destination stream open.
            using (var backupArchive = new ZipArchive(destination, ZipArchiveMode.Create, true)) {
                foreach (string path in paths) {
                    // Paths that do not exist are passed over silently and do not count, which
                    // lets GetDataFilePaths name files that may be absent.
                    if (!StorageProvider.FileExists(path)) {
                        continue;
                    }

                    // Only the file name is kept, so the archive is flat, and a clash between
                    // equal names from different folders is resolved by numbering.
                    string entryName = GetUniqueEntryName(Path.GetFileName(path), addedEntryNames);
                    ZipArchiveEntry entry = backupArchive.CreateEntry(entryName, CompressionLevel.Optimal);
                    using (Stream input = StorageProvider.OpenRead(path))
                    using (Stream output = entry.Open()) {
                        input.CopyTo(output);
                    }

                    // Counts only files actually copied, so the result can be lower than the
                    // number of paths given.
                    itemCount++;
                }
            }

            return itemCount;
        }

        /// <summary>
        /// Tries the plain name, then inserts _1, _2 and so on before the extension; HashSet.Add
        /// both tests and reserves a candidate, so the returned name counts as taken for later
        /// calls. Example: with main.koracc taken, a second main.koracc becomes main_1.koracc and a
        /// third main_2.koracc. A name without a base part, such as .koracc, becomes
        /// account.koracc.
        /// </summary>
        private static string GetUniqueEntryName(string fileName, HashSet<string> existingEntryNames) {
            string baseName = Path.GetFileNameWithoutExtension(fileName);
            string extension = Path.GetExtension(fileName);
            if (string.IsNullOrWhiteSpace(baseName)) {
                baseName = "account";
            }

            int suffix = 0;
            while (true) {
                string candidate = suffix == 0
                    ? baseName + extension
                    : $"{baseName}_{suffix}{extension}";
                if (existingEntryNames.Add(candidate)) {
                    return candidate;
                }

                suffix++;
            }
        }

        /// <summary>
        /// Unpacks every file entry of a local zip into the data folder and returns how many were
        /// written. Afterwards the account list's absolute paths are pointed at the restored files.
        /// </summary>
        public static int RestoreBackup(string backupFilePath) {
            EnsureGlobalHelper();
            if (string.IsNullOrWhiteSpace(backupFilePath)) {
                throw new ArgumentException("Backup path is empty.", nameof(backupFilePath));
            }

            // The backup is checked and opened on the local file system; the restored files are
            // written through the storage provider.
            if (!File.Exists(backupFilePath)) {
                throw new FileNotFoundException("Backup file not found.", backupFilePath);
            }

            // The archive always goes into the current data folder, wherever its files were backed
            // up from.
            string targetFolder = ProjectFolderPath;
            StorageProvider.CreateDirectory(targetFolder);

            int itemCount = 0;
            using (ZipArchive backupArchive = ZipFile.OpenRead(backupFilePath)) {
                // ZipArchiveEntry.Name is only the last path segment, so a settings file in any
                // folder of the archive counts as present.
                if (!backupArchive.Entries.Any(e => string.Equals(e.Name, helper.FileSettings, StringComparison.OrdinalIgnoreCase))) {
                    // A settings-less backup must not mix with the files that are already here -
                    // set them aside instead, so the restored files are the ones that load.
                    SetAsideCurrentFiles(targetFolder);
                }

                foreach (ZipArchiveEntry entry in backupArchive.Entries) {
                    // Entries with an empty Name are folder entries and carry no data.
                    if (string.IsNullOrEmpty(entry.Name)) {
                        continue;
                    }

                    // Only entry.Name is used, so any folder structure inside the archive is
                    // flattened into the data folder.
                    string destinationFileName = Path.Combine(targetFolder, entry.Name);
                    StorageProvider.WriteFile(destinationFileName, target => {
                        using (Stream source = entry.Open()) {
                            source.CopyTo(target);
                        }
                    });
                    itemCount++;
                }
            }

            // Runs after every entry is written, because a list entry is only rewritten when its
            // file now exists in the folder.
            RewriteRecentAccountsAbsolutePathsToProjectFolder(targetFolder);
            return itemCount;
        }

        /// <summary>
        /// Renames the shared file, each .koracc file and the settings file in the folder by
        /// appending '.before-restore-' and the local time to the second, so the restored files
        /// neither overwrite nor mix with them; files that are absent are skipped.
        /// </summary>
        private static void SetAsideCurrentFiles(string folder) {
            string stamp = ".before-restore-" + DateTime.Now.ToString("yyyy-MM-dd-HHmmss", CultureInfo.InvariantCulture);
            IEnumerable<string> datafiles = new[] { helper.FileShared }
                .Select(n => Path.Combine(folder, n))
                .Concat(StorageProvider.GetFiles(folder, "*.koracc").ToList())
                .Append(Path.Combine(folder, helper.FileSettings));
            // The .koracc listing was copied with ToList before this loop, so the renames do not
            // disturb its enumeration.
            foreach (string datafile in datafiles) {
                if (StorageProvider.FileExists(datafile)) {
                    StorageProvider.MoveFile(datafile, datafile + stamp);
                }
            }
        }

        /// <summary>
        /// Creates helper on first need; CheckBasePath replaces it unconditionally instead.
        /// </summary>
        private static void EnsureGlobalHelper() {
            if (helper == null) {
                helper = new GlobalHelper();
            }
        }

        /// <summary>
        /// For each Account element whose AbsolutePath's file name now exists in the target folder,
        /// sets AbsolutePath to that file and recomputes RelativePath against the program folder;
        /// entries whose file was not restored stay as they were. A missing list is left alone, and
        /// the list is written back only when something changed.
        /// </summary>
        private static void RewriteRecentAccountsAbsolutePathsToProjectFolder(string targetFolder) {
            string accountListPath = Path.Combine(targetFolder, helper.FileAccountListVersion6);
            if (!StorageProvider.FileExists(accountListPath)) {
                return;
            }

            // A null XmlResolver keeps the loader from resolving external resources the document
            // may refer to.
            var xmlDoc = new XmlDocument { XmlResolver = null };
            using (Stream stream = StorageProvider.OpenRead(accountListPath)) {
                xmlDoc.Load(stream);
            }
            bool changed = false;
            // '//Account' matches Account elements at any depth of the list.
            XmlNodeList nodeList = xmlDoc.SelectNodes("//Account");
            if (nodeList != null) {
                foreach (XmlNode accNode in nodeList) {
                    XmlAttribute absoluteAttribute = accNode.Attributes?["AbsolutePath"];
                    if (absoluteAttribute == null || String.IsNullOrWhiteSpace(absoluteAttribute.Value)) {
                        continue;
                    }

                    string fileName = Path.GetFileName(absoluteAttribute.Value);
                    if (String.IsNullOrWhiteSpace(fileName)) {
                        continue;
                    }

                    string targetPath = Path.Combine(targetFolder, fileName);
                    // Only files the restore actually produced are pointed at; other entries keep
                    // their recorded paths.
                    if (!StorageProvider.FileExists(targetPath)) {
                        continue;
                    }

                    absoluteAttribute.Value = targetPath;
                    XmlAttribute relativeAttribute = accNode.Attributes?["RelativePath"];
                    if (relativeAttribute != null) {
                        // RelativePath is computed against the program folder, the same base
                        // GetFullPath resolves relative candidates against.
                        relativeAttribute.Value = EvaluateRelativePath(GetStartupPath(), targetPath);
                    }
                    changed = true;
                }
            }

            if (changed) {
                // XmlDocument.Save(Stream) serves as the write callback, so the whole document
                // replaces the list file.
                StorageProvider.WriteFile(accountListPath, xmlDoc.Save);
            }
        }

        public static AppState AppState => _state;

        /// <summary>
        /// Replaces the whole state at once. Event handlers attached before stay on the old state,
        /// since add and remove forward to whichever state is current at that moment.
        /// </summary>
        public static void Initialize(AppState state) {
            _state = state;
            // The current account was one of the previous state's data.
            currentAccount = null;
        }

        /// <summary>
        /// Data-folder files are read and written through this provider; ThroughStorage and
        /// IsNotStored behave differently depending on its concrete type.
        /// </summary>
        public static IStorageProvider StorageProvider {
            get => _state.StorageProvider;
            set => _state.StorageProvider = value;
        }

        /// <summary>The folder of this device's own account list - always the local disk,
        /// also when the data folder is a cloud folder synced to other devices.</summary>
        public static IStorageProvider? DeviceStorage { get; set; }

        /// <summary>
        /// The typed DataSet holding the loaded accounts, entries, categories, objects and columns;
        /// it belongs to the state, so Initialize swaps it as well.
        /// </summary>
        public static Data dataStorage => _state.DataStorage;

        /// <summary>
        /// Stored as owner of new accounts and, with everything up to the last backslash removed,
        /// used in the default account name.
        /// </summary>
        public static string UserName { get; set; } = "";

        /// <summary>
        /// Holds the per-machine import settings; SaveAccount writes an account's keys into its
        /// file and OpenAccount replaces them from it.
        /// </summary>
        public static FormSettings? formSettings {
            get => _state.FormSettings;
            set => _state.FormSettings = value;
        }
        /// <summary>
        /// The part of Settings for this host, filled by OpenSettings through ReadSection and put
        /// back by SaveSettings; the grid column layout is stored here.
        /// </summary>
        public static FormSettings? AppSettings {
            get => _state.AppSettings;
            set => _state.AppSettings = value;
        }
        public static EntryColors entryColors => _state.EntryColors;

        /// <summary>
        /// ExcludedAccounts inside it lists account file names that InitializeData skips and
        /// NewAccountFilePath will not hand out again.
        /// </summary>
        public static calraFenSettings? Settings {
            get => _state.Settings;
            set => _state.Settings = value;
        }

        public static bralevoFilter Filter {
            get => _state.Filter;
            set => _state.Filter=value;
        }

        /// <summary>
        /// Key store for encrypted accounts: SaveAccount encrypts when it holds a key for the
        /// account, and a successful open adds the key that worked.
        /// </summary>
        public static AccountKeys AccountKeys => _state.AccountKeys;
        /// <summary>
        /// Ids with unsaved changes: MarkAsModified adds each id once, a successful SaveAccount
        /// removes it, and HasUnsavedChanges is true while it holds any.
        /// </summary>
        public static ObservableCollection<Guid> ModifiedAccounts => _state.ModifiedAccounts;

        /// <summary>
        /// LoadRules replaces the list; ExecuteRules, WriteRules, SharedRecords and IsShared treat
        /// null as an empty list.
        /// </summary>
        public static List<Rule> AutomatedRules {
            get => _state.AutomatedRules;
            set => _state.AutomatedRules = value;
        }

        /// <summary>
        /// The screen's resolution against 96 dpi, horizontally and vertically; set by the window that
        /// measures it, 1 until then.
        /// </summary>
        public static float dx = 1, dy = 1;

        /// <summary>A length in pixels at 96 dpi, as it is on this screen horizontally.</summary>
        public static int ScaleX(int value) => (int)Math.Round(value * dx);

        /// <summary>A length in pixels at 96 dpi, as it is on this screen vertically.</summary>
        public static int ScaleY(int value) => (int)Math.Round(value * dy);

        /// <summary>
        /// The category prediction the program plugs in: the name of the category it proposes for a
        /// recipient, purpose and value; null when it has none.
        /// </summary>
        public static Func<string, string, decimal, Task<string>>? PredictCategory { get; set; }

        // The view asks; the core never does
        public static IDialogService? DialogService {
            // Null when no view is attached; every call site in this class checks for null or uses
            // ?. before showing a message or asking for a password.
            get => _state.DialogService;
            set => _state.DialogService = value;
        }

        /// <summary>
        /// The recipient, purpose and tag collections live in the state, so Initialize swaps them
        /// together with the data.
        /// </summary>
        public static StringCollection recipient {
            get => _state.Recipient;
            set => _state.Recipient = value;
        }

        public static StringCollection purpose {
            get => _state.Purpose;
            set => _state.Purpose = value;
        }
        public static StringCollection tags {
            get => _state.Tags;
            set => _state.Tags = value;
        }

        /// <summary>
        /// Raised through DoRefreshAutocomplete; ExecuteRule calls that with force true after a
        /// rule changed entries.
        /// </summary>
        public static event EventHandler<AutoCompleteEventArgs> RefreshAutocomplete {
            add => _state.RefreshAutocomplete += value;
            remove => _state.RefreshAutocomplete -= value;
        }

        /// <summary>
        /// Raised by CreateNewAccount after the new row is selected, so a view can let the user
        /// name it.
        /// </summary>
        internal static event EventHandler AccountCreated {
            add => _state.AccountCreated += value;
            remove => _state.AccountCreated -= value;
        }

        /// <summary>
        /// Raised with the account id whenever CurrentAccount moves to another row or is reset to
        /// the first one.
        /// </summary>
        public static event EventHandler<SelectedAccountChagnedEventArgs> AccountSelected {
            add => _state.AccountSelected += value;
            remove => _state.AccountSelected -= value;
        }

        public static event EventHandler EntryModified {
            add => _state.EntryModified += value;
            remove => _state.EntryModified -= value;
        }

        internal static event EventHandler<StringEventArgs> OldAccoundSelected {
            add => _state.OldAccoundSelected += value;
            remove => _state.OldAccoundSelected -= value;
        }

        public static event EventHandler<StringEventArgs> FormShown {
            add => _state.FormShown += value;
            remove => _state.FormShown -= value;
        }

        public static event EventHandler<StringEventArgs> SelectBankDetails {
            add => _state.SelectBankDetails += value;
            remove => _state.SelectBankDetails -= value;
        }

        /// <summary>
        /// Raised by TrackException before the exception text is appended to the error log.
        /// </summary>
        public static event EventHandler<Exception> ExceptionOccured {
            add => _state.ExceptionOccured += value;
            remove => _state.ExceptionOccured -= value;
        }

        /// <summary>
        /// Raised with the path and the exception when a settings, account or shared file cannot be
        /// written or no data folder is usable; those calls report this way instead of throwing.
        /// </summary>
        public static event EventHandler<StorageExceptionEventArgs> StorageExceptionOccured {
            add => _state.StorageExceptionOccured += value;
            remove => _state.StorageExceptionOccured -= value;
        }

        /// <summary>
        /// Carries category, event name and label as a string array, plus optional tags, from the
        /// TrackEvent overloads.
        /// </summary>
        public static event EventHandler<StringArrayEventArgs> EventOccured {
            add => _state.EventOccured += value;
            remove => _state.EventOccured -= value;
        }

        /// <summary>
        /// Raised by OnDataWritten with the names of what was written, for example 'entriesInPlace'
        /// from CommitEntry.
        /// </summary>
        public static event EventHandler<StringArrayEventArgs> DataWritten {
            add => _state.DataWritten += value;
            remove => _state.DataWritten -= value;
        }

        public static event EventHandler<StringArrayEventArgs> BankDetailsSelected {
            add => _state.BankDetailsSelected += value;
            remove => _state.BankDetailsSelected -= value;
        }

        /// <summary>
        /// Transfers are rechecked through the auto categorizer before listeners are told, in that
        /// order on every call.
        /// </summary>
        public static void OnDataWritten(params string[] entities) {
            AutoCategorizer.RecheckTransfers();
            _state.FireDataWritten(entities);
        }

        public static void OnBankDetailsSelected(string[] properties) => _state.FireBankDetailsSelected(properties);

        /// <summary>
        /// Tells listeners first, then appends the full exception text, stack trace included, to
        /// the error log.
        /// </summary>
        public static void TrackException(Exception exception) {
            _state.FireExceptionOccured(exception);
            LogToFile(exception.ToString());
        }

        /// <summary>
        /// A null label is passed on, so the event array's third element is null.
        /// </summary>
        public static void TrackEvent(string category, string eventName) => TrackEvent(category, eventName, null);

        public static void TrackEvent(string category, string eventName, string label) {
            _state.FireEventOccured([category, eventName, label], null);
        }

        /// <summary>
        /// The tags dictionary travels beside the array; the shorter overloads pass null for it.
        /// </summary>
        public static void TrackEvent(string category, string eventName, string label, IReadOnlyDictionary<string, string> tags) {
            _state.FireEventOccured([category, eventName, label], tags);
        }

        public static PayeeGroups Payees => _state.Payees;

        public static event EventHandler<EntriesCreatedEventArgs> EntriesCreated {
            add => _state.EntryActivity.Created += value;
            remove => _state.EntryActivity.Created -= value;
        }

        public static event Action<CategoryWay, int> EntriesCategorized {
            add => _state.EntryActivity.Categorized += value;
            remove => _state.EntryActivity.Categorized -= value;
        }

        /// <summary>
        /// Returns a scope from the state's entry activity; CommitEntry and
        /// CreateEntriesForAutomaticOrders wrap entry creation in a using block of it with the
        /// entry's source.
        /// </summary>
        public static IDisposable CreatingEntries(EntrySource source) => _state.EntryActivity.Creating(source);

        public static IDisposable RestoringEntries() => _state.EntryActivity.Restoring();

        public static IDisposable CategorizingEntries(CategoryWay way) => _state.EntryActivity.Categorizing(way);

        internal static void BrowseBanks() => _state.FireSelectBankDetails();
        internal static void TrackFormShown(string name) => _state.FireFormShown(name);
        internal static void FireEntryModified(Object sender) => _state.FireEntryModified(sender);
        /// <summary>
        /// Drops every character the platform forbids in file names rather than replacing it, so
        /// 'a/b' becomes 'ab'; the result may be empty, which NewAccountFilePath handles.
        /// </summary>
        internal static string RemoveInvalidFileChars(string fileName) {
            var invalidChars = Path.GetInvalidFileNameChars();
            return new string(fileName.Where(x => !invalidChars.Contains(x)).ToArray());
        }

        /// <summary>
        /// Invalidates the account's cached balance even when the id is already recorded, then adds
        /// the id only once; an id without an account row is still recorded.
        /// </summary>
        public static void MarkAsModified(Guid AccountID) {
            // Drop the cached balance of the account.
            dataStorage.Accounts.FindByID(AccountID)?.InvalidateAccountBalance();
            if (!ModifiedAccounts.Contains(AccountID)) {
                ModifiedAccounts.Add(AccountID);
            }
        }

        /// <summary>
        /// helper must already exist here, since this overload builds the path without
        /// EnsureGlobalHelper.
        /// </summary>
        public static void OpenSettings() {
            string fileName = Path.Combine(ProjectFolderPath, helper.FileSettings);
            OpenSettings(fileName);
        }

        /// <summary>
        /// Starts from default settings when none are loaded, lets the settings library fill or
        /// replace them from the file, records in HasFile what the library reported, and picks this
        /// host's section out as AppSettings.
        /// </summary>
        internal static void OpenSettings(string path) {
            Settings ??= new calraFenSettings();
            calraFenSettings sett = Settings;
            // sett is captured by the lambda and passed by ref, so an object the library assigns
            // to it is what Settings receives on the next line.
            var hasFile = ThroughStorage(path, false, file => bralevoLib.bralevoSettings<calraFenSettings>.OpenFile(file, ref sett));
            Settings = sett;
            Settings.HasFile = hasFile;

            // The per-machine part of the settings.
            AppSettings = Settings.ReadSection(_state.Host);
        }

        /// <summary>
        /// Puts the column layout into AppSettings and AppSettings into the host's section before
        /// writing, so the file carries the current grid layout. Access and IO failures raise
        /// StorageExceptionOccured and return false instead of throwing.
        /// </summary>
        public static bool SaveSettings() {
            string fileName = Path.Combine(ProjectFolderPath, helper.FileSettings);
            try {
                StoreColumnLayout();
                Settings.WriteSection(_state.Host, AppSettings);
                // What is written is this build's format - saving an old file in place upgrades it.
                Settings.Version = SettingsFileVersion;
                return ThroughStorage(fileName, true, file => {
                    bralevoLib.bralevoSettings<calraFenSettings>.SaveFile(file, Settings);
                    return true;
                });
            }
            catch (Exception exc) when (exc is UnauthorizedAccessException or DirectoryNotFoundException or IOException) {
                _state.FireStorageExceptionOccured(fileName, exc);
                return false;
            }
        }

        /// <summary>
        /// Runs <paramref name="use"/> on the settings file: on the local disk the file itself, in a cloud
        /// folder a local copy that the storage provider fills first or, when <paramref name="write"/>, takes afterwards.
        /// </summary>
        private static T ThroughStorage<T>(string path, bool write, Func<string, T> use) {
            // A WindowsStorageProvider works on real paths, so the settings library can use the
            // given path as is; any other provider goes through a temporary local file.
            if (StorageProvider is WindowsStorageProvider) {
                return use(path);
            }

            // A random name in the temp folder that keeps the original file's extension.
            string copy = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + Path.GetExtension(path));
            try {
                // On a read the provider's file is copied in first; when it does not exist no temp
                // file is created and use sees a missing file. On a write nothing is copied, since
                // use creates the file.
                if (!write && StorageProvider.FileExists(path)) {
                    using Stream source = StorageProvider.OpenRead(path);
                    using FileStream target = File.Create(copy);
                    source.CopyTo(target);
                }
                T result = use(copy);
                if (write) {
                    // After use has written the copy, its whole content goes to the provider in
                    // one write.
                    StorageProvider.WriteFile(path, target => target.Write(File.ReadAllBytes(copy)));
                }
                return result;
            }
            finally {
                // The temp copy is removed even when use or the transfer throws; File.Delete does
                // not fail for a file that was never created.
                File.Delete(copy);
            }
        }

        /// <summary>
        /// N2 shows two decimals with group separators; the alternate F2 shows two decimals without
        /// them.
        /// </summary>
        public static string NumberFormat => "N2";
        public static string AlternatingNumberFormat => "F2";

        internal static bool HasAccounts => dataStorage.Accounts.Count > 0;

        #region "Files"

        /// <summary>
        /// Built on the first call of RuleMaster and kept from then on.
        /// </summary>
        private static Rule? m_ruleMaster = null;
        /// <summary>
        /// The program folder: the base settings file lives here, and GetFullPath resolves relative
        /// paths against it.
        /// </summary>
        private static string GetStartupPath() => Folders.Program;

        /// <summary>
        /// Reads the first line of the base settings file in the program folder as candidate data
        /// folders separated by '*'. The last candidate that exists as a directory wins;
        /// BaseSettingsDataFolder records it, or the first resolvable candidate when none exists.
        /// The winner must pass the write test, otherwise the profile folder is used, and if that
        /// fails too the failure is raised as StorageExceptionOccured. Example: 'data*..\shared'
        /// with only ..\shared present picks that folder, resolved against the program folder.
        /// </summary>
        public static void CheckBasePath() {
            // helper is rebuilt unconditionally here, unlike in EnsureGlobalHelper.
            helper = new GlobalHelper();
            // A manual override does not outlive its files: it is read anew every time.
            ManuallyConfiguredDefaultPath = null;
            BaseSettingsDataFolder = null;

            string settingsFileName = Path.Combine(GetStartupPath(), helper.FileBaseSettings);

            string pathLine = "";
            // Without a base settings file pathLine stays empty, which leads to the profile
            // folder.
            if (StorageProvider.FileExists(settingsFileName)) {
                using var reader = new StreamReader(StorageProvider.OpenRead(settingsFileName));
                // line 1 is the path
                pathLine = reader.ReadLine() ?? "";
            }

            pathLine = pathLine.Trim();

            // An empty line splits into one empty string, which the loop skips.
            string[] pathModes = pathLine.Split(PathSeparatorSign);

            // The first readable path, whether it exists or not.
            string? firstPath = null;

            foreach (string mode in pathModes) {
                if (string.IsNullOrEmpty(mode)) {
                    continue;
                }

                try {
                    string path = GetFullPath(mode);
                    // firstPath keeps the first candidate that resolved at all, even when its
                    // folder is missing.
                    firstPath ??= path;
                    if (StorageProvider.DirectoryExists(path)) {
                        // There is no break: a later existing candidate overrides an earlier one.
                        ManuallyConfiguredDefaultPath = path;
                    }
                }
                catch {
                    // ignore invalid paths; try next
                }
            }

            // Set before the write test, so it keeps the configured folder even when that folder
            // ends up unused.
            BaseSettingsDataFolder = ManuallyConfiguredDefaultPath ?? firstPath;

            if (!string.IsNullOrEmpty(ManuallyConfiguredDefaultPath)) {
                // The probe creates, reads back, renames and deletes a test file; only a folder
                // that passes all of it stays selected.
                if (TryEnsureWritableDirectory(ManuallyConfiguredDefaultPath, out _)) {
                    return;
                }

                // A path that cannot be written to is no path at all
                ManuallyConfiguredDefaultPath = null;
            }

            // Reached when no configured folder exists or it failed the test; ProjectFolderPath
            // now points at this profile folder because ManuallyConfiguredDefaultPath is null.
            string defaultPath = DefaultProjectFolderPath;
            if (TryEnsureWritableDirectory(defaultPath, out Exception? error)) {
                return;
            }

            // error is set here, since TryEnsureWritableDirectory returned false.
            _state.FireStorageExceptionOccured(defaultPath, error);
        }

        /// <summary>
        /// True when the folder holds an account file, or its account list names a file that is
        /// missing or that none of the other folders reach. Example: folder A's list names only
        /// x.koracc, which also lies in folder B given among otherFolders; A then has nothing of
        /// its own and the result is false. A blank or missing folder gives false, read errors give
        /// true.
        /// </summary>
        public static bool FolderHasAccounts(string folder, params string[] otherFolders) {
            EnsureGlobalHelper();
            try {
                if (string.IsNullOrWhiteSpace(folder) || !StorageProvider.DirectoryExists(folder)) {
                    return false;
                }

                // An account file on disk is enough
                if (AccountFilesIn(StorageProvider, folder, ".koracc", ".xml").Any()) {
                    return true;
                }

                // Everything another folder still reaches belongs to that folder -
                // a stale list that only names those is no account of this one.
                var shared = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                // A null params array counts as none, and the folder itself is ignored when it is
                // also passed among the others.
                foreach (string other in otherFolders ?? Array.Empty<string>()) {
                    if (other is not null && !IsSameFolder(folder, other)) {
                        shared.UnionWith(ReachableAccountFiles(other));
                    }
                }

                // FileName entries of the list are joined to this folder itself.
                ListedAccounts listed = ResolveAccountList(folder);
                // A listed account whose file exists nowhere still counts as belonging here.
                return listed.Missing.Count > 0 || listed.Found.Any(file => !shared.Contains(file));
            }
            catch (Exception exc) when (exc is IOException or UnauthorizedAccessException or XmlException) {
                // A folder whose files cannot be read still holds something -
                // offering to create one on top of it was never the safe answer.
                return true;
            }
        }

        /// <summary>
        /// The account files in a folder - a file only counts as an account file when its
        /// root element says so; other documents in <c>*.xml</c> do not.
        /// </summary>
        internal static IEnumerable<string> AccountFilesIn(IStorageProvider storage, string folder,
            params string[] extensions) {
            // An iterator: nothing is listed or opened until the caller enumerates, and Any()
            // stops at the first match. Extensions are handled in the given order.
            foreach (string extension in extensions) {
                // The listing is snapshotted first, so files written meanwhile do not fail the enumeration.
                foreach (string path in storage.GetFiles(folder, "*" + extension).ToList()) {
                    // Each path is rebuilt from the folder and the listed file name before its
                    // root element is checked.
                    string file = Path.Combine(folder, Path.GetFileName(path));
                    if (IsAccountFile(storage, file)) {
                        yield return file;
                    }
                }
            }
        }

        /// <summary>
        /// Whether a file is an account file at all - only its first element matters, so
        /// there is nothing to gain from reading it to the end.
        /// </summary>
        private static bool IsAccountFile(IStorageProvider storage, string path) {
            // MoveToContent skips the declaration, comments and whitespace to the root element,
            // and only its local name is compared. Malformed XML counts as no account file, while
            // a file that cannot be opened counts as one.
            try {
                using Stream stream = storage.OpenRead(path);
                using var reader = XmlReader.Create(stream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore });
                return reader.MoveToContent() == XmlNodeType.Element && IsAccountRoot(reader.LocalName);
            }
            catch (XmlException) {
                return false;
            }
            catch (Exception exc) when (exc is IOException or UnauthorizedAccessException) {
                // Unreadable right now - filtering it out would hide an account.
                return true;
            }
        }

        /// <summary>An account file's root element - any version, plain or encoded.</summary>
        internal static bool IsAccountRoot(string name) => name is "Account" or "EncodedAccount" or "konto";

        /// <summary>
        /// The account files a folder's account list names: the first candidate path that
        /// exists for each account, and the listed path of each account none of whose paths exists.
        /// </summary>
        internal static ListedAccounts ResolveAccountList(string folder) {
            // found drops duplicates case-insensitively, so two list entries pointing at one file
            // yield one path; missing keeps every entry.
            var found = new List<string>();
            var missing = new List<string>();
            foreach (string[] candidates in ReadAccountList(folder, folder)) {
                // Candidates are tried in the order ReadAccountList gives them, the file-name
                // candidate first.
                string? file = FirstExisting(candidates);
                if (file is not null) {
                    if (!found.Contains(file, StringComparer.OrdinalIgnoreCase)) {
                        found.Add(file);
                    }
                }
                else {
                    // For the XML list the last non-blank candidate is the AbsolutePath when
                    // present, since ReadAccountList puts it last; for the text list it is the
                    // last '*'-separated part.
                    string? listed = candidates.LastOrDefault(c => !string.IsNullOrWhiteSpace(c));
                    if (listed is not null) {
                        missing.Add(listed);
                    }
                }
            }
            return new(found, missing);
        }

        /// <summary>
        /// Turns each account of the folder's list into an array of candidate paths. The XML list
        /// gives the FileName joined to fileNameFolder, the RelativePath and the AbsolutePath, any
        /// of them possibly null; without it, the text list gives one '*'-separated line per
        /// account. No list at all yields an empty result.
        /// </summary>
        private static List<string[]> ReadAccountList(string folder, string fileNameFolder) {
            EnsureGlobalHelper();
            var candidates = new List<string[]>();

            string accountListFilePath = Path.Combine(folder, helper.FileAccountListVersion6);
            if (StorageProvider.FileExists(accountListFilePath)) {
                // CloseInput makes the reader dispose the provider's stream together with itself.
                using var reader = XmlReader.Create(StorageProvider.OpenRead(accountListFilePath), new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, CloseInput = true });
                while (reader.Read()) {
                    if (reader.NodeType != XmlNodeType.Element || reader.Name != "Account") {
                        continue;
                    }
                    string name = reader.GetAttribute("FileName");
                    // The FileName is joined to fileNameFolder rather than to the list's folder,
                    // so LoadAccountList can look for bare names in the current data folder.
                    candidates.Add([
                        string.IsNullOrEmpty(name) ? null : Path.Combine(fileNameFolder, name),
                        reader.GetAttribute("RelativePath"),
                        reader.GetAttribute("AbsolutePath")]);
                }
            }
            else {
                // The text list is only read when the XML list is absent.
                string accountListFilePathVersion5 = Path.Combine(folder, helper.FileAccountListTextVersion6);
                if (StorageProvider.FileExists(accountListFilePathVersion5)) {
                    using var reader = new StreamReader(StorageProvider.OpenRead(accountListFilePathVersion5));
                    while (reader.ReadLine() is { } line) {
                        // Blank lines are skipped, so they add no empty account.
                        if (string.IsNullOrWhiteSpace(line)) {
                            continue;
                        }
                        candidates.Add(line.Split(PathSeparatorSign));
                    }
                }
            }

            return candidates;
        }

        /// <summary>
        /// Every account file a data folder holds or its account list reaches -
        /// for deciding whether another folder's files belong to this one.
        /// </summary>
        internal static HashSet<string> ReachableAccountFiles(string folder) {
            // A folder that does not exist reaches nothing; otherwise the set joins the account
            // files on disk with the files its list resolves to, compared without case.
            var reachable = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            if (!StorageProvider.DirectoryExists(folder)) {
                return reachable;
            }

            reachable.UnionWith(AccountFilesIn(StorageProvider, folder, ".koracc", ".xml"));
            reachable.UnionWith(ResolveAccountList(folder).Found);
            return reachable;
        }

        /// <summary>
        /// Resolves each non-blank candidate against the program folder and returns the first full
        /// path the provider reports as existing, or null when none does.
        /// </summary>
        private static string? FirstExisting(IEnumerable<string?> candidates) {
            foreach (string? candidate in candidates) {
                if (string.IsNullOrWhiteSpace(candidate)) {
                    continue;
                }

                string full = GetFullPath(candidate);
                if (StorageProvider.FileExists(full)) {
                    return full;
                }
            }

            return null;
        }

        /// <summary>
        /// Checks through the current storage provider.
        /// </summary>
        private static bool TryEnsureWritableDirectory(string path, [NotNullWhen(false)] out Exception? error)
            => TryEnsureWritableDirectory(StorageProvider, path, out error);

        /// <summary>
        /// Makes sure a folder exists and can be written to - <paramref name="error"/> carries
        /// the reason (<see cref="StorageFailure.Last"/>, still) when it cannot.
        /// </summary>
        private static bool TryEnsureWritableDirectory(IStorageProvider storage, string path, [NotNullWhen(false)] out Exception? error) {
            // Creates the folder when needed, writes 'ok' to a probe file, reads it back, renames
            // it and deletes it; operation and target follow each step, so the recorded failure
            // names the step and file that failed. Example: a read-only folder fails at 'write
            // test file' with the probe's path.
            error = null;
            string operation = "check folder";
            string target = path;
            try {
                if (!storage.DirectoryExists(path)) {
                    operation = "create folder";
                    storage.CreateDirectory(path);
                }

                target = Path.Combine(path, ".write_test.tmp");
                operation = "write test file";
                storage.WriteAllText(target, "ok");
                operation = "read test file";
                using (var reader = new StreamReader(storage.OpenRead(target))) {
                    if (reader.ReadToEnd() != "ok") {
                        // A read-back that differs becomes an IOException, so it lands in the same
                        // catch as real IO failures.
                        throw new IOException(target);
                    }
                }

                string renamedPath = target + ".renamed";
                operation = "rename test file";
                // The rename step catches folders where files can be written but not moved.
                storage.MoveFile(target, renamedPath);
                // target follows the rename, so a failing delete is recorded against the renamed
                // probe.
                target = renamedPath;
                operation = "delete test file";
                storage.DeleteFile(target);
                return true;
            }
            catch (Exception exc) when (exc is FileNotFoundException or DirectoryNotFoundException or UnauthorizedAccessException or IOException) {
                StorageFailure.Record(exc, operation, target);
                error = exc;

                // Both possible probe names are cleaned up, since the failure may come before or
                // after the rename.
                string[] testFiles = [
                    Path.Combine(path, ".write_test.tmp"),
                    Path.Combine(path, ".write_test.tmp.renamed")
                ];
                foreach (string testFile in testFiles) {
                    try {
                        if (storage.FileExists(testFile)) {
                            storage.DeleteFile(testFile);
                        }
                    }
                    catch (Exception cleanupExc) when (cleanupExc is IOException or UnauthorizedAccessException) {
                        // The test file may well be the thing that cannot be deleted -
                        // leaving it behind is all there is.
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// The per-user profile folder, used whenever no configured folder is set.
        /// </summary>
        private static string DefaultProjectFolderPath => Folders.Profile;

        /// <summary>
        /// Sets the process-wide current directory to the program folder and resolves the path
        /// against it; an absolute path comes back normalized. If either step throws, the input is
        /// returned unchanged, so callers may get a path that is still relative.
        /// </summary>
        private static string GetFullPath(string relative) {
            try {
                Environment.CurrentDirectory = GetStartupPath();
                return Path.GetFullPath(relative);
            }
            catch {
                return relative;
            }
        }

        /// <summary>
        /// With any configured base folder the data folder is returned as it is and not created;
        /// otherwise the local config folder is created when missing. ErrorLogPath builds on this,
        /// so the error log goes to one or the other.
        /// </summary>
        public static string CreateAndGetConfigFolderPath() {
            // A configured data folder is used verbatim.
            if (BaseSettingsDataFolder is not null) {
                return ProjectFolderPath;
            }

            string configFolderPath = Folders.Local;

            if (!StorageProvider.DirectoryExists(configFolderPath)) {
                StorageProvider.CreateDirectory(configFolderPath);
            }

            return configFolderPath;
        }

        #endregion

        /// <summary>
        /// Computed on each access, so SetDataFolderPath and CheckBasePath affect every later file
        /// name at once.
        /// </summary>
        public static string ProjectFolderPath {
            get {
                if (!string.IsNullOrEmpty(ManuallyConfiguredDefaultPath)) {
                    return ManuallyConfiguredDefaultPath;
                }

                return DefaultProjectFolderPath;
            }
        }

        #region data stuff

        /// <summary>
        /// These new-row handlers give every row made through the tables' NewRow methods a fresh
        /// id, and entries the next sort position. They are detached while files load, where ids
        /// and positions come from the file or are set explicitly.
        /// </summary>
        private static void Accounts_TableNewRow(object? sender, DataTableNewRowEventArgs e) {
            ((Data.AccountsRow)e.Row).ID = Guid.NewGuid();
        }

        private static void Kategorien_TableNewRow(object? sender, DataTableNewRowEventArgs e) {
            ((Data.CategoriesRow)e.Row).ID = Guid.NewGuid();
        }

        private static void Entries_TableNewRow(object? sender, DataTableNewRowEventArgs e) {
            ((Data.EntriesRow)e.Row).ID = Guid.NewGuid();
            ((Data.EntriesRow)e.Row).Sorter = dataStorage.Entries.NextSorter();
        }

        #endregion

        /// <summary>
        /// Excludes the current account's file, selects the first other account in display order,
        /// creates a new account when there is none, and only then deletes the closed row, so the
        /// selection has moved away from it before it goes.
        /// </summary>
        internal static void CloseCurrentAccount() {
            Data.AccountsRow row = CurrentAccount;
            ExcludeAccount(row);

            foreach(Data.AccountsRow r in dataStorage.Accounts.InDisplayOrder()) {
                if(r!=row) {
                    CurrentAccount=r;
                    break; //Ok - found another one to open
                }
            }
            // The selection still being the closed row means the loop found no other account.
            if(ReferenceEquals(CurrentAccount, row)) {
                CreateNewAccount();
            }
            DeleteAccount(row);
        }

        /// <summary>
        /// On first access, or after a reset to null, selects the first account in display order
        /// and raises AccountSelected; with no accounts it creates one, which selects itself
        /// through the setter.
        /// </summary>
        public static Data.AccountsRow CurrentAccount {
            get {
                if(currentAccount is null) {
                    if(dataStorage.Accounts.Count==0) {
                        CreateNewAccount();
                    } else {
                        currentAccount=dataStorage.Accounts.InDisplayOrder()[0];
                        _state.FireAccountSelected(currentAccount.ID);
                    }
                }
                return currentAccount;
            }
            // Null is allowed and resets the selection to the first account in display order.
            [param: AllowNull]
            set {
                // With no accounts the assigned value is ignored, and a new account is created and
                // selected.
                if(dataStorage.Accounts.Count==0) {
                    CreateNewAccount();
                } else {
                    if(value is null) {
                        currentAccount=dataStorage.Accounts.InDisplayOrder()[0];
                        _state.FireAccountSelected(currentAccount.ID);
                    } else {
                        // Assigning the row that is already selected raises nothing.
                        if(!ReferenceEquals(currentAccount, value)) {
                            currentAccount=value;
                            _state.FireAccountSelected(currentAccount.ID);
                        }
                    }
                }
            }
        }

        #region "account management"

        internal static string GetNewAccountName() {
            var user = Regex.Replace(UserName, @".*\\", "");
            if (string.IsNullOrEmpty(user)) {
                return Properties.Resources.NewAccount;
            }
            return $"{user} Konto";
        }

        // The core has no UI: a new account emits AccountCreated and the view names it
        private static void CreateNewAccount() {
            // The account gets an id, the default name, the current region's currency and the user
            // as owner, but no file name and no modified mark; SaveAccount gives it a file name on
            // its first save.
            Data.AccountsRow newRow = dataStorage.Accounts.NewAccountsRow();
            newRow.ID = Guid.NewGuid();
            newRow.Accountname = GetNewAccountName();
            newRow.Currency = RegionInfo.CurrentRegion.ISOCurrencySymbol; // e.g. EUR
            newRow.Owner = UserName;
            dataStorage.Accounts.AddAccountsRow(newRow);
            // Selecting it raises AccountSelected before AccountCreated is raised below.
            CurrentAccount = newRow;

            _state.FireAccountCreated();
        }

        /// <summary>
        /// Returns true when the file opened or, failing that, at least exists, so LoadAccountList
        /// does not fall back to another path for that account. Exceptions are shown when a view is
        /// attached, tracked, and give false.
        /// </summary>
        private static bool InitializeAccount(string pathToFile) {
            if (!String.IsNullOrEmpty(pathToFile)) {
                try {
                    // OpenAccount runs first; the existence check only decides when it returned
                    // Guid.Empty.
                    if (OpenAccount(GetFullPath(pathToFile)) != Guid.Empty || StorageProvider.FileExists(GetFullPath(pathToFile))) { // pathToFile could not be loaded but is still there; probably a password protected account
                        return true;
                    }
                }
                catch (Exception exc) {
                    if (DialogService is not null) {
                        // The appended ': {1}' places the error message after the resource text;
                        // the path is offered to that text as {0}.
                        DialogService.ShowMessage(string.Format(Properties.Resources.ErrorOpeningAccountFile + ": {1}", pathToFile, exc.Message), Properties.Resources.Error);
                    }
                    TrackException(exc);
                }
            }
            return false;
        }

        /// <summary>
        /// Opens each account file of the data folder in case-insensitive name order, skipping
        /// names excluded in the settings; change recording is suspended and the data set stays in
        /// init mode throughout.
        /// </summary>
        private static void InitializeData() {
            using (RecordChanges.Suspend()) {
                dataStorage.BeginInit();
                RemoveDataEventHandler();

                // Without settings nothing is excluded.
                var excluded = new HashSet<string>(Settings?.ExcludedAccounts ?? [], StringComparer.OrdinalIgnoreCase);
                foreach(var n in GetAccountFileNames().OrderBy(n => n, StringComparer.OrdinalIgnoreCase)) {
                    if (!excluded.Contains(n)) {
                        InitializeAccount(Path.Combine(ProjectFolderPath, n));
                    }
                }

                // Handlers are reattached before EndInit, so rows created after loading get ids
                // again.
                AddDataEventHandler();
                dataStorage.EndInit();
            }
        }

        /// <summary>
        /// Loads every account the folder's account list names, trying each
        /// recorded path of an account until one opens.
        /// </summary>
        internal static void LoadAccountList(string folder) {
            // Unlike InitializeData, reads a possibly different folder's account list, resolves
            // bare file names against the current data folder, accepts all changes so the loaded
            // rows count as unchanged, and resets the selection to the first account.
            using (RecordChanges.Suspend()) {
                dataStorage.BeginInit();
                RemoveDataEventHandler();

                foreach (var item in ReadAccountList(folder, ProjectFolderPath)) {
                    // Any of the candidates may still be right - a list names several
                    // paths per account, and the first one is not always this device's own.
                    foreach (string file in item) {
                        if (InitializeAccount(file)) {
                            break;
                        }
                    }
                }

                AddDataEventHandler();
                dataStorage.EndInit();
                dataStorage.AcceptChanges();
                CurrentAccount = null;
            }
        }

        /// <summary>
        /// File names only, not paths; only files whose root element marks an account are listed.
        /// </summary>
        public static IEnumerable<string> GetAccountFileNames() {
            EnsureGlobalHelper();
            return GetAccountFileNames(".koracc");
        }

        /// <summary>
        /// The extension is passed with its dot and prefixed with '*' to form the search pattern.
        /// </summary>
        internal static IEnumerable<string> GetAccountFileNames(string extension)
            => AccountFilesIn(StorageProvider, ProjectFolderPath, extension)
                .Select(file => Path.GetFileName(file));

        /// <summary>
        /// Builds a .koracc path in the data folder from a display name: invalid characters
        /// removed, an empty result replaced by the resource default, and the name numbered until
        /// no loaded account uses it, the settings do not exclude it and no such file exists.
        /// </summary>
        public static string NewAccountFilePath(string name) {
            var clean = RemoveInvalidFileChars(name ?? "");
            if (string.IsNullOrWhiteSpace(clean)) {
                clean = Properties.Resources.NewAccount;
            }

            var used = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (DataRow row in dataStorage.Accounts.Rows) {
                // Deleted rows are skipped; reading their fields would throw.
                if (row.RowState == DataRowState.Deleted) continue;
                var a = (Data.AccountsRow)row;
                if (!a.IsFilenameNull() && !String.IsNullOrEmpty(a.Filename))
                    used.Add(Path.GetFileName(a.Filename));
            }
            // Excluded names are taken too, so a closed account's file name is not handed to a new
            // account.
            if (Settings?.ExcludedAccounts is { } excluded) {
                foreach (var n in excluded) used.Add(n);
            }

            var fileName = StorageFiles.NumberedName(clean, ".koracc",
                name => !used.Contains(name) && !StorageProvider.FileExists(Path.Combine(ProjectFolderPath, name)),
                false);
            return Path.Combine(ProjectFolderPath, fileName);
        }

        /// <summary>
        /// Only an account whose file exists is excluded: its file name is added once to
        /// ExcludedAccounts and the settings saved, so the next InitializeData skips it.
        /// </summary>
        public static void ExcludeAccount(Data.AccountsRow account) {
            if (!account.IsFilenameNull() && !string.IsNullOrEmpty(account.Filename) && StorageProvider.FileExists(GetFullPath(account.Filename))) {
                string fileName = Path.GetFileName(account.Filename);
                if (!Settings.ExcludedAccounts.Contains(fileName, StringComparer.OrdinalIgnoreCase)) {
                    Settings.ExcludedAccounts.Add(fileName);
                }
                SaveSettings();
            }
        }

        /// <summary>
        /// The file stays in the folder; only the row goes, and the exclusion keeps the file from
        /// loading again.
        /// </summary>
        public static void CloseAccount(Data.AccountsRow account) {
            ExcludeAccount(account);
            DeleteAccount(account);
        }

        /// <summary>
        /// Removes every case-insensitive match from the exclusions, saves the settings, opens the
        /// file from the data folder and rewrites it in the current format. A failed open returns
        /// Guid.Empty and writes nothing.
        /// </summary>
        public static Guid IncludeAccount(string fileName) {
            Settings.ExcludedAccounts.RemoveAll(f => string.Equals(f, fileName, StringComparison.OrdinalIgnoreCase));
            SaveSettings();
            return WriteInCurrentFormat(OpenAccount(Path.Combine(ProjectFolderPath, fileName)));
        }

        /// <summary>
        /// Brings an opened account up to the current format by saving it right away.
        /// </summary>
        private static Guid WriteInCurrentFormat(Guid accountId) {
            // Marking first makes the account count as unsaved; forcing the save writes it
            // whatever its state.
            if (accountId != Guid.Empty) {
                Data.AccountsRow? row = dataStorage.Accounts.FindByID(accountId);
                if (row != null) {
                    MarkAsModified(accountId);
                    SaveAccount(row, true);
                }
            }

            return accountId;
        }

        /// <summary>
        /// Copies an outside file byte for byte into the data folder under a fresh numbered name,
        /// then opens it from there. A copy that does not open is deleted again and Guid.Empty is
        /// returned.
        /// </summary>
        public static Guid ImportAccountFile(string sourcePath) {
            // The source is read from the local file system; the copy is written through the
            // storage provider.
            byte[] content = File.ReadAllBytes(sourcePath);
            string target = NewAccountFilePath(Path.GetFileNameWithoutExtension(sourcePath));
            StorageProvider.WriteFile(target, stream => stream.Write(content, 0, content.Length));
            Guid id = OpenAccount(target);
            if (id == Guid.Empty) {
                StorageProvider.DeleteFile(target);
            }

            return WriteInCurrentFormat(id);
        }

        public static void AcceptChanges() => dataStorage.AcceptChanges();

        #endregion

        #region "load data"

        /// <summary>
        /// Categories and objects load before the accounts, so entries pointing to a known category
        /// do not create it again; automatic orders run last, once all accounts and their orders
        /// are in.
        /// </summary>
        public static void LoadData() {
            LoadCategories(String.Empty);
            LoadObjects(String.Empty);
            LoadColumns();
            LoadRules(String.Empty);
            ReadAccounts();
            // The entries' default view, which ExecuteRule walks, is sorted by id.
            dataStorage.Entries.DefaultView.Sort = dataStorage.Entries.IDColumn.ColumnName;
            CreateEntriesForAutomaticOrders();
        }

        #endregion

        #region "save data"

        /// <summary>
        /// Blank input resets to the profile folder. Nothing is checked or created here, unlike in
        /// CheckBasePath.
        /// </summary>
        public static void SetDataFolderPath(string path) {
            ManuallyConfiguredDefaultPath = String.IsNullOrWhiteSpace(path) ? null : path;
        }

        public static bool HasUnsavedChanges => ModifiedAccounts.Count > 0;

        /// <summary>
        /// Whether an account has unsaved changes or a written file whose copy is still pending.
        /// </summary>
        public static bool IsNotStored(Guid accountId) {
            // Unsaved changes are checked first; a provider that buffers writes adds the case of a
            // written file whose copy is still pending, while other providers only have the first
            // case.
            if (ModifiedAccounts.Contains(accountId)) {
                return true;
            }

            if (StorageProvider is IFlushableStorage flushable) {
                Data.AccountsRow? account = dataStorage.Accounts.FindByID(accountId);
                if (account != null && !account.IsFilenameNull()) {
                    // The provider is asked by the account's stored file name.
                    return flushable.IsPending(account.Filename);
                }
            }

            return false;
        }

        /// <summary>Raised when a write, a copy or a deletion has completed.</summary>
        public static event Action? StoredStateChanged {
            add => _state.StoredStateChanged += value;
            remove => _state.StoredStateChanged -= value;
        }

        /// <summary>Whether a completed write has not reached its copy yet.</summary>
        public static bool HasUnflushedChanges => (StorageProvider as IFlushableStorage)?.HasDirtyFiles ?? false;

        /// <summary>
        /// Waits until every pending copy has reached its target.
        /// </summary>
        public static Task FlushStorageAsync() => (StorageProvider as IFlushableStorage)?.FlushAsync() ?? Task.CompletedTask;

        /// <summary>
        /// Every file of the local data folder - the settings, the shared data
        /// and every account file.
        /// </summary>
        public static IEnumerable<string> GetDataFilePaths() {
            // Yields the shared file and the settings first, then each loaded account's file, then
            // every account file of the folder not yet yielded; a case-insensitive set drops
            // repeats. Paths that do not exist are yielded too, and CreateBackup skips them.
            var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            // The shared data and the settings come first
            string[] reservedFileNames = [helper.FileShared, helper.FileSettings];
            foreach (string reservedFileName in reservedFileNames) {
                if (string.IsNullOrWhiteSpace(reservedFileName)) {
                    continue;
                }

                string reservedPath = Path.Combine(ProjectFolderPath, reservedFileName);
                if (seen.Add(reservedPath)) {
                    yield return reservedPath;
                }
            }

            // Loaded accounts are included wherever their file lies, even outside the data folder.
            foreach (Data.AccountsRow account in dataStorage.Accounts.Rows) {
                if (account.RowState == DataRowState.Deleted || account.IsFilenameNull() || string.IsNullOrEmpty(account.Filename)) {
                    continue;
                }

                string path;
                try {
                    path = GetFullPath(account.Filename);
                }
                catch {
                    continue;
                }

                if (seen.Add(path)) {
                    yield return path;
                }
            }

            // The folder listing is taken in full with ToList before the first of these paths is
            // yielded.
            foreach (string fileName in GetAccountFileNames().ToList()) {
                string path = Path.Combine(ProjectFolderPath, fileName);
                if (seen.Add(path)) {
                    yield return path;
                }
            }
        }

        /// <summary>
        /// Keeps each account's file name and points it at the new folder; no file is moved here.
        /// </summary>
        public static void RelocateAccountFiles(string folderPath) {
            foreach (Data.AccountsRow account in dataStorage.Accounts.Rows) {
                if (account.RowState == DataRowState.Deleted || account.IsFilenameNull() || string.IsNullOrEmpty(account.Filename)) continue;
                account.Filename = Path.Combine(folderPath, Path.GetFileName(account.Filename));
            }
        }

        /// <summary>
        /// Looks the account up with a DataTable filter of the form column='guid'; an unknown id
        /// gives zero. The balance is recalculated on each call rather than taken from the cache.
        /// </summary>
        public static decimal GetBalance(Guid accountId) {
            Data.AccountsRow[] rows = (Data.AccountsRow[])dataStorage.Accounts.Select($"{dataStorage.Accounts.IDColumn.ColumnName}='{accountId}'");
            if (rows.Length == 0) {
                return decimal.Zero;
            }

            rows[0].RecalculateAccountBalance();
            return rows[0].AccountBalance;
        }

        /// <summary>
        /// Iterates a copy because SaveAccount removes ids from ModifiedAccounts; an id without an
        /// account row stays in the set. AcceptChanges runs afterwards even when a save failed.
        /// </summary>
        public static void SaveAllModified() {
            foreach (Guid id in ModifiedAccounts.ToList()) {
                Data.AccountsRow[] rows = (Data.AccountsRow[])dataStorage.Accounts.Select($"{dataStorage.Accounts.IDColumn.ColumnName}='{id}'");
                if (rows.Length > 0) {
                    SaveAccount(rows[0], false);
                }
            }
            AcceptChanges();
       }

        // Manual entry: the dialogs produce the row, the core completes and stores it

        /// <summary>New manual entry, not yet committed to the table.</summary>
        public static Data.EntriesRow NewEntry(Guid accountId) {
            // The row is made by NewEntriesRow, so the new-row handler, while attached, has
            // already set an id and sort position; the id is replaced here and the row stays
            // outside the table until CommitEntry adds it.
            Data.EntriesRow row = dataStorage.Entries.NewEntriesRow();
            row.ID = Guid.NewGuid();
            row.AccountID = accountId;
            row.Date = DateTime.Today;
            return row;
        }

        /// <summary>
        /// Settles a manual entry, puts a new one into the store and marks its account as modified.
        /// </summary>
        public static void CommitEntry(Data.EntriesRow row, bool isNew, ContraEntryStep? contra = null) {
            // A new row is added before settling, inside the manual-creation scope, so the rules
            // and the contra step work on a row that is already in the table; marking and
            // DataWritten follow once the scope has ended.
            using (CreatingEntries(EntrySource.Manual)) {
                if (isNew) {
                    dataStorage.Entries.AddEntriesRow(row);
                }

                SettleManualEntry(row, contra ?? ContraEntryStep.None);
            }

            MarkAsModified(row.AccountID);
            OnDataWritten(["entriesInPlace"]);
        }

        /// <summary>
        /// Puts a transfer into the store: the outgoing entry and the contra entry in the target account.
        /// </summary>
        public static void CommitTransfer(Data.EntriesRow row, DateTime contraDate) {
            // The contra step carries the contra entry's date; the row is committed as new.
            CommitEntry(row, true, ContraEntryStep.Create(contraDate));
        }

        /// <summary>
        /// What happens around a manual entry when it is saved - the rules first, then the
        /// contra entry, and for a category chosen by hand the same choice for the same recipients.
        /// </summary>
        public static void SettleManualEntry(Data.EntriesRow row, ContraEntryStep contra) {
            // Rules run first, so the contra step already sees what the rules changed.
            ApplyManualRules(row);
            contra.ApplyTo(row);
            // A category whose origin is null is taken as chosen by hand, and only then is it
            // spread to entries of the same recipient and offered as a change.
            if (!row.IsCategoryIDNull() && CategoryOrigin.Of(row) == null) {
                AutoCategorizer.RunForSameRecipients([row]);
                AutoCategorizer.OfferSameChange([row]);
            }
        }

        /// <summary>
        /// Runs the rules enabled for manual entries over the entry.
        /// </summary>
        public static void ApplyManualRules(Data.EntriesRow row) {
            // Types 's' and 'u' are the ones OpenAccount gives entries that have split entries or
            // a transfer account.
            ExecuteRules(row, RuleOrigin.Manual);

            // A split or a transfer carries no category of its own
            if (row.Type == "s" || row.Type == "u") {
                CategoryOrigin.Set(row, null, null);
            }
        }

        #endregion

        #region "account management"
        public static Data.AccountsRow CreateAccount(string name, decimal initialValue = 0) {
            // Unlike CreateNewAccount, places the account after the highest position, gives it a
            // file path at once and marks it modified, so the next save writes the file.
            Data.AccountsRow row = dataStorage.Accounts.NewAccountsRow();
            row.ID = Guid.NewGuid();
            row.Accountname = name;
            row.Currency = RegionInfo.CurrentRegion.ISOCurrencySymbol;
            row.Owner = UserName;
            row.Position = dataStorage.Accounts.MaxPosition + 1;
            // A zero initial value leaves the column unset.
            if (initialValue != decimal.Zero) {
                row.InitialValue = initialValue;
            }

            row.Filename = NewAccountFilePath(name);
            dataStorage.Accounts.AddAccountsRow(row);
            MarkAsModified(row.ID);
            return row;
        }

        /// <summary>
        /// Account files of the data folder that no loaded account uses, compared by file name
        /// only; excluded files show up here too.
        /// </summary>
        public static IEnumerable<string> GetAvailableAccountFiles() {
            // Files that are already open in this app instance
            var open = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (DataRow row in dataStorage.Accounts.Rows) {
                if (row.RowState == DataRowState.Deleted) continue;
                var account = (Data.AccountsRow)row;
                if (!account.IsFilenameNull() && !string.IsNullOrEmpty(account.Filename)) {
                    open.Add(Path.GetFileName(account.Filename));
                }
            }

            return GetAccountFileNames().Where(name => !open.Contains(name)).ToList();
        }

        /// <summary>
        /// Forgets the account's file records and deletes its row while recording is suspended, so
        /// no deletion record is kept; AcceptChanges then commits this and any other pending change
        /// in the data set.
        /// </summary>
        public static void DeleteAccount(Data.AccountsRow account) {
            using (RecordChanges.Suspend()) {
                // Removing the whole account keeps no deletion records.
                RecordChanges.ForgetFile(account.ID);
                account.Delete();
            }

            AcceptChanges();
        }

        internal static void RejectChanges() => dataStorage.RejectChanges();

        /// <summary>
        /// Pairs with RemoveDataEventHandler around each load; adding again without a removal in
        /// between would run each handler twice for a new row.
        /// </summary>
        private static void AddDataEventHandler() {
            dataStorage.Accounts.TableNewRow += Accounts_TableNewRow;
            dataStorage.Entries.TableNewRow += Entries_TableNewRow;
            dataStorage.Categories.TableNewRow += Kategorien_TableNewRow;
        }

        private static void RemoveDataEventHandler() {
            dataStorage.Accounts.TableNewRow -= Accounts_TableNewRow;
            dataStorage.Entries.TableNewRow -= Entries_TableNewRow;
            dataStorage.Categories.TableNewRow -= Kategorien_TableNewRow;
        }
        #endregion

        // contained in settings xml:
        private static void StoreColumnLayout() {
            // Serializes every row of the column table as a Column element with one child per data
            // column, and stores the result under the Columns key of AppSettings. An empty table
            // stores nothing and leaves the earlier layout in place.
            if (dataStorage.Columns.Count == 0) {
                return;
            }

            var document = new XmlDocument();
            // A writer from the empty document's navigator builds the element in memory; disposing
            // it completes the document element.
            using (XmlWriter writer = document.CreateNavigator()!.AppendChild()) {
                writer.WriteStartElement(ColumnsSettingKey);
                foreach (Data.ColumnsRow row in dataStorage.Columns) {
                    writer.WriteStartElement("Column");

                    foreach (DataColumn col in dataStorage.Columns.Columns) {
                        writer.WriteElementString(col.ColumnName, FileValues.Text(row[col]));
                    }

                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
            }

            // ApplyStoredColumnLayout reads this element back.
            AppSettings.StoreSetting(ColumnsSettingKey, document.DocumentElement);
        }

        internal const string ColumnsSettingKey = "Columns";

        #region save xml stuff
        /// <summary>
        /// Category columns go through CategoryOrigin, which writes the origin along with the
        /// value; the recipient gets a payee attribute when a payee was chosen; every other column
        /// is written plainly or skipped when FileValue gives null.
        /// </summary>
        private static void WriteEntryElement(XmlTextWriter writer, DataColumn column, DataRow row) {
            // A category choice carries where it came from.
            // The recipient carries the payee chosen for it.
            if (CategoryOrigin.IsCategoryColumn(column)) {
                CategoryOrigin.WriteElement(writer, row, FileValue(column, row[column]));
                return;
            }

            if (ReferenceEquals(column, dataStorage.Entries.RecipientColumn)) {
                string? payee = PayeeGroups.ChosenOf(row);
                if (payee != null) {
                    writer.WriteStartElement(column.ColumnName);
                    writer.WriteAttributeString("payee", payee);
                    // An empty recipient still becomes an element, so the payee attribute is kept.
                    writer.WriteString(FileValue(column, row[column]) ?? "");
                    writer.WriteEndElement();
                    return;
                }
            }

            WriteElementString(writer, column, row[column]);
        }

        /// <summary>
        /// Null from FileValue means the column is hidden or the value counts as empty; then no
        /// element is written and the column keeps its default when read.
        /// </summary>
        private static void WriteElementString(XmlTextWriter writer, DataColumn column, object obj) {
            string? value = FileValue(column, obj);

            if (value is not null) {
                writer.WriteElementString(column.ColumnName, value);
            }
        }

        /// <summary>
        /// Columns whose mapping is Hidden are left out of every file written here.
        /// </summary>
        internal static bool IsWrittenToFile(DataColumn column)
            => column.ColumnMapping != MappingType.Hidden;

        /// <summary>
        /// Returns the text for the file, or null for 'write nothing': a hidden column, null or
        /// DBNull, or a zero decimal, double, int or long in a nullable column. Example: 0m in a
        /// nullable column gives null, 0m in a non-nullable one gives FileValues.Text of zero.
        /// Dates use the invariant short date pattern, month/day/year, and CreatedAt the universal
        /// sortable pattern in UTC.
        /// </summary>
        internal static string? FileValue(DataColumn column, object? obj) {
            if (!IsWrittenToFile(column)) {
                return null;
            }

            string columnName = column.ColumnName;
            bool columnIsNullable = column.AllowDBNull;

            if (obj is null || obj is DBNull)
                return null;

            // An empty string is written as an empty element rather than left out.
            if (obj is string && string.IsNullOrEmpty((string)obj)) {
                // only for nullable columns
                if (columnIsNullable && (string)obj == null)
                    return null;
                else
                    obj = "";
            }
            else if (obj is decimal && ((decimal)obj) == decimal.Zero && columnIsNullable) {
                return null;
            }
            else if (obj is double && ((double)obj) == 0.0 && columnIsNullable) {
                return null;
            }
            else if (obj is int && ((int)obj) == 0 && columnIsNullable) {
                return null;
            }
            else if (obj is long && ((long)obj) == 0L && columnIsNullable) {
                return null;
            }

            string val = "";
            if (obj is DateTime) {
                // createdat is saved as universal time
                if (columnName == dataStorage.Entries.CreatedAtColumn.ColumnName) {
                    // ToUniversalTime treats a value of unspecified kind as local time.
                    val = ((DateTime)obj).ToUniversalTime().ToString(DateTimeFormatInfo.InvariantInfo.UniversalSortableDateTimePattern);
                }
                else
                    val = ((DateTime)obj).Date.ToString("d", DateTimeFormatInfo.InvariantInfo);
            }
            else
                val = FileValues.Text(obj);

            return val;
        }

        
        /// <summary>
        /// Skips an unmodified account unless forced, gives a missing file name one from the
        /// account name, and writes the account's attributes, orders, entries with split entries
        /// and tags, this machine's import settings and its deletion records as XML. With a key for
        /// the account the XML goes to memory first and is then written encrypted inside an
        /// EncodedAccount root. On success the written records are registered and the id leaves
        /// ModifiedAccounts; failures raise an event or show a message and return false.
        /// </summary>
        internal static bool SaveAccount(Data.AccountsRow accountRow, bool force) {
            if (!ModifiedAccounts.Contains(accountRow.ID) && !force) {
                return true;
            }
            
            // An account without a file name gets a new numbered one from its name, which stays on
            // the row even when the write fails.
            if (accountRow.IsFilenameNull() || string.IsNullOrEmpty(accountRow.Filename)) {
                accountRow.Filename = NewAccountFilePath(!accountRow.IsAccountnameNull() ? accountRow.Accountname : "");
            }

            string fileName = accountRow.Filename;
            try {
                Guid accountId = accountRow.ID;
                // Collected before the write, so exactly the deletions that end up in the file are
                // the ones registered afterwards.
                List<Data.DeletedRecordsRow> deletions = RecordChanges.DeletionsOf(accountId, (table, id) => IsInAccount(table, id, accountId)).ToList();

                StorageProvider.WriteFile(fileName, fs => {
                    MemoryStream? encryptedContentStream = null;
                    // With a key the plain XML goes to a memory buffer to be encrypted as a whole;
                    // otherwise it goes straight into the file stream.
                    if (AccountKeys.HasKey(accountRow.ID)) {
                        encryptedContentStream = new MemoryStream();
                    }

                    using (var writer = new XmlTextWriter(encryptedContentStream == null ? fs : encryptedContentStream, null)) {
                        SetupWriter(writer, "Account", AccountFileVersion);
                        foreach (DataColumn column in dataStorage.Accounts.Columns) {
                            if (!IsWrittenToFile(column)) {
                                continue;
                            }
                            // InitialValue is always written, even when empty; every other
                            // attribute only when it has text.
                            if (ReferenceEquals(column, dataStorage.Accounts.InitialValueColumn)) {
                                writer.WriteAttributeString(column.ColumnName, FileValues.Text(accountRow[column]));
                            }
                            else {
                                WriteAttributeIfAny(writer, column.ColumnName, FileValues.Text(accountRow[column]));
                            }
                        }

                        foreach (Data.OrdersRow row in accountRow.GetOrdersRows()) {
                            writer.WriteStartElement("Order");
                            foreach (DataColumn column in dataStorage.Orders.Columns) { // so columns are not mixed
                                WriteElementString(writer, column, row[column]);
                            }
                            writer.WriteEndElement();
                        }

                        // Entries follow the orders, in the order the relation returns them.
                        foreach (Data.EntriesRow row in accountRow.GetEntriesRowsByAccount()) {
                            writer.WriteStartElement("Entry");
                            foreach (DataColumn column in dataStorage.Entries.Columns) { // so columns are not mixed
                                WriteEntryElement(writer, column, row);
                            }

                            // OpenAccount marks an entry with split entries as type 's' when
                            // reading them back.
                            if (row.GetSplitEntriesRows().Length > 0) {
                                writer.WriteStartElement("SplitEntries"); // added in build 197
                                foreach (Data.SplitEntriesRow r in row.GetSplitEntriesRows()) {
                                    writer.WriteStartElement("SplitEntry");
                                    foreach (DataColumn c in dataStorage.SplitEntries.Columns) { // so columns are not mixed
                                        WriteEntryElement(writer, c, r);
                                    }
                                    writer.WriteEndElement();
                                }
                                writer.WriteEndElement();
                            }

                            if (row.GetTagsRows().Length > 0) {
                                writer.WriteStartElement(TagsDisplayColumnName);
                                foreach (Data.TagsRow r in row.GetTagsRows()) {
                                    writer.WriteStartElement("Tag");
                                    foreach (DataColumn c in dataStorage.Tags.Columns) {
                                        WriteElementString(writer, c, r[c]);
                                    }
                                    writer.WriteEndElement();
                                }
                                writer.WriteEndElement();
                            }
                            writer.WriteEndElement();
                        }

                        // Per account, per machine - the prefix is the account's id, so
                        // moving an account file moves its settings with it.
                        string importPrefix = ImportSettingsPrefix(accountRow.ID);
                        // Example: for account id g only keys starting with 'ImportWizard.g.' go
                        // into this file, so other accounts' import settings stay out.
                        if (formSettings.Keys.Any(k => k.StartsWith(importPrefix, StringComparison.Ordinal))) {
                            writer.WriteStartElement("ImportSettings");
                            formSettings.WriteSettings(writer, k => k.StartsWith(importPrefix, StringComparison.Ordinal));
                            writer.WriteEndElement();
                        }

                        // Writes nothing when there are no deletions.
                        WriteDeletions(writer, deletions);

                        writer.WriteEndElement(); // Account
                        writer.WriteEndDocument();
                        // Flushing pushes the buffered XML into the memory stream before its bytes
                        // are taken for encryption.
                        writer.Flush();

                        if (encryptedContentStream != null) {
                            using (var encryptedWriter = new XmlTextWriter(fs, null)) {
                                SetupWriter(encryptedWriter, "EncodedAccount", AccountFileVersion);
                                // The account name stays readable outside the encrypted part, so a
                                // password request can show it before decryption.
                                encryptedWriter.WriteAttributeString(dataStorage.Accounts.AccountnameColumn.ColumnName, accountRow.Accountname);

                                byte[] encryptedContentBytes = encryptedContentStream.ToArray();
                                encryptedContentStream.Close();
                                EncryptedAccountFile.WriteContent(encryptedWriter, AccountKeys.Get(accountRow.ID), encryptedContentBytes);

                                encryptedWriter.WriteEndElement(); // EncodedAccount
                                encryptedWriter.WriteEndDocument();
                            }
                        }
                    }
                });

                // The deletions are written - from here on they belong in the file.
                RecordChanges.SetInFile(accountId, RecordsOf(accountRow).Concat(deletions.Select(d => d.RecordID)));

                // Reached only after WriteFile returned; Remove is repeated until it returns
                // false, so no copy of the id stays behind.
                while (ModifiedAccounts.Remove(accountRow.ID)) {
                }

                return true;
            }
            catch (Exception exc) when (exc is FileNotFoundException or DirectoryNotFoundException) {
                _state.FireStorageExceptionOccured(fileName, exc);
            }
            catch (Exception exc) {
                if (DialogService is not null) {
                    DialogService.ShowMessage(Properties.Resources.ErrorSaving + ": " + exc.Message, Properties.Resources.ErrorSaving);
                }
                TrackException(exc);
            }
            return false;
        }

        // A version that is no plain number (an encoded one aside) is not taken for a newer one.
        private static bool IsNewerAccountFile(string version)
            => int.TryParse(version.TrimEnd('e'), NumberStyles.None, CultureInfo.InvariantCulture, out int n)
               && n > int.Parse(AccountFileVersion, CultureInfo.InvariantCulture);

        /// <summary>
        /// Sets tab indentation and turns namespace handling off, then, when a root name is given,
        /// starts the document with that element and its Version attribute; the caller must close
        /// the root. The default '4' applies only when no version is passed.
        /// </summary>
        private static void SetupWriter(XmlTextWriter writer, string baseElement, string version = "4") {
            writer.Formatting = Formatting.Indented;
            writer.IndentChar = '\t';
            writer.Indentation = 1;
            writer.Namespaces = false;

            if (!string.IsNullOrEmpty(baseElement)) {
                writer.WriteStartDocument();
                writer.WriteStartElement(baseElement);
                writer.WriteAttributeString("Version", version);
            }
        }

        /// <summary>
        /// Deleted rows are skipped; each live object becomes an Object element with one child per
        /// written, non-empty column.
        /// </summary>
        private static void WriteObjects(XmlTextWriter writer) {
            writer.WriteStartElement("Objects");
            foreach (Data.ObjectsRow row in dataStorage.Objects) {
                if (row.RowState != DataRowState.Deleted) {
                    writer.WriteStartElement("Object");
                    foreach (DataColumn column in dataStorage.Objects.Columns) {
                        WriteElementString(writer, column, row[column]);
                    }
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Categories, objects and rules share one file, so saving any of them writes all three.
        /// </summary>
        public static bool SaveObjects() => SaveSharedData();

        /// <summary>
        /// A template rule holding one of each condition, exception and action listed here, with
        /// the resource's value text or 100 as value; the exceptions repeat the conditions with the
        /// exception flag set. Built once and cached.
        /// </summary>
        internal static Rule RuleMaster() {
            if (m_ruleMaster is null) {
                m_ruleMaster=new Rule();
                m_ruleMaster.Conditions.Add(new RuleConditionValueCompare(new[] { Properties.Resources.Value }, dataStorage.Entries.CategoryNameColumn.ColumnName, CompareType.Contains, false));
                m_ruleMaster.Conditions.Add(new RuleConditionValueCompare(new[] { Properties.Resources.Value }, dataStorage.Entries.CategoryNameColumn.ColumnName, CompareType.Equals, false));
                m_ruleMaster.Conditions.Add(new RuleConditionValueCompare(new[] { Properties.Resources.Value }, dataStorage.Entries.RecipientColumn.ColumnName, CompareType.Contains, false));
                m_ruleMaster.Conditions.Add(new RuleConditionValueCompare(new[] { Properties.Resources.Value }, dataStorage.Entries.RecipientColumn.ColumnName, CompareType.Equals, false));
                m_ruleMaster.Conditions.Add(new RuleConditionValueCompare(new[] { Properties.Resources.Value }, dataStorage.Entries.RecordColumn.ColumnName, CompareType.Contains, false));
                m_ruleMaster.Conditions.Add(new RuleConditionValueCompare(new[] { Properties.Resources.Value }, dataStorage.Entries.RecordColumn.ColumnName, CompareType.Equals, false));
                m_ruleMaster.Conditions.Add(new RuleConditionValueCompare(new[] { Properties.Resources.Value }, dataStorage.Entries.PurposeColumn.ColumnName, CompareType.Contains, false));
                m_ruleMaster.Conditions.Add(new RuleConditionValueCompare(new[] { Properties.Resources.Value }, dataStorage.Entries.PurposeColumn.ColumnName, CompareType.Equals, false));
                m_ruleMaster.Conditions.Add(new RuleConditionDecimalValueCompare(new object[] { 100 }, dataStorage.Entries.ValueColumn.ColumnName, CompareType.Equals, false));
                m_ruleMaster.Conditions.Add(new RuleConditionDecimalValueCompare(new object[] { 100 }, dataStorage.Entries.ValueColumn.ColumnName, CompareType.LowerThan, false));
                m_ruleMaster.Conditions.Add(new RuleConditionDecimalValueCompare(new object[] { 100 }, dataStorage.Entries.ValueColumn.ColumnName, CompareType.GreaterThan, false));
                m_ruleMaster.Conditions.Add(new RuleConditionTagContains(new[] { Properties.Resources.Value }, false));

                m_ruleMaster.Actions.Add(new RuleActionSetValue(Properties.Resources.Value, dataStorage.Entries.CategoryNameColumn.ColumnName));
                m_ruleMaster.Actions.Add(new RuleActionSetValue(Properties.Resources.Value, dataStorage.Entries.RecipientColumn.ColumnName));
                m_ruleMaster.Actions.Add(new RuleActionSetValue(Properties.Resources.Value, dataStorage.Entries.RecordColumn.ColumnName));
                m_ruleMaster.Actions.Add(new RuleActionSetValue(Properties.Resources.Value, dataStorage.Entries.PurposeColumn.ColumnName));
                m_ruleMaster.Actions.Add(new RuleActionSetTag(Properties.Resources.Value));

                m_ruleMaster.Exceptions.Add(new RuleConditionValueCompare(new[] { Properties.Resources.Value }, dataStorage.Entries.CategoryNameColumn.ColumnName, CompareType.Contains, true));
                m_ruleMaster.Exceptions.Add(new RuleConditionValueCompare(new[] { Properties.Resources.Value }, dataStorage.Entries.CategoryNameColumn.ColumnName, CompareType.Equals, true));
                m_ruleMaster.Exceptions.Add(new RuleConditionValueCompare(new[] { Properties.Resources.Value }, dataStorage.Entries.RecipientColumn.ColumnName, CompareType.Contains, true));
                m_ruleMaster.Exceptions.Add(new RuleConditionValueCompare(new[] { Properties.Resources.Value }, dataStorage.Entries.RecipientColumn.ColumnName, CompareType.Equals, true));
                m_ruleMaster.Exceptions.Add(new RuleConditionValueCompare(new[] { Properties.Resources.Value }, dataStorage.Entries.RecordColumn.ColumnName, CompareType.Contains, true));
                m_ruleMaster.Exceptions.Add(new RuleConditionValueCompare(new[] { Properties.Resources.Value }, dataStorage.Entries.RecordColumn.ColumnName, CompareType.Equals, true));
                m_ruleMaster.Exceptions.Add(new RuleConditionValueCompare(new[] { Properties.Resources.Value }, dataStorage.Entries.PurposeColumn.ColumnName, CompareType.Contains, true));
                m_ruleMaster.Exceptions.Add(new RuleConditionValueCompare(new[] { Properties.Resources.Value }, dataStorage.Entries.PurposeColumn.ColumnName, CompareType.Equals, true));
                m_ruleMaster.Exceptions.Add(new RuleConditionDecimalValueCompare(new object[] { 100 }, dataStorage.Entries.ValueColumn.ColumnName, CompareType.Equals, true));
                m_ruleMaster.Exceptions.Add(new RuleConditionDecimalValueCompare(new object[] { 100 }, dataStorage.Entries.ValueColumn.ColumnName, CompareType.LowerThan, true));
                m_ruleMaster.Exceptions.Add(new RuleConditionDecimalValueCompare(new object[] { 100 }, dataStorage.Entries.ValueColumn.ColumnName, CompareType.GreaterThan, true));
                m_ruleMaster.Exceptions.Add(new RuleConditionTagContains(new[] { Properties.Resources.Value }, true));
            }
            return m_ruleMaster;
        }

        /// <summary>
        /// A null rule list still writes an empty Rules element.
        /// </summary>
        private static void WriteRules(XmlTextWriter writer) {
            writer.WriteStartElement("Rules");
            foreach(Rule r in AutomatedRules ?? []) {
                WriteRule(writer, r);
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes the rule's attributes, then Conditions, Exceptions and Actions, each only when
        /// not empty. The condition type is 'decimal' or 'tag' by exact runtime type and 'string'
        /// otherwise; tag conditions carry neither compare type nor field name, tag actions no
        /// field name. Values use invariant formatting, so 12.5 is written with a point on any
        /// machine.
        /// </summary>
        private static void WriteRule(XmlWriter writer, Rule r) {
            writer.WriteStartElement("Rule");
            // ID keeps a rule recognizable across devices
            writer.WriteAttributeString("ID", r.ID.ToString());
            if(!String.IsNullOrEmpty(r.ModifiedAt)) {
                writer.WriteAttributeString("ModifiedAt", r.ModifiedAt);
            }

            if(r.ModifiedBy!=Guid.Empty) {
                writer.WriteAttributeString("ModifiedBy", r.ModifiedBy.ToString());
            }

            writer.WriteAttributeString("Name", r.Name);
            // bool.ToString gives 'True' or 'False', which LoadRules reads back with
            // Convert.ToBoolean.
            writer.WriteAttributeString("EnabledDownload", r.EnabledDownload.ToString(NumberFormatInfo.InvariantInfo));
            writer.WriteAttributeString("EnabledFileImport", r.EnabledFileImport.ToString(NumberFormatInfo.InvariantInfo));
            writer.WriteAttributeString("EnabledManual", r.EnabledManual.ToString(NumberFormatInfo.InvariantInfo));

            // Conditions
            if (r.Conditions.Count>0) {
                writer.WriteStartElement("Conditions");
                foreach(RuleCondition rc in r.Conditions) {
                    string ruleConditionType = "string";
                    if (rc.GetType()==typeof(RuleConditionDecimalValueCompare)) {
                        ruleConditionType = "decimal";
                    }
                    else if(rc.GetType() == typeof(RuleConditionTagContains)) {
                        ruleConditionType = "tag";
                    }
                    writer.WriteStartElement("Condition");
                    writer.WriteAttributeString("Type", ruleConditionType);
                    if (ruleConditionType != "tag") {
                        writer.WriteAttributeString("CompareType", rc.CompareType.ToString());
                        writer.WriteAttributeString("FieldName", rc.FieldName);
                    }
                    // A condition whose Values is null gets its element with no value children.
                    if(rc.Values is not null) {
                        foreach(object obj in rc.Values) {
                            writer.WriteStartElement("ConditionValue");
                            writer.WriteAttributeString("Value", Convert.ToString(obj, NumberFormatInfo.InvariantInfo));
                            writer.WriteEndElement();
                        }
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }

            // Exceptions
            if (r.Exceptions.Count>0) {
                writer.WriteStartElement("Exceptions");
                foreach(RuleCondition rc in r.Exceptions) {
                    string ruleConditionType = "string";
                    if (rc.GetType()==typeof(RuleConditionDecimalValueCompare)) {
                        ruleConditionType="decimal";
                    }
                    else if(rc.GetType() == typeof(RuleConditionTagContains)) {
                        ruleConditionType = "tag";
                    }
                    writer.WriteStartElement("Exception");
                    writer.WriteAttributeString("Type", ruleConditionType);
                    if(ruleConditionType != "tag") {
                        writer.WriteAttributeString("CompareType", rc.CompareType.ToString());
                        writer.WriteAttributeString("FieldName", rc.FieldName);
                    }
                    if(rc.Values is not null) {
                        foreach(object obj in rc.Values) {
                            writer.WriteStartElement("ExceptionValue");
                            writer.WriteAttributeString("Value", Convert.ToString(obj, NumberFormatInfo.InvariantInfo));
                            writer.WriteEndElement();
                        }
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }

            // Actions
            if (r.Actions.Count>0) {
                writer.WriteStartElement("Actions");
                foreach(RuleAction ra in r.Actions) {
                    string ruleActionType = "string";
                    if(ra.GetType() == typeof(RuleActionSetTag)) {
                        ruleActionType = "tag";
                    }
                    writer.WriteStartElement("Action");
                    writer.WriteAttributeString("Type", ruleActionType);
                    if(ruleActionType != "tag") {
                        writer.WriteAttributeString("FieldName", ra.FieldName);
                    }

                    writer.WriteAttributeString("Value", Convert.ToString(ra.Value, NumberFormatInfo.InvariantInfo));
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        public static bool SaveRules() => SaveSharedData();

        /// <summary>
        /// Deleted rows are skipped, and each written column becomes an attribute only when it has
        /// text.
        /// </summary>
        private static void WriteCategories(XmlTextWriter writer) {
            writer.WriteStartElement("Categories");
            foreach (Data.CategoriesRow row in dataStorage.Categories) {
                if (row.RowState != DataRowState.Deleted) {
                    writer.WriteStartElement("Category");
                    foreach (DataColumn column in dataStorage.Categories.Columns) {
                        if (IsWrittenToFile(column)) {
                            WriteAttributeIfAny(writer, column.ColumnName, FileValues.Text(row[column]));
                        }
                    }
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();
        }

        public static bool SaveCategories() => SaveSharedData();

        /// <summary>
        /// Writes categories, objects, rules and the shared deletions to the shared file under a
        /// Shared root, then registers them as in the file. Failures are raised or tracked and give
        /// false.
        /// </summary>
        internal static bool SaveSharedData() {
            EnsureGlobalHelper();
            
            string fileName = Path.Combine(ProjectFolderPath, helper.FileShared);

            try {
                // A null account selects the shared deletions, and IsShared keeps those of
                // categories, objects and rules.
                List<Data.DeletedRecordsRow> deletions = RecordChanges.DeletionsOf((Guid?)null, IsShared).ToList();

                StorageProvider.WriteFile(fileName, stream => {
                    using (var writer = new XmlTextWriter(stream, null)) {
                        SetupWriter(writer, "Shared", SharedDataVersion.ToString(CultureInfo.InvariantCulture));
                        WriteCategories(writer);
                        WriteObjects(writer);
                        WriteRules(writer);
                        WriteDeletions(writer, deletions);
                        writer.WriteEndElement(); // Shared
                        writer.WriteEndDocument();
                    }
                });
                // Registered only after WriteFile returned.
                RecordChanges.SetInFile(null, SharedRecords().Concat(deletions.Select(d => d.RecordID)));

                return true;
            }
            catch (Exception exc) when (exc is FileNotFoundException or DirectoryNotFoundException) {
                _state.FireStorageExceptionOccured(fileName, exc);
            }
            catch (Exception exc) {
                TrackException(exc);
            }

            return false;
        }

        /// <returns>Whether the file exists at all and was read as what it says it is.</returns>
        private static bool ReadSharedSection(string pathToFile, string element, Action<XmlReader> parse) {
            // With an explicit path the whole file goes to parse; for the local shared file the
            // reader first moves to the named section and parse gets just that subtree. A missing
            // file, or a local file without the section, returns false.
            EnsureGlobalHelper();
            string fileName = String.IsNullOrEmpty(pathToFile) ? Path.Combine(ProjectFolderPath, helper.FileShared) : pathToFile;
            if (!StorageProvider.FileExists(fileName)) {
                return false;
            }

            using Stream fileStream = StorageProvider.OpenRead(fileName);
            using var reader = XmlReader.Create(fileStream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, CloseInput = true });
            if (!String.IsNullOrEmpty(pathToFile)) {
                parse(reader);
                return true;
            }

            if (!reader.ReadToFollowing(element)) {
                return false;
            }

            using var subtree = reader.ReadSubtree();
            parse(subtree);
            return true;
        }

        /// <summary>
        /// Goes through CreateAndGetConfigFolderPath, which may create the local config folder on
        /// first use.
        /// </summary>
        public static string ErrorLogPath => Path.Combine(CreateAndGetConfigFolderPath(), "error.log");

        /// <summary>
        /// Each line is the local time in invariant format, ': ' and the message; the device
        /// storage is used when set, otherwise the data provider.
        /// </summary>
        public static void LogToFile(string message) {
            try {
                // A diagnostic of the device itself - it stays out of the synced folder.
                (DeviceStorage ?? StorageProvider).AppendAllText(ErrorLogPath, DateTime.Now.ToString(DateTimeFormatInfo.InvariantInfo) + ": " + message + Environment.NewLine);
            }
            catch (Exception exc) when (exc is IOException or UnauthorizedAccessException) {
                // logging may not fail
            }
        }

        /// <summary>
        /// The same prefix selects one account's keys when SaveAccount writes them and when
        /// OpenAccount removes them before reading.
        /// </summary>
        internal static string ImportSettingsPrefix(Guid accountId) => "ImportWizard." + accountId.ToString() + ".";

        /// <summary>
        /// Reads categories from the local shared file, from another file when a path is given, or
        /// from the built-in defaults when no file is found. Matching attributes other than the
        /// tmpSum columns fill columns; a child element whose name the UI language's two-letter
        /// code starts with, or a default one while the name is empty, supplies the name. A row
        /// whose id is already loaded is not added again.
        /// </summary>
        internal static void LoadCategories(string pathToFile = "") {
            // A file given by path is read in computer format: values are assigned as raw text and
            // converted by the DataRow.
            bool inComputerFormat = !String.IsNullOrEmpty(pathToFile);
            // disable restrictions while opening
            using (RecordChanges.Suspend()) {
            dataStorage.Categories.BeginLoadData();
            Data.CategoriesRow? categoryRow = null;
            bool nameSet = false;

            bool hasFile = ReadSharedSection(pathToFile, "Categories", CategoriesXmlReader);

            if (!hasFile) {
                // The defaults come from a built-in resource and are read the same way as a file.
                using var reader = new XmlTextReader(new StringReader(Properties.StaticResource.CategoriesDefaults));
                CategoriesXmlReader(reader);
            }

            void CategoriesXmlReader(XmlReader reader) {
                while (reader.Read()) {
                    XmlNodeType elementType = reader.NodeType;
                    switch (elementType) {
                        case XmlNodeType.Element:
                            switch (reader.Name) {
                                case "Categories":
                                    break;
                                case "Category":
                                    categoryRow = dataStorage.Categories.NewCategoriesRow();
                                    if (reader.HasAttributes) {
                                        while (reader.MoveToNextAttribute()) {
                                            if (dataStorage.Categories.Columns.IndexOf(reader.Name) > -1) {
                                                // Empty values and the tmpSum columns are left out.
                                                if (!string.IsNullOrEmpty(reader.Value) && reader.Name.ToLowerInvariant() != "tmpSum".ToLowerInvariant() && reader.Name.ToLowerInvariant() != "tmpSumAbs".ToLowerInvariant()) {
                                                    var column = dataStorage.Categories.Columns[reader.Name];
                                                    if (inComputerFormat) {
                                                        ReadInComputerFormat(categoryRow, column, reader.Value);
                                                    }
                                                    else {
                                                        categoryRow[column] = FileValues.Read(column, reader.Value);
                                                    }
                                                }
                                            }
                                        }
                                        reader.MoveToElement();
                                    }

                                    // A name taken from an attribute keeps language elements from
                                    // replacing it.
                                    nameSet = !string.IsNullOrEmpty(categoryRow.Name);
                                    // A category already loaded under this id is kept, and the new
                                    // row is dropped.
                                    if (dataStorage.Categories.FindByID(categoryRow.ID) is null) {
                                        dataStorage.Categories.AddCategoriesRow(categoryRow);
                                    }

                                    break;
                                default:
                                    // Example with UI language de: a <de> element sets the name;
                                    // an <en default='1'> element sets it only while it is still
                                    // empty, and a later <de> still replaces it.
                                    if (!nameSet && categoryRow is not null
                                        && (((Thread.CurrentThread.CurrentUICulture is not null)
                                            && Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLowerInvariant().StartsWith(reader.Name.ToLowerInvariant()))
                                        || (string.IsNullOrEmpty(categoryRow.Name) && reader.GetAttribute("default") == "1"))
                                    ) {
                                        categoryRow.Name = reader.ReadElementContentAsString();
                                    }

                                    break;
                            }
                            break;
                    }
                }
            }

            try {
                dataStorage.Categories.EndLoadData();
            }
            catch {
                // ignore
            }

            // Only a shared file of the local data folder says what the local log knows -
            // a file read from another path is not ours.
            if (String.IsNullOrEmpty(pathToFile)) {
                // Defaults are not noted as in the file, since no file holds them yet.
                if (hasFile) {
                    RecordChanges.NoteInFile(null, dataStorage.Categories.Cast<Data.CategoriesRow>().Select(c => c.ID));
                }
                // Shared deletions are read again with each local load.
                ReadSharedDeletions();
            }
            }
        }

        /// <summary>
        /// Computed columns are deferred and payees placed at once while all accounts load; tags
        /// and balances are set up once the entries exist. Everything is then accepted as unchanged
        /// and the selection reset to the first account.
        /// </summary>
        public static void ReadAccounts() {
            using (dataStorage.DeferComputedColumns()) {
                using (Payees.PlaceAtOnce()) {
                    dataStorage.Entries.InitTagsDisplayColumn();
                    InitializeData();
                    LoadTags();
                    dataStorage.Accounts.InitializeAccountBalances();
                }
            }
            AcceptChanges();
            CurrentAccount = null;
        }

        /// <summary>
        /// Registers each tag name used by a live tag row once, then refreshes the tag display of
        /// each entry that has tags.
        /// </summary>
        internal static void LoadTags() {
            HashSet<Guid> affected = new HashSet<Guid>();
            foreach(Data.TagsRow row in dataStorage.Tags.Rows) {
                if(row.RowState != DataRowState.Deleted) {
                    if(dataStorage.TagNames.FindByTagName(row.TagName) is null) {
                        dataStorage.TagNames.AddTagNamesRow(row.TagName);
                    }

                    affected.Add(row.EntryID);
                }
            }
            dataStorage.Entries.InitTagsDisplayColumn();
            foreach (var entryId in affected) {
                dataStorage.Entries.FindByID(entryId)?.RefreshTagsDisplay();
            }
        }

        /// <summary>
        /// Reads Rule elements and their children in document order: a Condition or Exception
        /// becomes a decimal, tag or string condition, with Equals when the compare type cannot be
        /// parsed; value elements add to the last one; Action elements set a tag or a field. A rule
        /// is added at its end element. The list is replaced first, so without a file it stays
        /// empty.
        /// </summary>
        internal static void LoadRules(string pathToFile = "") {
            AutomatedRules = new List<Rule>();
            Rule? rulesRow = null;
            RuleCondition? exception = null;
            bool hasFile = ReadSharedSection(pathToFile, "Rules", (XmlReader reader) => {
                while (reader.Read()) {
                    XmlNodeType elementType = reader.NodeType;
                    switch (elementType) {
                        case XmlNodeType.Element:
                            switch (reader.Name) {
                                case "Rule":
                                    rulesRow = new Rule();
                                    rulesRow.Name = reader.GetAttribute("Name");
                                    // A missing Enabled attribute reads as false, since
                                    // Convert.ToBoolean returns false for null.
                                    rulesRow.EnabledDownload = Convert.ToBoolean(reader.GetAttribute("EnabledDownload"), NumberFormatInfo.InvariantInfo);
                                    rulesRow.EnabledFileImport = Convert.ToBoolean(reader.GetAttribute("EnabledFileImport"), NumberFormatInfo.InvariantInfo);
                                    rulesRow.EnabledManual = Convert.ToBoolean(reader.GetAttribute("EnabledManual"), NumberFormatInfo.InvariantInfo);
                                    // ID keeps a rule recognizable across devices
                                    if(Guid.TryParse(reader.GetAttribute("ID"), out Guid parsedGuid)) {
                                        rulesRow.ID=parsedGuid;
                                    }

                                    rulesRow.ModifiedAt=reader.GetAttribute("ModifiedAt");
                                    // Without a parsable ModifiedBy the rule records Guid.Empty,
                                    // which WriteRule then leaves out.
                                    rulesRow.ModifiedBy=Guid.TryParse(reader.GetAttribute("ModifiedBy"), out Guid mb) ? mb : Guid.Empty;
                                    break;
                                case "Exception":
                                case "Condition":
                                    bool tmpException = reader.Name=="Exception";
                                    string? tmpValue = reader.GetAttribute("Value");
                                    if(reader.GetAttribute("Type")=="decimal") {
                                        CompareType tmpCompareType = CompareType.Equals;
                                        try {
                                            tmpCompareType = (CompareType)Enum.Parse(typeof(CompareType), reader.GetAttribute("CompareType"));
                                        }
                                        catch {
                                            // default to CompareType.Equals
                                        }

                                        // A Value attribute on the element itself gives the first
                                        // value, parsed as an invariant decimal for decimal
                                        // conditions; ConditionValue children add more.
                                        exception = new RuleConditionDecimalValueCompare(tmpValue is null ? null : [Convert.ToDecimal(tmpValue, NumberFormatInfo.InvariantInfo)], reader.GetAttribute("FieldName"), tmpCompareType, tmpException);
                                    }
                                    else if(reader.GetAttribute("Type")=="tag") {
                                        exception = new RuleConditionTagContains(tmpValue is null ? null : [tmpValue], tmpException);
                                    }
                                    else {
                                        CompareType tmpCompareType = CompareType.Equals;
                                        try {
                                            tmpCompareType = (CompareType)Enum.Parse(typeof(CompareType), reader.GetAttribute("CompareType"));
                                        }
                                        catch {
                                            // default to CompareType.Equals
                                        }

                                        exception = new RuleConditionValueCompare(tmpValue is null ? null : [tmpValue], reader.GetAttribute("FieldName"), tmpCompareType, tmpException);
                                    }

                                    if(tmpException) {
                                        rulesRow.Exceptions.Add(exception);
                                    }
                                    else {
                                        rulesRow.Conditions.Add(exception);
                                    }
                                    break;
                                case "ExceptionValue":
                                case "ConditionValue":
                                    // Value elements go to the condition read last.
                                    exception.AddValue(reader.GetAttribute("Value"));
                                    break;
                                case "Action":
                                    RuleAction rucRuleCondition = reader.GetAttribute("Type")=="tag" ? new RuleActionSetTag(reader.GetAttribute("Value")) : new RuleActionSetValue(reader.GetAttribute("Value"),reader.GetAttribute("FieldName"));
                                    rulesRow.Actions.Add(rucRuleCondition);
                                    break;
                            }
                            break;
                        case XmlNodeType.EndElement:
                            switch (reader.Name) {
                                case "Rule":
                                    if(!AutomatedRules.Contains(rulesRow)) {
                                        AutomatedRules.Add(rulesRow);
                                    }
                                    break;
                            }

                            break;
                    }
                }
            });

            // Rules are noted as in the file only for the local shared file.
            if (hasFile && string.IsNullOrEmpty(pathToFile)) {
                RecordChanges.NoteInFile(null, AutomatedRules.Select(r => r.ID));
            }
        }

        #endregion

        #region "rulemanagement"

        /// <summary>
        /// Applies one rule to every entry of the default view, across accounts, and counts rows
        /// whose values really changed by comparing ItemArray snapshots. Any change marks the
        /// current account modified and forces an autocomplete refresh.
        /// </summary>
        internal static int ExecuteRule(Rule p_rule) {
            int aender = 0;
            foreach (DataRowView entry in dataStorage.Entries.DefaultView) {
                var before = entry.Row.ItemArray;
                if (p_rule.Execute((Data.EntriesRow)entry.Row)) {
                    // Example: a rule setting a category on an entry that already has it reports a
                    // match but adds nothing to the count.
                    if (!before.SequenceEqual(entry.Row.ItemArray)) {
                        aender++;
                    }
                }
            }

            if (aender > 0) {
                MarkAsModified(CurrentAccount.ID);
                DoRefreshAutocomplete(true);
            }

            return aender;
        }

        /// <summary>
        /// Rules run in list order, so a later rule can overwrite what an earlier one set; the
        /// origin decides which Enabled flag must be set.
        /// </summary>
        public static void ExecuteRules(Data.EntriesRow p_entry, RuleOrigin p_origin = RuleOrigin.Manual) {
            foreach (Rule rule in AutomatedRules ?? []) {
                if (p_origin == RuleOrigin.Download && rule.EnabledDownload || (p_origin == RuleOrigin.Import && rule.EnabledFileImport) || (p_origin == RuleOrigin.Manual && rule.EnabledManual)) {
                    rule.Execute(p_entry);
                }
            }
        }
        #endregion

        #region "load extended data from files"

        /// <summary>
        /// Each element name inside an Object sets the current column and its text fills it; an
        /// object whose id is already loaded is not added again.
        /// </summary>
        internal static void LoadObjects(string pathToFile = "") {
            bool inComputerFormat = !String.IsNullOrEmpty(pathToFile);
            using (RecordChanges.Suspend()) {
                dataStorage.Objects.BeginLoadData();
                Data.ObjectsRow? objectRow = null;
            string currentCol = "";
            bool hasFile = ReadSharedSection(pathToFile, "Objects", (XmlReader reader) => {
                while (reader.Read()) {
                    XmlNodeType elementType = reader.NodeType;
                    switch (elementType) {
                        case XmlNodeType.Element:
                            string elName = reader.Name;
                            if (elName == "Object") {
                                objectRow = dataStorage.Objects.NewObjectsRow();
                            }
                            else {
                                currentCol = reader.Name;
                            }
                            break;
                        case XmlNodeType.Text:
                            // GetElement ignores text for names that are not object columns.
                            GetElement(currentCol, objectRow, reader.Value, inComputerFormat);
                            break;
                        case XmlNodeType.EndElement:
                            string elName2 = reader.Name;
                            if (elName2 == "Object" && dataStorage.Objects.FindByID(objectRow.ID) is null) {
                                dataStorage.Objects.AddObjectsRow(objectRow);
                            }
                            break;
                    }
                }
            });
            dataStorage.Objects.EndLoadData();

            // Objects are noted as in the file only for the local shared file.
            if (hasFile && string.IsNullOrEmpty(pathToFile)) {
                RecordChanges.NoteInFile(null, dataStorage.Objects.Cast<Data.ObjectsRow>().Select(o => o.ID));
            }
            }
        }

        /// <summary>
        /// Adds the built-in grid columns in a fixed order, numbered from 0 as listed, then lets
        /// the stored layout override width, order, visibility and sort mode.
        /// </summary>
        internal static void LoadColumns() {
            dataStorage.Columns.BeginLoadData();

            int i = 0;
            dataStorage.Columns.AddColumnsRow(dataStorage.Entries.DateColumn.ColumnName, Properties.Resources.Date, 100, "left", "date", i++, true, true, "asc");
            dataStorage.Columns.AddColumnsRow(dataStorage.Entries.RecipientColumn.ColumnName, Properties.Resources.RecipientOrderer, 100, "left", "", i++, true, true, "");
            dataStorage.Columns.AddColumnsRow(dataStorage.Entries.PurposeColumn.ColumnName, Properties.Resources.Purpose, 100, "left", "", i++, true, true, "");
            dataStorage.Columns.AddColumnsRow(dataStorage.Entries.CategoryNameColumn.ColumnName, Properties.Resources.Category, 100, "left", "", i++, true, true, "");
            dataStorage.Columns.AddColumnsRow(TagsDisplayColumnName, Properties.Resources.Tags, 100, "left", "", i++, false, true, "");
            dataStorage.Columns.AddColumnsRow(dataStorage.Entries.BookedAtColumn.ColumnName, Properties.Resources.BookedOn, 100, "left", "date", i++, false, true, "");
            dataStorage.Columns.AddColumnsRow(dataStorage.Entries.CreatedAtColumn.ColumnName, Properties.Resources.CreatedOn, 100, "left", "date", i++, false, true, "");
            dataStorage.Columns.AddColumnsRow(dataStorage.Entries.ObjectNameColumn.ColumnName, Properties.Resources.Auto, 100, "left", "", i++, false, true, "");
            dataStorage.Columns.AddColumnsRow(dataStorage.Entries.ObjectValueColumn.ColumnName, Properties.Resources.AutoStatus, 100, "right", "N2", i++, false, true, "");
            dataStorage.Columns.AddColumnsRow(dataStorage.Entries.ObjectAmountColumn.ColumnName, Properties.Resources.AutoQuantity, 100, "right", "N2", i++, false, true, "");
            dataStorage.Columns.AddColumnsRow(dataStorage.Entries.ObjectCostColumn.ColumnName, Properties.Resources.AutoPrice, 100, "right", "N2", i++, false, true, "");
            dataStorage.Columns.AddColumnsRow(dataStorage.Entries.DebitColumn.ColumnName, Properties.Resources.Expense, 100, "right", "N2", i++, true, true, "");
            dataStorage.Columns.AddColumnsRow(dataStorage.Entries.CreditColumn.ColumnName, Properties.Resources.SingularIncome, 100, "right", "N2", i++, true, true, "");
            dataStorage.Columns.AddColumnsRow(dataStorage.Entries.ValueColumn.ColumnName, Properties.Resources.Amount, 100, "right", "N2", i++, false, true, "");
            dataStorage.Columns.AddColumnsRow(dataStorage.Entries.SumColumn.ColumnName, Properties.Resources.Balance, 100, "right", "N2", i++, true, true, "");
            dataStorage.Columns.AddColumnsRow(dataStorage.Entries.ColorColumn.ColumnName, Properties.Resources.Color, 20, "", "", i++, true, false, "");
            dataStorage.Columns.AddColumnsRow(dataStorage.Entries.NotesColumn.ColumnName, Properties.Resources.Notes, 100, "left", "", i++, false, true, "");
            dataStorage.Columns.AddColumnsRow(dataStorage.Entries.RecordColumn.ColumnName, Properties.Resources.Record, 100, "left", "", i++, false, true, "");
            dataStorage.Columns.AddColumnsRow(dataStorage.Entries.SpecialCommentColumn.ColumnName, Properties.Resources.SpecialComment, 100, "left", "", i++, false, true, "");
            dataStorage.Columns.AddColumnsRow(dataStorage.Entries.VerifiedDateColumn.ColumnName, Properties.Resources.Verified, 30, "left", "", i++, true, false, "");
            dataStorage.Columns.AddColumnsRow(dataStorage.Entries.SecurityNameColumn.ColumnName, "Wertpapiername", 100, "left", "", i++, false, true, "");
            dataStorage.Columns.AddColumnsRow(dataStorage.Entries.SecurityTransactionIDColumn.ColumnName, "Ordernummer", 100, "left", "", i++, false, true, "");
            dataStorage.Columns.AddColumnsRow(dataStorage.Entries.SecurityTransactionTypeColumn.ColumnName, "Transaktionstyp", 60, "left", "", i++, false, true, "");
            dataStorage.Columns.AddColumnsRow(dataStorage.Entries.SecurityWKNColumn.ColumnName, "WKN", 30, "left", "", i++, false, true, "");
            dataStorage.Columns.AddColumnsRow(dataStorage.Entries.SecurityISINColumn.ColumnName, "ISIN", 50, "left", "", i++, false, true, "");
            dataStorage.Columns.AddColumnsRow(dataStorage.Entries.SecurityPricePerUnitColumn.ColumnName, "Preis pro Einheit", 100, "right", "N2", i++, false, true, "");
            dataStorage.Columns.AddColumnsRow(dataStorage.Entries.SecurityQuantityColumn.ColumnName, "Anzahl", 100, "right", "N2", i++, false, true, "");
            dataStorage.Columns.AddColumnsRow(dataStorage.Entries.SecurityTotalAmountColumn.ColumnName, "Transaktionssumme", 100, "right", "N2", i++, false, true, "");

            // Gehe zu den gespeicherten Einstellungen
            ApplyStoredColumnLayout();

            dataStorage.Columns.EndLoadData();
        }

        /// <summary>
        /// Walks the stored Columns XML: a Name text selects the column row, and Width,
        /// DisplayOrder, Visible and SortMode texts overwrite it when that column exists and is
        /// writable. Values that come before a Column's Name are ignored because no row is selected
        /// yet, and columns no longer known find no row.
        /// </summary>
        internal static void ApplyStoredColumnLayout() {
            // Gehe zu den gespeicherten Einstellungen
            Data.ColumnsRow? columnRow = null;
            string currentCol = "";

            var columnSettings = AppSettings.GetSetting<XmlElement?>(ColumnsSettingKey, null);
            if (columnSettings is not null) {
                using (var reader = new XmlNodeReader(columnSettings)) {
                    while (reader.Read()) {
                        var tp = reader.NodeType;
                        switch (tp) {
                            case XmlNodeType.Element:
                                switch (reader.Name) {
                                    case "Column":
                                        // Each Column starts with no row selected.
                                        columnRow=null;
                                        break;
                                    // Auf jeden Fall raus mit dem 'Sortiermodus' da es dumm ist überall den selben Eintrag zu haben
                                    // und ansonsten diese Information im Xml-File in einen lesbareren Zustand verpackt wird!
                                    // +überschreibt die alten Sortingsinformationen. Bsp Datum:"asc" + Datum:"desc" -> Datum:""
                                    case "SortMode":
                                        currentCol=reader.Name;
                                        if(columnRow is not null)
                                            columnRow[currentCol]="";
                                        break;
                                    default:
                                        currentCol=reader.Name;
                                        break;
                                }
                                break;
                            case XmlNodeType.Text:
                                if(currentCol=="Name") {
                                    columnRow=dataStorage.Columns.FindByName(reader.Value);
                                }
                                else if(columnRow is not null) {
                                    if(currentCol is "Width" or "DisplayOrder" or "Visible" or "SortMode") {
                                        if(dataStorage.Columns.Columns.IndexOf(currentCol)>-1 && !dataStorage.Columns.Columns[currentCol].ReadOnly) {
                                            columnRow[currentCol] = FileValues.Read(dataStorage.Columns.Columns[currentCol], reader.Value);
                                        }
                                    }
                                }

                                break;
                            case XmlNodeType.EndElement:
                                switch (reader.Name) {
                                    case "Column":
                                        columnRow=null;
                                        break;
                                }
                                break;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Recalculates instead of using the cached balance.
        /// </summary>
        internal static decimal CalculateSum() {
            CurrentAccount.RecalculateAccountBalance();
            return CurrentAccount.AccountBalance;
        }

        /// <summary>
        /// The entries of the current account that have a duplicate, another entry of the same day with
        /// the same value; ordered by day and value, the duplicates of each other together.
        /// </summary>
        internal static List<DataRow> GetDuplicateEntries() {
            Guid accountId = CurrentAccount.ID;
            // Detached, deleted, undated and zero-value rows are left out; groups are ordered by
            // day then value, rows inside by sort position with a missing one counting as 0.
            // Example: two entries of -20 on one day and one of -20 the next day yield only the
            // first two.
            return dataStorage.Entries.Cast<Data.EntriesRow>()
                .Where(row => row.RowState is not (DataRowState.Detached or DataRowState.Deleted)
                    && !row.IsAccountIDNull() && row.AccountID == accountId
                    && !row.IsDateNull() && !row.IsValueNull() && row.Value != 0)
                .GroupBy(row => (Day: row.Date.Date, row.Value))
                .Where(group => group.Count() > 1)
                .OrderBy(group => group.Key.Day).ThenBy(group => group.Key.Value)
                .SelectMany(group => group.OrderBy(row => row.IsSorterNull() ? 0L : row.Sorter))
                .Cast<DataRow>()
                .ToList();
        }

        /// <returns>string version which differs in build 241</returns>
        private static string GetXMLVersion(string filePath) {
            // Reads only until the first recognized root: konto gives '2', Account its Version,
            // EncodedAccount its Version plus 'e'. An Account without Version reads as empty,
            // which OpenAccount reports as an unknown format. Example: EncodedAccount with Version
            // 6 gives '6e'.
            string retValue = "";
            // Don't use XmlDocument to detect the Version: when trying to a Account with more than 30000 entries you get an exception: "request exceeded maxallowedcharacters" 
            using (var reader = new XmlTextReader(StorageProvider.OpenRead(filePath))) {
                reader.DtdProcessing = DtdProcessing.Ignore;
                while (retValue == "" && reader.Read()) {
                    XmlNodeType nType = reader.NodeType;
                    if (nType == XmlNodeType.Element) {
                        switch (reader.Name) {
                            case "konto":
                                retValue = "2";
                                break;
                            case "Account":
                                retValue = reader.GetAttribute("Version")!=null ? reader.GetAttribute("Version") : "";
                                break;
                            case "EncodedAccount":
                                retValue = reader.GetAttribute("Version")!=null ? reader.GetAttribute("Version") + "e" : "";
                                break;
                        }
                    }
                }
            }

            return retValue;
        }
        
        /// <summary>
        /// Given a Account file's path, opens the Account and adds its data to the DataSet and the TableAdapters 
        /// </summary>
        /// <returns>Guid of new account</returns>
        public static Guid OpenAccount(string filePath) {
            // Detects the version, then reads the file the matching way: '2' through the old
            // converter, '3' to '6' directly, '3e' to '6e' through decryption; other content shows
            // a message and gives Guid.Empty. New-row handlers are detached and the tables in load
            // mode meanwhile, and the records of a loaded account are noted as in the file.
            using (RecordChanges.Suspend()) {
            Guid retValue = Guid.Empty;

            if (StorageProvider.FileExists(filePath)) {
                RemoveDataEventHandler();
                dataStorage.Accounts.BeginLoadData();
                dataStorage.Entries.BeginLoadData();
                dataStorage.SplitEntries.BeginLoadData();

                string accountVersion = string.Empty;
                try {
                    accountVersion = GetXMLVersion(filePath);
                }
                catch (XmlException) {
                    // A file that is not XML at all gets its own message.
                    accountVersion = "noXML";
                }

                using (var reader = new XmlTextReader(StorageProvider.OpenRead(filePath))) {
                    reader.WhitespaceHandling = WhitespaceHandling.None;
                    reader.DtdProcessing = DtdProcessing.Ignore;
                    switch (accountVersion) {
                        case "2":
                            retValue = CompatibleVersion2.OpenAccountVersion2(reader);
                            // Both calls write the same shared file.
                            SaveObjects();
                            SaveCategories();
                            break;
                        case "3":
                        case "4":
                        case "5":
                        case "6":
                            retValue = OpenAccount(reader, filePath, int.Parse(accountVersion));
                            break;
                        case "6e":
                        case "5e":
                        case "4e":
                        case "3e":
                            retValue = OpenEncryptedAccount(reader, filePath, accountVersion.TrimEnd('e'));
                            break;
                        case "noXML":
                            DialogService?.ShowMessage("calraFen Kontodateien sind XML Dateien die von calraFen erstellt wurden. Zum Import von anderen Daten, erstellen Sie eine neue Kontodatei in calraFen und importieren Sie Ihre Bestandsdaten.", Properties.Resources.FileNotRecognized);
                            break;
                        default:
                            // A number above this build's version asks for an update; anything
                            // else is reported as unrecognized.
                            if (IsNewerAccountFile(accountVersion)) {
                                DialogService?.ShowMessage(Properties.Resources.AccountFileTooNew, Properties.Resources.UpdateCalraFen);
                            }
                            else {
                                DialogService?.ShowMessage(string.Format(Properties.Resources.InvalidFileFormat, accountVersion), Properties.Resources.FileNotRecognized);
                            }
                            break;
                    }
                }

                try {
                    // EndLoadData checks the constraints again; when that fails, HandleErrors
                    // clears links to objects or categories that are not loaded.
                    dataStorage.Accounts.EndLoadData();
                    dataStorage.Entries.EndLoadData();
                }
                catch (Exception) {
                    HandleErrors();
                }
                AddDataEventHandler();

                // Only an account whose row really is loaded has its records noted.
                if (retValue != Guid.Empty && dataStorage.Accounts.FindByID(retValue) is { } loaded) {
                    RecordChanges.NoteInFile(retValue, RecordsOf(loaded));
                }
            }
            return retValue;
            }
        }

        /// <summary>
        /// Reads the encrypted wrapper and closes the file, tries the stored key candidates
        /// silently, then asks for a password up to three times. A cancelled request (null) ends at
        /// once; an empty password uses up one of the three tries without decrypting.
        /// </summary>
        private static Guid OpenEncryptedAccount(XmlTextReader reader, string filePath, string version) {
            Guid retValue = Guid.Empty;

            EncryptedAccountFile? file = EncryptedAccountFile.Read(reader);
            reader.Close();
            if (file is null) {
                return retValue;
            }

            foreach (AccountKey candidate in file.Candidates(AccountKeys)) {
                retValue = TryOpenAccount(file, candidate, filePath, version, true);
                if (retValue != Guid.Empty) {
                    return retValue;
                }
            }

            for (int i = 0; i < 3; ++i) {
                string? typed = DialogService?.RequestPassword(PasswordRequest.Default, file.AccountName);
                if (typed is null) {
                    return retValue;
                }
                if (typed.Length == 0) {
                    continue;
                }

                // A typed password becomes a key; when it opens the account, TryOpenAccount stores
                // the resulting key, which later saves use to encrypt.
                retValue = TryOpenAccount(file, new AccountKey { key = typed }, filePath, version, false);
                if (retValue != Guid.Empty) {
                    return retValue;
                }
            }
            return retValue;
        }

        /// <summary>
        /// One password, one try - the automatic ones run before anybody is asked, so a key
        /// that fails them fails quietly, and only a typed one reports a failure.
        /// </summary>
        private static Guid TryOpenAccount(EncryptedAccountFile file, AccountKey candidate, string filePath, string version, bool isAutoTry) {
            // Decrypts with one key and reads the plain bytes as the given version; null from
            // Decrypt or any exception gives Guid.Empty, and only a typed password gets an error
            // message.
            Guid retValue = Guid.Empty;
            try {
                byte[]? decrypted = file.Decrypt(candidate);
                if (decrypted is null) {
                    return retValue;
                }
                retValue = OpenAccount(new MemoryStream(decrypted), filePath, version);
                if (retValue != Guid.Empty) {
                    AccountKeys.Add(file.KeyAfterOpening(retValue, candidate));
                }
            }
            catch (CryptographicException cryptographicException) {
                if (!isAutoTry) {
                    DialogService?.ShowMessage(string.Format(Properties.Resources.ErrorDecoding, filePath, cryptographicException.Message), Properties.Resources.ErrorOpeningTitle);
                }
            }
            catch (Exception exc) {
                if (!isAutoTry) {
                    DialogService?.ShowMessage(string.Format(Properties.Resources.ErrorOpening, filePath, exc.Message), Properties.Resources.ErrorOpeningTitle);

                }
            }
            return retValue;
        }

        /// <summary>
        /// Only versions 3 to 6 are read from the decrypted bytes; any other version string gives
        /// Guid.Empty.
        /// </summary>
        private static Guid OpenAccount(Stream stream, string filePath, string version) {
            Guid retValue = Guid.Empty;
            using (var reader = new XmlTextReader(stream)) {
                reader.WhitespaceHandling = WhitespaceHandling.None;
                reader.DtdProcessing = DtdProcessing.Ignore;
                switch (version) {
                    case "6":
                    case "5":
                    case "4":
                    case "3":
                        retValue = OpenAccount(reader, filePath, int.Parse(version));
                        break;
                }
            }
            return retValue;
        }

        /// <summary>
        /// Streams the account XML as a state machine: the current account, entry, split entry,
        /// order and tag rows are held in locals, element names set the current column, text fills
        /// the innermost open row, and end elements add finished rows to their tables.
        /// </summary>
        private static Guid OpenAccount(XmlTextReader reader, string filePath, int version) {
            // Files before version 5 hold values in the machine's own format, so they are assigned
            // as raw text.
            bool inComputerFormat = version < 5;
            bool colorsAsValues = version < 6; // version-5 color values are mapped to names in GetEntryOrOrderElement
            Guid retValue = Guid.Empty;
            Data.AccountsRow? accountRow = null;
            Data.EntriesRow? entryRow = null;
            Data.SplitEntriesRow? splitEntryRow = null;
            Data.OrdersRow? orderRow = null;
            Data.TagsRow? tagRow = null;
            string? currentCol = null;
            string? currentCategorizing = null;
            string? currentRecipientCheck = null;
            int newCats = 0;

            while (reader.Read()) {
                switch (reader.NodeType) {
                    case XmlNodeType.Element:
                        string elName = reader.Name;
                        switch (elName) {
                            case "Account":
                                accountRow = dataStorage.Accounts.NewAccountsRow();
                                accountRow.Filename = filePath;

                                // A file without an ID attribute gets a new id each time it is
                                // opened.
                                retValue = reader.GetAttribute("ID") is null ? Guid.NewGuid() : new Guid(reader.GetAttribute("ID"));
                                if (dataStorage.Accounts.FindByID(retValue) is not null) {
                                    // An account already loaded with this id stops the read at
                                    // once and gives Guid.Empty, so opening one file twice adds
                                    // nothing.
                                    return Guid.Empty;
                                }

                                accountRow.ID=retValue;

                                if (reader.HasAttributes) //added in build 198; updated in 255 (Attribute ExcludeFromListReport)
                                {
                                    while (reader.MoveToNextAttribute()) {
                                        // Attributes without a matching column or with empty text
                                        // are skipped.
                                        if (dataStorage.Accounts.Columns.IndexOf(reader.Name) < 0 || string.IsNullOrEmpty(reader.Value)) {
                                            continue;
                                        }

                                        // InitialValue is parsed with invariant culture from
                                        // version 4 on and with the current culture before; an
                                        // unparsable value leaves the column unset.
                                        if (reader.Name == dataStorage.Accounts.InitialValueColumn.ColumnName) {
                                            if (version > 3 && decimal.TryParse(reader.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal initialValue)) {
                                                accountRow[reader.Name] = initialValue;
                                            }
                                            else if (version < 4 && decimal.TryParse(reader.Value, out decimal localInitialValue)) {
                                                accountRow[reader.Name] = localInitialValue;
                                            }
                                        }
                                        else if (inComputerFormat) {
                                            ReadInComputerFormat(accountRow, dataStorage.Accounts.Columns[reader.Name], reader.Value);
                                        }
                                        else {
                                            accountRow[reader.Name] = FileValues.Read(dataStorage.Accounts.Columns[reader.Name], reader.Value);
                                        }
                                    }
                                    reader.MoveToElement();
                                }

                                if (inComputerFormat) {
                                    AccountDownloadSettings.TakeOverMethodOfVersion6(accountRow);
                                }

                                // An empty Account element has no end tag, so the row is added
                                // here; otherwise it is added at its end element.
                                if (reader.IsEmptyElement) {
                                    dataStorage.Accounts.AddAccountsRow(accountRow);
                                }
                                break;
                            case "Entry":
                                entryRow = dataStorage.Entries.NewEntriesRow();
                                entryRow.AccountID = accountRow.ID;
                                break;
                            case "SplitEntry":
                                splitEntryRow=dataStorage.SplitEntries.NewSplitEntriesRow();
                                // The split entry is tied to the entry being read and starts at
                                // value 0 in case its element has none.
                                splitEntryRow.EntryID=entryRow.ID;
                                splitEntryRow.Value=0;
                                break;
                            case "Order":
                                orderRow = dataStorage.Orders.NewOrdersRow();
                                orderRow.AccountID = accountRow.ID;
                                break;
                            case "ImportSettings":
                                // Imports are per computer: replace whatever this computer had
                                // for the account with what the file says.
                                using (XmlReader sub = reader.ReadSubtree()) {
                                    var doc = new XmlDocument();
                                    doc.Load(sub);
                                    // retValue is the id read from the Account element, so only
                                    // this account's keys are replaced.
                                    formSettings.RemoveSettings(ImportSettingsPrefix(retValue));
                                    formSettings.ReadSettings(doc.DocumentElement, true);
                                }
                                break;
                            case "DeletedRecords":
                                using (XmlReader deleted = reader.ReadSubtree()) {
                                    // Deletions read here are recorded for this account.
                                    ReadDeletions(deleted, retValue);
                                }
                                break;
                            case "Tag":
                                // Empty element added in build 210 - thus check earlier than other cases
                                if (reader.IsStartElement() && !reader.IsEmptyElement) {
                                    tagRow = dataStorage.Tags.NewTagsRow();
                                    tagRow.EntryID = entryRow.ID;
                                }
                                break;

                            case "Recipient":
                                currentCol = reader.Name;
                                // The payee attribute belongs to an entry's own recipient, not to
                                // one inside an order, tag or split entry.
                                if (entryRow != null && orderRow == null && tagRow == null && splitEntryRow == null) {
                                    PayeeGroups.Read(entryRow, reader.GetAttribute("payee"));
                                }
                                break;

                            case "CategoryID":
                                currentCol = reader.Name;
                                // A split entry's auto attribute is kept apart from the entry's
                                // own, and each is applied at its matching end element.
                                if (splitEntryRow != null) {
                                    currentCategorizing = reader.GetAttribute("auto");
                                } else if (entryRow != null && orderRow == null && tagRow == null) {
                                    currentRecipientCheck = reader.GetAttribute("auto");
                                }
                                break;

                            default:
                                currentCol = reader.Name;
                                break;
                        }
                        break;
                    case XmlNodeType.Text:
                        // Text goes to the innermost open row: split entry, then order, then tag,
                        // then the entry; the entry row stays set while its split entries and tags
                        // are read, which is why it comes last.
                        if (splitEntryRow != null) {
                            GetElement(currentCol, splitEntryRow, reader.Value, inComputerFormat);
                        }
                        else if (orderRow != null) {
                            GetEntryOrOrderElement(currentCol, orderRow, reader.Value, inComputerFormat, colorsAsValues);
                        }
                        else if (tagRow != null) {
                            GetElement(currentCol, tagRow, reader.Value, inComputerFormat);
                        }
                        else {
                            GetEntryOrOrderElement(currentCol, entryRow, reader.Value, inComputerFormat, colorsAsValues);

                            // When the entry points to a category that is not loaded and has a
                            // name and a non-zero value, the category is created from it, as
                            // income when the value is positive. Example: an entry of +50 naming
                            // an unknown 'Gifts' creates an income category 'Gifts' with the
                            // entry's category id.
                            if (currentCol == dataStorage.Entries.CategoryNameColumn.ColumnName || currentCol == dataStorage.Entries.CategoryIDColumn.ColumnName || currentCol == dataStorage.Entries.ValueColumn.ColumnName) {
                                if (!entryRow.IsCategoryIDNull() && entryRow.CategoryID!=Guid.Empty && !string.IsNullOrEmpty(entryRow.CategoryName) && entryRow.Value!=0 && entryRow.KategorienRow is null) {
                                    newCats++;
                                    Data.CategoriesRow newCategory = dataStorage.Categories.NewCategoriesRow();
                                    newCategory.ID=entryRow.CategoryID;
                                    newCategory.Name=entryRow.CategoryName;
                                    newCategory.Income=entryRow.Value>0;
                                    dataStorage.Categories.AddCategoriesRow(newCategory);
                                }
                            }
                        }

                        break;
                    case XmlNodeType.EndElement:
                        switch (reader.Name) {
                            case "Account":
                                dataStorage.Accounts.AddAccountsRow(accountRow);
                                break;
                            case "Entry":
                                // Entries without a stored sort position get the next one; stored
                                // positions are passed to NoteSorter so NextSorter can take them
                                // into account.
                                if (entryRow.IsSorterNull()) {
                                    entryRow.Sorter = dataStorage.Entries.NextSorter();
                                } else {
                                    dataStorage.Entries.NoteSorter(entryRow.Sorter);
                                }
                                dataStorage.Entries.AddEntriesRow(entryRow);
                                // The recorded auto attribute is applied and then reset for the
                                // next entry.
                                CategoryOrigin.Read(entryRow, currentRecipientCheck);
                                currentRecipientCheck=null;
                                break;
                            case "SplitEntry":
                                dataStorage.SplitEntries.AddSplitEntriesRow(splitEntryRow);
                                CategoryOrigin.Read(splitEntryRow, currentCategorizing);
                                currentCategorizing = null;
                                // Clearing the split row sends later text back to the entry, which
                                // is marked as split.
                                splitEntryRow=null;
                                entryRow.Type="s";
                                break;
                            case "Order":
                                dataStorage.Orders.AddOrdersRow(orderRow);
                                // The next insert date is computed once the order is in its table.
                                orderRow.CalculateNextInsertAt();
                                orderRow = null;
                                break;
                            case "Tag":
                                dataStorage.Tags.AddTagsRow(tagRow);
                                tagRow = null;
                                break;
                            case "TransferAccountID":
                                // An entry with a TransferAccountID element becomes type 'u'.
                                entryRow.Type="u";
                                break;
                        }
                        break;
                }
            }

            // The created categories are logged and the shared file saved so they are kept.
            if (newCats > 0) {
                LogToFile(string.Format("{0} missing categories created in \"{1}\"", newCats, accountRow.Accountname));
                SaveCategories();
            }
            return retValue;
        }

        /// <summary>
        /// Recomputes the next insert date of every order; Select without arguments returns current
        /// rows, so deleted ones are left out.
        /// </summary>
        public static void RecalculateNextOrderInsertDate() {
            foreach (Data.OrdersRow orderRow in dataStorage.Orders.Select()) {
                orderRow.CalculateNextInsertAt();
            }
        }

        /// <summary>
        /// Orders whose next insert date lies between their start and end date, both inclusive,
        /// sorted by OrdersRowComparer.
        /// </summary>
        public static List<Data.OrdersRow> GetOpenOrders() {
            List<Data.OrdersRow> rows = [];
            foreach (Data.OrdersRow orderRow in dataStorage.Orders.Select()) {
                if(orderRow.NextInsertAtNew>=orderRow.StartsAt && orderRow.NextInsertAtNew<=orderRow.ValidUntil) {
                    rows.Add(orderRow);
                }
            }
            rows.Sort(new OrdersRowComparer()); // sort by valid next date
            return rows;

        }
        
        /// <summary>
        /// Creates an entry for each open auto-add order due today or earlier, then runs again
        /// whenever any entry was created, since a creation can leave an order still due. Example:
        /// if each entry moves an order's date on by one month, an order three months behind
        /// creates one entry in each of three passes, and a fourth pass creates none and ends.
        /// </summary>
        public static void CreateEntriesForAutomaticOrders() {
            using (CreatingEntries(EntrySource.OrderAuto)) {
                bool reRun = false;
                foreach (Data.OrdersRow orderRow in GetOpenOrders()) {
                    if (orderRow.AutoAdd) {
                        if (orderRow.NextInsertAtNew.Date<=DateTime.Today) {
                            reRun = orderRow.CreateEntry() != null || reRun;
                        }
                    }
                }

                // Runterrutschende neue Einträge können jeweils neue Wiederholungen auslösen
                if(reRun) {
                    CreateEntriesForAutomaticOrders();
                }
            }
        }

        /// <summary>
        /// Unknown or null column names are ignored, which is how wrapper elements such as
        /// SplitEntries leave no trace.
        /// </summary>
        private static void GetElement(string? columnName, DataRow row, string value, bool inComputerFormat) {
            var index = row.Table.Columns.IndexOf(columnName);
            if (index < 0) {
                return;
            }
            var column = row.Table.Columns[index];
            // In computer format only dates and decimals go through FileValues.Read; all else is assigned directly
            if (inComputerFormat && column.DataType != typeof(DateTime) && column.DataType!=typeof(decimal)) {
                ReadInComputerFormat(row, column, value);
                return;
            }

            row[index] = FileValues.Read(column, value);
        }

        /// <summary>
        /// For files before version 6 the color column holds a number that entryColors turns into a
        /// name; a number without a name, or text that is no number, clears the color. The number
        /// is parsed with the current culture for computer-format files and with invariant culture
        /// otherwise.
        /// </summary>
        private static void GetEntryOrOrderElement(string? columnName, DataRow row, string value, bool inComputerFormat, bool colorsAsValues) {
            if (!colorsAsValues || columnName != dataStorage.Entries.ColorColumn.ColumnName) {
                GetElement(columnName, row, value, inComputerFormat);
                return;
            }
            var format = (inComputerFormat ? CultureInfo.CurrentCulture : CultureInfo.InvariantCulture) as IFormatProvider;
            var name = int.TryParse(value, NumberStyles.Integer, format, out var number)
                ? entryColors.NameOfVersion5Value(number)
                : null;
            row[columnName] = name ?? (object)DBNull.Value;
        }

        /// <summary>
        /// The DataRow converts the text to the column's type and throws when it cannot.
        /// </summary>
        private static void ReadInComputerFormat(DataRow row, DataColumn column, string value) {
            row[column] = value;
        }

        /// <summary>
        /// Entries that failed the constraint check lose object or category ids pointing to rows
        /// that are not loaded, so they fit the loaded tables again.
        /// </summary>
        private static void HandleErrors() {
            if (dataStorage.Entries.HasErrors) {
                // Konto wurde beim Speichern "beschädigt": Skalarwerte 0 gespeichert (fehlende Felder in TableAdapter nicht gesetzt obwohl sie im Table/Dataset gefüllt sind), was aber in Ordnung ist
                foreach (Data.EntriesRow row in dataStorage.Entries.GetErrors()) {
                    if(!row.IsObjectIDNull() && row.ObjectsRow is null) {
                        row.SetObjectIDNull();
                    }
                    if(!row.IsCategoryIDNull() && row.KategorienRow is null) {
                        row.SetCategoryIDNull();
                    }
                }
            }
            if (dataStorage.Accounts.HasErrors) {
                foreach (Data.AccountsRow row in dataStorage.Accounts.GetErrors()) {
                    // e.g. initialvalue null instead of 0
                }
            }
        }

        /// <summary>
        /// Counts the leading folders both paths share, ignoring case, then adds '..' for each
        /// remaining folder of the base and appends the rest of the file path. Example with
        /// backslash separators: base C:\App\bin and file C:\App\data\a.koracc share two parts,
        /// giving ..\data\a.koracc; a file directly in the base gives .\a.koracc, and paths sharing
        /// nothing return the absolute path.
        /// </summary>
        private static string EvaluateRelativePath(string mainDirPath, string absoluteFilePath) {
            string[] firstPathParts = mainDirPath.Trim(Path.DirectorySeparatorChar).Split(Path.DirectorySeparatorChar);
            string[] secondPathParts = absoluteFilePath.Trim(Path.DirectorySeparatorChar).Split(Path.DirectorySeparatorChar);

            int sameCounter = 0;
            for (int i = 0; i<Math.Min(firstPathParts.Length, secondPathParts.Length); i++) {
                if (!firstPathParts[i].ToLowerInvariant().Equals(secondPathParts[i].ToLowerInvariant())) {
                    break;
                }
                sameCounter++;
            }
            if (sameCounter==0) {
                return absoluteFilePath;
            }

            // for every remaining folder in MainPath, add a '..' to go up one directory
            string newPath = string.Empty;
            for (int i = sameCounter; i<firstPathParts.Length; i++) {
                if (i>sameCounter) {
                    newPath+=Path.DirectorySeparatorChar;
                }

                newPath+="..";
            }

            if (newPath.Length==0) {
                newPath=".";
            }

            // now add the rest of the FilePath
            for (int i = sameCounter; i<secondPathParts.Length; i++) {
                newPath+=Path.DirectorySeparatorChar;
                newPath+=secondPathParts[i];
            }

            return newPath;
        }

        #endregion

        internal static void DoOldAccoundSelected(StringEventArgs args) {
            _state.FireOldAccoundSelected(args);
        }

        #region "Autocompleting and Autocomplete source"
        /// <summary>
        /// force is passed through to listeners unchanged.
        /// </summary>
        public static void DoRefreshAutocomplete(bool force = false) {
            _state.FireRefreshAutocomplete(force);
        }
        #endregion

        #region formula management
        /// <param name="formula">the string to evaluate</param>
        /// <returns>the result</returns>
        /// <exception cref="System.FormatException">the string contains digit group separators, use only decimal separator</exception>
        /// <exception cref="System.Reflection.TargetInvocationException">the evaluated value can't be converted in decimal</exception>
        public static decimal Evaluate(string formula) {
            // Rejects any '.' or ',' or group-separator character that is not the current
            // culture's decimal separator, then evaluates the expression and converts the result
            // to decimal. Example with a comma as decimal separator and a point as group
            // separator: '1,5*2' passes the check, '1.000' throws FormatException.
            var format = CultureInfo.CurrentCulture.NumberFormat;
            foreach (char sign in formula) {
                bool digitGroup = sign == '.' || sign == ',' || format.NumberGroupSeparator.Contains(sign);
                if (digitGroup && !format.NumberDecimalSeparator.Contains(sign)) {
                    throw new FormatException("Only the decimal separator of the current culture separates digits.");
                }
            }
            return Convert.ToDecimal(ExpressionEval.Evaluate(formula));
        }

        /// <param name="formula">the string to evaluate</param>
        /// <param name="dt">the date the placeholders refer to</param>
        /// <returns>the result</returns>
        /// <exception cref="System.FormatException">the string contains digit group separators, use only decimal separator</exception>
        /// <exception cref="System.Reflection.TargetInvocationException">the evaluated value can't be converted in decimal</exception>
        public static decimal EvaluateDateFormula(string formula, DateTime dt) {
            // Placeholders are replaced before the separator check runs.
            return Evaluate(ReplacePlaceholders(formula, dt));
        }

        /// <summary>
        /// Replaces %wd% with the number of Monday-to-Friday days in dt's month; other text is
        /// untouched. Example: a 30-day month starting on a Monday has 22 such days.
        /// </summary>
        public static string ReplacePlaceholders(string formula, DateTime dt) {
            if (formula.IndexOf("%wd%")>-1) {
                int workingDays = 0;
                // Moves to the first of the month; the loop below walks day by day until the day
                // number wraps back to 1.
                dt = dt.AddDays((dt.Day*-1)+1);
                do {
                    if (dt.DayOfWeek!=DayOfWeek.Saturday && dt.DayOfWeek!=DayOfWeek.Sunday) {
                        workingDays++;
                    }

                    dt = dt.AddDays(1);
                }
                while (dt.Day!=1);

                formula = formula.Replace("%wd%", workingDays.ToString());
            }

            return formula;
        }
        #endregion

        /// <summary>
        /// Set by CheckBasePath: the configured folder that exists, else the first configured one,
        /// else null. It is kept even when the folder failed the write test, and
        /// CreateAndGetConfigFolderPath treats any value as a configured data folder.
        /// </summary>
        public static string?                 BaseSettingsDataFolder { get; private set; }
        public static DataFolderContent    ReadDataFolder() => ReadDataFolder(ProjectFolderPath);
        public static DataFolderContent    ReadDataFolder(string folder) => ReadDataFolder(StorageProvider, folder);

        /// <summary>
        /// No settings file means Version6 when any old-format data is present, else Empty; a
        /// settings or shared file whose Version is above what this build writes means Newer;
        /// otherwise Current. Example: settings Version 2 against SettingsFileVersion 1 gives
        /// Newer.
        /// </summary>
        public static DataFolderContent    ReadDataFolder(IStorageProvider storage, string folder) {
            EnsureGlobalHelper();
            string settingsPath = Path.Combine(folder, helper.FileSettings);
            if (!storage.FileExists(settingsPath)) {
                return HasVersion6Data(storage, folder) ? DataFolderContent.Version6 : DataFolderContent.Empty;
            }

            if (FileVersion(storage, settingsPath) > SettingsFileVersion) {
                return DataFolderContent.Newer;
            }

            try {
                // An unreadable shared file does not count as newer; the folder is then reported
                // as Current.
                if (FileVersion(storage, Path.Combine(folder, helper.FileShared)) > SharedDataVersion) {
                    return DataFolderContent.Newer;
                }
            }
            catch (XmlException) {
                // unreadable either way
            }
            return DataFolderContent.Current;
        }

        /// <summary>
        /// Reads the root's Version attribute; a missing file, a missing attribute or a value that
        /// is not a plain unsigned integer gives 0, since NumberStyles.None also rejects signs and
        /// spaces.
        /// </summary>
        private static int FileVersion(IStorageProvider storage, string path) {
            if (!storage.FileExists(path)) {
                return 0;
            }

            using Stream stream = storage.OpenRead(path);
            using var reader = XmlReader.Create(stream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore });
            reader.MoveToContent();
            return int.TryParse(reader.GetAttribute("Version"), NumberStyles.None, CultureInfo.InvariantCulture, out int version) ? version : 0;
        }

        /// <summary>
        /// Any file from the old file list, or any .xml whose root marks an account, counts; a
        /// missing folder has none.
        /// </summary>
        private static bool HasVersion6Data(IStorageProvider storage, string folder) {
            if (helper.FilesVersion6.Any(name => storage.FileExists(Path.Combine(folder, name)))) {
                return true;
            }

            try {
                return AccountFilesIn(storage, folder, ".xml").Any();
            }
            catch (DirectoryNotFoundException) {
                return false;
            }
        }

        /// <summary>
        /// Whether a folder holds nothing of ours at all: no current data and no file
        /// that looks like one of our data files.
        /// </summary>
        public static bool HoldsNoData(IStorageProvider storage, string folder) {
            // True only when ReadDataFolder finds nothing and no file name looks like a data file,
            // current or old; a missing folder counts as empty.
            if (ReadDataFolder(storage, folder) != DataFolderContent.Empty) {
                return false;
            }

            try {
                return !storage.GetFiles(folder, "*").Any(f => IsDataFileName(Path.GetFileName(f)));
            }
            catch (DirectoryNotFoundException) {
                // Nothing there is nothing in it
                return true;
            }
        }

        /// <summary>
        /// Creates the shared part and this device's settings in a current data folder that
        /// holds none of its own - otherwise the next launch finds nothing current.
        /// </summary>
        public static bool CreateDataFolderIfEmpty() {
            // Returns false without writing when the folder holds anything of ours; otherwise
            // writes the shared file, then the settings, stopping at the first failure.
            if (!HoldsNoData(StorageProvider, ProjectFolderPath)) {
                return false;
            }
            // Both always - a settings file without the shared one still is not "current"
            return SaveSharedData() && SaveSettings();
        }

        /// <summary>
        /// Whether a file in a data folder is one a data folder of ours may be made of.
        /// </summary>
        public static bool IsDataFileName(string name) {
            // Example: notes.xml counts, as any .xml may be an old account or list; notes.txt
            // counts only when it is the old text account list.
            EnsureGlobalHelper();
            return IsCurrentDataFileName(name)
                   || Path.GetExtension(name).Equals(".xml", StringComparison.OrdinalIgnoreCase)
                   || name.Equals(helper.FileAccountListTextVersion6, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Whether a file name carries the extension of an account file, current or old.
        /// </summary>
        public static bool IsAccountFileName(string name) {
            // Decides by extension alone, without opening the file as AccountFilesIn does.
            string extension = Path.GetExtension(name);
            return extension.Equals(".koracc", StringComparison.OrdinalIgnoreCase)
                   || extension.Equals(".xml", StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsCurrentDataFileName(string name) {
            string extension = Path.GetExtension(name);
            // The extensions of the files a current data folder is made of
            return extension.Equals(".koracc", StringComparison.OrdinalIgnoreCase)
                   || extension.Equals(".kordata", StringComparison.OrdinalIgnoreCase)
                   || extension.Equals(".korcfg", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The base settings file that CheckBasePath reads, in the program folder.
        /// </summary>
        public static string BaseSettingsFilePath {
            get {
                EnsureGlobalHelper();
                return Path.Combine(GetStartupPath(), helper.FileBaseSettings);
            }
        }

        /// <summary>
        /// Created from the current user on first access unless set; the program, profile and local
        /// folders used here come from it.
        /// </summary>
        private static HostFolders? _folders;

        /// <summary>Where this host finds its folders.</summary>
        public static HostFolders Folders { get => _folders ??= Storage.HostFolders.OfCurrentUser(); set => _folders = value; }
        public static string DefaultDataFolderPath {
            get {
                EnsureGlobalHelper();
                return DefaultProjectFolderPath;
            }
        }

        /// <returns>the failure on local disk (<see cref="StorageFailure.Last"/>, still) - null when the folder is usable</returns>
        public static Exception? CheckDataFolder(string path, bool createIfMissing = false)
            => CheckDataFolder(StorageProvider, path, createIfMissing);

        /// <summary>
        /// Without create, a missing folder is recorded as DirectoryNotFoundException under 'check
        /// folder'; with create, the write test creates it. The full write test then decides,
        /// returning null when it passes.
        /// </summary>
        public static Exception? CheckDataFolder(IStorageProvider storage, string path, bool create) {
            try {
                if (!create && !storage.DirectoryExists(path)) {
                    return StorageFailure.Record(new DirectoryNotFoundException(path), "check folder", path);
                }
            }
            catch (Exception exc) when (exc is IOException or UnauthorizedAccessException) {
                return StorageFailure.Record(exc, "check folder", path);
            }

            if (!TryEnsureWritableDirectory(storage, path, out Exception? error)) {
                return error;
            }
            return null;
        }

        /// <summary>
        /// Tries to read back every data file of the data folder - the settings and shared data of a
        /// current folder, or the files of an old one.
        /// </summary>
        /// <returns>every file that exists and could not be read back</returns>
        public static IReadOnlyList<UnreadableFile> FindUnreadableDataFiles() {
            // A current folder, one with settings, checks only its settings and shared files, an
            // old one its old file list; each file is read through to the end. Missing files are
            // skipped, and each failure is recorded under 'read file' and returned with its path.
            EnsureGlobalHelper();
            // A folder with settings is a current one - only its current files are asked about.
            bool currentFolder = StorageProvider.FileExists(Path.Combine(ProjectFolderPath, helper.FileSettings));
            var unreadable = new List<UnreadableFile>();
            foreach (string name in currentFolder ? helper.SettingsAndSharedFiles : helper.FilesVersion6) {
                string path = Path.Combine(ProjectFolderPath, name);
                try {
                    if (!StorageProvider.FileExists(path)) {
                        // What is not there is no damage either
                        continue;
                    }

                    using Stream stream = StorageProvider.OpenRead(path);
                    if (name == helper.FileAccountListTextVersion6) {
                        // A plain list, not XML - reading through is all there is to check
                        stream.CopyTo(Stream.Null);
                    }
                    else {
                        using var reader = XmlReader.Create(stream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore });
                        // Reading every node forces the parser through the whole file, so a
                        // malformed part anywhere throws XmlException.
                        while (reader.Read()) {
                        }
                    }
                }
                catch (Exception exc) when (exc is IOException or UnauthorizedAccessException or XmlException) {
                    unreadable.Add(new(path, StorageFailure.Record(exc, "read file", path)));
                }
            }

            return unreadable;
        }

        /// <summary>
        /// Moves a datafile that cannot be read to a name beside it with a timestamp - so a fresh copy can be written
        /// under the original name without destroying what is left of it.
        /// </summary>
        /// <returns>the new name of the datafile</returns>
        public static string SetAsideDamagedFile(string path) {
            // The suffix is '.damaged-' plus the local time to the second, so the original name is
            // free afterwards.
            string setAsidePath = path + ".damaged-" + DateTime.Now.ToString("yyyy-MM-dd-HHmmss", CultureInfo.InvariantCulture);
            StorageProvider.MoveFile(path, setAsidePath);
            return setAsidePath;
        }

        /// <summary>
        /// Whether a file is the account registry - the list a data folder loads accounts from,
        /// so removing it makes every account of that folder vanish from this device.
        /// </summary>
        public static bool IsAccountList(string path) {
            EnsureGlobalHelper();
            // Compares only the file name, case-insensitively, so the list of any folder matches.
            return string.Equals(Path.GetFileName(path), helper.FileAccountListVersion6, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Whether two paths are the same folder - case insensitive and insensitive to a
        /// trailing separator.
        /// </summary>
        public static bool IsSameFolder(string? a, string? b)
            => string.Equals(a?.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar),
                             b?.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar),
                             StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Supplies the data file names; null until EnsureGlobalHelper or CheckBasePath creates it.
        /// </summary>
        private static GlobalHelper? helper = null;

        /// <summary>Tracks which records the files hold and which were deleted.</summary>
        internal static RecordChanges RecordChanges => _state.RecordChanges;

        /// <summary>
        /// This computer's own id, as recorded with its changes.
        /// </summary>
        public static Guid DeviceId { get => RecordChanges.DeviceId; set => RecordChanges.DeviceId = value; }

        /// <summary>
        /// Found holds existing full paths without duplicates; Missing holds the listed path of
        /// each account whose candidates all failed.
        /// </summary>
        internal sealed record ListedAccounts(IReadOnlyList<string> Found, IReadOnlyList<string> Missing);

        /// <summary>
        /// An empty value leaves the attribute out, so reading it back keeps the column's default.
        /// </summary>
        private static void WriteAttributeIfAny(XmlWriter writer, string name, string value) {
            if (!string.IsNullOrEmpty(value)) {
                writer.WriteAttributeString(name, value);
            }
        }

        /// <summary>
        /// False for a missing row as well as for a deleted one.
        /// </summary>
        private static bool IsLive(DataRow? row) => row is not null && row.RowState != DataRowState.Deleted;

        /// <summary>
        /// Whether a deletion record belongs to this account's file: entries and orders only while
        /// a live row of this account has that id, the account record itself by id; other tables
        /// never match.
        /// </summary>
        private static bool IsInAccount(string table, Guid id, Guid accountId) => table switch {
            "Entry" => dataStorage.Entries.FindByID(id) is { } entry && IsLive(entry) && entry.AccountID == accountId,
            "Order" => dataStorage.Orders.FindByID(id) is { } order && IsLive(order) && order.AccountID == accountId,
            "Account" => id == accountId,
            _ => false
        };

        /// <summary>
        /// Categories and objects count while a live row has the id, rules while the list holds
        /// one; other tables never match.
        /// </summary>
        private static bool IsShared(string table, Guid id) => table switch {
            "Category" => IsLive(dataStorage.Categories.FindByID(id)),
            "Object" => IsLive(dataStorage.Objects.FindByID(id)),
            "Rule" => AutomatedRules?.Any(r => r.ID == id) == true,
            _ => false
        };

        /// <summary>
        /// The account id, its orders and its entries; split entries and tags are not listed
        /// separately.
        /// </summary>
        private static IEnumerable<Guid> RecordsOf(Data.AccountsRow account)
            => new[] { account.ID }
                .Concat(account.GetOrdersRows().Select(o => o.ID))
                .Concat(account.GetEntriesRowsByAccount().Select(e => e.ID));

        /// <summary>
        /// Live categories and objects plus every rule in the list, a null list counting as empty.
        /// </summary>
        private static IEnumerable<Guid> SharedRecords()
            => dataStorage.Categories.Cast<Data.CategoriesRow>().Where(IsLive).Select(c => c.ID)
                .Concat(dataStorage.Objects.Cast<Data.ObjectsRow>().Where(IsLive).Select(o => o.ID))
                .Concat((AutomatedRules ?? new()).Select(r => r.ID));

        /// <summary>
        /// The DeletedRecords wrapper opens on the first deletion, so an empty list leaves no
        /// element; each Deleted carries Table, ID, At and, when known, By, which ReadDeletions
        /// reads back.
        /// </summary>
        private static void WriteDeletions(XmlWriter writer, IEnumerable<Data.DeletedRecordsRow> deletions) {
            bool wrote = false;
            foreach (Data.DeletedRecordsRow deletion in deletions) {
                if (!wrote) {
                    writer.WriteStartElement("DeletedRecords");
                    wrote = true;
                }

                writer.WriteStartElement("Deleted");
                writer.WriteAttributeString("Table", deletion.Record);
                writer.WriteAttributeString("ID", deletion.RecordID.ToString());
                writer.WriteAttributeString("At", deletion.DeletedAt);
                // Read untyped, so a null DeletedBy leaves By out.
                if (deletion["DeletedBy"] is Guid by) {
                    writer.WriteAttributeString("By", by.ToString());
                }
                writer.WriteEndElement();
            }

            if (wrote) {
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Hands each Deleted element's attributes as text to RecordChanges with the account id, or
        /// null for shared deletions; other elements are skipped.
        /// </summary>
        private static void ReadDeletions(XmlReader reader, Guid? account) {
            while (reader.Read()) {
                if (reader.NodeType != XmlNodeType.Element || reader.Name != "Deleted") {
                    continue;
                }

                RecordChanges.ReadDeletion(reader.GetAttribute("Table"), reader.GetAttribute("ID"), account,
                    reader.GetAttribute("At"), reader.GetAttribute("By"));
            }
        }

        private static void ReadSharedDeletions() {
            // Old shared deletions are cleared first, so a file without a DeletedRecords section
            // leaves none.
            RecordChanges.ClearDeletions(null);

            ReadSharedSection(String.Empty, "DeletedRecords", reader => ReadDeletions(reader, null));
        }

        /// <summary>
        /// The rules of this device's list - a rule gone from it is recorded as deleted, the way
        /// objects and categories are.
        /// </summary>
        public static void SetRules(List<Rule> rules) {
            // Records a deletion for each rule id in the old list that is missing from the new
            // one, then swaps the list. Example: old A and B, new B and C gives a deletion for A
            // only; C is simply new.
            var before = AutomatedRules ?? new();
            var kept = rules.Select(r => r.ID).ToHashSet();
            foreach (Guid gone in before.Select(r => r.ID).Where(id => !kept.Contains(id)).ToList()) {
                RecordChanges.AddDeletion("Rule", gone, null);
            }

            AutomatedRules = rules;
        }
    }
}
