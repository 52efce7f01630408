using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Fluent;
using calraFen;
using calraFen.Amazon;
using calraFen.Analytics;
using calraFen.Categorizing;
using static calraFen.Data;
using calraFen.Logic;
using calraFen.ViewModels;
using valbeZa.Dialogs;
using valbeZa.Export;
using valbeZa.Hbci;
using valbeZa.Properties;
using valbeZa.Alnerel;
using SuperlistView;
using calraFen.Payees;
using calraFen.Storage;
using bralevoLib;
using Sentry;
using Download = calraFen.Download;
using Logic = calraFen.Logic;

namespace valbeZa.ViewModels
{
    public class MainViewModel : ViewModel
    {
        /// <summary>
        /// Backing fields of the sub view models; their properties raise change notifications, the
        /// first five are set in the constructor, and the edit control view model is attached
        /// through its internal setter.
        /// </summary>
        private AccountViewModel accountViewModel;
        private GalleryViewModel galleryViewModel;
        private FilterViewModel filterViewModel;
        private OrderViewModel orderViewModel;
        private FavoriteViewModel favoriteViewModel;
        private EditControlViewModel editControlViewModel;
        /// <summary>
        /// Backing fields of the commands; many are filled in the constructor, and the save, open,
        /// clear-filter, cancel-search and exit commands are created by their property getters on
        /// first read.
        /// </summary>
        private RelayCommand exitCommand;
        private RelayCommand clearFilterCommand;
        private RelayCommand focusSearchCommand;
        private RelayCommand duplicateCommand;
        private RelayCommand editCommand;
        private RelayCommand convertTransfersCommand;
        private RelayCommand findDuplicatesCommand;
        private RelayCommand moveCommand;
        private RelayCommand verifyCommand;
        private RelayCommand deleteCommand;
        private RelayCommand createRuleCommand;
        private RelayCommand cancelSearchCommand;
        private RelayCommand confirmSearchCommand;
        private RelayCommand saveAllAccountsCommand;
        private RelayCommand saveAccountCommand;
        private RelayCommand openAccountCommand;
        private RelayCommand hbciDownloadCommand;
        private RelayCommand alnerelDownloadCommand;
        private RelayCommand excelExportCommand;
        private RelayCommand advisorReportCommand;
        private RelayCommand accountOverviewCommand;
        /// <summary>
        /// Menu items shown next to the real categories; the constructor gives each one a Group key
        /// that the category handlers match on.
        /// </summary>
        private ObservableCollection<ListItemViewModel> specialCategories;
        private string statusBarMessage = string.Empty;
        private ListControl entriesList;
        /// <summary>
        /// Duplicate group last shown by ExecuteFindDuplicates; the next search continues after it
        /// if it belongs to the current account, and it is reset to null once no further group is
        /// found.
        /// </summary>
        private DuplicateFinder.Group lastDuplicates;
        private bool initCompleted;
        private string _recentCategory;
        /// <summary>
        /// Category suggested for the single selected entry, or Guid.Empty when there is no
        /// suggestion; the PredictedCategoryID setter copies its name into the predict menu item.
        /// </summary>
        private Guid _predictedCategoryID;
        /// <summary>
        /// Sum of Value over the selected, non-deleted entries, kept up to date by the selection
        /// handler.
        /// </summary>
        private decimal selectedSum;
        /// <summary>
        /// Same-change hint from the auto-categorizer; the two setters keep at most one of this
        /// field and payeeOffer non-null.
        /// </summary>
        private SameChangeOffer categoryOffer;
        /// <summary>
        /// Number of open entries counted for the sync offer of the current account; the offer flag
        /// and text derive from it, and notifications are raised only when a recount differs.
        /// </summary>
        private int amazonOfferCount;
        /// <summary>
        /// Set by the dismiss command; while true every recount yields zero. Nothing shown here
        /// resets it, so the offer stays hidden for the life of this view model.
        /// </summary>
        private bool amazonOfferDismissed;
        /// <summary>
        /// Ensures the usage counter is told about the offer only once, the first time a positive
        /// count appears.
        /// </summary>
        private bool amazonOfferCounted;
        /// <summary>
        /// Payee hint from PayeeEdit; it shares the hint area with categoryOffer.
        /// </summary>
        private PayeeOffer payeeOffer;
        /// <summary>
        /// Total from Global.CalculateSum, recomputed after account switches, list actions and data
        /// writes.
        /// </summary>
        private decimal accountSum;
        /// <summary>
        /// Number of rows the list currently shows (its ActualItemCount) after filtering, not the
        /// number of rows in the table.
        /// </summary>
        private int entriesCount;
        /// <summary>
        /// Number of selected list items, including items that are later skipped as deleted.
        /// IsOneRowSelected and AreMultipleRowsSelected read it, so a command's CanExecute only
        /// changes after the selection handler stores a new value and calls UpdateCanExecute.
        /// </summary>
        private int numberOfSelectedItems;
        private RelayCommand downloadCommand;
        private RelayCommand downloadSetupCommand;
        /// <summary>
        /// Receives the clicked menu item: OnSetCategory routes special items by their Group, and
        /// any other item is looked up as a category by its text.
        /// </summary>
        public RelayCommand SetCategoryCommand { get; }

        /// <summary>
        /// Zeigt die Auswahl der Bankverbindungen an.
        /// </summary>
        public Action OpenBankDetailsSelection { get; set; }

        /// <summary>
        /// Zeigt eine Fehlermeldung an.
        /// </summary>
        public Action<string> ShowError { get; set; }

        /// <summary>
        /// Fragt den Nutzer nach einer Bestätigung.
        /// </summary>
        public Func<string,bool> Confirm { get; set; }

        /// <summary>
        /// Liefert des Fenster, in dem das View ist.
        /// </summary>
        public Func<Window> GetOwnerWindow { get; set; }

        /// <summary>
        /// Beendet die App und startet sie neu, weil sich der Speicherort geändert hat, und
        /// die Globals (gelesene Settings, offene Datei) auf den alten Pfad zeigen.
        /// </summary>
        public Action RequestRestart { get; set; }

        /// <summary>
        /// Das bralevoListControl, das die Einträge anzeigt
        /// </summary>
        internal ListControl EntriesList
        {
            get => entriesList;
            set
            {
                // Assigning the same control again returns early, so handlers are not attached
                // twice.
                if (ReferenceEquals(entriesList, value)) return;
                if (entriesList != null)
                {
                    // The old control's handlers are detached before the switch, so its selection
                    // and double clicks no longer reach this view model.
                    entriesList.SelectedItems.DataChanged -= EntriesList_SelectedItemsDataChanged;
                    entriesList.RowDoubleClicked -= EntriesList_RowDoubleClicked;
                }
                entriesList = value;
                if (entriesList != null)
                {
                    // Selection changes drive the selected sum, the command states and the
                    // category prediction; a double click starts editing.
                    entriesList.SelectedItems.DataChanged += EntriesList_SelectedItemsDataChanged;
                    entriesList.RowDoubleClicked += EntriesList_RowDoubleClicked;
                }
            }
        }

