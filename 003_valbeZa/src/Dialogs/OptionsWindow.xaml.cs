/*
 * Backs a modal options dialog with five tabs: general display and language settings, categories,
 * objects with units and a divider factor, automated rules, and the data storage location. The
 * constructor commits pending data changes first, then each Load method fills its tab from Global
 * settings and data storage. Category and object edits act on the data at once. Rules are edited
 * on clones, and the storage choice is only recorded. Accept is reached from OK or the storage
 * Apply button; it saves the tabs in a fixed order and sets DialogResult to true. Closing without
 * a true result calls Global.RejectChanges, which pairs with the AcceptChanges call made at
 * construction.
 */
using System;
using System.Windows;
using Fluent;
using calraFen;
using valbeZa.Controls;
using calraFen.Rules;
using calraFen.Storage;
using calraFen.Logic;
using bralevoHelper;
using valbeZa.Storage;
using system = System;
using sysio = System.IO;
using sysdiag = System.Diagnostics;
using syscoll = System.Collections;
using system_windows = System.Windows;
using syswincontrol = System.Windows.Controls;
using syscollobjmodel = System.Collections.ObjectModel;
using static calraFen.Data;
using sysres = System.Resources;
using sysgl = System.Globalization;
using calraFen.Controls;

namespace valbeZa.Dialogs
{
    public partial class OptionsWindow : Window
    {
        /// <summary>
        /// Names the tabs for SelectTab. The declaration order is not the tab index order:
        /// SelectTab maps Objects to index 2 and Rules to index 3 explicitly.
        /// </summary>
        public enum Tab { General, Categories, Rules, Objects, StorageLocation }

        // Interface
        public StorageLocationConfig? PendingStorageTarget { get; private set; }
        /// <summary>
        /// Set only in TakeStorageChoice, together with PendingStorageTarget. When no storage
        /// change was chosen, both keep their defaults of null and false, so a caller can read them
        /// after the dialog returns true.
        /// </summary>
        public bool CopyDataOnSwitch { get; private set; }

        /// <summary>
        /// The SelectionChanged handler is attached before Initialize, so any selection change
        /// raised during initialization already refreshes the tab. The explicit UpdateStorageTab
        /// call at the end covers the case where none is raised.
        /// </summary>
        void LoadStorageTab()
        {
            StorageChooser.OwnerWindow = this;
            StorageChooser.SelectionChanged += UpdateStorageTab;
            StorageChooser.Initialize(StorageBootstrap.Current);

            // Portable builds can only show their location; both the chooser and the copy option
            // are disabled there, which also keeps StorageChangeChosen false.
            StorageChooser.IsEnabled = !StorageBootstrap.IsPortable;
            cbStorageCopyData.IsEnabled = !StorageBootstrap.IsPortable;

            UpdateStorageTab();
        }

        /// <summary>
        /// Refreshes the read-only description of the current location, the visibility of the
        /// folder button and the redirect warning, the config path, and whether Apply is enabled.
        /// It runs on load and on every chooser selection change.
        /// </summary>
        void UpdateStorageTab()
        {
            // --- Current state ---
            bool isCloud = !StorageBootstrap.Current.IsCloud;
            // The local isCloud holds the negation of Current.IsCloud. The redirect lookup and the
            // open-folder button therefore apply only when Current.IsCloud is false; otherwise
            // redirected stays null and the warning is hidden.
            string? redirected = isCloud
                ? PackagedAppData.RedirectedTo(Global.ProjectFolderPath)
                : null;

            // Portable builds show a formatted text with the project folder and base settings
            // file. Otherwise the redirected path wins when there is one, and only without a
            // redirect does StorageBootstrap.Describe supply the text.
            tbCurrentStorage.Text = StorageBootstrap.IsPortable
            ? string.Format(Properties.Resources.StorageLocationPortable,
                Global.ProjectFolderPath, Global.BaseSettingsFilePath)
                : redirected ?? StorageBootstrap.Describe(StorageBootstrap.Current);
            btnOpenDataFolder.Visibility = isCloud
                ? Visibility.Visible : Visibility.Collapsed;
            tbRedirectWarning.Visibility = redirected != null
                ? Visibility.Visible : Visibility.Collapsed;

            // The config folder is created if needed by CreateAndGetConfigFolderPath. ActualPath
            // then maps it, and the result is the same text that BtnOpenConfigFolder_Click later
            // opens.
            tbConfigPath.Text = PackagedAppData.ActualPath(Global.CreateAndGetConfigFolderPath());

            // --- Apply button ---
            btnStorageApply.IsEnabled = StorageChangeChosen;
        }

        // A change may be applied only with a valid target, on installed
        // builds, and when the target actually differs from the current one.
        bool StorageChangeChosen =>
            StorageChooser.IsReady
            && !StorageBootstrap.IsPortable
            && !StorageBootstrap.IsCurrent(StorageChooser.SelectedLocation);

