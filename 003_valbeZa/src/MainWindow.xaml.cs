/*
 * Code-behind for the main ribbon window, covering startup, the menu and backstage actions, backup
 * and restore, and shutdown. The constructor runs startup in a fixed order: it wires the platform
 * into Global, runs the storage bootstrap, loads settings, subscribes to Global's events, picks
 * the UI culture, builds the XAML and then creates MainViewModel and attaches its UI callbacks.
 * RibbonWindow_Loaded restores the saved window geometry, loads the data and offers the
 * first-start flow. Most ribbon handlers pass straight to the view model or open a modal dialog
 * owned by this window. Closing writes geometry and settings back and lets the view model veto the
 * close, while the restart path sets skipSaveOnClose so that handler does nothing.
 */
using Fluent;

using ControlzEx.Theming;

using calraFen;
using calraFen.Amazon;
using calraFen.Analytics;
using calraFen.FirstStart;
using static calraFen.Data;
using calraFen.Statistics;
using calraFen.Storage;

using valbeZa.Controls;
using valbeZa.Dialogs;
using valbeZa.Storage;
using valbeZa.ViewModels;

using Microsoft.Win32;

using SuperlistView;

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml;

namespace valbeZa;

/// <summary>
/// Interaktionslogik für MainWindow.xaml
/// </summary>
public partial class MainWindow : Window
{
    /// <summary>
    /// Created in the constructor after InitializeComponent and used as the DataContext; every
    /// handler below reads it.
    /// </summary>
    private readonly MainViewModel viewModel;
    /// <summary>
    /// Assigned in RibbonWindow_Loaded once entriesList exists, so it is null until then.
    /// </summary>
    EntryListMenus entryMenus;

    // Set when the user restarts against a new storage location: the normal
    // close proceeds directly (no second save prompt, no settings write back
    // to the old location). Every other close path goes through the prompt.
    private bool skipSaveOnClose;

    public MainWindow()
    {
        // fixes fluent ribboon language issue
        FrameworkElement.LanguageProperty.OverrideMetadata(typeof(FrameworkElement), new FrameworkPropertyMetadata(
            System.Windows.Markup.XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag)));

        // The campaign source string depends only on whether the process runs as a packaged app:
        // "WinStoreApp" if so, otherwise "MSIApp".
        bralevoURLBuilder.CampaignSource = new DesktopBridge.Helpers().IsRunningAsUwp() ? "WinStoreApp" : "MSIApp";

        // One AppState for the process: the platform wiring goes through Global's
        // customization points, so Global itself stays Windows-free.
        var state = new AppState(new WindowsStorageProvider(), new WpfDialogService(() => this));
        // Global.Initialize is the first Global call here. The dialog service gets a lambda rather
        // than the window itself, so `this` is only read when a dialog is actually shown, after
        // construction has finished.
        Global.Initialize(state);

        Global.DeviceStorage = new WindowsStorageProvider();
        Global.UserName = WindowsUserName();

        // Point runs at a throwaway folder when CALRAFEN_SANDBOX is set.
        var sandbox = Environment.GetEnvironmentVariable("CALRAFEN_SANDBOX");
        // The property pattern rejects both null and "", so an unset or empty variable keeps the
        // default folders. It sits before CheckBasePath and the storage bootstrap, so those calls
        // already run against the sandbox folders.
        if (sandbox is { Length: > 0 })
        {
            Global.Folders = HostFolders.Inside(sandbox);
        }

        // Subscribed before the bootstrap and OpenSettings, so a storage error raised during
        // startup already reaches the dialog handler below.
        Global.StorageExceptionOccured += Global_StorageExceptionOccured;

        App.ApplyTheme();
        Global.CheckBasePath();

        // A false result ends the process with exit code 0 before any window is shown;
        // Environment.Exit does not return.
        if (!StorageBootstrap.InitializeAtStartup())
        {
            Environment.Exit(0);
        }

        // Only the four exception types in the filter go to ExitAfterLoadFailure; any other
        // exception propagates out of the constructor.
        try
        {
            Global.OpenSettings();
            StorageBootstrap.ApplyDeviceSettings();
            AnalyticsHelper.StartSession();
        }
        catch (Exception loadException) when (loadException is IOException or UnauthorizedAccessException or XmlException or InvalidOperationException)
        {
            StorageBootstrap.ExitAfterLoadFailure(loadException);
        }


