using System.Windows;
using System.Windows.Controls;
using calraFen;
using calraFen.Cloud;
using calraFen.Storage;
using valbeZa.Cloud;
using valbeZa.Dialogs;
using valbeZa.Properties;
using valbeZa.Storage;
using Microsoft.Win32;

namespace valbeZa.Controls
{
    /// <summary>
    /// Lets the user choose where the account is stored: local folder, OneDrive,
    /// or Google Drive.
    ///
    /// For OneDrive and Google Drive the action button signs in, so folder
    /// and documents can be created there.
    /// </summary>
    public partial class StorageLocationChooser : UserControl
    {
        public event Action? SelectionChanged;

        /// <summary>
        /// Owner for message boxes and the folder dialog, so they are not hidden
        /// behind the main window when this is shown inside a dialog.
        /// </summary>
        public Window? OwnerWindow { get; set; }

        StorageLocationConfig _draft = new();
        string _notes = "";

        public StorageLocationChooser()
        {
            InitializeComponent();
        }

        /// <summary>
        /// True once the current selection can be used. Always true for the local
        /// folder; for OneDrive and Google Drive it is true once signed in.
        /// </summary>
        public bool IsReady { get; private set; }

        /// <summary>
        /// The chosen location. Reflects what is currently shown, so the choice is
        /// taken right with a single click, even when the sign-in was skipped.
        /// </summary>
        public StorageLocationConfig SelectedLocation
        {
            get
            {
                var kind = SelectedKind;
                var config = new StorageLocationConfig { Kind = kind };
                // The folder is kept only when both the shown choice and the draft are local, so a
                // cloud choice never carries a local folder.
                if (kind == StorageLocationKind.Local && _draft.Kind == StorageLocationKind.Local)
                {
                    config.FolderId = _draft.FolderId;
                    config.FolderName = _draft.FolderName;
                }
                return config;
            }
        }

        public void Initialize(StorageLocationConfig current)
        {
            // Cloned so choosing here does not change the caller's config; the result is read back
            // through SelectedLocation.
            _draft = current.Clone();

            OneDriveOption.IsEnabled = CloudStorageConnector.IsAvailable(CloudProvider.OneDrive);
            if (!OneDriveOption.IsEnabled) OneDriveOption.Opacity = 0.5;

            // Google Drive only appears once its sign-in is wired in — an option
            // that cannot work yet would only confuse.
            if (CloudStorageConnector.IsAvailable(CloudProvider.Google) || _draft.Kind == StorageLocationKind.GoogleDrive)
            {
                GooglePanel.Visibility = Visibility.Visible;
            }

            switch (_draft.Kind)
            {
                // A stored OneDrive choice falls back to the local folder when OneDrive is not
                // available.
                case StorageLocationKind.OneDrive when OneDriveOption.IsEnabled:
                    OneDriveOption.IsChecked = true;
                    break;
                // A stored Google Drive choice made the panel visible above, so it stays
                // selectable even when its sign-in is not available.
                case StorageLocationKind.GoogleDrive when GooglePanel.Visibility == Visibility.Visible:
                    GoogleOption.IsChecked = true;
                    break;
                default:
                    LocalOption.IsChecked = true;
                    break;
            }

            // Called directly because setting IsChecked on an option that is already checked
            // raises no Checked event, and IsReady and the text must still be set.
            Update();
        }

        StorageLocationKind SelectedKind
        {
            get
            {
                // OneDrive wins if both are checked; with nothing checked the result is Local.
                if (OneDriveOption.IsChecked == true) return StorageLocationKind.OneDrive;
                if (GoogleOption.IsChecked == true) return StorageLocationKind.GoogleDrive;
                return StorageLocationKind.Local;
            }
        }

        void Option_Checked(object sender, RoutedEventArgs e)
        {
            if (DetailText == null) return;   // called while the control is being built
            Update();
        }

        void Update()
        {
            var kind = SelectedKind;
            if (kind == StorageLocationKind.Local)
            {
                // The stored folder is shown only for a local draft that has one; otherwise the
                // project folder is shown as the default.
                var folder = _draft.Kind == kind && !string.IsNullOrEmpty(_draft.FolderId)
                    ? _draft.FolderId
                    : Global.ProjectFolderPath;
                DetailText.Text = string.Format(Properties.Resources.StorageLocationLocalFolder, folder) +
                                  (string.IsNullOrEmpty(_notes) ? "" : Environment.NewLine + _notes);
                ActionButton.Content = Properties.Resources.StorageLocationChooseFolder;
                ActionButton.Visibility = Visibility.Visible;
                IsReady = true;
            }
            else
            {
                var provider = kind == StorageLocationKind.OneDrive ? CloudProvider.OneDrive : CloudProvider.Google;
                // A present token counts as signed in; the sign-in button is hidden then and
                // IsReady follows it.
                var signedIn = StorageBootstrap.Connector.GetToken(provider) != null;
                DetailText.Text = signedIn
                    ? string.Format(Properties.Resources.StorageLocationCloudFolder, StorageBootstrap.CloudFolderDescription(provider))
                    : string.Format(Properties.Resources.StorageLocationSignInHint, StorageBootstrap.ProviderName(provider));
                ActionButton.Content = Properties.Resources.StorageLocationSignIn;
                ActionButton.Visibility = signedIn ? Visibility.Collapsed : Visibility.Visible;
                IsReady = signedIn;
            }
            // Raised on every update, including from Initialize, so listeners can re-read IsReady.
            SelectionChanged?.Invoke();
        }