        /// <summary>
        /// Called last in Accept. It re-checks StorageChangeChosen so that pressing OK with an
        /// unchanged or unready selection leaves PendingStorageTarget untouched. IsChecked == true
        /// turns a null tri-state value into false.
        /// </summary>
        void TakeStorageChoice()
        {
            if (!StorageChangeChosen)
                return;

            PendingStorageTarget = StorageChooser.SelectedLocation;
            CopyDataOnSwitch = cbStorageCopyData.IsChecked == true;
        }

        void BtnOpenDataFolder_Click(object sender, RoutedEventArgs e)
            => OpenInExplorer(PackagedAppData.RedirectedTo(
                            Global.ProjectFolderPath) ?? Global.ProjectFolderPath);

        void BtnOpenConfigFolder_Click(object sender, RoutedEventArgs e)
            => OpenInExplorer(tbConfigPath.Text);

        /// <summary>
        /// The folder is passed in quotes so that a path with spaces reaches Explorer as one
        /// argument. A missing Explorer only swallows the Win32Exception, and the dialog carries
        /// on.
        /// </summary>
        static void OpenInExplorer(string folder)
        {
            try
            {
                sysdiag.Process.Start(new sysdiag.ProcessStartInfo("explorer.exe", $"\"{folder}\"")
                { UseShellExecute = true });
            }
            catch (system.ComponentModel.Win32Exception) { /* Explorer not available - ignore */ }
        }

        /// <summary>
        /// Apply runs the full Accept, not just the storage step, so every tab is saved and the
        /// dialog closes with DialogResult true.
        /// </summary>
        void BtnStorageApply_Click(object sender, RoutedEventArgs e)
        {
            Accept();
        }

        /// <summary>
        /// SaveGeneral goes first because it is the only step that can refuse: with no visible
        /// column it returns false, nothing else is saved, and the dialog stays open. The later
        /// steps cannot fail here, and TakeStorageChoice only records the choice for the caller.
        /// </summary>
        private void Accept()
        {
            if (!SaveGeneral()) return;
            Global.AcceptChanges();
            SaveCategories();
            SaveObjects();
            SaveRules();
            TakeStorageChoice();

            // Setting DialogResult on a window shown with ShowDialog closes it. OnClosing then
            // sees true and skips RejectChanges, keeping the edits made in the dialog.
            DialogResult = true;
        }

        // Interface
        public bool CategoriesChanged { get; private set; }
        /// <summary>
        /// Like CategoriesChanged, these flags are set by the edit handlers whenever an edit
        /// succeeds and are never reset inside the dialog, so they stay true even if an edit is
        /// later undone.
        /// </summary>
        public bool ObjectsChanged { get; private set; }
        public bool RulesChanged { get; private set; }

        /// <summary>
        /// Collects the account IDs returned by category deletes and merges. The HashSet collapses
        /// an account hit by several operations, and the IDs are passed to Global.MarkAsModified
        /// only in SaveCategories.
        /// </summary>
        system.Collections.Generic.HashSet<system.Guid> _catModifiedAccounts = new system.Collections.Generic.HashSet<system.Guid>();
        /// <summary>
        /// Filled with the AccountID of every entry of each deleted object. A List keeps
        /// duplicates, so an account with three such entries is marked three times in SaveObjects.
        /// </summary>
        system.Collections.Generic.List<system.Guid> _objModifiedAccounts = new system.Collections.Generic.List<system.Guid>();

        public OptionsWindow()
        {
            // Committing here gives the rollback in OnClosing a clean baseline, so a cancelled
            // dialog rejects only what changed after this point.
            Global.AcceptChanges(); // Nothing else would make sense

            this.InitializeComponent();

            // The Load methods run after InitializeComponent because they write directly into
            // named controls. LoadGeneralTab also creates _columnItems, which the column buttons
            // depend on.
            LoadGeneralTab();
            LoadCategoriesTab();
            LoadObjectsTab();
            LoadRulesTab();
            LoadStorageTab();
        }

        public void SelectTab(Tab tab)
        {
            // Maps each enum value to its tab index. StorageLocation and any other value fall
            // through to index 4.
            tabControl.SelectedIndex = tab switch
            {
                Tab.General => 0,
                Tab.Categories => 1,
                Tab.Objects => 2,
                Tab.Rules => 3,
                _ => 4
            };
        }