        Global.FormShown += Global_FormShown;
        Global.EventOccured += Global_EventOccured;
        // The method-group conversion reads AnalyticsHelper.Current now, so these two
        // subscriptions bind to the instance that exists after StartSession above.
        Global.EntriesCreated += AnalyticsHelper.Current.LogEntriesCreated;
        Global.EntriesCategorized += AnalyticsHelper.Current.LogEntriesCategorized;
        Global.ExceptionOccured += Global_ExceptionOccured;
        // A saved culture wins; otherwise the system's two-letter code is used, e.g. de-DE gives
        // "de". Only the UI culture is set, and it is set before InitializeComponent, so anything
        // read while the XAML loads sees it.
        if (!string.IsNullOrEmpty(Global.Settings.Culture))
            SelectCulture(Global.Settings.Culture);
        else
        {
            SelectCulture(CultureInfo.CurrentCulture.TwoLetterISOLanguageName);
        }

        // Restore the saved theme before the window renders.
        App.ApplyTheme();

        // The named elements (editControl, tbSearch, entriesList…) exist only after this call, so
        // the view-model wiring that reads editControl has to follow it.
        InitializeComponent();

        viewModel = new MainViewModel();
        viewModel.RequestRestart = RestartApplication;
        this.ContentRendered += (s, e) => 
        {
        };
        viewModel.FocusSearchCommand = new RelayCommand(FocusSearch);
        viewModel.ConfirmSearchCommand = new RelayCommand(ConfirmSearch);
        viewModel.EditControlViewModel = editControl.EditControlViewModel;
        viewModel.AccountOverviewCommand = new RelayCommand(() => {
            AccountOverview overviewDialog = new AccountOverview();
            overviewDialog.Owner = this;
            overviewDialog.ShowDialog();
        });
        DataContext = viewModel;

        // initialize UI hooks
        if (viewModel.OpenBankDetailsSelection is null)
        {
            // Each hook is assigned only while it is still null, so a value already present on the
            // view model is not replaced.
            viewModel.OpenBankDetailsSelection = () =>
            {
                BankDetailsSelection dialog = new BankDetailsSelection();
                dialog.Owner = this;
                dialog.ShowDialog();
            };
        }