        public MainViewModel()
        {
            // Initialisierung aller Submodule
            GalleryViewModel = new GalleryViewModel();
            AccountViewModel = new AccountViewModel();
            FilterViewModel = new FilterViewModel();
            // Both view models receive a callback that is invoked with the gallery item the user
            // picks.
            OrderViewModel = new OrderViewModel(ShowOrder);
            FavoriteViewModel = new FavoriteViewModel(ApplyFavorite);

            // The Group strings are the keys that OnSetCategory, CanSetCategory and the
            // RecentCategory and PredictedCategoryID setters match on. The predict and recent
            // texts are rewritten by those setters. The Guids are new for each instance and are
            // not read in this class.
            SpecialCategories = new ObservableCollection<ListItemViewModel>
            {
                new ListItemViewModel("specialCategory_predict","Kein Vorschlag gefunden",Guid.NewGuid()),
                new ListItemViewModel("specialCategory_transfer",Resources.ConvertTransfers,Guid.NewGuid()),
                new ListItemViewModel("specialCategory_recent","",Guid.NewGuid()),
                new ListItemViewModel("specialCategory_confirm",Resources.CategoryConfirm,Guid.NewGuid()),
                new ListItemViewModel("specialCategory_none",Resources.CategoryNone,Guid.NewGuid())
            };
            // Any filter property other than Categories and Tags rebuilds the global filter and
            // shows the account again; see FilterViewModel_PropertyChanged.
            FilterViewModel.PropertyChanged += FilterViewModel_PropertyChanged;

            // After each auto-categorization run a non-null notice replaces the status bar text,
            // and the open-entries offer is counted again.
            AutoCategorizer.Ran += (reason, result) =>
            {
                var notice = AutoCategorizer.Notice(reason, result);
                if (notice != null) StatusBarMessage = notice;
                UpdateAmazonOffer();
            };

            // The dismiss flag is set before the recount, so the recount yields zero and hides the
            // offer.
            DismissAmazonOfferCommand = new RelayCommand(() =>
            {
                amazonOfferDismissed = true;
                UpdateAmazonOffer();
            });

            // The offer is stored at once, and its setter marks its entry IDs. The category column
            // is redrawn later at background priority, and only if this offer is still the current
            // one, so a newer or cleared offer is not overdrawn by an older one. Without a current
            // Application nothing is queued.
            AutoCategorizer.Offered += offer =>
            {
                CategoryOffer = offer;
                System.Windows.Application.Current?.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (ReferenceEquals(CategoryOffer, offer)) EntriesListHelper.RedrawCategory(offer.EntryIds);
                }), System.Windows.Threading.DispatcherPriority.Background);
            };
            // A non-null payee offer clears the category offer through the PayeeOffer setter.
            PayeeEdit.Offered += offer => PayeeOffer = offer;
            // A pending category offer takes precedence over a payee offer. The offer property is
            // cleared before the offer is accepted. After a category accept the list is always
            // refreshed; after a payee accept only when Accept reports at least one changed entry.
            AcceptCategoryOfferCommand = new RelayCommand(() =>
            {
                if (CategoryOffer is { } offer)
                {
                    CategoryOffer = null;
                    AutoCategorizer.Accept(offer);
                    RefreshEntriesList();
                }
                else if (PayeeOffer is { } payee)
                {
                    PayeeOffer = null;
                    if (PayeeEdit.Accept(payee) > 0) RefreshEntriesList();
                }
            });
            // Dismiss clears both hints through CloseCategoryOffer.
            DismissCategoryOfferCommand = new RelayCommand(CloseCategoryOffer);
            // Narrows the list to the offer's entries by turning on FilterAutoCategories and
            // searching for the offer's recipient; if these properties notify,
            // FilterViewModel_PropertyChanged reapplies the filter. Nothing happens without a
            // category offer.
            ShowCategoryOfferCommand = new RelayCommand(() =>
            {
                if (CategoryOffer is not { } offer) return;
                FilterViewModel.FilterAutoCategories = true;
                FilterViewModel.SearchString = offer.Recipient;
            });

            //Kommandos für die Listenaktionen
            SetCategoryCommand = new RelayCommand<ListItemViewModel>(OnSetCategory, CanSetCategory);
            // These predicates read numberOfSelectedItems. AreMultipleRowsSelected is true for one
            // or more rows, so copy, verify and delete also work on a single row, while edit and
            // create-rule need exactly one.
            DuplicateCommand = new RelayCommand(
                () => ExecuteListItemAction(ListAction.copy),
                AreMultipleRowsSelected);
            EditCommand = new RelayCommand(
                () => ExecuteListItemAction(ListAction.edit), IsOneRowSelected);
            // Converting transfers and moving also need more than one account, through CanMove.
            ConvertTransfersCommand = new RelayCommand(
                () => ExecuteListItemAction(ListAction.resolveTransfers), CanMove);
            // Has no CanExecute predicate: the search covers the current account and does not
            // depend on the selection.
            FindDuplicatesCommand = new RelayCommand(
                () => ExecuteListItemAction(ListAction.findDuplicates ));
            MoveCommand = new RelayCommand(
                () => ExecuteListItemAction(ListAction.move),CanMove);
            VerifyCommand = new RelayCommand(
                () => ExecuteListItemAction(ListAction.verify),
                AreMultipleRowsSelected);
            DeleteCommand = new RelayCommand(
                () => ExecuteListItemAction(ListAction.delete),
                AreMultipleRowsSelected);
            CreateRuleCommand = new RelayCommand(
                () => ExecuteListItemAction(ListAction.createrule),
                IsOneRowSelected);
            // These download commands drop the bool results of the Open methods they call.
            HbciDownloadCommand = new RelayCommand(() => OpenHBCIDownload());
            AlnerelDownloadCommand = new RelayCommand(() => OpenAlnerelDownload());
            DownloadCommand = new RelayCommand(() => OpenDownload());
            DownloadSetupCommand = new RelayCommand(() => OpenDownloadSetup());
            // The analytics event is logged after every run, including when the save dialog was
            // cancelled or the export failed.
            ExcelExportCommand = new RelayCommand(() =>
            {
                DoExcelExport();
                AnalyticsHelper.Current.LogEvent("MainWindow", "ExcelExport");
            });
            AdvisorReportCommand = new RelayCommand(() =>
            {
                DoAdvisorReport();
            });
        }

        internal event EventHandler AccountViewUpdated;

        internal event EventHandler<OrdersChagnedEventArgs> OrdersChanged;

        /// <summary>
        /// Does nothing until an EntriesList is attached. Each step is timed by PerfTrace. The
        /// count, the filtered accounts and the edit control are updated after ApplyFilter, so they
        /// see the filtered list. Unlike RefreshListAndTotalSum it leaves AccountSum as it is.
        /// </summary>
        internal void RefreshEntriesList()
        {
            if (EntriesList == null) return;
            using (PerfTrace.Section("RefreshEntriesList"))
            {
                using (PerfTrace.Section("  ApplyFilter")) EntriesListHelper.ApplyFilter(EntriesList);
                using (PerfTrace.Section("  ActualItemCount")) EntriesCount = EntriesList.ActualItemCount;
                using (PerfTrace.Section("  UpdateFilteredAccounts")) AccountViewModel?.UpdateFilteredAccounts();
                using (PerfTrace.Section("  EditControl.Refresh")) EditControlViewModel?.RefreshContent();
            }
        }

        /// <summary>
        /// Same as RefreshEntriesList plus a new AccountSum; the count is read again only when a
        /// list is attached.
        /// </summary>
        private void RefreshListAndTotalSum()
        {
            RefreshEntriesList();
            if (EntriesList != null)
            {
                AccountSum = Global.CalculateSum();
                EntriesCount = EntriesList.ActualItemCount;
            }
        }

        /// <summary>
        /// Writes the rows shown in the list, in the list's column order, to an xlsx workbook
        /// chosen by the user. Returns without a dialog when no list is attached.
        /// </summary>
        private void DoExcelExport()
        {
            if (EntriesList == null) return;
            var dialog = new Microsoft.Win32.SaveFileDialog
            {
                Filter = @"Excel-Datei (*.xlsx)|*.xlsx",
                Title = @"Export speichern unter...",
                DefaultExt = ".xlsx",
                AddExtension = true
            };
            // The last export path seeds the dialog with its extension forced to .xlsx; for
            // example a stored report.csv is offered as report.xlsx.
            if (!string.IsNullOrWhiteSpace(Global.Settings.DefaultExportPath))
                dialog.FileName = Path.ChangeExtension(Global.Settings.DefaultExportPath, ".xlsx");
            if (dialog.ShowDialog() == true)
            {
                try
                {
                    // Use EntriesList to get rows and applied column order from the UI
                    var entries = EntriesListHelper.GetEntriesFromList(EntriesList);

                    // write excel using the UI EntriesList so the applied column order is exported
                    valbeZa.Export.ExcelExport.ExportFromEntries(entries, EntriesList, dialog.FileName);
                    // The path is remembered only after the export succeeded, and the file is then
                    // opened with its default shell handler.
                    Global.Settings.DefaultExportPath = dialog.FileName;
                    if (File.Exists(dialog.FileName))
                        Process.Start(new ProcessStartInfo(dialog.FileName) { UseShellExecute = true });
                }
                catch (Exception e)
                {
                    // Any exception from reading the rows, writing the file or opening it is shown
                    // as a warning instead of escaping the command.
                    System.Windows.MessageBox.Show(e.Message, Resources.Error, MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }

        private void DoAdvisorReport()
        {
            // Opens the report dialog modally over the main window; its result is not used.
            var win = new valbeZa.Dialogs.AdvisorReportWindow
            {
                Owner = GetOwnerWindow?.Invoke()
            };
            win.ShowDialog();
        }

        public void InitializeApp()
        {
            // Loads categories, objects, columns and rules, then the accounts, before any handler
            // below is subscribed.
            Global.LoadCategories();
            Global.LoadObjects();
            Global.LoadColumns();
            Global.LoadRules();
            Global.ReadAccounts();

            // Sort by ID after all data has been loaded to ensure the DataView ordering is deterministic
            Global.dataStorage.Entries.DefaultView.Sort = Global.dataStorage.Entries.IDColumn.ColumnName;
            // Subscribed before automatic orders create their entries, so any data-written
            // notification raised by that step is handled here.
            Global.DataWritten += Global_DataWritten;
            Global.CreateEntriesForAutomaticOrders();
            // Marks the end of loading, before the edit control fills its content.
            initCompleted = true;
            EditControlViewModel?.InitContent();
            // Account creation and the old-folder and bank-details requests are handled only from
            // here on; Global_SelectBankDetails requires OpenBankDetailsSelection to be assigned
            // by then.
            Global.AccountCreated += Global_AccountCreated;
            Global.OldAccoundSelected += Global_OldAccoundSelected;
            // The global filter is reset before the filter band refreshes and before the archive
            // and non-verified flags are set below.
            Global.Filter.Reset();
            Global.SelectBankDetails += Global_SelectBankDetails;
            // Selecting an account in the account view switches the shown account from now on.
            AccountViewModel.PropertyChanged += AccountViewModel_PropertyChanged;
            FilterViewModel.Refresh();

            // Build columns before first data refresh
            if (EntriesList != null) EntriesListHelper.BuildColumns(EntriesList);

            // The saved archive flag is applied and non-verified entries are hidden through
            // FilterViewModel setters. If these notify, FilterViewModel_PropertyChanged rebuilds
            // the filter; ShowAccount(Guid.Empty) then refreshes the current view once more.
            FilterViewModel.ShowArchive = Global.Settings.ShowArchive;
            FilterViewModel.ShowNonVerified = false;
            ShowAccount(Guid.Empty);

            // Kurz nach jeder Änderung neu hochladen, damit lokale und hochgeladene
            // Version nicht auseinanderlaufen.
            quietUploadTimer = new System.Windows.Threading.DispatcherTimer
            {
                Interval = TimeSpan.FromSeconds(2)
            };
            // Debounce: each stored-state change restarts the two-second timer, and the tick stops
            // it first, so one quiet upload runs per quiet period. For example, three changes
            // within one second lead to a single upload about two seconds after the last one.
            quietUploadTimer.Tick += (s, e) =>
            {
                quietUploadTimer.Stop();
                UploadQuietly();
            };
            // Called once directly so the NotAllStored bindings show the state right after
            // loading, and pending changes already schedule an upload.
            Global.StoredStateChanged += Global_StoredStateChanged;
            Global_StoredStateChanged();

            if (!Global.Settings.HasFile)
            {
                //Der Nutzer hat die Optionen noch nicht gespeichert. Für UWP auch nicht nötig..
                return;
            }

            // The update check runs only outside the UWP package and only when enabled in the
            // settings. The method is async void, so start-up does not wait for the server.
            DesktopBridge.Helpers helpers = new DesktopBridge.Helpers();
            if (!helpers.IsRunningAsUwp() && Global.Settings.UpdateInfo) NotifyAboutUpdate();

            // The project folder's creation date is passed as a function, so it is only read if
            // DonateReminder needs it. The reminder date is stored whichever button the user
            // pressed.
            if (DonateReminder.IsDue(Global.Settings.DonateInfo, Global.Settings.LastDonateInfo,
                    () => new DirectoryInfo(Global.ProjectFolderPath).CreationTime, DateTime.Today))
            {
                if (MessageBox.Show(Resources.FreeNotification, Resources.SupportcalraFen, MessageBoxButton.YesNo, MessageBoxImage.Information) == MessageBoxResult.Yes)
                    OpenDonatePage("DonateInfoPopup");
                Global.Settings.LastDonateInfo = DateTime.Now;
            }

            // Hinweis auf Sicherheitsupdates und Unterstützung für Windows 10 Systeme
            if (Global.Settings.OsSupportInfo)
            {
                // The OS status is queried only when the last notice is older than one month, and
                // the date is stored only when a notice was shown, so a supported system is
                // checked again at every start.
                if (Global.Settings.LastOsSupportInfo < DateTime.Today.AddMonths(-1))
                {
                    var osStatus = WindowsSupportStatus.GetStatus();
                    if (osStatus != OsSupportStatus.Supported)
                    {
                        // An OS still in extended security updates gets its own message; any other
                        // unsupported status gets the end-of-life message.
                        var message = osStatus == OsSupportStatus.InEsu
                            ? Resources.OsSupportMessageEsu
                            : Resources.OsSupportMessageEol;
                        // A breadcrumb with the status tag and the OS build number is added to the
                        // Sentry error context before the box is shown.
                        SentrySdk.AddBreadcrumb("OsSupportDialog shown", "ui",
                            data: new Dictionary<string, string>
                            {
                                ["status"] = WindowsSupportStatus.GetSentryTag(osStatus),
                                ["build"] = Environment.OSVersion.Version.Build.ToString(),
                            });
                        MessageBox.Show(message, Resources.OsSupportTitle,  MessageBoxButton.OK, MessageBoxImage.Warning);
                        Global.Settings.LastOsSupportInfo = DateTime.Now;
                    }
                }
            }
        }

        /// <summary>
        /// Reacts to the names of the data sets written. "entries" marks the current account
        /// modified and refreshes view, sum and autocomplete. "formsetting" only marks the account.
        /// "categories" and "objects" are saved to their files, and storage is flushed once if
        /// either was present. For example, OpenImport raises all four names, saves both master
        /// data sets and flushes once.
        /// </summary>
        private void Global_DataWritten(object sender, StringArrayEventArgs e)
        {
            // The entries branch calls ShowAccount(Guid.Empty), which itself refreshes the list;
            // RefreshEntriesList then runs a second time.
            if (Array.IndexOf(e.Values, "entries") > -1)
            {
                if (Global.CurrentAccount != null) Global.MarkAsModified(Global.CurrentAccount.ID);
                ShowAccount(Guid.Empty);
                RefreshEntriesList();
                Global.DoRefreshAutocomplete();
            }
            if (Array.IndexOf(e.Values, "formsetting") > -1 && Global.CurrentAccount != null)
            {
                Global.MarkAsModified(Global.CurrentAccount.ID);
            }
            var configChanged = false;
            if (Array.IndexOf(e.Values, "categories") > -1)
            {
                Global.SaveCategories();
                configChanged = true;
            }
            if (Array.IndexOf(e.Values, "objects") > -1)
            {
                Global.SaveObjects();
                configChanged = true;
            }

            if (configChanged)
            {
                // Stammdatenänderungen brauchen keinen Kontowechsel zum Sichern
                FlushStorage();
            }
        }
        private void Global_AccountCreated(object sender, EventArgs e)
        {
            ShowAccount(Guid.Empty);
        }

        /// <summary>
        /// Frag den Nutzer mit einem Dateidialog den Pfad zu einem älteren Versionsordner ab
        /// </summary>
        private void Global_OldAccoundSelected(object sender, StringEventArgs e)
        {
            // The chosen path is returned to the event's raiser through e.Value.
            var dialog = new FindOldVersionWindow { Owner = GetOwnerWindow?.Invoke() };
            // A file is reduced to its folder and a folder is taken as it is. A cancelled dialog,
            // an empty path or a path that exists as neither leaves e.Value unchanged.
            if (dialog.ShowDialog() == true && !string.IsNullOrEmpty(dialog.SelectedPath))
            {
                // Je nachdem ob der Nutzer ein Verzeichnis oder eine xml Datei ausgewählt hat,
                // muss der Pfad umgewandelt werden.
                if (File.Exists(dialog.SelectedPath))
                    e.Value = Path.GetDirectoryName(dialog.SelectedPath);
                else if (Directory.Exists(dialog.SelectedPath))
                    e.Value = dialog.SelectedPath;
            }
        }

        /// <summary>
        /// Prüft, ob eine neue Version der App zur Verfügung steht und fragt den Nutzer, ob er diese herunterladen möchte.
        /// </summary>
        private async void NotifyAboutUpdate()
        {
            // UpdateNotice.IsCheckDue decides from the last stored check time whether the server
            // is asked at all.
            if (!UpdateNotice.IsCheckDue(Global.Settings.LastUpdateInfo, DateTime.Now)) return;
            bralevoUpdate updateInfo = new bralevoUpdate();
            // The request runs on a worker thread; the continuation returns to the UI thread's
            // context, so the settings and the message box below are used from there.
            await System.Threading.Tasks.Task.Run(() => updateInfo.RequestCurrentAppVersion());
           
            if (!updateInfo.isValidResponse) return;
            // The check time is stored only after a valid response, so a failed request is tried
            // again the next time this method runs.
            Global.Settings.LastUpdateInfo = DateTime.Now;
         
            Version current = System.Reflection.Assembly.GetEntryAssembly()?.GetName().Version ?? new Version(0, 0, 0, 0);
            string serverVersionRaw = updateInfo.ResponseAppVersion;

            // Both the server's flag and the local comparison with the running version must agree
            // before a notice is shown.
            if (!updateInfo.ResponseHasNewVersion || !UpdateNotice.IsNewer(serverVersionRaw, current)) return;
            AnalyticsHelper.Current.LogEvent("Update", "NoticeShown", serverVersionRaw);

            // The text receives the server version first and the running version second.
            var result = MessageBox.Show(
                    string.Format(Resources.UpdateNoticeText, serverVersionRaw, current.ToString()),
                    Resources.UpdateNoticeTitle,
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Information);

            // Anything other than Yes, including closing the box, counts as "later" and is logged
            // as such.
            if (result != MessageBoxResult.Yes)
            {
                AnalyticsHelper.Current.LogEvent("Update", "Later", serverVersionRaw);
                return;
            }

            AnalyticsHelper.Current.LogEvent("Update", "Download", serverVersionRaw);
            // Falls back to the home page with the medium "updateNotice" when DownloadLink returns
            // null for the server's link.
            var link = UpdateNotice.DownloadLink(updateInfo.ResponseLink);
            if (link != null) bralevoURLBuilder.OpenUrl(link);
            else bralevoURLBuilder.OpenURL(bralevoURLBuilder.URLTarget.Home, "updateNotice");
        }

        /// <summary>
        /// Pwechselt das angezeigte Konto. Wird Guid.Empty angegeben, wird das Aktuelle aktualisiert.
        /// </summary>
        /// <param name="accountID">ID des anzuzeigendne Kontos></param>
        public void ShowAccount(Guid accountID)
        {
            // Only a real account ID switches Global.CurrentAccount; if FindByID returns null, no
            // account is current afterwards. The status text and both hints belong to the account
            // being left and are cleared.
            if (!accountID.Equals(Guid.Empty))
            {
                using (PerfTrace.Section("CurrentAccount setzen")) Global.CurrentAccount = Global.dataStorage.Accounts.FindByID(accountID);
                StatusBarMessage = string.Empty; // clear a previous account's categorization result
                CategoryOffer = null; // it belonged to the account being left
                PayeeOffer = null;
            }
            // Auto-categorization runs for the current account on every call, including refreshes
            // with Guid.Empty.
            if (Global.CurrentAccount != null) AutoCategorizer.RunForAccount(Global.CurrentAccount.ID);
            // The offer recount is queued only on an actual switch and runs at background
            // priority, after the synchronous refresh below has finished.
            if (!accountID.Equals(Guid.Empty))
                Application.Current?.Dispatcher.BeginInvoke(
                    new Action(UpdateAmazonOffer),
                    System.Windows.Threading.DispatcherPriority.Background);
            // List, sum and count are brought up to date in that order.
            RefreshEntriesList();
            using (PerfTrace.Section("CalculateSum")) AccountSum = Global.CalculateSum();
            EntriesCount = EntriesList?.ActualItemCount ?? 0;
            // Listeners are notified last, when list, sum and count are current.
            AccountViewUpdated?.Invoke(this, EventArgs.Empty);
        }
        /// <summary>
        /// Wendet einen Filter an.
        /// </summary>
        public void ApplyFilter(bralevoFilter filter)
        {
            // The filter object replaces the global one, and the current account is then shown
            // again with it.
            Global.Filter = filter;
            ShowAccount(Guid.Empty);
        }

        /// <summary>
        /// Zeigt den Auftragsdialog an und wendet den ausgewählten Auftrag an.
        /// </summary>
        /// <param name="orderID">ID des über den Auftragsdialog ausgewählten Auftrages</param>
        public void ApplyOrder(Guid orderID)
        {
            OrderApplyWindow orderApplyWin = new OrderApplyWindow {
                Owner = GetOwnerWindow?.Invoke()
            };

            // After OK, the dialog decides between adding an entry now, optionally switching the
            // order to automatic, and skipping this occurrence. An unknown orderID changes
            // nothing, but the order views are still refreshed and OrdersChanged is still raised.
            if (orderApplyWin.ShowDialog() == true)
            {
                var order = Global.dataStorage.Orders.FindByID(orderID);
                if (order != null)
                {
                    if (orderApplyWin.AddOrder)
                    {
                        EntriesRow addedEntry;
                        // The entry is created inside the CreatingEntries scope with
                        // EntrySource.OrderManual; the list is refreshed only when the new entry
                        // belongs to the shown account, which requires a current account.
                        using (Global.CreatingEntries(EntrySource.OrderManual))
                            addedEntry = order.CreateEntry();
                        if (orderApplyWin.AutoAdd) order.AutoAdd = true;
                        if (addedEntry != null && Global.CurrentAccount.ID == addedEntry.AccountID) RefreshEntriesList();
                    }
                    else
                    {
                        order.Skip();
                    }
                }
                // The next insert date is recalculated before the order view refreshes, so the
                // gallery shows the new date.
                OrderViewModel.RecalculateNextInsertDate();
                OrderViewModel.Refresh();
                OrdersChanged?.Invoke(this, new OrdersChagnedEventArgs());
            }
        }

        /// <summary>
        /// Zeigt den Eigenschaftsdialog für ein neues Konto an.
        /// </summary>
        /// <returns>ID des neu erstellten Kontos.</returns>
        public Guid NewAccount()
        {
            // The dialog is opened in new-account mode.
            var accountPropWin = new AccountPropertiesWindow(true) { Owner = GetOwnerWindow?.Invoke() };
            // On OK the filter band is refreshed before the new account is shown.
            if (accountPropWin.ShowDialog() == true)
            {
                FilterViewModel.Refresh();
                ShowAccount(accountPropWin.NewItemID);
            }
            // The tracking event is logged and NewItemID is returned even when the dialog was
            // cancelled.
            Global.TrackEvent("Account", "new");
            return accountPropWin.NewItemID;
        }

        /// <summary>
        /// Zeigt den Dialog zum Öffnen eines Kontos an
        /// </summary>
        public void OpenAccount()
        {
            var dialog = new OpenAccountWindow { Owner = GetOwnerWindow?.Invoke() };
            // A Guid.Empty result from the dialog is treated like a cancel.
            if (dialog.ShowDialog() == true && dialog.OpenedAccount != Guid.Empty)
            {
                FilterViewModel.Refresh();
                ShowAccount(dialog.OpenedAccount);
                Global.DoRefreshAutocomplete();
                RefreshEntriesList();
            }
            Global.TrackEvent("Account", "Open");
        }

        /// <summary>
        /// Collects the modified accounts that still exist in the table; IDs without a row are
        /// ignored. With none modified it only flushes storage. With request true, the dialog can
        /// cancel (returns false; nothing is saved or flushed) or answer No (nothing is saved,
        /// storage is still flushed). Otherwise the accounts are saved one by one, and the first
        /// failed save returns false without flushing. closing is passed on to FlushStorage.
        /// </summary>
        public bool SaveAccounts(bool request, bool closing = false)
        {
            var modified = new System.Collections.Generic.List<AccountsRow>();
            foreach (Guid id in Global.ModifiedAccounts)
            {
                var acc = Global.dataStorage.Accounts.FindByID(id);
                if (acc != null) modified.Add(acc);
            }

            if (modified.Count == 0) return FlushStorage(closing);
            if (request)
            {
                var dialog = new SaveFilesWindow(modified) { Owner = GetOwnerWindow?.Invoke() };
                dialog.ShowDialog();
                if (dialog.WasCancelled) return false;
                if (!dialog.DialogResult.GetValueOrDefault()) return FlushStorage(closing); // No->Nicht speichern
            }
            foreach (var acc in modified)
            {
                Global.TrackEvent("Account", "Save");
                if (!Global.SaveAccount(acc, false)) return false; // Cancel
            }
            // The final result is the flush result, so a failed upload also makes the method
            // return false.
            return FlushStorage(closing);
        }

        /// <summary>
        /// Lädt ausstehendes hoch (ggf. mit Fortschrittsfenster)
        /// </summary>
        private bool FlushStorage(bool closing = false)
            => valbeZa.Storage.StorageBootstrap.FlushPendingUploads(GetOwnerWindow?.Invoke(), closing);

        /// <summary>
        /// Öffnet den Kontoeigenschaftendialog
        /// </summary>
        public void OpenAccountProperties()
        {
            // Requires a current account, because its ID is read directly.
            ShowAccountProperties(
                Global.CurrentAccount.ID,
                AccountPropertiesWindow.Tab.Account);
        }

        /// <summary>
        /// Shows the account properties for a given account on a given tab.
        /// Returns true when the account was saved; closes the account instead
        /// when the dialog requests it.
        /// </summary>
        private bool ShowAccountProperties(Guid accountId, AccountPropertiesWindow.Tab tab)
        {
            // The tab is selected before the dialog opens.
            var dialog = new AccountPropertiesWindow(accountId)
            {
                Owner = GetOwnerWindow?.Invoke()
            };
            dialog.SelectTab(tab);

            // A null dialog result counts as false. On OK the current view is refreshed.
            // Otherwise, if the dialog asked for it, the current account is closed, which can
            // prompt to save it; the method still returns false.
            bool result = dialog.ShowDialog().GetValueOrDefault();
            if (result)
                ShowAccount(Guid.Empty);
            else if (dialog.CloseAccountRequested)
                CloseAccount();
            return result;
        }

        /// <summary>
        /// Speichert das aktuelle Konto.
        /// </summary>
        public bool SaveAccount() => SaveAccount(Global.CurrentAccount);

        /// <summary>
        /// Speichert das angegebene Konto.
        /// </summary>
        public bool SaveAccount(AccountsRow account)
        {
            Global.TrackEvent("Account", "Save");
            // The flush runs only after the local save succeeded, because && stops at the first
            // false.
            return Global.SaveAccount(account, false) && FlushStorage();
        }
        /// <summary>
        /// Schliesst das aktuelle Konto und wechselt zu keinem Konto.
        /// </summary>
        public void CloseAccount()
        {
            // Requires a current account. A modified account prompts Yes/No/Cancel: Yes saves and
            // stops the close if saving fails, No closes without saving, and Cancel keeps the
            // account open.
            if (Global.ModifiedAccounts.Contains(Global.CurrentAccount.ID))
            {
                var result = MessageBox.Show(string.Format(Resources.SaveModifiedAccount, Global.CurrentAccount.Accountname), Resources.SaveChanges, MessageBoxButton.YesNoCancel, MessageBoxImage.Information);
                if (result==MessageBoxResult.Yes && !SaveAccount())
                    return;
                if (result == MessageBoxResult.Cancel)
                    return;
            }

            // After closing, the filter band and the view are refreshed, Global.AcceptChanges is
            // called, and autocomplete and list are refreshed once more.
            Global.CloseCurrentAccount();
            FilterViewModel.Refresh();
            ShowAccount(Guid.Empty);
            Global.AcceptChanges();
            Global.DoRefreshAutocomplete();
            RefreshEntriesList();
        }

        /// <summary>
        /// Beendet die Anwendung.
        /// </summary>
        public bool Exit()
        {
            // Settings are saved first. The result comes from SaveAccounts with the save prompt
            // and the closing flag, so false means the user cancelled or saving or uploading
            // failed.
            Global.SaveSettings();
            return SaveAccounts(true, true);
        }

        /// <summary>
        /// Zeigt den Optionen-Dialog im üblichen Einstellungsblatt an.
        /// </summary>
        public void OpenOptions() => OpenOptions(OptionsWindow.Tab.General);

        /// <summary>
        /// Zeigt den Optionen-Dialog an.
        /// </summary>
        /// <param name="tab">Blatt des Optionendialoges, welches angezeigt werden soll.</param>
        public void OpenOptions(OptionsWindow.Tab tab)
        {
            var win = new OptionsWindow()
            {
                Owner = GetOwnerWindow?.Invoke()
            };
            win.SelectTab(tab);
            var dialogResult = win.ShowDialog();
            // On OK, changed categories, objects and rules are saved and storage is flushed once.
            // The column layout and list settings are then applied again, and the view, the offer
            // and autocomplete are refreshed.
            if (dialogResult == true)
            {
                if (win.CategoriesChanged) Global.SaveCategories();
                if (win.ObjectsChanged) Global.SaveObjects();
                if (win.RulesChanged) Global.SaveRules();
                // Änderungen an Einstellungen, Kategorien etc. auch ohne Kontowechsel sichern
                FlushStorage();
                // Notifies the ALNEREL binding, because the options dialog can change this
                // setting.
                OnPropertyChanged(nameof(AlnerelConfigured));
                if (EntriesList != null)
                {
                    EntriesListHelper.BuildColumns(EntriesList);
                    EntriesListHelper.ApplyListSettings(EntriesList);
                }
                ShowAccount(Guid.Empty);
                UpdateAmazonOffer();
                Global.DoRefreshAutocomplete();
            }
            // A pending storage move runs last, after everything was saved at the old location; if
            // the switch succeeds, it ends in a restart request.
            if (dialogResult == true && win.PendingStorageTarget != null)
                MoveStorageLocation(win.PendingStorageTarget, win.CopyDataOnSwitch);

        }

        /// <summary>
        /// Moves all global state to a new storage root. Because Settings, log files and the
        /// open document reference the old location directly, the app restarts afterwards.
        /// </summary>
        private void MoveStorageLocation(StorageLocationConfig target, bool copyExistingData)
        {
            var owner = GetOwnerWindow?.Invoke();
            // If the switch fails or is declined, nothing further happens here and no restart is
            // requested.
            if (!valbeZa.Storage.StorageBootstrap.Switch(owner, target, copyExistingData)) return;
            RestartAt(target);
        }

        /// <summary>
        /// Connecting cloud storage also ends in a restart, with a location config that only sets
        /// its Kind.
        /// </summary>
        public void ConnectOneDrive()
        {
            if (!valbeZa.Storage.StorageBootstrap.ConnectOneDrive(GetOwnerWindow?.Invoke()))
                return;
            RestartAt(new StorageLocationConfig { Kind = StorageLocationKind.OneDrive });
        }

        /// <summary>
        /// The message is shown modally before RequestRestart is invoked, so the restart waits for
        /// the user to close it. If no RequestRestart is assigned, only the message appears.
        /// </summary>
        private void RestartAt(StorageLocationConfig target)
        {
            var owner = GetOwnerWindow?.Invoke();
            MessageBox.Show(owner, string.Format(Resources.StorageLocationSwitched,
                    valbeZa.Storage.StorageBootstrap.Describe(target)),
                Resources.StorageLocationTitle, MessageBoxButton.OK, MessageBoxImage.Information);
            RequestRestart?.Invoke();
        }

        /// <summary>
        /// Zeigt den Info-Dialog an.
        /// </summary>
        public void ShowAbout()
        {
            var win = new InfoWindow {Owner = GetOwnerWindow?.Invoke()};
            win.ShowDialog();
        }

        /// <summary>
        /// medium names where the page is opened from, for example "DonateInfoPopup" from the
        /// start-up reminder, and is passed on to the URL builder.
        /// </summary>
        public void OpenDonatePage(string medium)
        {
            Global.TrackEvent("Donate", "ShowPage");
            bralevoURLBuilder.OpenURL(bralevoURLBuilder.URLTarget.Donate, medium);
        }

        /// <summary>
        /// Zeigt den Auftragsdialog an.
        /// </summary>
        public void ShowOrders()
        {
            var win = new OrderWindow { Owner = GetOwnerWindow?.Invoke() };
            // On OK the order gallery and OrdersChanged are updated in the same order as in
            // ApplyOrder.
            if (win.ShowDialog() == true)
            {
                OrderViewModel.RecalculateNextInsertDate();
                OrderViewModel.Refresh();
                OrdersChanged?.Invoke(this, new OrdersChagnedEventArgs());
            }
        }
        
        /// <summary>
        /// Zeigt den Regeln-Dialog an.
        /// </summary>
        public void ShowRules() => OpenOptions(OptionsWindow.Tab.Rules);

        /// <summary>
        /// Zeigt den Kategorien-Dialog an.
        /// </summary>
        public void ShowCategories() => OpenOptions(OptionsWindow.Tab.Categories);

        /// <summary>
        /// Zeigt den Partner-Dialog an.
        /// </summary>
        public void ShowObjects() => OpenOptions(OptionsWindow.Tab.Objects);

        /// <summary>
        /// Zeigt den Dialog zum Importieren von Dateien an.
        /// </summary>
        /// <param name="filePath">Optional: Pfad der zu importierenden Datei.</param>
        public bool OpenImport(string filePath = "")
        {
            // The wizard opens maximized, with its owner set only when GetOwnerWindow is assigned.
            var win = new ImportWizardWindow(filePath);
            if (GetOwnerWindow != null) win.Owner = GetOwnerWindow();
            win.WindowState = WindowState.Maximized;

            // Success requires both OK and at least one imported row; the data-written event with
            // all four names then saves categories and objects and refreshes the entries through
            // Global_DataWritten.
            if (win.ShowDialog() == true && win.RowsImported)
            {
                FilterViewModel.Refresh();
                Global.OnDataWritten("entries", "categories", "objects", "formsetting");
                return true;
            }
            return false;
        }

        /// <summary>
        /// Zeigt den Drucken-Dialog an.
        /// </summary>
        public void Print()
        {
            if (EntriesList == null) return;
            var win = new PrintOptionsWindow(EntriesList);
            if (GetOwnerWindow != null) win.Owner = GetOwnerWindow();
            win.ShowDialog();
        }

        /// <summary>
        /// Zeigt den Multibearbit.-Dialog an.
        /// </summary>
        /// <returns>True wenn die Einträge verändert wurden.</returns>
        public bool OpenMultiEdit()
        {
            var multieditWindow = new MultieditWindow();
            if (GetOwnerWindow != null) multieditWindow.Owner = GetOwnerWindow();

            var result = multieditWindow.ShowDialog();
            // Only OK with edited rows counts as a change; raising "entries" and "categories"
            // refreshes the view and saves the categories.
            if (result == true && multieditWindow.RowsEdited)
            {
                Global.OnDataWritten("entries", "categories");
                return true;
            }
            return false;
        }

        public void OpenMonthylCompare()
        {
            var win = new MonthlyCompareWindow();
            if (GetOwnerWindow != null) win.Owner = GetOwnerWindow();
            win.ShowDialog();
        }

        /// <summary>
        /// Zeigt den Download per ALNEREL an.
        /// </summary>
        /// <returns>True wenn dabei neue Einträge hinzugefügt wurden</returns>
        public bool OpenAlnerelDownload()
        {
            // If the requirements are missing, the message names the missing key, the missing
            // IBAN, or both. The user can then set them up on the account's download tab. The
            // download continues only if there is a current account, the user agrees, the dialog
            // ends with OK and the requirements are now met.
            if (!CanRun(Download.DownloadMethod.Alnerel))
            {
                Global.TrackEvent("ALNEREL","Missing requirements");
                var hadNoKey = !Global.Settings.AlnerelConfigured;
                var hadNoIban = string.IsNullOrWhiteSpace(Global.CurrentAccount?.Iban);
                var reason = hadNoKey && hadNoIban ? Resources.AlnerelMissingKeyAndIban
                    : hadNoKey ? Resources.AlnerelMissingKey
                    : Resources.AlnerelMissingIban;
                if (Global.CurrentAccount == null
                    || MessageBox.Show(reason + "\n\n" + Resources.AlnerelSetUpNow, Resources.CreateBankContact, MessageBoxButton.YesNo,
                        MessageBoxImage.Information) != MessageBoxResult.Yes
                    || !ShowAccountProperties(Global.CurrentAccount.ID, AccountPropertiesWindow.Tab.Download)
                    || !CanRun(Download.DownloadMethod.Alnerel)) return false;
            }

            // The warning has to be accepted before any wizard opens.
            if (!AlnerelWizardWindow.ShowWarning()) return false;

            // When the download needs a new bank choice, the bank dialog is opened
            // and the download is started again instead of failing outright.
            while (true)
            {
                // A new wizard window is created on each pass, because a closed WPF window cannot
                // be shown again.
                var win = new AlnerelWizardWindow();
                win.Owner = GetOwnerWindow?.Invoke();
                win.WindowState = WindowState.Maximized;
                if (win.ShowDialog() == true)
                {
                    // A successful download raises "entries", which marks the account modified and
                    // refreshes the view.
                    Global.OnDataWritten("entries");
                    return true;
                }
                // A failed run starts again only when the wizard reports that it needs a bank
                // choice and ChooseAlnerelBank succeeds; otherwise the method returns false.
                if (!win.NeedsBankChoice || !ChooseAlnerelBank()) break;
            }
            return false;
        }

        /// <summary>
        /// Opens the account's bank contact dialog (ALNEREL tab) for a new bank choice
        /// after the download could not load its supported banks, and reports whether
        /// an account with a completed ALNEREL setup remains.
        /// </summary>
        private bool ChooseAlnerelBank()
        {
            // Requires a current account and OK in its download tab. CurrentAccount is read again
            // after the dialog, and a non-empty connection ID must be stored for it.
            var account = Global.CurrentAccount;
            return account != null
                   && ShowAccountProperties(account.ID, AccountPropertiesWindow.Tab.Download)
                   && Global.CurrentAccount != null
                   && !string.IsNullOrEmpty(Download.AccountDownloadSettings.GetConnectionId(Global.CurrentAccount));
        }

        /// <summary>
        /// Zeigt den Download per HBCI an.
        /// </summary>
        /// <returns>True wenn dabei neue Einträge hinzugefügt wurden</returns>
        public bool OpenHBCIDownload()
        {
            // Same pattern as the ALNEREL path without the explanation box: missing requirements
            // open the account's download tab, and the download continues only if they are met
            // afterwards.
            if (!CanRun(Download.DownloadMethod.Hbci))
            {
                Global.TrackEvent("HBCI","Missing requirements");
                if (Global.CurrentAccount == null
                    || !ShowAccountProperties(Global.CurrentAccount.ID, AccountPropertiesWindow.Tab.Download)
                    || !CanRun(Download.DownloadMethod.Hbci)) return false;
            }
            
            // Declining the warning ends the method before the wizard opens.
            if (!HBCIWizardWindow.ShowWarning()) return false;

            var win = new HBCIWizardWindow();
            win.Owner = GetOwnerWindow?.Invoke();
            win.WindowState = WindowState.Maximized;
            // Only OK raises "entries"; a cancelled wizard returns false without refreshing.
            if (win.ShowDialog() == true)
            {
                Global.OnDataWritten("entries");
                return true;
            }
            return false;
        }

        /// <summary>
        /// Zeigt den Download über die aktuell eingestellte Quelle des Kontos an
        /// </summary>
        /// <returns>True wenn dabei neue Einträge hinzugefügt wurden</returns>
        public bool OpenDownload()
        {
            // Does nothing without a current account.
            var account = Global.CurrentAccount;
            if (account == null) return false;

            // Uses the account's stored download method. If that method cannot run, the download
            // tab opens once and the method is read again, because the user may have chosen
            // another one there. For example, an account switched to file import goes to
            // OpenImport without a file path.
            var method = Download.AccountDownloadSettings.GetMethod(account);
            if (!CanRun(method))
            {
                if (!ShowAccountProperties(account.ID, AccountPropertiesWindow.Tab.Download)) return false;
                method = Download.AccountDownloadSettings.GetMethod(account);
                if (!CanRun(method)) return false;
            }

            // Each branch checks its own requirements again; an unlisted method returns false.
            switch (method)
            {
                case Download.DownloadMethod.Hbci: return OpenHBCIDownload();
                case Download.DownloadMethod.Alnerel: return OpenAlnerelDownload();
                case Download.DownloadMethod.FileImport: return OpenImport();
                case Download.DownloadMethod.PayPal: return OpenPayPalDownload();
            }
            return false;
        }

        /// <summary>
        /// Opens the account's bank contact settings with the download method
        /// currently selected (used by the button's context menu).
        /// </summary>
        public void OpenDownloadSetup()
        {
            if (Global.CurrentAccount == null) return;
            ShowAccountProperties(Global.CurrentAccount.ID, AccountPropertiesWindow.Tab.Download);
        }

        /// <summary>
        /// Always checks Global.CurrentAccount, which may be null; the callers above check it
        /// before acting on the result.
        /// </summary>
        private static bool CanRun(Download.DownloadMethod method)
            => Download.DownloadReadiness.CanRun(Global.CurrentAccount, method, false);

        /// <summary>
        /// The downloaded file goes through the normal import wizard, and the import result becomes
        /// the method's result.
        /// </summary>
        private bool OpenPayPalDownload()
        {
            var win = new PayPalSync { Owner = GetOwnerWindow?.Invoke() };
            try
            {
                return win.ShowDialog() == true && OpenImport(win.FilePath);
            }
            finally
            {
                // The downloaded files are deleted in every case: after success, after a cancelled
                // dialog and after an exception.
                PayPalSync.DeleteDownloads();
            }
        }

        public AccountsRow CreateFirstAccounts(System.Collections.Generic.IReadOnlyList<calraFen.FirstStart.PlannedAccount> accounts, bool withExample)
        {
            // The example name is passed only when withExample is set, and the culture check is
            // passed on as a true/false flag.
            var current = calraFen.FirstStart.FirstAccounts.Create(accounts,
                withExample ? Resources.FirstStartExampleName : null,
                Global.Settings.Culture == "en",
                DateTime.Today);
            // The filter band is refreshed before the account returned by Create is shown.
            FilterViewModel.Refresh();
            ShowAccount(current.ID);
            return current;
        }

        /// <summary>
        /// Called after the edit control has written one entry. Recomputes sum and group headers,
        /// selects and scrolls to the written row, updates the count, marks the current account
        /// modified (Guid.Empty when there is none), refreshes autocomplete and the edit control,
        /// and then fires EntryModified. Unlike Global_DataWritten it does not reapply the filter.
        /// </summary>
        public void DataWritten(Guid id)
        {
            AccountSum = Global.CalculateSum();
            EntriesList?.RefreshGroupHeaders();
            if (EntriesList != null) EntriesListHelper.SelectRowById(EntriesList, id, scrollTo: true);
            EntriesCount = EntriesList?.ActualItemCount ?? 0;
            Global.MarkAsModified(Global.CurrentAccount?.ID ?? Guid.Empty);
            Global.DoRefreshAutocomplete();
            EditControlViewModel?.RefreshContent();
            Global.FireEntryModified(this);
        }

        private void EntriesList_SelectedItemsDataChanged(object sender, SelectedItemsChangedEventArgs e)
        {
            UpdateSelectionFromEntriesList();
        }

        private void EntriesList_RowDoubleClicked(object sender, EventArgs e)
        {
            // Rows that do not map to an entry are ignored; any open hint is closed before editing
            // starts.
            var entry = EntriesListHelper.AsEntry(EntriesList?.FocusedItem);
            if (entry != null && EditControlViewModel != null)
            {
                CloseCategoryOffer();
                EditControlViewModel.StartEdit(entry.ID);
            }
        }

        private void ExecuteListItemAction(ListAction action, Guid? categoryId = null)
        {
            // Finding duplicates is handled before the selection check, so it works with nothing
            // selected.
            if (action == ListAction.findDuplicates) { ExecuteFindDuplicates(); return; }
            // For actions that change or remove the selected rows, so that they may leave the
            // view, the row after the selection is found before the action runs, while the
            // selection still exists. For example, deleting rows 3 to 5 of 10 later selects the
            // former row 6.
            var moveToNext = action is ListAction.setCategory or ListAction.delete or ListAction.verify
                or ListAction.move or ListAction.resolveTransfers or ListAction.makeTransfers;
            var nextEntryToSelect = moveToNext ? EntriesListHelper.GetNextEntryIdAfterSelection(EntriesList) : null;
            var selectedEntries = GetSelectedEntriesRows();
            // Without a selected, non-deleted entry nothing runs and nothing is tracked.
            if (selectedEntries == null || selectedEntries.Count == 0) return;
            var result = 0;

            Global.TrackEvent("ListAction", action.ToString());
            switch (action)
            {
                // A setCategory call without an ID matches no case and leaves result at 0.
                case ListAction.setCategory when categoryId.HasValue:
                    result = Logic.EntryActions.SetCategory(selectedEntries, categoryId.Value);
                    break;
                case ListAction.copy:
                    var copies = Logic.EntryActions.Copy(selectedEntries, true);
                    result = copies.Count;
                    // After copying, the first copy is selected instead of the next row.
                    if (copies.Count > 0) nextEntryToSelect = copies[0].ID;
                    break;
                case ListAction.delete:
                    // The delete count comes from the rows EntryActions.Delete returns; answering
                    // No leaves result at 0.
                    if (MessageBox.Show(Resources.DeleteSelected, Resources.Confirm, MessageBoxButton.YesNo, MessageBoxImage.Information) == MessageBoxResult.Yes)
                        result = Logic.EntryActions.Delete(selectedEntries).Count;
                    break;
                case ListAction.verify:
                    bool? newState = null;
                    foreach (var row in selectedEntries)
                    {
                        // The first row decides the direction for all rows. If it is unverified,
                        // every selected row gets the current time; if it is verified, all are
                        // cleared. For example, rows [unverified, verified] both end verified.
                        // result counts every row.
                        if (!newState.HasValue)
                            newState = row.IsVerifiedDateNull();
                        if (newState.Value)
                            row.VerifiedDate = DateTime.Now;
                        else
                            row.SetVerifiedDateNull();
                        result++;
                    }
                    if (newState == true)
                    {
                        // Only setting the verified state is logged, with the number of rows.
                        AnalyticsHelper.Current.LogEntriesVerified(result);
                    }
                    break;
                case ListAction.move:
                    var dlg = new SelectAccountWindow(Global.CurrentAccount.ID)
                    {
                        Owner = GetOwnerWindow?.Invoke()
                    };
                    // Moving needs a confirmed target account; cancelling leaves result at 0.
                    if (dlg.ShowDialog() == true && dlg.TargetAccountID != null)
                        result = Logic.EntryActions.Move(selectedEntries, dlg.TargetAccountID.Value);
                    break;
                case ListAction.edit:
                    CloseCategoryOffer();
                    // Only the first selected row is opened for editing.
                    EditControlViewModel?.StartEdit(selectedEntries[0].ID);
                    break;
                case ListAction.createrule:
                    // Create rule from selected entry
                    var entry = selectedEntries[0];
                    // The rule is built from the first selected entry. It matches that entry's
                    // exact recipient and, if present, its exact purpose, and it sets the entry's
                    // category name, or the Resources.Value text when the entry has none. It is
                    // enabled for download, file import and manual entry.
                    var newRule = new calraFen.Rules.Rule();
                    newRule.Name = entry.Recipient;
                    newRule.EnabledDownload = true;
                    newRule.EnabledFileImport = true;
                    newRule.EnabledManual = true;
                    // Bedingungen: Empfänger und ggf. Zweck
                    var condition = new calraFen.RuleConditionValueCompare(new object[] { entry.Recipient },
                        Global.dataStorage.Entries.RecipientColumn.ColumnName, CompareType.Equals, false);
                    newRule.Conditions.Add(condition);
                    if (!entry.IsPurposeNull() && !string.IsNullOrEmpty(entry.Purpose))
                    {
                        condition = new calraFen.RuleConditionValueCompare(new object[] { entry.Purpose },
                            Global.dataStorage.Entries.PurposeColumn.ColumnName, CompareType.Equals, false);
                        newRule.Conditions.Add(condition);
                    }

                    // Aktion: Kategorie zuweisen
                    newRule.Actions.Add(new calraFen.RuleActionSetValue(
                        string.IsNullOrEmpty(entry.CategoryName)?Resources.Value:entry.CategoryName, Global.dataStorage.Entries.CategoryNameColumn.ColumnName));
                    var wnd = new valbeZa.Dialogs.RulesWizardWindow();
                    // The rule is added, saved and flushed only if the wizard returns true. result
                    // stays 0, so the account is not marked modified by this case.
                    if (wnd.SetupRule(GetOwnerWindow?.Invoke(),Global.RuleMaster(),newRule)==true)
                    {
                        Global.AutomatedRules.Add(wnd.Rule);
                        Global.SaveRules();
                        FlushStorage();
                    }

                    break;
                case ListAction.resolveTransfers:
                    // Any answer other than Cancel continues, and the summary box shows the number
                    // of converted entries against the number selected.
                    if (MessageBox.Show(Resources.ConfirmTransferResolval, Resources.Transfer, MessageBoxButton.OKCancel,
                            MessageBoxImage.Question) != MessageBoxResult.Cancel)
                    {
                        result = Logic.EntryActions.MakeTransfers(selectedEntries);
                        MessageBox.Show(string.Format(Resources.MigratedEntriesToTransfers, result, selectedEntries.Count), Resources.Transfer, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    break;
                case ListAction.makeTransfers:
                    // Used through MakeTransfersOfSelection: it runs without confirmation, reports
                    // in the status bar and redraws only the category cells of the selected rows.
                    result = Logic.EntryActions.MakeTransfers(selectedEntries);
                    StatusBarMessage = result > 0
                        ? string.Format(calraFen.Properties.Resources.TransfersMade, result)
                        : calraFen.Properties.Resources.NoTransferFound;
                    EntriesListHelper.RedrawCategory(selectedEntries.Select(r => r.ID));
                    break;
            }

            // Follow-up work runs only when something changed. The account is marked modified.
            // Transfer actions refresh the whole list; other actions select the row found before
            // the action. Then sum, group headers and count are updated.
            if (result > 0)
            {
                Global.MarkAsModified(Global.CurrentAccount.ID);
                if (action == ListAction.resolveTransfers || action == ListAction.makeTransfers)
                    RefreshEntriesList(); // rows and their account changed
                else if (nextEntryToSelect.HasValue && EntriesList != null)
                    EntriesListHelper.SelectRowById(EntriesList, nextEntryToSelect.Value, scrollTo: true);
                AccountSum = Global.CalculateSum();
                EntriesList?.RefreshGroupHeaders();
                EntriesCount = EntriesList?.ActualItemCount ?? 0;
            }
        }

        /// <summary>
        /// Maps each selected RowIdentifier to its entry through its first item. Null, empty or
        /// deleted rows are skipped, and without a list an empty list is returned rather than null.
        /// </summary>
        private List<EntriesRow> GetSelectedEntriesRows()
        {
            var rows = new List<EntriesRow>();
            if (EntriesList == null) return rows;
            foreach (RowIdentifier selectedRow in EntriesList.SelectedItems)
            {
                var entry = EntriesListHelper.AsEntry(selectedRow?.Items?.Length > 0 ? selectedRow.Items[0] : null);
                if (entry == null || entry.RowState == DataRowState.Deleted) continue;
                rows.Add(entry);
            }
            return rows;
        }

        private void ExecuteFindDuplicates()
        {
            // Does nothing without a list or a current account.
            if (EntriesList == null || Global.CurrentAccount == null) return;
            DuplicateFinder.Group first = null, candidate = null, start;

            // The search continues after the last group only if that group belongs to the current
            // account; otherwise it starts from the beginning.
            first = lastDuplicates != null && lastDuplicates.AccountId == Global.CurrentAccount.ID ? lastDuplicates : null;
            // start keeps the first candidate, so that a full cycle through the groups can be
            // detected.
            candidate = start = DuplicateFinder.Next(Global.CurrentAccount.ID, first);
            while (candidate != null)
            {
                lastDuplicates = candidate;
                // A group from another account switches the shown account before its rows are
                // selected. Selecting its last entry ends the method; if that row cannot be
                // selected, for example because it is filtered out, the search moves on to the
                // next group.
                if (candidate.AccountId != Global.CurrentAccount.ID)
                    ShowAccount(candidate.AccountId);
                var entries = candidate.Entries;
                // select the last duplicate so the rest are not hidden behind the inline edit fields
                if (EntriesListHelper.SelectRowById(EntriesList, entries[^1].ID, scrollTo: true)) return;
                candidate = DuplicateFinder.Next(Global.CurrentAccount.ID, candidate);
                // The search ends when Next returns null or returns to the first group tried.
                if (candidate == null || candidate.IsSameAs(start)) break; // no new candidate found and wrapped around back to the start
            }

            // The position is reset, so the next search starts from the beginning, and the user is
            // told that no duplicates were found.
            lastDuplicates = null;
            MessageBox.Show(Resources.DuplicatesNone, Resources.DuplicatesTitle, MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// Sums Value over the selected entries that are neither deleted nor detached; a null value
        /// adds nothing. For example, entries of -20.00 and 50.00 give 30.00. The count still
        /// includes skipped rows. selectedRow is set only when exactly one item is selected.
        /// </summary>
        private void UpdateSelectionFromEntriesList()
        {
            if (EntriesList == null) return;
            decimal sum = 0;
            var selectedRows = EntriesList.SelectedItems.Count;
            EntriesRow selectedRow = null;
            foreach (RowIdentifier row in EntriesList.SelectedItems)
            {
                var entry = EntriesListHelper.AsEntry(row?.Items?.Length > 0 ? row.Items[0] : null);
                if (entry == null || entry.RowState == DataRowState.Deleted || entry.RowState == DataRowState.Detached)
                    continue;
                if (!entry.IsValueNull()) sum += entry.Value;
                if (selectedRows == 1)
                    selectedRow = entry;
            }
            numberOfSelectedItems = selectedRows;
            SelectedSum = sum;
            // Each list-action command re-reads the new count through its CanExecute predicate.
            DuplicateCommand.UpdateCanExecute();
            DeleteCommand.UpdateCanExecute();
            CreateRuleCommand.UpdateCanExecute();
            EditCommand.UpdateCanExecute();
            ConvertTransfersCommand.UpdateCanExecute();
            MoveCommand.UpdateCanExecute();
            VerifyCommand.UpdateCanExecute();
            SetCategoryCommand.UpdateCanExecute();
            // OnSelectionChanged stores the same count and sum again and then updates the category
            // prediction.
            OnSelectionChanged(selectedRows, EntriesList.ActualItemCount, sum, selectedRow);
        }

        /// <summary>
        /// Liste mit Befehlen für die "Etiketten" Spezialkategorien.
        /// </summary>
        public ObservableCollection<ListItemViewModel> SpecialCategories
        {
            get => specialCategories;
            set
            {
                // Replacing the collection with the same instance raises no notification.
                if (Equals(value, specialCategories)) return;
                specialCategories = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Sets the filter to include all tags (or all tags from the same group as the selected tags)
        /// </summary>
        public ICommand IncludeAllTagsCommand => new RelayCommand(this.FilterViewModel.OnIncludeAllTagsCommand);

        /// <summary>
        /// Stores the count and sum, updates the command states, and recomputes the prediction with
        /// the same values.
        /// </summary>
        private void OnSelectionChanged(int selectedCount, int totalCount, decimal sum, EntriesRow selectedRow)
        {
            numberOfSelectedItems = selectedCount;
            SelectedSum = sum;
            DuplicateCommand.UpdateCanExecute();
            DeleteCommand.UpdateCanExecute();
            CreateRuleCommand.UpdateCanExecute();
            EditCommand.UpdateCanExecute();
            ConvertTransfersCommand.UpdateCanExecute();
            MoveCommand.UpdateCanExecute();
            VerifyCommand.UpdateCanExecute();
            SetCategoryCommand.UpdateCanExecute();
            UpdatePredictionForSelection(selectedCount, sum, selectedRow);
        }
        /// <summary>
        /// A suggestion is requested only for a single selected entry that CategorySuggester
        /// accepts. In every other case, and when Suggest returns null, the prediction becomes
        /// Guid.Empty, which disables the predict item through CanSetCategoryPrediction.
        /// </summary>
        private void UpdatePredictionForSelection(int selectedCount, decimal sum, EntriesRow selectedRow)
        {
            Guid predicted = Guid.Empty;
            if (selectedCount == 1 && selectedRow != null
                                   && CategorySuggester.SuggestsForSelected(selectedRow))
            {
                predicted = CategorySuggester.Suggest(selectedRow) ?? Guid.Empty;
            }
            PredictedCategoryID = predicted;
            // Called again because the predict item's CanExecute depends on the new ID.
            SetCategoryCommand.UpdateCanExecute();
        }


        /// <summary>
        /// Zeigt den Dialog zum Auswählen von Bankverbindrungen an.
        /// </summary>
        private void Global_SelectBankDetails(object sender, StringEventArgs e)
        {
            // OpenBankDetailsSelection has to be assigned before Global raises this event.
            OpenBankDetailsSelection();
        }

        /// <summary>
        /// Verarbeiten Änderungsanforderungen des AccountViewModels.
        /// </summary>
        private void AccountViewModel_PropertyChanged(object sender,
            System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only SelectedItem is handled. A cleared selection refreshes the current account
            // instead of switching, and the switch is timed as one action.
            switch (e.PropertyName)
            {
                case "SelectedItem":
                    using (PerfTrace.BeginAction("Kontowechsel"))
                    {
                        if (AccountViewModel.SelectedItem != null)
                            ShowAccount(AccountViewModel.SelectedItem.Id);
                        else
                            ShowAccount(Guid.Empty);
                    }
                    break;
            }
        }

        private void OnSetCategory(ListItemViewModel selectedCategory)
        {
            // Special items are matched by Group. Confirm and none act on the selection directly;
            // the transfer item converts only while its command is enabled; predict applies
            // PredictedCategoryID as a suggestion. Any other item is matched to a category by its
            // text, and an unknown name does nothing.
            if (selectedCategory != null)
            {
                if (selectedCategory.Group == "specialCategory_confirm")
                {
                    ConfirmCategoriesOfSelection();
                    return;
                }
                else if (selectedCategory.Group == "specialCategory_none")
                {
                    RemoveCategoriesOfSelection();
                    return;
                }
                else if (selectedCategory.Group == "specialCategory_transfer" && convertTransfersCommand != null &&
                         ConvertTransfersCommand.CanExecute(null))
                {
                    ConvertTransfersCommand.Execute(selectedCategory);
                    return;
                }
                else if (selectedCategory.Group == "specialCategory_predict")
                {
                    SetCategoryOfSelection(PredictedCategoryID,CategoryWay.Suggestion);
                    return;
                }

                Guid categoryId;
                Guid? foundCategory = Global.dataStorage.Categories.FindByName(selectedCategory.Text);
                if (foundCategory != null)
                {
                    categoryId = (Guid) foundCategory;
                    SetCategoryOfSelection(categoryId, CategoryWay.Manual);
                }
            }
        }

        /// <summary>
        /// The selection is collected again on every read.
        /// </summary>
        public IReadOnlyList<EntriesRow> SelectedEntries => GetSelectedEntriesRows();

        public void SetCategoryOfSelection(Guid categoryId, CategoryWay way)
        {
            // An unknown ID returns before RecentCategory changes. The category is set inside the
            // CategorizingEntries scope for the given way.
            var category = Global.dataStorage.Categories.FindByID(categoryId);
            if (category==null)
                return;
            // Remembering the name updates the recent menu item through the RecentCategory setter.
            RecentCategory = category.Name;
            using (Global.CategorizingEntries(way))
                ExecuteListItemAction(ListAction.setCategory, categoryId);
        }


        public void ConfirmCategoriesOfSelection()
        {
            // Acts on all selected rows and shows the returned count in the status bar. Only the
            // category cells are redrawn; the sum is not recomputed and the account is not marked
            // modified here.
            var rows = GetSelectedEntriesRows();
            var result = Logic.EntryActions.ConfirmCategories(rows);
            EntriesListHelper.RedrawCategory(rows.Select(r => r.ID));
            StatusBarMessage = string.Format(Properties.Resources.CategoriesConfirmed, result);
        }


        public void RemoveCategoriesOfSelection()
        {
            // Works like ConfirmCategoriesOfSelection, but removes the categories.
            var rows = GetSelectedEntriesRows();
            var result = Logic.EntryActions.RemoveCategories(rows);
            EntriesListHelper.RedrawCategory(rows.Select(r => r.ID));
            StatusBarMessage = string.Format(Properties.Resources.CategoriesRemoved, result);
        }
        /// <summary>
        /// Runs the transfer action without the confirmation box used by ConvertTransfersCommand.
        /// </summary>
        public void MakeTransfersOfSelection() => ExecuteListItemAction(ListAction.makeTransfers, null);
        /// <summary>
        /// Gibt an, ob die Kategorie auf die ausgewählten Einträge gesetzt werden kann.
        /// </summary>
        private bool CanSetCategory(ListItemViewModel category)
        {
            // A null item cannot be applied.
            if (category == null)
                return false;
            // Confirm and none are enabled only when at least one selected entry qualifies; the
            // selection is collected on each check.
            if (category.Group == "specialCategory_confirm")
                return AreMultipleRowsSelected() && GetSelectedEntriesRows().Any(Logic.EntryActions.CanConfirmCategory);
            if (category.Group == "specialCategory_none")
                return AreMultipleRowsSelected() && GetSelectedEntriesRows().Any(Logic.EntryActions.CanRemoveCategory);
            // Predict needs exactly one selected row and a prediction, transfer follows CanMove,
            // and recent needs a remembered name.
            if (category.Group == "specialCategory_predict")
                return CanSetCategoryPrediction();
            if (category.Group == "specialCategory_transfer")
                return CanMove();
            if (category.Group == "specialCategory_recent")
                return AreMultipleRowsSelected() && !string.IsNullOrEmpty(RecentCategory);

            // A regular category only needs at least one selected row.
            return AreMultipleRowsSelected();
        }

        private bool CanSetCategoryPrediction()
        {
            // Guid.Empty means that there is no suggestion.
            return IsOneRowSelected() && Guid.Empty != PredictedCategoryID;
        }

        /// <summary>
        /// Speichert das aktuelle Konto.
        /// </summary>
        private void DoSaveAccount()
        {
            // The save result is not used.
            SaveAccount();
        }

        /// <summary>
        /// Zeigt den Dialog zum Öffnen einer Datei an.
        /// </summary>
        private void DoOpenAccount()
        {
            OpenAccount();
        }

        /// <summary>
        /// Speichert alle geöffneten Konten.
        /// </summary>
        private void DoSaveAccounts()
        {
            // Saves without the prompt and outside closing; the event is logged whatever the
            // outcome.
            SaveAccounts(false);
            AnalyticsHelper.Current.LogEvent("Account", "SaveAll");
        }


        /// <summary>
        /// Wendet den ausgewählten Auftrag auf das aktuelle Konto an.
        /// </summary>
        /// <param name="galleryItem">Gallerie-Eintrag mit Verweis auf den Auftrag.</param>
        public void ShowOrder(Fluent.GalleryItem galleryItem)
        {
            // The gallery item's Content has to be an OrderItemViewModel, otherwise the cast
            // throws.
            ApplyOrder(((OrderItemViewModel)galleryItem.Content).Id);
            AnalyticsHelper.Current.LogEvent("MainWindow", "ApplyOrder");
        }

        /// <summary>
        /// Wendet einen Favoriten auf den derzeit bearbeiteten Eintrag an.
        /// </summary>
        /// <param name="galleryItem">Gallerie-Eintrag mit Verweis auf den Favoriten.</param>
        public void ApplyFavorite(Fluent.GalleryItem galleryItem)
        {
            // Wende den Favoriten auf den derzeit bearbeiteten Eintrag an
            editControlViewModel.ApplyFavorite(((EntryItemViewModel)galleryItem.Content).Id);
            // The favorite's ID comes from the gallery item, whose Content has to be an
            // EntryItemViewModel.
            AnalyticsHelper.Current.LogEvent("MainWindow", "ApplyFavorite");
        }

        private void FilterViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Categories and Tags PropertyChanged events do not need to be propagated, since their content is bound directly
            if (e.PropertyName == "Categories" || e.PropertyName == "Tags")
                      return;

            // Every other filter band change builds a new global filter and shows the current
            // account again.
            ApplyFilter(FilterViewModel.GetBralevoFilter());

        }

        public string RecentCategory
        {
            get => _recentCategory;
            set
            {
                // An unchanged name returns early without touching the menu.
                if (value.Equals(_recentCategory)) return;
                _recentCategory = value;
                // Copies the name into the recent menu item; an empty name clears its text.
                foreach (var item in SpecialCategories)
                {
                    if (item.Group == "specialCategory_recent")
                    {
                        if (string.IsNullOrEmpty(value))
                        {
                            item.Text = "";
                            break;
                        }

                        item.Text = _recentCategory;
                        break;
                    }
                }
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Null when no category has the predicted ID.
        /// </summary>
        public string PredictedCategoryName => Global.dataStorage.Categories.FindByID(PredictedCategoryID)?.Name;
        public Guid PredictedCategoryID
        {
            get => _predictedCategoryID;
            set
            {
                // Updates the predict item: Guid.Empty shows the fixed no-suggestion text, any
                // other ID shows the category's name. Both the ID and the name are notified.
                if (value.Equals(_predictedCategoryID)) return;
                _predictedCategoryID = value;
                foreach (var item in SpecialCategories)
                {
                    if (item.Group == "specialCategory_predict")
                    {
                        if (value == Guid.Empty)
                        {
                            item.Text = "Kein Vorschlag gefunden";
                            break;
                        }

                        item.Text = PredictedCategoryName;
                        break;
                    }
                }
                OnPropertyChanged();
                OnPropertyChanged(nameof(PredictedCategoryName));
            }
        }

        public decimal SelectedSum
        {
            get => selectedSum;
            set
            {
                if (value.Equals(selectedSum)) return;
                selectedSum = value;
                OnPropertyChanged();
            }
        }

        // -------------------------------------------------------------------
        //  Hinweis, ob alle Daten in der Cloud-Ablage hochgeladen wurden. 
        // -------------------------------------------------------------------

        /// <summary>
        /// Gibt an, ob noch Uploads ausstehen.
        /// </summary>
        public bool NotAllStored => Global.HasUnflushedChanges;

        /// <summary>
        /// Names the provider of the current storage location while uploads are pending, and null
        /// once everything is stored.
        /// </summary>
        public string NotAllStoredHint => Global.HasUnflushedChanges
            ? string.Format(Properties.Resources.NotAllStoredHint,
                valbeZa.Storage.StorageBootstrap.ProviderName(valbeZa.Storage.StorageBootstrap.Current.Provider.GetValueOrDefault()))
            : null;

        private System.Windows.Input.ICommand uploadNowCommand;
        /// <summary>
        /// Created on first read; it runs the flush with its progress window and ignores the
        /// result.
        /// </summary>
        public System.Windows.Input.ICommand UploadNowCommand => uploadNowCommand ??= new RelayCommand(() =>
            FlushStorage());

        /// <summary>
        /// Created in InitializeApp.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer quietUploadTimer;
        /// <summary>
        /// True while a quiet upload is being awaited; while it is set, stored-state changes do not
        /// restart the timer.
        /// </summary>
        private bool quietUploading;

        private void Global_StoredStateChanged()
        {
            // The bindings are notified before the early return, so they update on every change.
            OnPropertyChanged(nameof(NotAllStored));
            OnPropertyChanged(nameof(NotAllStoredHint));
            // Nur Hochladen — ohne den Dialog aufzuklappen oder die Zugriffsdatei
            // freizugeben, die beim Schließen noch gebraucht wird.
            if (quietUploading || !Global.HasUnflushedChanges) return;
            // Stop and Start restart the two-second wait from now.
            quietUploadTimer.Stop();
            quietUploadTimer.Start();
        }

        private async void UploadQuietly()
        {
            // Checked again at tick time; if another flush already uploaded everything, nothing is
            // done.
            if (!Global.HasUnflushedChanges) return;
            quietUploading = true;
            try
            {
                // Uploads without the progress window. Errors are only logged, and the flag is
                // cleared in finally, so a later change schedules a new upload.
                await Global.FlushStorageAsync();
            }
            catch (Exception ex)
            {
                // Kommt beim nächsten unbemerkten Lauf erneut
                AnalyticsHelper.Current.LogStorage("Upload", "QuietFailed", null, ex);
            }
            finally
            {
                quietUploading = false;
            }
        }

        public SameChangeOffer CategoryOffer
        {
            get => categoryOffer;
            set
            {
                // Setting the same instance again does nothing.
                if (ReferenceEquals(value, categoryOffer)) return;
                categoryOffer = value;
                // The list marks the offer's entry IDs, and an empty set when the offer is
                // cleared.
                EntriesListHelper.MarkedIds = value?.EntryIds ?? new System.Collections.Generic.HashSet<Guid>();
                // A new category offer clears the payee field directly; the shared hint properties
                // are notified below.
                if (value != null) payeeOffer = null; // only one hint can be shown at a time
                OnPropertyChanged();
                OnPropertyChanged(nameof(CanShowCategoryOffer));
                OnPropertyChanged(nameof(HasCategoryOffer));
                OnPropertyChanged(nameof(CategoryOfferText));
            }
        }

        /// <summary>
        /// True for either kind of hint; the text prefers the category offer.
        /// </summary>
        public bool HasCategoryOffer => categoryOffer != null || payeeOffer != null;

        public string CategoryOfferText => categoryOffer?.Text ?? payeeOffer?.Text ?? string.Empty;
        /// <summary>
        /// Only category offers can be shown as a filtered list.
        /// </summary>
        public bool CanShowCategoryOffer => categoryOffer?.CanShow == true;

        public RelayCommand ShowCategoryOfferCommand { get; }

        /// <summary>
        /// Closes the offer hints.
        /// </summary>
        public void CloseCategoryOffer()
        {
            // Clears both hints, which also removes the entry marks through the CategoryOffer
            // setter.
            CategoryOffer = null;
            PayeeOffer = null;
        }

        /// <summary>
        /// Recounts the open Amazon entries of the current account for today.
        /// </summary>
        public void UpdateAmazonOffer()
        {
            // The count is zero when the offer was dismissed, is turned off in the settings, or
            // there is no current account. Otherwise it counts the open entries among the current
            // account's non-deleted rows for today.
            int count = !amazonOfferDismissed
                        && Global.Settings.OfferAmazonSync
                        && Global.CurrentAccount is { } account
                ? calraFen.Amazon.AmazonSync.OpenEntries(Global.dataStorage.Entries.Where(e => e.RowState != DataRowState.Deleted
                                                            && e.AccountID == account.ID), DateTime.Today).Count
                : 0;
            // Notifications are raised only when the count changes.
            if (count == amazonOfferCount) return;
            amazonOfferCount = count;
            // Usage is reported once, the first time the count is positive.
            if (count > 0 && !amazonOfferCounted)
            {
                amazonOfferCounted = true;
                AmazonSyncUsage.Offered(count);
            }
            OnPropertyChanged(nameof(HasAmazonOffer));
            OnPropertyChanged(nameof(AmazonOfferText));
        }

        /// <summary>
        /// True when there are open Amazon entries to offer a sync for.
        /// </summary>
        public bool HasAmazonOffer => amazonOfferCount > 0;

        /// <summary>
        /// Uses the singular text for exactly one entry; for any other count the text is formatted
        /// with the number.
        /// </summary>
        public string AmazonOfferText => amazonOfferCount == 1
            ? Resources.AmazonOfferOne
            : string.Format(Resources.AmazonOfferMany, amazonOfferCount);

        public RelayCommand DismissAmazonOfferCommand { get; }

        public RelayCommand AcceptCategoryOfferCommand { get; }
        public RelayCommand DismissCategoryOfferCommand { get; }

        public PayeeOffer PayeeOffer
        {
            get => payeeOffer;
            set
            {
                if (ReferenceEquals(value, payeeOffer)) return;
                // A non-null payee offer first clears the category offer through its setter, which
                // also removes the entry marks.
                if (value != null) CategoryOffer = null;
                payeeOffer = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(HasCategoryOffer));
                OnPropertyChanged(nameof(CategoryOfferText));
            }
        }
        public string StatusBarMessage
        {
            get => statusBarMessage;
            set
            {
                // An unchanged text raises no notification.
                if (value.Equals(statusBarMessage)) return;
                statusBarMessage = value;
                OnPropertyChanged(nameof(StatusBarMessage));
            }
        }

        public decimal AccountSum
        {
            get => accountSum;
            set
            {
                // The Equals checks in these setters suppress notifications when the value is
                // unchanged.
                if (value.Equals(accountSum)) return;
                accountSum = value;
                OnPropertyChanged();
            }
        }

        public int EntriesCount
        {
            get => entriesCount;
            set
            {
                if (value.Equals(entriesCount)) return;
                entriesCount = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gibt an, ob die Aktion "Verschieben..." möglich ist.
        /// </summary>
        /// <returns>True wenn verschiebbar.</returns>
        private bool CanMove() => AreMultipleRowsSelected() && HasMultipleAccounts();

        /// <summary>
        /// Gibt an, ob es mehr als 1 öffnebares Konto gibt.
        /// </summary>
        /// <returns>True wenn es mehr als ein Konto gibt.</returns>
        private bool HasMultipleAccounts() => AccountViewModel.NumberOfAccounts > 1;

        /// <summary>
        /// Gibt an ob nur eine Zeile selektiert ist.
        /// </summary>
        /// <returns>True wenn genau eine Zeile/Datenreihe selektiert ist.</returns>
        public bool IsOneRowSelected()
        {
            // Reads the count stored by the selection handler, not the live list.
            return numberOfSelectedItems == 1;
        }
        /// <summary>
        /// Gibt an, ob Downloads per HBCI möglich sind.
        /// </summary>
        /// <returns>True wenn per HBCI, also online, Downloads möglich sind.</returns>
        public bool HasHBCISettings()
        {
            return true;
        }

        /// <summary>
        /// Gibt an, ob gerade mehrere Zeilen ausgewählt sind.
        /// </summary>
        /// <returns>True wenn eine oder meherere Zeilen/Datenreihen selektiert sind.</returns>
        public bool AreMultipleRowsSelected()
        {
            return numberOfSelectedItems > 0;
        }

        /// <summary>
        /// Das AccountViewModel, welches die bekannten Konten im Dateisystem verwaltet.
        /// </summary>
        public AccountViewModel AccountViewModel
        {
            get => accountViewModel;
            private set
            {
                if (Equals(value, accountViewModel)) return;
                accountViewModel = value;
                OnPropertyChanged();
            }
        }

        public FavoriteViewModel FavoriteViewModel
        {
            get => favoriteViewModel;
            private set
            {
                if (Equals(value, favoriteViewModel)) return;
                favoriteViewModel = value;
                OnPropertyChanged();
            }
        }

        public OrderViewModel OrderViewModel
        {
            get => orderViewModel;
            private set
            {
                if (Equals(value, orderViewModel)) return;
                orderViewModel = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Ruft das ViewModel des Filterbands ab, welches Searchstrings und -Optionen verwaltet.
        /// </summary>
        public FilterViewModel FilterViewModel
        {
            get => filterViewModel;
            private set
            {
                if (Equals(value, filterViewModel)) return;
                filterViewModel = value;
                OnPropertyChanged();
            }
        }

        public GalleryViewModel GalleryViewModel
        {
            get => galleryViewModel;
            private set
            {
                if (Equals(value, galleryViewModel)) return;
                galleryViewModel = value;
                OnPropertyChanged();
            }
        }
        public EditControlViewModel EditControlViewModel
        {
            get => editControlViewModel;
            // Attached from outside after construction; until then the null-conditional calls in
            // this class skip the edit control.
            internal set
            {
            if (Equals(value, editControlViewModel)) return;
            editControlViewModel = value;
            OnPropertyChanged();
            }
        }

        /// <summary>
        /// Wird aufgerufen, wenn der EditControl neu in das Eintrags-Grid schreibt.
        /// </summary>
        internal void EditControl_DataWritten(object sender, korEventArgs<Guid> e) => DataWritten(e.Value);

        /// <summary>
        /// Gibt die HBCIDownload-Kommando des aktuellen Kontos ab.
        /// </summary>
        public RelayCommand HbciDownloadCommand
        {
            get => hbciDownloadCommand;
            set { hbciDownloadCommand = value; }
        }


        /// <summary>
        /// Gibt die AlnerelDownload-Kommando des aktuellen Kontos ab.
        /// </summary>
        public RelayCommand AlnerelDownloadCommand
        {
            get => alnerelDownloadCommand;
            set { alnerelDownloadCommand = value; }
        }

        /// <summary>
        /// Gibt die Kommando des Download-Buttons (Quelle des aktuellen Kontos) ab.
        /// </summary>
        public RelayCommand DownloadCommand
        {
            set => downloadCommand = value;
            get => downloadCommand;
        }

        /// <summary>
        /// Gibt die Kommando zum Einrichten des Downloads ab.
        /// </summary>
        public RelayCommand DownloadSetupCommand
        {
            get => downloadSetupCommand;
            set { downloadSetupCommand = value; }
        }

        /// <summary>
        /// Gibt an ob ALNEREL konfiguriert ist, um die ALNEREL-Aktion ein/aus-zuschalten
        /// </summary>
        public bool AlnerelConfigured => Global.Settings.AlnerelConfigured;

        /// <summary>
        /// Gibt die Kommando zu Excel-Export Aktion ab.
        /// </summary>
        public RelayCommand ExcelExportCommand
        {
            get => excelExportCommand;
            set{ excelExportCommand = value;}
        }

        /// <summary>
        /// Gibt die Kommando der AdvisorReport-Anzeige ab.
        /// </summary>
        public RelayCommand AdvisorReportCommand
        {
            get => advisorReportCommand;
            set { advisorReportCommand = value; }
        }

        /// <summary>
        /// Gibt die Kommando der AccountOverview-Anzeige ab.
        /// </summary>
        public RelayCommand AccountOverviewCommand
        {
            get => accountOverviewCommand;
            set { accountOverviewCommand = value; }
        }

        /// <summary>
        /// Gibt die Kommando zum Beenden der Standard-Suche-Aktion ab.
        /// </summary>
        public RelayCommand CancelSearchCommand => cancelSearchCommand ?? (
            cancelSearchCommand = new RelayCommand(this.FilterViewModel.ResetSearch));


        /// <summary>
        /// Gibt die Kommando zum Setzen des Standard-Suche-Aktion ab.
        /// </summary>
        public RelayCommand ConfirmSearchCommand
        {
            get => confirmSearchCommand;
            set { confirmSearchCommand = value; }
        }

        /// <summary>
        /// Gibt die Kommando zum Bearbeiten-Aktion ab.
        /// </summary>
        public RelayCommand EditCommand
        {
            get => editCommand;
            set { editCommand = value; }
        }

        /// <summary>
        /// Gibt die Kommando zum "Umbuchungen zusammenführen" ab.
        /// </summary>
        public RelayCommand ConvertTransfersCommand
        {
            get => convertTransfersCommand;
            set { convertTransfersCommand = value; }
        }
        /// <summary>
        /// Gibt die Kommando zum "Duplikate suchen" ab.
        /// </summary>
        public RelayCommand FindDuplicatesCommand
        {
            get => findDuplicatesCommand;
            set { findDuplicatesCommand = value; }
        }

        /// <summary>
        /// Gibt die Kommando zum Verifizieren-Aktion ab.
        /// </summary>
        public RelayCommand VerifyCommand
        {
            get => verifyCommand;
            set { verifyCommand = value; }
        }

        /// <summary>
        /// Gibt die Kommando zum Verschieben-Aktion ab.
        /// </summary>
        public RelayCommand MoveCommand
        {
            get => moveCommand;
            set { moveCommand = value; }
        }

        /// <summary>
        /// Gibt die Kommando zum Löschen-Aktion ab.
        /// </summary>
        public RelayCommand DeleteCommand
        {
            get => deleteCommand;
            set { deleteCommand = value; }
        }

        /// <summary>
        /// Gibt die Kommando zum Erstellen einer Regel ab.
        /// </summary>
        public RelayCommand CreateRuleCommand
        {
            get => createRuleCommand;
            set { createRuleCommand = value; }
        }

        /// <summary>
        /// Gibt die Kommando zum Duplizieren-Aktion ab.
        /// </summary>
        public RelayCommand DuplicateCommand
        {
            get => duplicateCommand;
            set { duplicateCommand = value; }
        }

        /// <summary>
        /// Gibt die Kommando zum Suchfeld-Fokussieren an.
        /// </summary>
        public RelayCommand FocusSearchCommand
        {
            get => focusSearchCommand;
            set { focusSearchCommand = value; }
        }

        /// <summary>
        /// Gibt die Kommando zum Speichern des aktuellen Kontos ab.
        /// </summary>
        public RelayCommand SaveAccountCommand => saveAccountCommand ?? (saveAccountCommand =
            new RelayCommand(DoSaveAccount));

        /// <summary>
        /// Gibt die Kommando zum Öffnen eines Kontos ab.
        /// </summary>
        public RelayCommand OpenAccountCommand => openAccountCommand ?? (openAccountCommand =
            new RelayCommand(DoOpenAccount));

        /// <summary>
        /// Gibt die Kommando zum Speichern aller Konto ab.
        /// </summary>
        public RelayCommand SaveAllAccountsCommand => saveAllAccountsCommand ?? (saveAllAccountsCommand =
            new RelayCommand(DoSaveAccounts));

        /// <summary>
        /// Gibt die Kommando zum Leeren des Filters an.
        /// </summary>
        public ICommand ClearFilterCommand => clearFilterCommand ?? (
            clearFilterCommand = new RelayCommand(this.FilterViewModel.Reset));

        /// <summary>
        /// Gibt die Kommando zum Beenden der App an.
        /// </summary>
        public ICommand ExitCommand => exitCommand ?? (
            exitCommand = new RelayCommand(() => Application.Current.Shutdown()));
    }
}