        void Action_Click(object sender, RoutedEventArgs e)
        {
            if (SelectedKind == StorageLocationKind.Local) ChooseLocalFolder();
            else SignIn();
        }

        void ChooseLocalFolder()
        {
            // In the sandbox with the variable set, the dialog is skipped and that path goes
            // straight into the checks.
            var path = TestFolder();
            if (path == null)
            {
                OpenFolderDialog dialog = new()
                {
                    Title = Properties.Resources.StorageLocationChooseFolder,
                    InitialDirectory = NearestExistingFolder(string.IsNullOrEmpty(_draft.FolderId) ? Global.ProjectFolderPath : _draft.FolderId)
                };
                // Cancelling leaves the draft and the notes unchanged.
                if (dialog.ShowDialog(OwnerWindow) != true) return;
                path = dialog.FolderName;
            }
            // Checked first with false; it is run with true only after the user has confirmed the
            // OneDrive or protected-folder question.
            var result = LocationCheck.Run(path, false);

            // A folder inside OneDrive: offer to store in OneDrive directly instead.
            if (result.AsksAboutOneDrive)
            {
                if (OneDriveOption.IsEnabled &&
                    Show(Properties.Resources.LocationOneDriveSuggestion + Environment.NewLine + Environment.NewLine +
                         Properties.Resources.LocationUseOneDriveQuestion,
                         MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    // Checking OneDrive raises Option_Checked, which updates the display; the
                    // local draft is left as it was.
                    OneDriveOption.IsChecked = true;
                    return;
                }
                if (Show(Properties.Resources.LocationKeepFolderConfirm, MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes)
                {
                    return;
                }
                result = LocationCheck.Run(path, true);
            }
            else if (result.AsksAboutProtected)
            {
                if (Show(Properties.Resources.LocationProtectedAsk + Environment.NewLine + Environment.NewLine +
                         Properties.Resources.LocationProtectedConfirm, MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes)
                {
                    return;
                }
                result = LocationCheck.Run(path, true);
            }

            // Problems can remain even after the user confirms; each one is shown, separated by a
            // blank line, and the draft is not changed.
            if (!result.Passed)
            {
                Show(string.Join(Environment.NewLine + Environment.NewLine, result.Problems), MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // The draft is replaced, not edited, and stores the resolved path rather than the one
            // that was picked.
            _draft = new StorageLocationConfig { Kind = StorageLocationKind.Local, FolderId = result.Resolved };
            _notes = string.Join(Environment.NewLine, result.Notes);
            Update();
        }

        /// <summary>
        /// The part of a typed path that already exists, so the dialog opens
        /// close to the chosen spot instead of at the Documents folder.
        /// </summary>
        static string NearestExistingFolder(string path)
        {
            try
            {
                // Walks up to the nearest existing parent, e.g. C:\A\B\C where only C:\A exists
                // gives C:\A. GetDirectoryName returns null at the root, which ends the loop.
                for (var candidate = path; !string.IsNullOrEmpty(candidate); candidate = System.IO.Path.GetDirectoryName(candidate))
                {
                    if (System.IO.Directory.Exists(candidate)) return candidate;
                }
            }
            catch (ArgumentException) { }
            catch (System.IO.PathTooLongException) { }
            // No existing part, or an invalid path, gives an empty string.
            return "";
        }

        /// <summary>
        /// A folder given through the environment, so the folder dialog itself
        /// can be skipped in tests. Read only in the sandbox,
        /// so it cannot leak into a real install.
        /// </summary>
        static string? TestFolder()
        {
            // An empty variable counts as unset.
            return Global.Folders.IsSandbox ? Environment.GetEnvironmentVariable("CALRAFEN_TEST_FOLDER") is { Length: > 0 } folder ? folder : null : null;
        }

        MessageBoxResult Show(string message, MessageBoxButton buttons, MessageBoxImage image)
        {
            return OwnedMessageBox.Show(OwnerWindow, message, Properties.Resources.StorageLocationTitle, buttons, image, MessageBoxResult.No);
        }

        void SignIn()
        {
            var provider = SelectedKind == StorageLocationKind.OneDrive ? CloudProvider.OneDrive : CloudProvider.Google;
            var error = AsyncProgressWindow.RunCancellable(OwnerWindow,
                LoadStep.SigningIn(provider).Text,
                Properties.Resources.StorageLocationSignInWaiting,
                cancel => StorageBootstrap.Connector.EnsureSignedInAsync(provider, cancel));
            // A cancelled sign-in is silent. Update runs in every case, so the display shows
            // whatever sign-in state resulted.
            if (error != null && error is not OperationCanceledException)
            {
                System.Windows.MessageBox.Show(OwnerWindow, error.Message, Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            Update();
        }
    }
}