        if (viewModel.ShowError is null)
        {
            viewModel.ShowError = (errorMessage) => MessageBox.Show(errorMessage, "calraFen", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        if (viewModel.Confirm is null)
        {
            // The default button is No, and the lambda returns true only for an explicit Yes.
            viewModel.Confirm = (message) => MessageBox.Show(message, "calraFen", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes;
        }

        // Subscribed last because Global_DataWritten reads viewModel.FilterViewModel, which is
        // available only after the view model has been created.
        Global.DataWritten += Global_DataWritten;
    }

    /// <summary>
    /// Logs the storage error, adds lock-holder names to the details where it can, and on Yes opens
    /// the help page for storage errors.
    /// </summary>
    private void Global_StorageExceptionOccured(object? sender, StorageExceptionEventArgs e)
    {
        AnalyticsHelper.Current.LogEvent("Account", "StorageError");

        string details = e.Exception.Message;

        // On Windows the most common reason is that another process holds the
        // file open — name it where we can, see FileLocks.
        if (SharingRetry.IsSharingViolation(e.Exception) || e.Exception is UnauthorizedAccessException)
        {
            // Holder names are appended only for a non-empty result, e.g. holders "A" and "B" add
            // a line formatted with "A, B"; a null or empty result leaves the exception message
            // alone.
            var holders = FileLocks.FindHolders(e.Path);
            if (holders is { Count: > 0 })
            {
                details += "\n" + string.Format(Properties.Resources.StorageLockedBy, string.Join(", ", holders));
            }
        }

        var result = MessageBox.Show(
            $"Die Datei \"{e.Path}\" konnte nicht gespeichert werden.\n\n" +
            $"Details:\n{details}\n\n" +
            $"Möchten Sie mehr zur Ursache und Lösung lesen?",
            "Fehler beim Anlegen oder Speichern einer Datei",
            MessageBoxButton.YesNo,
            MessageBoxImage.Error);

        if (result == MessageBoxResult.Yes)
        {
            bralevoURLBuilder.OpenURL(bralevoURLBuilder.URLTarget.StorageError, "ErrorMsg");
        }
    }

    private void Global_DataWritten(object? sender, StringArrayEventArgs e)
    {
        // e.Values names what was written; the filter is refreshed only when "categories" appears
        // anywhere in that array.
        if (Array.IndexOf(e.Values, "categories") > -1)
        {
            viewModel.FilterViewModel.Refresh();
        }
    }

    private void btnStorageLocation_Click(object sender, RoutedEventArgs e)
    {
        viewModel.OpenOptions(valbeZa.Dialogs.OptionsWindow.Tab.StorageLocation);
    }

    private void Global_ExceptionOccured(object? sender, Exception e)
    {
        AnalyticsHelper.Current.LogException(e);
    }

    private void Global_EventOccured(object? sender, StringArrayEventArgs e)
    {
        // Expects at least three values; indexes 0 to 2 are passed on as the event's parts along
        // with the tags.
        AnalyticsHelper.Current.LogEvent(e.Values[0], e.Values[1], e.Values[2], e.Tags);
    }

    private void Global_FormShown(object? sender, StringEventArgs e)
    {
        AnalyticsHelper.Current.LogScreen(e.Value);
    }

    /// <summary>
    /// Null or empty is ignored. An unknown name makes the CultureInfo constructor throw
    /// CultureNotFoundException. Only the current thread's UI culture changes.
    /// </summary>
    public static void SelectCulture(string culture)
    {
        // Validate culture code
        if (string.IsNullOrEmpty(culture)) return;
        Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);
    }

    void ConfirmSearch()
    {
        // Pushes the current text box text into the bound source on demand; with no binding the
        // null-conditional makes this a no-op.
        BindingOperations.GetBindingExpression(tbSearch, System.Windows.Controls.TextBox.TextProperty)?.UpdateSource();
    }
    void FocusSearch()
    {
        // The view tab is selected first so the search box is on screen; ApplyTemplate builds the
        // template so FindName can find its part. The template must contain a TextBox named
        // "tBox", or the cast or the Focus call throws.
        ribbonTabView.IsSelected = true;
        tbSearch.ApplyTemplate();
        var template = tbSearch.Template;
        var textbox = (System.Windows.Controls.TextBox)template.FindName("tBox", tbSearch);
        textbox.Focus();
        textbox.SelectAll();
    }

    private void tbSearch_GotFocus(object sender, RoutedEventArgs e)
    {
        // Focus on the outer search control is moved into the inner text box, with its whole text
        // selected.
        FocusSearch();
    }

    private void Exit()
    {
        // Goes through Close, so RibbonWindow_Closing still runs with its save prompt.
        this.Close();
    }

    private void btnExit_Click(object sender, RoutedEventArgs e)
    {
        Exit();
    }

    private void btnNewAccount_Click(object sender, RoutedEventArgs e)
    {
        viewModel.NewAccount();
    }

    private void btnStatistics_Click(object sender, RoutedEventArgs e)
    {
        StatisticsWindow statisticsWindow = new StatisticsWindow(ChartType.Ausgaben);
        statisticsWindow.Owner = this;
        statisticsWindow.ShowDialog();
        // Settings are saved after the modal statistics window has closed.
        Global.SaveSettings();
    }

    private void RibbonWindow_Loaded(object sender, RoutedEventArgs e)
    {
        viewModel.GetOwnerWindow = () => this;
        viewModel.EntriesList = entriesList;
        entryMenus = new EntryListMenus(entriesList, viewModel);
        entriesList.GroupSectionTextSingular = "Vorgang";
        entriesList.GroupSectionTextPlural = "Vorgänge";

        // Position is restored only when both coordinates are positive, matching
        // CaptureWindowState, which only stores positive ones. A saved X of 0 keeps the default
        // position.
        if (Global.Settings.WindowX > 0 && Global.Settings.WindowY > 0)
        {
            Left = Global.Settings.WindowX;
            Top = Global.Settings.WindowY;
        }
        // Size is restored only when both values reach the window's minimums; a smaller saved size
        // keeps the XAML default.
        if (Global.Settings.WindowHeight >= MinHeight && Global.Settings.WindowWidth >= MinWidth)
        {
            Width = Global.Settings.WindowWidth;
            Height = Global.Settings.WindowHeight;
        }
        if (Global.Settings.WindowMaximized)
        {
            WindowState = WindowState.Maximized;
        }

        // Setup runs before the EditControl check, and the DataWritten subscription is made only
        // if an EditControl exists afterwards.
        editControl.Setup();

        if (viewModel.EditControlViewModel?.EditControl is not null)
        {
            viewModel.EditControlViewModel.EditControl.DataWritten += viewModel.EditControl_DataWritten;
        }

        try
        {
            // Unlike the constructor's filter, this one has no InvalidOperationException, so that
            // type propagates from the first data load.
            viewModel.InitializeApp();
        }
        catch (Exception appException) when (appException is IOException or UnauthorizedAccessException or XmlException)
        {
            // A data folder the person cannot read turns the
            // first load into a crash. Tell them instead.
            StorageBootstrap.ExitAfterLoadFailure(appException);
        }

        // First start: offer the starter accounts once a file set is created.
        if (FirstAccounts.AreNeeded(Global.dataStorage))
        {
            // Queued at ContextIdle rather than called here, so the modal first-start window opens
            // after Loaded has returned and the window has settled.
            Dispatcher.BeginInvoke(ShowFirstStart, DispatcherPriority.ContextIdle);
        }

        // First-start card only for an account set the person has never set
        // up; an existing set keeps the backstage without the nudge.
        OfferFirstStart();

        // Logs the counts of the loaded data set once per start, after InitializeApp has filled
        // Global.dataStorage.
        AnalyticsHelper.Current.LogInitialScreen("MainWindow",
            Global.dataStorage.Accounts.Count,
            Global.dataStorage.Entries.Count,
            Global.dataStorage.Objects.Count,
            Global.AutomatedRules.Count,
            Global.dataStorage.Orders.Count,
            Global.dataStorage.Categories.Count,
            Global.dataStorage.Categories.BudgetCount(),
            Global.dataStorage.Entries.TransferEntriesCount(),
            Global.dataStorage.Entries.SplitEntriesCount(),
            Global.dataStorage.Entries.FavoriteEntriesCount());

        AnalyticsHelper.Current.LogDataSnapshot(calraFen.Analytics.UsageSnapshot.Of(Global.dataStorage, DateTime.Today));
    }

    private void btnOptions_Click(object sender, RoutedEventArgs e)
    {
        viewModel.OpenOptions();
    }

    private void btnAbout_Click(object sender, RoutedEventArgs e)
    {
        viewModel.ShowAbout();
    }

    private void btnDonate_Click(object sender, RoutedEventArgs e)
    {
        viewModel.OpenDonatePage("RibbonDonate");
    }

    // The normal bounds are only known while not maximized.
    private void CaptureWindowState()
    {
        // A minimized window writes nothing. A maximized one only sets the flag and keeps the last
        // normal bounds, so un-maximizing after the next start restores them. The int casts
        // truncate, e.g. a width of 812.6 is stored as 812.
        if (WindowState == WindowState.Maximized)
        {
            Global.Settings.WindowMaximized = true;
        }
        else if (WindowState == WindowState.Normal)
        {
            Global.Settings.WindowMaximized = false;
            if (Left > 0 && Top > 0)
            {
                Global.Settings.WindowX = (int)Left;
                Global.Settings.WindowY = (int)Top;
            }
            Global.Settings.WindowWidth = (int)Width;
            Global.Settings.WindowHeight = (int)Height;
        }
    }

    // Restart into the (possibly new) storage location.
    private void RestartApplication()
    {
        // Window state and device settings are saved here because the Closing handler returns
        // early once skipSaveOnClose is set.
        CaptureWindowState();
        StorageBootstrap.SaveDeviceSettings();

        skipSaveOnClose = true; // normal close, but no second save prompt

        string exePath = Process.GetCurrentProcess().MainModule!.FileName;
        // The new process starts before this one shuts down, so for a short time both run;
        // "--restart" is passed as its only argument.
        Process.Start(new ProcessStartInfo(exePath, "--restart") { UseShellExecute = true });
        // Shutdown closes the window, and RibbonWindow_Closing then returns at once because of the
        // flag above.
        Application.Current.Shutdown();
    }

    private void RibbonWindow_Closing(object sender, CancelEventArgs e)
    {
        if (skipSaveOnClose)
        {
            return; // the restart path already saved
        }

        // Geometry, ShowArchive and device settings are written before viewModel.Exit is asked, so
        // they are saved even if the close is then cancelled.
        CaptureWindowState();
        Global.Settings.ShowArchive = viewModel.FilterViewModel.ShowArchive;
        StorageBootstrap.SaveDeviceSettings();

        // A false result from Exit keeps the window open by cancelling the close.
        if (!viewModel.Exit())
        {
            e.Cancel = true;
        }
        else
        {
            AnalyticsHelper.Current.LogEvent("Application", "Exit");
        }
    }

    private void btnMultiEdit_Click(object sender, RoutedEventArgs e)
    {
        viewModel.OpenMultiEdit();
    }

    private void CategoryOffer_KeyDown(object sender, KeyEventArgs e)
    {
        // Only Escape is handled; Handled stops the key from reaching other handlers.
        if (e.Key != Key.Escape)
        {
            return;
        }
        viewModel.DismissCategoryOfferCommand.Execute(null);
        e.Handled = true;
    }

    private void btnHBCIDownload_Click(object sender, RoutedEventArgs e)
    {
        viewModel.DownloadCommand.Execute(null);
    }

    private void btnImport_Click(object sender, RoutedEventArgs e)
    {
        StartImport();
    }

    private void StartImport(string filePath = "")
    {
        // The import is opened with "" when no path is given, as from the ribbon button.
        viewModel.OpenImport(filePath);
    }

    private void btnOrders_Click(object sender, RoutedEventArgs e)
    {
        viewModel.ShowOrders();
    }

    private void RibbonWindow_ContentRendered(object sender, EventArgs e)
    {
        // The target theme name follows App.IsDark, and the change is applied only when the
        // detected theme differs; an undetectable theme (null) also counts as different.
        string theme = App.IsDark ? "Dark.Blue" : "Light.Blue";

        var currentTheme = ThemeManager.Current.DetectTheme(Application.Current);
        if (currentTheme?.Name != theme)
        {
            ThemeManager.Current.ChangeTheme(Application.Current, theme);
        }
    }

    private void btnAllFilter_Click(object sender, RoutedEventArgs e)
    {
        // The sender's Tag picks the mode: "year" sets the year filter to 0, and any other tag
        // sets both the month and the quarter filter to 0.
        string mode = ((System.Windows.Controls.Control)sender).Tag.ToString();

        if (mode == "year")
        {
            viewModel.FilterViewModel.FilterYear = 0;
        }
        else
        {
            viewModel.FilterViewModel.FilterMonth = 0;
            viewModel.FilterViewModel.FilterQuarter = 0;
        }
    }

    private void backStageInfoTab_ButtonClick(object sender, RoutedEventArgs e)
    {
        // The backstage is closed before the action runs. A tag not listed in the switch does
        // nothing, and a control without a Tag throws on ToString.
        BackStage.IsOpen = false;

        switch (((System.Windows.Controls.Control)e.OriginalSource).Tag.ToString())
        {
            case "firststart":
                ShowFirstStart();
                break;
            case "save":
                viewModel.SaveAccount();
                break;
            case "properties":
                viewModel.OpenAccountProperties();
                break;
            case "print":
                viewModel.Print();
                break;
            case "close":
                viewModel.CloseAccount();
                break;
            case "backup":
                CreateBackup();
                break;
            case "restore":
                RestoreBackup();
                break;
        }
    }

    // Windows-only user names for the sync activity log live at
    // the integration edge, not in the storage-provider API.
    private static string WindowsUserName()
    {
        // Any exception while reading the user name gives "".
        try
        {
            return Environment.UserName;
        }
        catch
        {
            return "";
        }
    }

    private static string BackupDialogFolder()
    {
        try
        {
            // CreateDirectory leaves an existing folder alone and returns its full path. On an I/O
            // or access error "" is returned, which gives the file dialogs no start folder.
            return Directory.CreateDirectory(StorageBootstrap.BackupFolder).FullName;
        }
        catch (Exception folderException) when (folderException is IOException or UnauthorizedAccessException)
        {
            return "";
        }
    }

    private void CreateBackup()
    {
        try
        {
            // Accounts are saved before the backup is written; a false result ends the method
            // without showing the dialog. Settings are saved next.
            if (!viewModel.SaveAccounts(true, false))
            {
                return;
            }
            Global.SaveSettings();
            var dialog = new SaveFileDialog
            {
                Filter = Properties.Resources.BackupFileFilter,
                DefaultExt = ".korbak",
                FileName = $"calraFen-backup-{DateTime.Now:yyyy-MM-dd-HHmmss}.korbak",
                InitialDirectory = BackupDialogFolder()
            };

            if (dialog.ShowDialog() != true)
            {
                return;
            }

            // The returned count is shown in the confirmation message next to the chosen path.
            int count = Global.CreateBackup(dialog.FileName);
            Global.TrackEvent("Backup", "Created");
            MessageBox.Show(
                string.Format(Properties.Resources.BackupCreated, dialog.FileName, count),
                Properties.Resources.BackupCreatedTitle, MessageBoxButton.OK, MessageBoxImage.Information);
        }
        catch (Exception exception)
        {
            // Any exception in the whole flow, including one from the save step, is tracked and
            // shown as an error box.
            Global.TrackException(exception);
            MessageBox.Show(exception.Message, Properties.Resources.BackupFailedTitle, MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }

    private void RestoreBackup()
    {
        try
        {
            // Yes makes a safety backup before restoring, No restores without one, and Cancel ends
            // the method.
            var answer = MessageBox.Show(
                Properties.Resources.RestoreConfirm,
                Properties.Resources.RestoreConfirmTitle,
                MessageBoxButton.YesNoCancel, MessageBoxImage.Warning);
            if (answer == MessageBoxResult.Cancel)
            {
                return;
            }

            if (answer == MessageBoxResult.Yes)
            {
                // Save the current state as a backup before overwriting it.
                var beforeDialog = new SaveFileDialog
                {
                    Filter = Properties.Resources.BackupFileFilter,
                    DefaultExt = ".korbak",
                    FileName = $"calraFen-before-restore-{DateTime.Now:yyyy-MM-dd-HHmmss}.korbak",
                    InitialDirectory = BackupDialogFolder()
                };
                // The safety file is chosen first; cancelling it, or a failed save of the
                // accounts, ends the method before anything is written or restored.
                if (beforeDialog.ShowDialog() != true)
                {
                    return;
                }
                if (!viewModel.SaveAccounts(true, false))
                {
                    return;
                }
                Global.SaveSettings();
                Global.CreateBackup(beforeDialog.FileName);
            }

            var dialog = new OpenFileDialog
            {
                Filter = Properties.Resources.BackupFileFilterRestore,
                DefaultExt = ".korbak",
                InitialDirectory = BackupDialogFolder()
            };
            if (dialog.ShowDialog() != true)
            {
                return;
            }

            // The restore is done before waiting for uploads. A false flush result returns before
            // the success message and without a restart.
            int count = Global.RestoreBackup(dialog.FileName);
            // Wait so restored accounts cannot be overwritten by a
            // still-running upload.
            if (!StorageBootstrap.FlushPendingUploads(this, false))
            {
                return;
            }
            Global.TrackEvent("Backup", "Restored");
            MessageBox.Show(string.Format(Properties.Resources.RestoreDone, count),
                Properties.Resources.RestoreDoneTitle, MessageBoxButton.OK, MessageBoxImage.Information);
            // Restarting starts a fresh process, which loads the restored files through the
            // constructor's startup path.
            RestartApplication();
        }
        catch (Exception exception)
        {
            Global.TrackException(exception);
            MessageBox.Show(exception.Message, Properties.Resources.RestoreFailedTitle, MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }

    private void btnRules_Click(object sender, RoutedEventArgs e)
    {
        viewModel.ShowRules();
    }

    private void btnFindFavorites_Click(object sender, RoutedEventArgs e)
    {
        // Turns on the favorites filter and switches to the view tab where the list is shown.
        viewModel.FilterViewModel.FilterFavorites = true;
        ribbonTabView.IsSelected = true;
    }

    private void btnCateogies_Click(object sender, RoutedEventArgs e)
    {
        viewModel.ShowCategories();
    }

    private void btnBudgets_Click(object sender, RoutedEventArgs e)
    {
        // Budgets is disposable, and the using block disposes it after the modal dialog has
        // closed.
        using (var budgetsWindow = new Budgets())
        {
            budgetsWindow.Owner = this;
            budgetsWindow.ShowDialog();
        }
    }

    private void btnObjects_Click(object sender, RoutedEventArgs e)
    {
        viewModel.ShowObjects();
    }

    private void btnSave_Click(object sender, RoutedEventArgs e)
    {
        viewModel.SaveAccount();
    }

    private void btnPassword_Click(object sender, RoutedEventArgs e)
    {
        viewModel.OpenAccountProperties();
    }

    private void btnFeedback_Click(object sender, RoutedEventArgs e)
    {
        AnalyticsHelper.Current.LogEvent("MainWindow", "Feedback");
        bralevoURLBuilder.OpenURL(bralevoURLBuilder.URLTarget.Feedback, "RibbonFeedback");
    }

    private void btnTipsAndTricks_Click(object sender, RoutedEventArgs e)
    {
        AnalyticsHelper.Current.LogEvent("MainWindow", "TipsAndTricks");
        bralevoURLBuilder.OpenURL(bralevoURLBuilder.URLTarget.TipsAndTricks, "RibbonTips");
    }

    private void ShowFirstStart()
    {
        // The window receives viewModel.CreateFirstAccounts as a delegate. After it closes, Choice
        // picks at most one follow-up; any other value does nothing.
        var window = new FirstStartWindow(viewModel.CreateFirstAccounts) { Owner = this };
        window.ShowDialog();

        switch (window.Choice)
        {
            case FirstStartWindow.Next.OneDrive:
                viewModel.ConnectOneDrive();
                break;
            case FirstStartWindow.Next.FromBank:
                viewModel.OpenDownload();
                break;
            case FirstStartWindow.Next.FromFile:
                viewModel.OpenImport();
                break;
        }

        // The backstage card is checked again because accounts may exist now.
        OfferFirstStart();
    }

    /// <summary>
    /// Show the starter account set on the backstage only while no accounts
    /// exist.
    /// </summary>
    private void OfferFirstStart()
    {
        // FirstAccounts.AreNeeded is asked again on each call, so the card follows the current
        // data set.
        backStageInfoTab.ShowFirstStart(FirstAccounts.AreNeeded(Global.dataStorage));
    }

    private void BtnBrowserApp_Click(object sender, RoutedEventArgs e)
    {
        var window = new BrowserAppWindow { Owner = this };
        // Only a true dialog result continues to the same connect step as the first-start cloud
        // choice.
        if (window.ShowDialog() == true)
        {
            // Signing in directly is the same step as the cloud route.
            viewModel.ConnectOneDrive();
        }
    }

    private void MobileImport_Click(object sender, RoutedEventArgs e)
    {
        var window = new MobileSync { Owner = this };
        window.ShowDialog();
    }

    private void PayPal_Click(object sender, RoutedEventArgs e)
    {
        var window = new PayPalSync();
        window.Owner = this;
        try
        {
            // StartImport runs inside the try, so the finally's deletion comes after it and also
            // runs when ShowDialog or the import throws.
            if (window.ShowDialog() == true)
            {
                StartImport(window.FilePath);
            }
        }
        finally
        {
            // Remove downloaded invoices no matter how the window ended
            // (cancel, close, or a page crash).
            PayPalSync.DeleteDownloads();
        }
    }

    private void btnMonthlyCompare_Click(object sender, RoutedEventArgs e)
    {
        viewModel.OpenMonthylCompare();
    }

    private void ClearCategoryFilter_Click(object sender, RoutedEventArgs e)
    {
        // Clears all three category-related filters together: the chosen category, empty
        // categories and auto categories.
        viewModel.FilterViewModel.FilterCategory = null;
        viewModel.FilterViewModel.FilterEmptyCategories = false;
        viewModel.FilterViewModel.FilterAutoCategories = false;
    }

    private void Amazon_Click(object sender, RoutedEventArgs e)
    {
        OpenAmazonSync(AmazonSyncSource.Menu);
    }

    private void AmazonOffer_Click(object sender, RoutedEventArgs e)
    {
        OpenAmazonSync(AmazonSyncSource.Offer);
    }

    private void OpenAmazonSync(AmazonSyncSource source)
    {
        // The source records which entry point opened the window. The offer is updated after the
        // modal window closes, however it ended.
        var window = new AmazonSync(source) { Owner = this };
        window.ShowDialog();
        viewModel.UpdateAmazonOffer();
    }
}