        /// <summary>
        /// Copies the settings into the general controls, builds the column list in display order,
        /// offers the languages that have resources, and preselects the current one.
        /// </summary>
        void LoadGeneralTab()
        {
            cbListGroups.IsChecked = Global.Settings.ListGrouping;
            cbAlternateColor.IsChecked = Global.Settings.UseAlternatingRowColor;
            cbSplitInput.IsChecked = Global.Settings.SplitInput;
            cbChangeByCategory.IsChecked = Global.Settings.ChangeByCategory;
            cbAutoUpdateInfo.IsChecked = Global.Settings.UpdateInfo;
            cbDiagnostic.IsChecked = Global.Settings.Diagnostic;
            cbDarkMode.IsChecked = Global.Settings.DarkMode;
            tbAlnerelKeyId.Text = Global.Settings.AlnerelApiKeyId;
            pbAlnerelKeySecret.Password = Global.Settings.AlnerelApiKeySecret;

            // Build column items for the list with checkboxes
            _columnItems = new syscollobjmodel.ObservableCollection<ColumnItemVm>();
            // DataTable.Select with an empty filter returns every column row, sorted by the
            // display order column. The list therefore starts in the order SaveGeneral last wrote.
            foreach (var row in Global.dataStorage.Columns.Select("",
                Global.dataStorage.Columns.DisplayOrderColumn.ColumnName))
            {
                var columnsRow = (calraFen.Data.ColumnsRow)row;
                _columnItems.Add(new ColumnItemVm
                {
                    Text = columnsRow.Text,
                    ColumnName = columnsRow.Name,
                    IsChecked = columnsRow.Visible
                });
            }
            lbColumns.ItemsSource = _columnItems;

            syscollobjmodel.ObservableCollection<system.Globalization.CultureInfo> availableLanguages = GetAvailableLanguages();
            cbLanguage.ItemsSource = availableLanguages;

            var culture = Global.Settings.Culture.ToLowerInvariant();
            system.Globalization.CultureInfo currentCulture;
            // Only a stored "de" or "en", in any casing, is used as is. Any other value, including
            // an empty one, falls back to the current UI culture's two-letter language, for
            // example "fr" for a French system.
            if (culture == "de" || culture == "en")
                currentCulture = system.Globalization.CultureInfo.GetCultureInfo(Global.Settings.Culture);
            else
                currentCulture = system.Globalization.CultureInfo.GetCultureInfo(system.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName);

            // The selection is matched by CultureInfo.Equals. If the fallback culture has no
            // resources, nothing in the list matches and the combo box stays without a selection.
            foreach (system.Globalization.CultureInfo item in cbLanguage.Items)
            {
                if (item.Equals(currentCulture))
                {
                    cbLanguage.SelectedItem = item;
                    break;
                }
            }

            UpdateColumnButtons();
        }

