/*
 * A four-page wizard reads a CSV, text or .xlsx file into SourceTable, lets the user map its
 * columns to target columns, previews the converted rows in TargetTable, and then imports them
 * into the current account. Next and Finish first run ValidatePage for the page being left.
 * Leaving page 0 reads the file, page 1 rebuilds the mapping lists, page 2 saves the mappings and
 * format and runs Test, and page 3 runs Apply. mappingItems holds the mappings; sourceRows shows
 * the same assignment per source column; ruleMappings holds those mappings that have two or more
 * sources. suppressSourceRowEvents stops programmatic edits from being mirrored back as user
 * edits.
 */
using calraFen;
using calraFen.Import;
using valbeZa.Properties;
using Microsoft.Win32;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace valbeZa
{
    public partial class ImportWizardWindow
    {
        /// <summary>
        /// Created empty in InitTargetTable, filled by Test, and read by Apply and
        /// ShowPayPalBalance.
        /// </summary>
        private DataTable TargetTable;
        /// <summary>
        /// Null until a ReadFile call succeeds; FillStaticListBox and page 1 validation dereference
        /// it, relying on the file having been read on page 0.
        /// </summary>
        private DataTable SourceTable;
        /// <summary>
        /// Result of PayPalReport.PrepareFor for the last read file, or null if none was returned;
        /// ReadFile clears it before every read.
        /// </summary>
        private PayPalReportResult payPalReport;
        /// <summary>
        /// Makes PayPalReport.Map run once per read, even if FillStaticListBox runs again when the
        /// user goes back to page 1 and forward; ReadFile resets it.
        /// </summary>
        private bool payPalMapped;
        /// <summary>
        /// Set only by a successful ReadFile; if it is still false, page 1 validation reads the
        /// file itself.
        /// </summary>
        private bool stepFileIsRead;
        /// <summary>
        /// Set by the format control handlers, cleared by the constructor and by ReadFile; while
        /// set, leaving page 1 asks before going on with the stale preview.
        /// </summary>
        private bool m_changed;
        private int currentPage;
        private const int pageCount = 4;
        /// <summary>
        /// Null until Test has run; dgvTarget_AutoGeneratingColumn then drops every column missing
        /// from this set.
        /// </summary>
        private System.Collections.Generic.ISet<string> shownTargetPreviewColumns;
        /// <summary>
        /// While true, SourceRow_PropertyChanged ignores changes, so rebuilding the rows or
        /// clearing one from code does not run RewireMapping.
        /// </summary>
        private bool suppressSourceRowEvents;
        /// <summary>
        /// Indexed by page number 0 to 3 and filled in the constructor; DisplayCurrentPage uses the
        /// entry for the title.
        /// </summary>
        private readonly string[] pageCaptions = new string[pageCount];

        /// <summary>
        /// Bound by the assignment rows; its first entry, "do not import", carries the empty
        /// string, which every other method treats as "no target".
        /// </summary>
        public ObservableCollection<bralevoHelper.bralevoItem<string>> TargetOptions { get; } = new ObservableCollection<bralevoHelper.bralevoItem<string>>();
        private readonly ObservableCollection<SourceRow> sourceRows = new ObservableCollection<SourceRow>();
        /// <summary>
        /// One mapping per target column, each with its ordered list of source column names; this
        /// is what Test, Save and the arrange buttons work on.
        /// </summary>
        private readonly ObservableCollection<ImportMapping> mappingItems = new ObservableCollection<ImportMapping>();
        /// <summary>
        /// Kept in step by RefreshRulePanelFor; its CollectionChanged event toggles the "no rules"
        /// hint.
        /// </summary>
        private readonly ObservableCollection<ImportMapping> ruleMappings = new ObservableCollection<ImportMapping>();
        /// <summary>
        /// Case-insensitive, so a column name matches whatever its casing.
        /// </summary>
        private readonly System.Collections.Generic.HashSet<string> hiddenTargetPreviewColumns = new System.Collections.Generic.HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// True only when ImportEngine.Apply reported more than zero imported rows.
        /// </summary>
        public bool RowsImported { get; private set; }

        public ImportWizardWindow(string filePath = "")
        {
            InitializeComponent();
            calraFen.Global.AcceptChanges();

            pageCaptions[0] = valbeZa.Properties.Resources.ImportWizardPageSelect;
            pageCaptions[1] = valbeZa.Properties.Resources.ImportWizardPageFormat;
            pageCaptions[2] = valbeZa.Properties.Resources.ImportWizardPageAssign;
            pageCaptions[3] = valbeZa.Properties.Resources.ImportWizardPageFinish;
            sourceRowsItems.ItemsSource = sourceRows;
            ruleItems.ItemsSource = ruleMappings;
            // The handler is attached after ItemsSource is set; UpdateNoRulesHint is called once
            // by hand because the empty collection raises no event.
            ruleMappings.CollectionChanged += RuleMappings_CollectionChanged;
            UpdateNoRulesHint();

            InitializeEncoding();
            // Loads the format stored for the current account; Format() builds one from the
            // controls, which still hold their designer defaults at this point.
            var format = ImportFormat.Load(calraFen.Global.formSettings, calraFen.Global.CurrentAccount.ID, Format());
            tbDelimiter.Text = format.Delimiter.ToString();
            tbQuote.Text = format.Quote.ToString();
            tbRowNumber.Text = format.SkipLines.ToString(CultureInfo.InvariantCulture);
            cbHeadline.IsChecked = format.HasHeader;
            cbUpperLower.IsChecked = format.NormalizeCase;
            cbCreateCategories.IsChecked = format.CreateCategories;
            cbCreateObjekte.IsChecked = format.CreateObjects;
            cbEncoding.Text = format.Encoding;

            if (!string.IsNullOrEmpty(filePath))
            {
                tbPfad.Text = filePath;
                // A path passed in is handled like one chosen in the file dialog, including
                // delimiter detection.
                AutoDetectDelimiterIfNotPreset();
            }

            // Assigning the format controls above can raise their change handlers, so the flag is
            // cleared only after all of them are set.
            m_changed = false;
            InitTargetTable();
            SetCaptions();
            DisplayCurrentPage(0);
        }

        private void AutoDetectDelimiterIfNotPreset()
        {
            // Detection runs only for a non-.xlsx path and only if no delimiter is stored for the
            // account, so a saved choice is never overwritten.
            var path = tbPfad.Text;
            if (string.IsNullOrEmpty(path) || path.ToLowerInvariant().EndsWith(".xlsx"))
                return;
            if (ImportFormat.HasDelimiter(calraFen.Global.formSettings, calraFen.Global.CurrentAccount.ID))
                return;
            // Uses the current encoding, skip count and quote (falling back to a double quote if
            // the box is empty); if null comes back, the text box keeps its value.
            var detected = CsvImporter.DetectDelimiter(path, cbEncoding.Text, ParseSkipLines(), tbQuote.Text.Length > 0 ? tbQuote.Text[0] : '"');
            if (detected.HasValue)
                tbDelimiter.Text = detected.Value.ToString();
        }

        private void InitializeEncoding()
        {
            // The empty first entry lets the encoding be left blank; CsvImporter receives that
            // text as it is.
            cbEncoding.Items.Add(string.Empty);
            foreach (var enc in System.Text.Encoding.GetEncodings())
                cbEncoding.Items.Add(enc.Name);
            // These names are added after the system list, so some may appear twice in the combo
            // box.
            cbEncoding.Items.Add("windows-1250");
            cbEncoding.Items.Add("windows-1251");
            cbEncoding.Items.Add("Windows-1252");
            cbEncoding.Items.Add("windows-1253");
            cbEncoding.Items.Add("windows-1254");
            cbEncoding.Items.Add("csISO2022JP");
            cbEncoding.Items.Add("iso-2022-kr");
            cbEncoding.Items.Add("shift_jis");
        }

        /// <summary>
        /// Only the first character of the delimiter and quote boxes is used, with ';' and '"' when
        /// a box is empty; for example, a delimiter text of "|;" gives '|'.
        /// </summary>
        private ImportFormat Format() => new ImportFormat
        {
            Delimiter = tbDelimiter.Text.Length > 0 ? tbDelimiter.Text[0] : ';',
            Quote = tbQuote.Text.Length > 0 ? tbQuote.Text[0] : '"',
            SkipLines = ParseSkipLines(),
            HasHeader = cbHeadline.IsChecked.GetValueOrDefault(),
            NormalizeCase = cbUpperLower.IsChecked.GetValueOrDefault(),
            Encoding = cbEncoding.Text,
            CreateCategories = cbCreateCategories.IsChecked.GetValueOrDefault(),
            CreateObjects = cbCreateObjekte.IsChecked.GetValueOrDefault()
        };

        /// <summary>
        /// Puts the resource text in place of the "XXX" placeholder in the checkbox caption.
        /// </summary>
        private void SetCaptions() => cbCreateObjekte.Content = cbCreateObjekte.Content.ToString().Replace("XXX", valbeZa.Properties.Resources.Autos);

        private void InitTargetTable()
        {
            // A new table is created each time, so this also drops any rows a previous Test put
            // in.
            TargetTable = ImportEngine.CreateTargetTable(true);
            hiddenTargetPreviewColumns.Clear();
            var totalColumnCount = TargetTable.Columns.Count;
            // The second and third columns from the end are hidden in the preview; with 10 columns
            // these are indexes 8 and 7. Tables with fewer than three columns hide none.
            if (totalColumnCount >= 3)
            {
                hiddenTargetPreviewColumns.Add(TargetTable.Columns[totalColumnCount - 2].ColumnName);
                hiddenTargetPreviewColumns.Add(TargetTable.Columns[totalColumnCount - 3].ColumnName);
            }
            // Setting the view makes the grid generate its columns, so the hidden set must be
            // filled first.
            dgvTarget.ItemsSource = TargetTable.DefaultView;
        }

        private void FillStaticListBox()
        {
            // The flag stays set until the finally block, so an exception during the rebuild
            // cannot leave the row handlers switched off.
            suppressSourceRowEvents = true;
            try
            {
                // Handlers are removed before the rows are dropped, so old rows no longer call
                // RewireMapping.
                foreach (var row in sourceRows)
                    row.PropertyChanged -= SourceRow_PropertyChanged;
                sourceRows.Clear();
                mappingItems.Clear();
                ruleMappings.Clear();
                TargetOptions.Clear();
                TargetOptions.Add(new bralevoHelper.bralevoItem<string>(valbeZa.Properties.Resources.ImportWizardDoNotImport, string.Empty));

                foreach (DataColumn column in TargetTable.Columns)
                {
                    // "isKnown" and "#" are never offered as targets.
                    if (column.ColumnName == "isKnown" || column.ColumnName == "#")
                        continue;
                    TargetOptions.Add(new bralevoHelper.bralevoItem<string>(column.Caption, column.ColumnName));
                }

                // Saved mappings are matched against the current file's headers,
                // case-insensitively and without "#".
                var sourceHeaders = new System.Collections.Generic.HashSet<string>(
                    SourceTable.Columns.Cast<DataColumn>().Where(c => c.ColumnName != "#").Select(c => c.ColumnName),
                    StringComparer.OrdinalIgnoreCase);
                // The dictionary is keyed by target column, ignoring case; AutoMap and
                // PayPalReport.Map then add to or change it before it is copied into mappingItems.
                var extraMappings = ImportMappingsStore.Load(calraFen.Global.formSettings, calraFen.Global.CurrentAccount.ID, TargetTable, sourceHeaders)
                    .ToDictionary(m => m.TargetColumnName, StringComparer.OrdinalIgnoreCase);
                ImportColumnNames.AutoMap(extraMappings, SourceTable, TargetTable);
                if (payPalReport != null && !payPalMapped)
                {
                    PayPalReport.Map(extraMappings, SourceTable, TargetTable);
                    payPalMapped = true;
                }
                foreach (var mapping in extraMappings.Values)
                {
                    mappingItems.Add(mapping);
                    // Only targets that combine two or more source columns appear in the rules
                    // panel.
                    if (mapping.Sources.Count >= 2)
                        ruleMappings.Add(mapping);
                }

                foreach (DataColumn column in SourceTable.Columns)
                {
                    if (column.ColumnName == "#")
                        continue;
                    var sourceRow = new SourceRow { SourceColumnName = column.ColumnName };
                    // If several mappings list this source, the first one found becomes the row's
                    // target; a source with no mapping starts at "do not import".
                    var assigned = extraMappings.Values.FirstOrDefault(m => m.Sources.Contains(column.ColumnName));
                    // InitializeTarget raises no event, so building the row does not trigger
                    // RewireMapping.
                    sourceRow.InitializeTarget(assigned?.TargetColumnName ?? string.Empty);
                    sourceRow.PropertyChanged += SourceRow_PropertyChanged;
                    sourceRows.Add(sourceRow);
                }
            }
            finally
            {
                suppressSourceRowEvents = false;
            }
            // Called once more after the rebuild, because ruleMappings may have been cleared and
            // refilled.
            UpdateNoRulesHint();
        }

        private void SourceRow_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (suppressSourceRowEvents)
                return;
            // Only changes of the target choice rewire the mappings.
            if (e.PropertyName != nameof(SourceRow.TargetColumnName))
                return;
            var row = (SourceRow)sender;
            RewireMapping(row.SourceColumnName, row.PreviousTargetColumnName, row.TargetColumnName);
        }

        private void RewireMapping(string source, string oldTargetColumn, string newTargetColumn)
        {
            // The source is first taken out of its old mapping; a mapping left with no sources is
            // dropped, and RefreshRulePanelFor then removes it from the rules panel too.
            if (!string.IsNullOrEmpty(oldTargetColumn))
            {
                var old = mappingItems.FirstOrDefault(m => m.TargetColumnName == oldTargetColumn);
                if (old != null && old.Sources.Remove(source))
                {
                    old.NotifySourcesChanged();
                    if (old.Sources.Count == 0)
                        mappingItems.Remove(old);
                    RefreshRulePanelFor(old);
                }
            }
            if (!string.IsNullOrEmpty(newTargetColumn))
            {
                // A target chosen for the first time gets a new mapping; concatenation is allowed
                // only for text columns, with a single space as the default separator.
                var mapping = mappingItems.FirstOrDefault(m => m.TargetColumnName == newTargetColumn);
                if (mapping == null)
                {
                    mapping = new ImportMapping
                    {
                        TargetColumnName = newTargetColumn,
                        Target = ImportMappingsStore.GetTargetCaption(newTargetColumn, TargetTable),
                        CanConcat = ImportMappingsStore.IsTextColumn(newTargetColumn, TargetTable),
                        Separator = " ",
                        Combine = CombineMode.Concat
                    };
                    mappingItems.Add(mapping);
                }
                // Choosing the same target again does not add the source twice; the new source
                // goes to the end of the list. Example: moving "Text2" from "Memo" to "Payee",
                // where Payee already has "Text1", leaves Payee with [Text1, Text2], so Payee
                // joins the rules panel.
                if (!mapping.Sources.Contains(source))
                {
                    mapping.Sources.Add(source);
                    mapping.NotifySourcesChanged();
                }
                RefreshRulePanelFor(mapping);
            }
        }

        /// <summary>
        /// Keeps the "Rules" panel in sync with which target columns actually have
        /// two or more source columns mapped to them.
        /// </summary>
        private void RefreshRulePanelFor(ImportMapping mapping)
        {
            if (mapping == null)
                return;
            // A mapping that was removed from mappingItems is never shown, even if it still lists
            // sources.
            bool shouldShow = mapping.Sources.Count >= 2 && mappingItems.Contains(mapping);
            bool isShown = ruleMappings.Contains(mapping);
            if (shouldShow && !isShown)
                ruleMappings.Add(mapping);
            else if (!shouldShow && isShown)
                ruleMappings.Remove(mapping);
        }

        private void RuleMappings_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            UpdateNoRulesHint();
        }

        private void UpdateNoRulesHint()
        {
            // This is null if called before InitializeComponent has created the label.
            if (lblNoRulesHint == null)
                return;
            lblNoRulesHint.Visibility = ruleMappings.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
        }

        private bool Test()
        {
            // At least one mapping is needed, and MissingRequiredColumn must return null; its
            // message names the date and value columns.
            if (mappingItems.Count == 0)
            {
                MessageBox.Show(valbeZa.Properties.Resources.MapAtLeastOneLine, valbeZa.Properties.Resources.ErrorImporting, MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            if (ImportEngine.MissingRequiredColumn(mappingItems) != null)
            {
                MessageBox.Show(string.Format(valbeZa.Properties.Resources.RequiredImportFieldsError,
                    calraFen.Global.dataStorage.Entries.DateColumn.Caption,
                    calraFen.Global.dataStorage.Entries.ValueColumn.Caption),
                    valbeZa.Properties.Resources.ErrorImporting, MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            // The log is cleared, then FillTarget converts the rows and returns the problems it
            // found, one log line each.
            lbProtokoll.Text = string.Empty;
            foreach (var problem in ImportEngine.FillTarget(SourceTable, TargetTable, mappingItems))
                AddLogLine(problem.ToString());
            shownTargetPreviewColumns = ImportEngine.PreviewColumns(mappingItems);
            // Setting the source to null and back makes the grid generate its columns again, so
            // the new shownTargetPreviewColumns take effect.
            dgvTarget.ItemsSource = null;
            dgvTarget.ItemsSource = TargetTable.DefaultView;
            ShowPayPalBalance();
            AddLogLine(valbeZa.Properties.Resources.ProcessComplete);
            // The caret and scroll position move to the end, so the last log lines are in view.
            lbProtokoll.CaretIndex = lbProtokoll.Text.Length;
            lbProtokoll.ScrollToEnd();
            return true;
        }

        /// <summary>
        /// Shows the PayPal report's notice, followed by the balance mismatch reported
        /// for the rows that are going to be imported, if there is one.
        /// </summary>
        private void ShowPayPalBalance()
        {
            if (payPalReport == null || TargetTable == null)
                return;
            // The check covers only the rows that would be imported with the current duplicates
            // setting, so the text changes when that box is clicked.
            var mismatch = payPalReport.BalanceCheck(
                calraFen.Global.CurrentAccount.ID,
                ImportEngine.RowsToImport(TargetTable, cbImportDuplicates.IsChecked.GetValueOrDefault()));
            txtPayPalReport.Text = mismatch == null
                ? payPalReport.Notice
                : payPalReport.Notice + Environment.NewLine + mismatch;
        }

        private void cbImportDuplicates_Click(object sender, RoutedEventArgs e)
        {
            // Recomputes the balance check for the new duplicates setting without running Test
            // again.
            ShowPayPalBalance();
        }

        private void AddLogLine(string text) => lbProtokoll.Text += text + Environment.NewLine;

        private void btnOpen_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new OpenFileDialog
            {
                Filter = "Import Files (.csv;.xlsx;.txt)|*.csv;*.xlsx;*.txt|All files|*.*",
                CheckFileExists = true
            };
            if (dialog.ShowDialog(this) == true)
            {
                tbPfad.Text = dialog.FileName;
                AutoDetectDelimiterIfNotPreset();
            }
        }

        /// <summary>
        /// Text is parsed with the current culture; a negative or unreadable value gives 0. For
        /// example, "-3" and "abc" both give 0, and "2" gives 2.
        /// </summary>
        private int ParseSkipLines() => int.TryParse(tbRowNumber.Text, NumberStyles.Integer, CultureInfo.CurrentCulture, out int v) ? Math.Max(0, v) : 0;

        private bool ReadFile()
        {
            var filePath = tbPfad.Text;
            // Empty boxes are filled with the same defaults Format() uses, so the importer and the
            // saved format agree.
            if (string.IsNullOrEmpty(tbDelimiter.Text)) tbDelimiter.Text = ";";
            if (string.IsNullOrEmpty(tbQuote.Text)) tbQuote.Text = "\"";

            bralevoImporter importer;
            // The file type is chosen only by a case-insensitive ".xlsx" ending; any other file is
            // read as delimited text, and only then are the delimiter, quote and encoding controls
            // shown.
            if (!filePath.ToLowerInvariant().EndsWith(".xlsx"))
            {
                importer = new CsvImporter
                {
                    delimiter = tbDelimiter.Text,
                    quote = tbQuote.Text,
                    forceTitleCase = cbUpperLower.IsChecked.GetValueOrDefault(),
                    hasHeaders = cbHeadline.IsChecked.GetValueOrDefault(),
                    skipLines = ParseSkipLines(),
                    importFilePath = filePath,
                    encoding = cbEncoding.Text
                };
                tbDelimiter.Visibility = Visibility.Visible;
                tbQuote.Visibility = Visibility.Visible;
                cbEncoding.Visibility = Visibility.Visible;
                lblEncoding.Visibility = Visibility.Visible;
            }
            else
            {
                importer = new ExcelImporter
                {
                    hasHeaders = cbHeadline.IsChecked.GetValueOrDefault(),
                    skipLines = ParseSkipLines(),
                    forceTitleCase = cbUpperLower.IsChecked.GetValueOrDefault(),
                    importFilePath = filePath
                };
                tbDelimiter.Visibility = Visibility.Collapsed;
                tbQuote.Visibility = Visibility.Collapsed;
                cbEncoding.Visibility = Visibility.Collapsed;
                lblEncoding.Visibility = Visibility.Collapsed;
            }

            // PayPal state is reset before reading, so a failed read leaves no report from an
            // earlier file.
            txtPayPalReport.Visibility = Visibility.Collapsed;
            payPalReport = null;
            payPalMapped = false;
            try
            {
                SourceTable = importer.ReadFile();
                payPalReport = PayPalReport.PrepareFor(calraFen.Global.CurrentAccount, SourceTable);
                txtPayPalReport.Text = payPalReport?.Notice ?? string.Empty;
                txtPayPalReport.Visibility = payPalReport != null ? Visibility.Visible : Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                // After any exception the message is shown, and stepFileIsRead and m_changed keep
                // their earlier values.
                MessageBox.Show(ex.Message, valbeZa.Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            stepFileIsRead = true;
            // Clearing the flag here also undoes the change marks caused by the default delimiter
            // and quote filled in above.
            m_changed = false;
            // All three pages show the same source view.
            dgvSource.ItemsSource = SourceTable?.DefaultView;
            dgvSourceAssign.ItemsSource = SourceTable?.DefaultView;
            dgvSourceFinish.ItemsSource = SourceTable?.DefaultView;
            return true;
        }

        private bool Apply()
        {
            // With no target rows (Test not yet run, or it produced none), nothing is applied.
            if (TargetTable.Rows.Count == 0)
            {
                MessageBox.Show(valbeZa.Properties.Resources.ExecuteTestFirst, valbeZa.Properties.Resources.ErrorImporting, MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            try
            {
                // Duplicates, category creation and object creation are taken from the checkboxes
                // as they stand when Finish is pressed.
                RowsImported = ImportEngine.Apply(
                    TargetTable,
                    calraFen.Global.CurrentAccount.ID,
                    cbImportDuplicates.IsChecked.GetValueOrDefault(),
                    cbCreateCategories.IsChecked.GetValueOrDefault(),
                    cbCreateObjekte.IsChecked.GetValueOrDefault()) > 0;
            }
            catch (ImportApplyException ex)
            {
                RowsImported = false;
                // The message names the row, column and value that failed and adds the inner
                // exception text.
                MessageBox.Show(string.Format(valbeZa.Properties.Resources.ErrorImportingUndoing, ex.Row.ToString(), ex.Column, ex.Value) + Environment.NewLine + ex.InnerException, valbeZa.Properties.Resources.ErrorImporting, MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            return true;
        }

        private void btnSourceUp_Click(object sender, RoutedEventArgs e)
        {
            // The button's Tag carries the source column name; other senders or tags are ignored.
            if (!(sender is System.Windows.Controls.Button button) || !(button.Tag is string source))
                return;
            var mapping = mappingItems.FirstOrDefault(mi => mi.Sources.Contains(source));
            if (mapping == null)
                return;
            int index = mapping.Sources.IndexOf(source);
            // A source already first, or not found, stays where it is.
            if (index <= 0)
                return;
            mapping.Sources.Move(index, index - 1);
            mapping.NotifySourcesChanged();
        }

        private void btnSourceDown_Click(object sender, RoutedEventArgs e)
        {
            if (!(sender is System.Windows.Controls.Button button) || !(button.Tag is string source))
                return;
            var mapping = mappingItems.FirstOrDefault(mi => mi.Sources.Contains(source));
            if (mapping == null)
                return;
            int index = mapping.Sources.IndexOf(source);
            // A source already last stays where it is; index -1 is excluded as well.
            if (index < 0 || index >= mapping.Sources.Count - 1)
                return;
            mapping.Sources.Move(index, index + 1);
            mapping.NotifySourcesChanged();
        }

        private void btnSourceRemove_Click(object sender, RoutedEventArgs e)
        {
            if (!(sender is System.Windows.Controls.Button button) || !(button.Tag is string source))
                return;
            var mapping = mappingItems.FirstOrDefault(mi => mi.Sources.Contains(source));
            if (mapping == null)
                return;
            // The source is removed from the mapping here, directly.
            mapping.Sources.Remove(source);
            mapping.NotifySourcesChanged();

            var sourceRow = sourceRows.FirstOrDefault(r => r.SourceColumnName == source);
            if (sourceRow != null)
            {
                // The row's choice is cleared with events suppressed, so SourceRow_PropertyChanged
                // does not rewire a mapping that has already been updated.
                suppressSourceRowEvents = true;
                try
                {
                    sourceRow.TargetColumnName = string.Empty;
                }
                finally
                {
                    suppressSourceRowEvents = false;
                }
            }

            // An empty mapping is dropped, and RefreshRulePanelFor takes it out of the rules
            // panel; with one source left, it also leaves the panel.
            if (mapping.Sources.Count == 0)
                mappingItems.Remove(mapping);
            RefreshRulePanelFor(mapping);
        }

        private void ActivatePage(int pageNumber)
        {
            // Only reports which page was opened; page numbers outside 0 to 3 report nothing.
            switch (pageNumber)
            {
                case 0:
                    calraFen.Global.TrackEvent("ImportWizard", "Started", "Select File");
                    break;
                case 1:
                    calraFen.Global.TrackEvent("ImportWizard", "Step 2", "Format");
                    break;
                case 2:
                    calraFen.Global.TrackEvent("ImportWizard", "Step 3", "Assign");
                    break;
                case 3:
                    calraFen.Global.TrackEvent("ImportWizard", "Step 4", "Validate");
                    break;
            }
        }

        private bool ValidatePage(int pageNumber)
        {
            switch (pageNumber)
            {
                case 0:
                    // Page 0 needs an existing file and reads it every time the page is left, so
                    // each read resets the PayPal state.
                    if (string.IsNullOrEmpty(tbPfad.Text) || !File.Exists(tbPfad.Text))
                    {
                        MessageBox.Show(this, valbeZa.Properties.Resources.SelectFileFirst, valbeZa.Properties.Resources.MissingFile, MessageBoxButton.OK, MessageBoxImage.Warning);
                        return false;
                    }
                    return ReadFile();
                case 1:
                    // The file is read here if page 0 did not read it; a user who has changed the
                    // format without reading again must confirm.
                    if (!stepFileIsRead && !ReadFile())
                        return false;
                    if (m_changed && MessageBox.Show(valbeZa.Properties.Resources.ChangeWithoutRefresh, valbeZa.Properties.Resources.ContinueWithChanges, MessageBoxButton.YesNo, MessageBoxImage.Information) == MessageBoxResult.No)
                        return false;
                    if (SourceTable.Rows.Count == 0)
                    {
                        MessageBox.Show(this, valbeZa.Properties.Resources.NoRowsToImport, valbeZa.Properties.Resources.WrongFormat, MessageBoxButton.OK, MessageBoxImage.Warning);
                        return false;
                    }
                    // The mapping lists are rebuilt from the stored mappings each time page 1 is
                    // left.
                    FillStaticListBox();
                    return true;
                case 2:
                    // Mappings and format are stored before Test runs, so they are kept even if
                    // Test refuses.
                    ImportMappingsStore.Save(calraFen.Global.formSettings, calraFen.Global.CurrentAccount.ID, mappingItems);
                    Format().SaveTakeOver(calraFen.Global.formSettings, calraFen.Global.CurrentAccount.ID, true);
                    return Test();
                case 3:
                    calraFen.Global.TrackEvent("ImportWizard", "Finished", null);
                    return Apply();
            }
            // Reached for any other index, including pageCount from btnFinish_Click, which is
            // accepted.
            return true;
        }

        private void DisplayCurrentPage(int pageIndex)
        {
            // Out-of-range requests are ignored, so Previous on page 0 does nothing.
            if (pageIndex < 0 || pageIndex >= pageCount)
                return;
            currentPage = pageIndex;

            pageSelect.Visibility = currentPage == 0 ? Visibility.Visible : Visibility.Collapsed;
            pageFormat.Visibility = currentPage == 1 ? Visibility.Visible : Visibility.Collapsed;
            pageAssign.Visibility = currentPage == 2 ? Visibility.Visible : Visibility.Collapsed;
            pageFinish.Visibility = currentPage == 3 ? Visibility.Visible : Visibility.Collapsed;

            // A page with no caption shows only the plain import title.
            Title = (string.IsNullOrEmpty(pageCaptions[currentPage]) ? valbeZa.Properties.Resources.Import : valbeZa.Properties.Resources.Import + " - " + pageCaptions[currentPage]);
            ActivatePage(currentPage);

            btnPrevious.IsEnabled = (currentPage > 0);
            btnNext.IsEnabled = (currentPage < (pageCount - 1));
            btnFinish.IsEnabled = (currentPage == (pageCount - 1));
        }

        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            if (!ValidatePage(currentPage))
                return;

            // For a PayPal report the format and assignment steps are validated right
            // away; the wizard stops on the first of them that fails and otherwise goes
            // straight to the finish page.
            if (currentPage == 0 && payPalReport != null)
            {
                calraFen.Global.TrackEvent("ImportWizard", "Step 2-3", "Skipped for PayPal report");
                // Example: if page 1 passes but Test fails on page 2, page 2 is shown; if both
                // pass, the finish page (3) is shown.
                DisplayCurrentPage(!ValidatePage(1) ? 1 : !ValidatePage(2) ? 2 : pageCount - 1);
                return;
            }

            DisplayCurrentPage(currentPage + 1);
        }

        private void btnPrevious_Click(object sender, RoutedEventArgs e) => DisplayCurrentPage(currentPage - 1);

        private void btnFinish_Click(object sender, RoutedEventArgs e)
        {
            // Finish is enabled only on the last page, so this normally validates page 3, which
            // runs Apply, and then index pageCount, which ValidatePage accepts. The dialog closes
            // only if every step passes.
            for (int i = currentPage; i <= pageCount; i++)
            {
                if (!ValidatePage(i))
                    return;
            }
            DialogResult = true;
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
        }

        /// <summary>
        /// Stores the reading format and reads the file again; a successful read clears m_changed,
        /// so page 1 gives no stale-preview warning.
        /// </summary>
        private void btnReadFormattedFile_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(tbDelimiter.Text)) tbDelimiter.Text = ";";
            if (string.IsNullOrEmpty(tbQuote.Text)) tbQuote.Text = "\"";
            Format().SaveReading(calraFen.Global.formSettings, calraFen.Global.CurrentAccount.ID);
            ReadFile();
        }

        // Marks the already-loaded preview as out of date whenever one of the
        // format controls changes.
        private void tbSeperator_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e) => m_changed = true;
        private void tbDelimiter_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e) => m_changed = true;
        private void cbHeadline_CheckedChanged(object sender, RoutedEventArgs e) => m_changed = true;
        private void cbUpperLower_CheckedChanged(object sender, RoutedEventArgs e) => m_changed = true;
        private void tbRowNumber_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e) => m_changed = true;

        /// <summary>
        /// Uses the source column's caption as the DataGrid header text instead of
        /// the column name the grid binds to.
        /// </summary>
        private void dgvSource_AutoGeneratingColumn(object sender, System.Windows.Controls.DataGridAutoGeneratingColumnEventArgs e)
        {
            if (SourceTable != null && SourceTable.Columns.Contains(e.PropertyName))
                e.Column.Header = SourceTable.Columns[e.PropertyName].Caption;
        }

        /// <summary>
        /// After <see cref="Test"/>, only the columns returned by
        /// <see cref="ImportEngine.PreviewColumns"/> are shown. Before the first
        /// <see cref="Test"/> run every column is shown. The helper columns collected
        /// in <see cref="InitTargetTable"/> and the "#" column are always hidden.
        /// </summary>
        private void dgvTarget_AutoGeneratingColumn(object sender, System.Windows.Controls.DataGridAutoGeneratingColumnEventArgs e)
        {
            if (hiddenTargetPreviewColumns.Contains(e.PropertyName)
                || e.PropertyName == "#"
                || (shownTargetPreviewColumns != null && !shownTargetPreviewColumns.Contains(e.PropertyName)))
            {
                e.Cancel = true;
                return;
            }
            if (TargetTable != null && TargetTable.Columns.Contains(e.PropertyName))
                e.Column.Header = TargetTable.Columns[e.PropertyName].Caption;
        }

        private void SelectAllTextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (sender is System.Windows.Controls.TextBox textBox)
                textBox.SelectAll();
        }

        private void SelectAllTextBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The first click on an unfocused box is marked handled, so it does not place the
            // caret; focusing the box raises GotKeyboardFocus, which selects all its text.
            if (sender is System.Windows.Controls.TextBox textBox && !textBox.IsKeyboardFocusWithin)
            {
                e.Handled = true;
                textBox.Focus();
            }
        }

        /// <summary>
        /// One assignment row per source column, bound to the target choice; it keeps the previous
        /// target so RewireMapping knows which mapping to take the source out of.
        /// </summary>
        private sealed class SourceRow : INotifyPropertyChanged
        {
            private string _targetColumnName = string.Empty;

            public string SourceColumnName { get; set; } = string.Empty;

            public string PreviousTargetColumnName { get; private set; } = string.Empty;

            public string TargetColumnName
            {
                get => _targetColumnName;
                set
                {
                    // Null counts as empty, and setting the current value raises nothing. For
                    // example, "" then "Payee" leaves Previous at ""; then "Memo" leaves Previous
                    // at "Payee".
                    var newValue = value ?? string.Empty;
                    if (_targetColumnName == newValue)
                        return;
                    PreviousTargetColumnName = _targetColumnName;
                    _targetColumnName = newValue;
                    Raise(nameof(TargetColumnName));
                }
            }

            /// <summary>
            /// Sets the current and previous target to the same value without raising
            /// PropertyChanged, so the first user change is rewired from this starting value.
            /// </summary>
            public void InitializeTarget(string target)
            {
                _targetColumnName = target ?? string.Empty;
                PreviousTargetColumnName = _targetColumnName;
            }

            public event PropertyChangedEventHandler PropertyChanged;

            private void Raise(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