        /// <summary>
        /// Returns false without saving when every column is unchecked. Otherwise it writes column
        /// visibility and order, the checkbox settings, trimmed API keys and the language, then
        /// persists both settings stores.
        /// </summary>
        bool SaveGeneral()
        {
            // Validate - at least one column must be visible
            int visibleCount = 0;
            foreach (var item in _columnItems)
                if (item.IsChecked) visibleCount++;

            if (visibleCount == 0)
            {
                system_windows.MessageBox.Show(Properties.Resources.SelectOneColumn,
                    Properties.Resources.WrongSelection,
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            // Save column visibility
            int order = 0;
            // DisplayOrder is rewritten as 0, 1, 2 and so on in the list's current order. Moves
            // made with the up and down buttons take effect only here.
            foreach (var item in _columnItems)
            {
                var columnsRow = Global.dataStorage.Columns.FindByName(item.ColumnName);
                columnsRow.Visible = item.IsChecked;
                columnsRow.DisplayOrder = order++;
            }
            Global.Settings.ListGrouping = cbListGroups.IsChecked == true;
            Global.Settings.UseAlternatingRowColor = cbAlternateColor.IsChecked == true;
            Global.Settings.SplitInput = cbSplitInput.IsChecked == true;
            Global.Settings.ChangeByCategory = cbChangeByCategory.IsChecked == true;
            bool newUpdateInfo = cbAutoUpdateInfo.IsChecked == true;
            // The event is logged only on an actual change of UpdateInfo, and before the new value
            // is stored.
            if (newUpdateInfo != Global.Settings.UpdateInfo)
                AnalyticsHelper.Current.LogEvent("Options", "UpdateInfo", newUpdateInfo ? "On" : "Off");
            Global.Settings.UpdateInfo = newUpdateInfo;
            bool wasEnabled = Global.Settings.Diagnostic;
            Global.Settings.Diagnostic = cbDiagnostic.IsChecked == true;
            // Receives the value from before the change, while Settings.Diagnostic already holds
            // the new one, so ConsentChanged can compare the two.
            AnalyticsHelper.ConsentChanged(wasEnabled);
            bool newDarkMode = cbDarkMode.IsChecked == true;
            bool darkModeChanged = Global.Settings.DarkMode != newDarkMode;
            Global.Settings.DarkMode = newDarkMode;
            Global.Settings.AlnerelApiKeyId = tbAlnerelKeyId.Text.Trim();
            Global.Settings.AlnerelApiKeySecret = pbAlnerelKeySecret.Password.Trim();

            // The language is stored only when there is a real choice between more than one
            // language and one is selected. Otherwise Culture becomes empty, which LoadGeneralTab
            // later treats as following the UI culture.
            if (cbLanguage.Items.Count > 1 && cbLanguage.SelectedItem != null)
            {
                Global.Settings.Culture = ((system.Globalization.CultureInfo)cbLanguage.SelectedItem).TwoLetterISOLanguageName;
            }
            else
                Global.Settings.Culture = "";

            Global.SaveSettings();
            // Device settings are saved next to the general settings on every successful save, not
            // only when a storage option changed.
            StorageBootstrap.SaveDeviceSettings();

            // The hint is shown after everything is saved, and only when the dark mode value
            // actually differs from before.
            if (darkModeChanged)
                system_windows.MessageBox.Show(this, Properties.Resources.DarkModeRestartHint,
                    Properties.Resources.OptionsWindowTitle,
                    MessageBoxButton.OK, MessageBoxImage.Information);

            return true;
        }

        // Column edit helpers
        class ColumnItemVm
        {
            /// <summary>
            /// Bound to the list's checkboxes. SaveGeneral counts the checked items and maps each
            /// one back to its data row through ColumnName.
            /// </summary>
            public bool IsChecked { get; set; }
            public string? Text { get; set; }
            public string? ColumnName { get; set; }
        }

        /// <summary>
        /// Null until LoadGeneralTab creates it. The column methods assume that has happened, which
        /// is why they use the null-forgiving operator.
        /// </summary>
        syscollobjmodel.ObservableCollection<ColumnItemVm>? _columnItems;

        void LbColumns_SelectionChanged(object sender, syswincontrol.SelectionChangedEventArgs e)
        {
            UpdateColumnButtons();
        }

        /// <summary>
        /// With no selection, SelectedIndex is -1 and both buttons are disabled. With five items,
        /// index 0 disables only Up and index 4 disables only Down.
        /// </summary>
        void UpdateColumnButtons()
        {
            int idx = lbColumns.SelectedIndex;
            btnColUp.IsEnabled = idx > 0;
            btnColDown.IsEnabled = idx > -1 && idx < _columnItems!.Count - 1;
        }

        void BtnColUp_Click(object sender, system.Windows.RoutedEventArgs e)
        {
            int idx = lbColumns.SelectedIndex;
            if (idx <= 0) return;
            // The item is moved by removing it and inserting it one place higher. The index guard
            // above keeps idx - 1 at zero or more.
            var tmp = _columnItems![idx];
            _columnItems.RemoveAt(idx);
            _columnItems.Insert(idx - 1, tmp);
            // Removing the selected item clears the selection, so the moved item is selected again
            // at its new index to allow repeated clicks.
            lbColumns.SelectedIndex = idx - 1;
            UpdateColumnButtons();
        }

        void BtnColDown_Click(object sender, system.Windows.RoutedEventArgs e)
        {
            int idx = lbColumns.SelectedIndex;
            if (idx < 0 || idx >= _columnItems!.Count - 1) return;
            var tmp = _columnItems[idx];
            _columnItems.RemoveAt(idx);
            _columnItems.Insert(idx + 1, tmp);
            lbColumns.SelectedIndex = idx + 1;
            UpdateColumnButtons();
        }

        /// <summary>
        /// Checks every culture known to .NET for its own satellite resources. GetResourceSet is
        /// called without parent fallback, so a culture whose resources exist only through a parent
        /// returns null and is left out. The invariant culture is offered as German.
        /// </summary>
        static syscollobjmodel.ObservableCollection<system.Globalization.CultureInfo> GetAvailableLanguages()
        {
            var availableLanguages = new syscollobjmodel.ObservableCollection<system.Globalization.CultureInfo>();

            // Get all cultures that have language resource files
            var resourceManager = new sysres.ResourceManager(typeof(valbeZa.Properties.Resources));

            foreach (var culture in system.Globalization.CultureInfo.GetCultures(system.Globalization.CultureTypes.AllCultures))
            {
                try
                {
                    // The invariant culture stands for the neutral (German) resources
                    if (culture.Equals(system.Globalization.CultureInfo.InvariantCulture))
                    {
                        availableLanguages.Add(sysgl.CultureInfo.GetCultureInfo("de"));
                        continue;
                    }

                    // Check if resources exist for this culture
                    var resourceSet = resourceManager.GetResourceSet(culture, true, false);

                    // The Contains check skips a culture that is already in the list, such as one
                    // equal to the de entry added for the invariant culture.
                    if (resourceSet != null && !availableLanguages.Contains(culture))
                    {
                        availableLanguages.Add(culture);
                    }
                }
                catch (system.Globalization.CultureNotFoundException)
                {
                    // This culture doesn't have resources, skip it
                }
            }

            return availableLanguages;
        }

        /// <summary>
        /// Fills the category list through the shared combo box helper and loads the two
        /// category-related checkboxes. Nothing is selected yet, so the edit buttons start
        /// disabled.
        /// </summary>
        void LoadCategoriesTab()
        {
            var catList = new syscoll.Generic.List<bralevoComboBoxItem>();
            bralevoCategoryListControlHelper.FillComboBox(catList, false, false);
            lbCategories.ItemsSource = catList;
            cbAutoCategorize.IsChecked = Global.Settings.AutoCategorize;
            cbOfferAmazonSync.IsChecked = Global.Settings.OfferAmazonSync;
            UpdateCategoryButtons();
        }

        void RefreshCategories(system.Guid selectID)
        {
            var catList = new syscoll.Generic.List<bralevoComboBoxItem>();
            bralevoCategoryListControlHelper.FillComboBox(catList, false, false);
            lbCategories.ItemsSource = catList;
            // The list is rebuilt from the data and the given ID is reselected. When no item has
            // that ID, Find returns null and the selection is cleared, as after a delete.
            lbCategories.SelectedItem = catList.Find(i => i.ID == selectID);
            UpdateCategoryButtons();
        }

        void UpdateCategoryButtons()
        {
            btnCatDelete.IsEnabled = lbCategories.SelectedItems.Count >= 1;
            btnCatEdit.IsEnabled = lbCategories.SelectedItems.Count >= 1;
            // Delete and edit need at least one selected category, merge needs at least two. Edit
            // acts on SelectedItem, the first one selected.
            btnCatMerge.IsEnabled = lbCategories.SelectedItems.Count >= 2;
        }

        private void LbCategories_SelectionChanged(object sender, syswincontrol.SelectionChangedEventArgs e)
        {
            UpdateCategoryButtons();
        }

        private void AlnerelGuide_Click(object sender, RoutedEventArgs e)
        {
            // Any failure to open the guide is only passed to Global.TrackException and is not
            // shown to the user.
            try { bralevoURLBuilder.OpenURL(bralevoURLBuilder.URLTarget.Alnerel, "Options"); }
            catch (system.Exception ex) { Global.TrackException(ex); }
        }

        private void BtnCatNew_Click(object sender, system.Windows.RoutedEventArgs e)
        {
            var wnd = new EditCategoryWindow(null) { Owner = this };
            // The category itself is written by EditCategoryWindow. On success this dialog only
            // refreshes the list to select the returned CategoryID and raises CategoriesChanged.
            if (wnd.ShowDialog() == true)
            {
                RefreshCategories(wnd.CategoryID);
                CategoriesChanged = true;
                Global.TrackEvent("Settings", "Category", "Created");
            }
        }

        private void BtnCatEdit_Click(object sender, system.Windows.RoutedEventArgs e)
        {
            var item = lbCategories.SelectedItem as bralevoComboBoxItem;
            if (item != null)
            {
                var dataRow = Global.dataStorage.Categories.FindByID(item.ID);
                if (dataRow != null)
                {
                    var wnd = new EditCategoryWindow(dataRow) { Owner = this };
                    if (wnd.ShowDialog() == true)
                    {
                        RefreshCategories(wnd.CategoryID);
                        CategoriesChanged = true;
                        Global.TrackEvent("Settings", "Category", "Edited");
                    }
                }
            }
        }

        private void BtnCatDelete_Click(object sender, system.Windows.RoutedEventArgs e)
        {
            if (lbCategories.SelectedIndex < 0) return;
            if (system_windows.MessageBox.Show(Properties.Resources.ConfirmDeleteCategory,
                Properties.Resources.DeleteCategory, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                return;

            var cats = new system.Collections.Generic.List<CategoriesRow>();
            foreach (bralevoComboBoxItem item in lbCategories.SelectedItems)
                cats.Add(Global.dataStorage.Categories.FindByID(item.ID)!);
            // CategoryActions.Delete changes the data at once and returns the affected account
            // IDs. Marking those accounts as modified waits until SaveCategories in Accept.
            _catModifiedAccounts.UnionWith(CategoryActions.Delete(cats));
            CategoriesChanged = true;
            Global.TrackEvent("Settings", "Category", "Deleted");
            RefreshCategories(system.Guid.Empty);
        }

        private void BtnCatMerge_Click(object sender, system.Windows.RoutedEventArgs e)
        {
            if (lbCategories.SelectedItems.Count < 2) return;

            // SelectedItem is the first of the selected items and becomes the merge target. Its
            // name is offered in the merge dialog, and it stays selected after the refresh.
            var firstItem = lbCategories.SelectedItem as bralevoComboBoxItem;
            if (firstItem == null) return;

            var wnd = new MergeCategoriesWindow(firstItem.Name!) { Owner = this };
            if (wnd.ShowDialog() != true) return;

            var cat = Global.dataStorage.Categories.FindByID(firstItem.ID);
            if (cat == null) return;

            var cats = new system.Collections.Generic.List<CategoriesRow>();
            foreach (bralevoComboBoxItem item in lbCategories.SelectedItems)
                cats.Add(Global.dataStorage.Categories.FindByID(item.ID)!);
            // The list passed to Merge includes the target category itself, together with the name
            // chosen in the merge dialog.
            _catModifiedAccounts.UnionWith(CategoryActions.Merge(cats, cat, wnd.NewName));
            CategoriesChanged = true;
            Global.TrackEvent("Settings", "Category", "Merged");
            RefreshCategories(firstItem.ID);
        }

        /// <summary>
        /// Marks the accounts collected from category deletes and merges, then saves the two
        /// category settings. Each setting is saved only when its value actually changed.
        /// </summary>
        void SaveCategories()
        {
            foreach (var id in _catModifiedAccounts)
                Global.MarkAsModified(id);

            bool newOfferAmazonSyncCheck = cbOfferAmazonSync.IsChecked == true;
            if (Global.Settings.OfferAmazonSync != newOfferAmazonSyncCheck)
            {
                Global.Settings.OfferAmazonSync = newOfferAmazonSyncCheck;
                Global.SaveSettings();
            }

            bool newAutoCat = cbAutoCategorize.IsChecked == true;
            if (Global.Settings.AutoCategorize != newAutoCat)
            {
                bool turnedOn = newAutoCat;
                Global.Settings.AutoCategorize = newAutoCat;
                Global.SaveSettings();
                // When switching on, categorize the open account right away
                // so the user sees the effect immediately.
                if (turnedOn)
                {
                    // Reconsider runs before categorizing. The open account's entries are reported
                    // as written only when at least one entry was categorized, so a run that
                    // changes nothing raises no data event.
                    calraFen.Categorizing.AutoCategorizer.Reconsider();
                    if (Global.CurrentAccount != null
                        && calraFen.Categorizing.AutoCategorizer.RunForAccount(Global.CurrentAccount.ID).Categorized > 0)
                        Global.OnDataWritten(new[] { "entries" });
                }
            }
        }

        /// <summary>
        /// True only while LbObjects_SelectionChanged writes the unit texts. The object LostFocus
        /// handlers return early while it is set, so loading a row is not treated as an edit.
        /// </summary>
        bool _suppressObjEvents;

        /// <summary>
        /// Lists the objects sorted by name and gathers each distinct, non-empty unit and usage
        /// unit into the two editable combo boxes.
        /// </summary>
        void LoadObjectsTab()
        {
            lbObjects.Items.Clear();

            foreach (var row in Global.dataStorage.Objects.Select("",
                Global.dataStorage.Objects.NameColumn.ColumnName))
            {
                var objectsRow = (calraFen.Data.ObjectsRow)row;
                lbObjects.Items.Add(new bralevoItem<system.Guid>(objectsRow.Name, objectsRow.ID));

                AddUnitValue(objectsRow.Unit);
                AddUsageUnitValue(objectsRow.UsageUnit);
            }

            // Selecting the first object raises LbObjects_SelectionChanged, which fills the
            // property panel. With no objects, the panel keeps its initial state.
            if (lbObjects.Items.Count > 0)
                lbObjects.SelectedIndex = 0;
        }

        void AddUnitValue(string value)
        {
            if (!string.IsNullOrEmpty(value) && !cbUnit.Items.Contains(value))
                cbUnit.Items.Add(value);
        }

        void AddUsageUnitValue(string value)
        {
            if (!string.IsNullOrEmpty(value) && !cbUsageUnit.Items.Contains(value))
                cbUsageUnit.Items.Add(value);
        }

        void LbObjects_SelectionChanged(object sender, syswincontrol.SelectionChangedEventArgs e)
        {
            var item = lbObjects.SelectedItem as bralevoItem<system.Guid>;

            propertiesPanel.IsEnabled = item != null;
            btnObjDelete.IsEnabled = item != null;

            if (item == null) return;

            var objectsRow = Global.dataStorage.Objects.FindByID(item.ID);
            if (objectsRow == null) return;

            tbObjName.Text = objectsRow.Name;
            // Only a non-empty unit is added in parentheses after the divider label; a unit of
            // "km" is shown as the label followed by " (km)".
            lblDivider.Content = Properties.Resources.Divider + (objectsRow.Unit != "" ? " (" + objectsRow.Unit + ")" : "");
            tbFactor.Text = objectsRow.IsFactorNull() ? "" : objectsRow.Factor.ToString();
            // Only the combo box texts are guarded. Name and factor are set before the flag is
            // raised.
            _suppressObjEvents = true;
            cbUnit.Text = objectsRow.Unit;
            cbUsageUnit.Text = objectsRow.UsageUnit;
            _suppressObjEvents = false;
        }

        system.Guid GetSelectedObjectId()
        {
            var item = lbObjects.SelectedItem as bralevoItem<system.Guid>;
            return item?.ID ?? system.Guid.Empty;
        }

        void TbObjName_LostFocus(object sender, system_windows.RoutedEventArgs e)
        {
            if (_suppressObjEvents) return;
            var id = GetSelectedObjectId();
            if (id == system.Guid.Empty) return;
            var row = Global.dataStorage.Objects.FindByID(id);
            if (row == null) return;

            // The name is written to the row right away.
            row.Name = tbObjName.Text;
            int selIdx = lbObjects.SelectedIndex;
            // The list entry is replaced with a new item carrying the new name, and the index is
            // selected again so the same object stays selected.
            lbObjects.Items[selIdx] = new bralevoItem<system.Guid>(tbObjName.Text, row.ID);
            lbObjects.SelectedIndex = selIdx;
            ObjectsChanged = true;
        }

        void TbFactor_LostFocus(object sender, system_windows.RoutedEventArgs e)
        {
            if (_suppressObjEvents) return;
            var id = GetSelectedObjectId();
            if (id == system.Guid.Empty) return;
            var row = Global.dataStorage.Objects.FindByID(id);
            if (row == null) return;

            try
            {
                // Global.Evaluate parses the text. Any exception keeps the old factor and shows a
                // warning, and ObjectsChanged stays as it was.
                var x = Global.Evaluate(tbFactor.Text);
                row.Factor = x;
                ObjectsChanged = true;
            }
            catch
            {
                system_windows.MessageBox.Show(Properties.Resources.InvalidNumbericDivider,
                    Properties.Resources.InvalidInput, system_windows.MessageBoxButton.OK,
                    system_windows.MessageBoxImage.Warning);
            }
        }

        void CbUnit_LostFocus(object sender, system_windows.RoutedEventArgs e)
        {
            if (_suppressObjEvents) return;
            var id = GetSelectedObjectId();
            if (id == system.Guid.Empty) return;
            var row = Global.dataStorage.Objects.FindByID(id);
            if (row == null) return;

            // The divider label is rebuilt the same way as on selection, and the new unit is added
            // to the combo box's choices unless it is empty or already listed.
            row.Unit = cbUnit.Text;
            lblDivider.Content = Properties.Resources.Divider + (row.Unit != "" ? " (" + row.Unit + ")" : "");
            AddUnitValue(cbUnit.Text);
            ObjectsChanged = true;
        }

        void CbUsageUnit_LostFocus(object sender, system_windows.RoutedEventArgs e)
        {
            if (_suppressObjEvents) return;
            var id = GetSelectedObjectId();
            if (id == system.Guid.Empty) return;
            var row = Global.dataStorage.Objects.FindByID(id);
            if (row == null) return;

            row.UsageUnit = cbUsageUnit.Text;
            AddUsageUnitValue(cbUsageUnit.Text);
            ObjectsChanged = true;
        }

        private void BtnObjNew_Click(object sender, system_windows.RoutedEventArgs e)
        {
            var row = Global.dataStorage.Objects.NewObjectsRow();
            row.ID = system.Guid.NewGuid();
            row.Name = Properties.Resources.NewAuto;
            row.Unit = Properties.Resources.Kilometer;
            // A new object starts with the NewAuto name, Kilometer as unit, a factor of 100 and
            // Liter as usage unit. It is added to the data table at once and selected through the
            // index returned by Items.Add.
            row.Factor = 100;
            row.UsageUnit = Properties.Resources.Liter;
            Global.dataStorage.Objects.AddObjectsRow(row);

            int idx = lbObjects.Items.Add(new bralevoItem<system.Guid>(row.Name, row.ID));
            lbObjects.SelectedIndex = idx;
            ObjectsChanged = true;
            Global.TrackEvent("Settings", "Object", "Created");
        }

        void BtnObjDelete_Click(object sender, system_windows.RoutedEventArgs e)
        {
            var item = lbObjects.SelectedItem as bralevoItem<system.Guid>;
            if (item == null) return;

            var res = system_windows.MessageBox.Show(
                Properties.Resources.ConfirmDeleteAuto,
                Properties.Resources.ConfirmDeleteAutoTitle,
                system_windows.MessageBoxButton.YesNo, system_windows.MessageBoxImage.Question);
            if (res != MessageBoxResult.Yes) return;

            var row = Global.dataStorage.Objects.FindByID(item.ID);
            if (row != null)
            {
                // Track accounts that need saving
                foreach (var entryRow in row.GetEntriesRows())
                    _objModifiedAccounts.Add(entryRow.AccountID);
                // The entry account IDs are read before Delete is called, since they have to come
                // from the row's related entries.
                row.Delete();
            }

            int idx = lbObjects.SelectedIndex;
            lbObjects.Items.RemoveAt(idx);
            if (lbObjects.Items.Count > 0)
                lbObjects.SelectedIndex = Math.Min(idx, lbObjects.Items.Count - 1);

            ObjectsChanged = true;
            Global.TrackEvent("Settings", "Object", "Deleted");
        }

        /// <summary>
        /// Marks every account whose entries belonged to a deleted object, once per collected ID,
        /// duplicates included.
        /// </summary>
        void SaveObjects()
        {
            foreach (var accountID in _objModifiedAccounts)
                Global.MarkAsModified(accountID);
        }

        system.Collections.Generic.List<Rule>? _rules;

        void LoadRulesTab()
        {
            // Copy all rules for editing
            _rules = new System.Collections.Generic.List<Rule>();
            // The rules are cloned so that editing and deleting here leave Global.AutomatedRules
            // unchanged until SaveRules hands over the edited list.
            foreach (var rule in Global.AutomatedRules)
                _rules.Add((Rule)rule.Clone());

            FillRulesList();
        }

        void FillRulesList()
        {
            lbRules.Items.Clear();
            foreach (var rule in _rules!)
                lbRules.Items.Add(rule);
            UpdateRuleButtons();
        }

        void UpdateRuleButtons()
        {
            bool selected = lbRules.SelectedItem != null;
            btnRuleEdit.IsEnabled = selected;
            btnRuleDelete.IsEnabled = selected;
            btnRuleExecute.IsEnabled = selected;
        }

        void LbRules_SelectionChanged(object sender, syswincontrol.SelectionChangedEventArgs e)
        {
            UpdateRuleButtons();
        }

        void BtnRuleNew_Click(object sender, system_windows.RoutedEventArgs e)
        {
            var wizard = new RulesWizardWindow();
            if (wizard.SetupRule(this, Global.RuleMaster(), null) == true)
            {
                _rules!.Add(wizard.Rule);
                RulesChanged = true;
                FillRulesList();
                Global.TrackEvent("Settings", "Rule", "Created");
            }
        }

        void BtnRuleEdit_Click(object sender, system_windows.RoutedEventArgs e)
        {
            var rule = lbRules.SelectedItem as Rule;
            if (rule == null) return;

            var wizard = new RulesWizardWindow();
            if (wizard.SetupRule(this, Global.RuleMaster(), rule) == true)
            {
                // The wizard's result replaces the old rule at the same position. With A, B, C and
                // B edited to B2, inserting at index 1 gives A, B2, B, C, and removing B gives A,
                // B2, C.
                int idx = _rules!.IndexOf(rule);
                _rules.Insert(idx, wizard.Rule);
                _rules.Remove(rule);
                RulesChanged = true;
                Global.TrackEvent("Settings", "Rule", "Edited");
            }
            // The list is refilled even when the wizard is cancelled, so the rule display is
            // rebuilt either way.
            FillRulesList();
        }

        void BtnRuleDelete_Click(object sender, system_windows.RoutedEventArgs e)
        {
            var rule = lbRules.SelectedItem as Rule;
            if (rule == null) return;

            _rules!.Remove(rule);
            RulesChanged = true;
            FillRulesList();
            Global.TrackEvent("Settings", "Rule", "Deleted");
        }

        void BtnRuleExecute_Click(object sender, system_windows.RoutedEventArgs e)
        {
            var rule = lbRules.SelectedItem as Rule;
            // Runs the selected cloned rule right away, independent of whether the dialog is later
            // accepted.
            if (rule != null)
                RulesWizardWindow.ExecuteRule(rule);
        }

        void SaveRules()
        {
            // Runs only from Accept, replacing the global rules with the edited copies, including
            // any additions, replacements and removals.
            Global.SetRules(_rules);
        }

        protected override void OnClosed(system.EventArgs e)
        {
            base.OnClosed(e);
        }

        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            Accept();
        }

        protected override void OnClosing(system.ComponentModel.CancelEventArgs e)
        {
            // A null DialogResult becomes null when negated and then true through ??, just as
            // false becomes true, so both roll back. Only a DialogResult of true, set by Accept,
            // keeps the changes.
            if (!DialogResult ?? true)
                Global.RejectChanges();

            base.OnClosing(e);
        }
    }
}
