/*
 * Imports a delimited text file into the current account's entries through a four-page wizard:
 * pick a file, set the format and preview it, map source columns to entry columns, then check and
 * import. ReadFile parses the file into SourceTable, FillStaticListBox and Assign build the column
 * mapping in listFields, Test turns each source row into a TargetTable row and flags likely
 * duplicates, and Apply copies TargetTable rows into the entry store. ValidatePage drives this
 * order when the user leaves each page, so Apply only works after Test has filled TargetTable.
 * Format options, mappings and create flags are stored per account in the form settings and
 * reloaded on the next run.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.ComponentModel;
using LumenWorks.Framework.IO.Csv;
using bralevoHelper;
using System.Globalization;
using bralevoLib;
using System.IO;
using calraFen.Import;

namespace calraFen
{
    public partial class ImportWizard : WizardForm
    {
        #region Member

        /// <summary>
        /// Preview of the rows to import, shaped like the importable entry columns plus the isKnown
        /// duplicate flag; filled by Test and read by Apply.
        /// </summary>
        private DataTable TargetTable;
        /// <summary>
        /// Raw file contents: a numeric "#" column followed by one string column per CSV field;
        /// rebuilt on every ReadFile.
        /// </summary>
        private DataTable SourceTable;

        /// <summary>
        /// Set to true once Apply adds at least one entry, and reset to false if the import is
        /// rolled back, so the caller can tell whether data changed.
        /// </summary>
        public bool RowsImported;

        /// <summary>
        /// Entry columns the user may map to; InitTargetTable copies only these, in the order they
        /// appear in the Entries table.
        /// </summary>
        private string[] possibleColumns = { Global.dataStorage.Entries.DateColumn.ColumnName,
                                             Global.dataStorage.Entries.RecipientColumn.ColumnName,
                                             Global.dataStorage.Entries.PurposeColumn.ColumnName,
                                             Global.dataStorage.Entries.ValueColumn.ColumnName,
                                             Global.dataStorage.Entries.BookedAtColumn.ColumnName,
                                             Global.dataStorage.Entries.ObjectAmountColumn.ColumnName,
                                             Global.dataStorage.Entries.ObjectCostColumn.ColumnName,
                                             Global.dataStorage.Entries.ObjectNameColumn.ColumnName,
                                             Global.dataStorage.Entries.ObjectValueColumn.ColumnName,
                                             Global.dataStorage.Entries.CategoryNameColumn.ColumnName,
                                             Global.dataStorage.Entries.DebitColumn.ColumnName,
                                             Global.dataStorage.Entries.CreditColumn.ColumnName,
                                             Global.dataStorage.Entries.NotesColumn.ColumnName,
                                             Global.dataStorage.Entries.RecordColumn.ColumnName
                                            };

        /// <summary>
        /// Name of the extra boolean column Test fills from the duplicate check and Apply reads to
        /// skip known rows.
        /// </summary>
        private const string isKnownColumName = "isKnown";
        /// <summary>
        /// Records that ReadFile has run at least once, so leaving the format page does not reread
        /// the file unless needed.
        /// </summary>
        private bool stepFileIsRead = false;
        /// <summary>
        /// Set by any format control change and cleared when the file is reread with the stored
        /// settings; ValidatePage(1) uses it to warn that the preview is stale.
        /// </summary>
        private bool m_changed;
        #endregion
        private ComboBox cbEncoding;
        private Label lblEncoding;

        /// <summary>
        /// Restores the saved format options for the current account, adds the encoding picker in
        /// code, then prepares the target table and buttons.
        /// </summary>
        public ImportWizard()
        {
            InitializeComponent();
            this.BaseTitle = Properties.Resources.Import;
			this.Icon = Properties.StaticResource.calraFen;
            Global.AcceptChanges();

            // Each setting falls back to the designer value of the control, so a first run uses
            // the defaults from the resources.
            tbDelimiter.Text = Global.formSettings.GetSetting<char>(GetFormSettingsKey("ImportWizard.1.ColumnSeparator"), tbDelimiter.Text[0]).ToString();
            tbQuote.Text = Global.formSettings.GetSetting<char>(GetFormSettingsKey("ImportWizard.1.DataDelimiter"), tbQuote.Text[0]).ToString();
            tbRowNumber.Value = Global.formSettings.GetSetting<int>(GetFormSettingsKey("ImportWizard.1.StartLineNumber"), Convert.ToInt32(tbRowNumber.Value));
            cbHeadline.Checked = Global.formSettings.GetSetting<bool>(GetFormSettingsKey("ImportWizard.1.ContainsHeader"), cbHeadline.Checked);
            cbUpperLower.Checked = Global.formSettings.GetSetting<bool>(GetFormSettingsKey("ImportWizard.1.StandarizeCase"), cbUpperLower.Checked);
            cbCreateCategories.Checked = Global.formSettings.GetSetting<bool>(GetFormSettingsKey("ImportWizard.1.CreateCategories"), cbCreateCategories.Checked);
            cbCreateObjekte.Checked = Global.formSettings.GetSetting<bool>(GetFormSettingsKey("ImportWizard.1.CreateObjects"), cbCreateObjekte.Checked);

            cbEncoding = new ComboBox();
            // Repeats the vertical gap between the quote box and the row-number box below the
            // row-number box, so the picker lines up as the next row.
            cbEncoding.Location = new System.Drawing.Point(tbRowNumber.Location.X, tbRowNumber.Bottom + tbRowNumber.Top - tbQuote.Bottom);
            cbEncoding.Width = tbRowNumber.Width * 2;
            // The empty first item means no explicit encoding; ReadFile then relies on byte order
            // mark detection alone.
            cbEncoding.Items.Add("");
            foreach (EncodingInfo encoding in Encoding.GetEncodings())
            {
                cbEncoding.Items.Add(encoding.Name);
            }
            // Code page names are added explicitly because Encoding.GetEncodings may not list
            // them; ReadFile registers the code pages provider before resolving them.
            cbEncoding.Items.AddRange(new object[] { "windows-1250", "windows-1251", "Windows-1252", "windows-1253", "windows-1254", "csISO2022JP", "iso-2022-kr", "shift_jis" });
            cbEncoding.Text = Global.formSettings.GetSetting<string>(GetFormSettingsKey("ImportWizard.1.Encoding"), string.Empty);

            this.tpFormat.Controls.Add(cbEncoding);
            this.lblEncoding = new System.Windows.Forms.Label();
            this.lblEncoding.Text = "Encoding (optional)";
            this.lblEncoding.AutoSize = true;
            this.lblEncoding.Location = new System.Drawing.Point(label7.Location.X, label7.Bottom + label7.Top - label4.Bottom);
            this.tpFormat.Controls.Add(lblEncoding);

            // Loading the saved values above fires the change handlers, which set the flag; it is
            // cleared here so the first visit to the format page does not warn.
            m_changed = false;

            InitTargetTable();
            checkButtons();
            SetCaptions();
        }

        /// <summary>
        /// Makes keys per account by replacing the ".1." placeholder with the current account ID;
        /// for an account whose ID prints as 7, "ImportWizard.1.Mappings" becomes
        /// "ImportWizard.7.Mappings".
        /// </summary>
        private string GetFormSettingsKey(string key)
        {
            return key.Replace(".1.", "." + Global.CurrentAccount.ID.ToString() + ".");
        }


        #region Methods

        /// <summary>
        /// Builds an empty SourceTable with unique column names. A null header array, or one
        /// shorter than count, is replaced by numbered names from the Column resource format.
        /// </summary>
        private void CreateSourceTable(int count, string[] Header)
        {
            string[] sHeader = new string[count];

            if ((Header == null) || (Header.Length < count))
            {
                for (int i = 0; i < count; i++)
                {
                    sHeader[i] = string.Format(Properties.Resources.Column, i);
                }
            }
            else
            {
                sHeader = Header;
            }

            SourceTable = new DataTable();
            SourceTable.Locale = CultureInfo.CurrentCulture;

            // Add column number
            DataColumn column = new DataColumn("#", typeof(Int32));
            SourceTable.Columns.Add(column);

            for (int i = 0; i < count; i++)
            {
                string sColumnName = sHeader[i].Trim();
                int index = 0;

                // Name clashes get a counter suffix: headers "Amount", "Amount", "Amount" become
                // "Amount", "Amount (1)", "Amount (2)", and a header "#" becomes "# (1)" because
                // "#" is already taken.
                while (SourceTable.Columns.Contains(sColumnName))
                {
                    sColumnName = sHeader[i].Trim() + " (" + (++index).ToString() + ")";
                }

                column = new DataColumn(sColumnName, typeof(String));

                SourceTable.Columns.Add(column);
            }
        }

        /// <summary>
        /// Assign needs one target and one source selected; Remove needs a selected mapping row.
        /// </summary>
        private void checkButtons()
        {
            btnAssign.Enabled = (lbTarget.SelectedIndex > -1) && (lbSource.SelectedIndex > -1);
            btnRemove.Enabled = listFields.SelectedItems.Count > 0;
        }

        /// <summary>
        /// Creates TargetTable with the allowed entry columns, copying type, null rule and default,
        /// and binds it to the result grid.
        /// </summary>
        private void InitTargetTable()
        {
            TargetTable = new DataTable();

            foreach (DataColumn col in Global.dataStorage.Entries.Columns)
            {
                if (Array.IndexOf(possibleColumns, col.ColumnName) > -1)
                {
                    DataColumn colEntry = new DataColumn(col.ColumnName, col.DataType);

                    colEntry.AllowDBNull = col.AllowDBNull;
                    colEntry.DefaultValue = col.DefaultValue;

                    // A caption stored in the Columns table takes precedence over the column's own
                    // caption, so the grid and the target list show the same labels the rest of
                    // the program uses.
                    Data.ColumnsRow nCol = Global.dataStorage.Columns.FindByName(col.ColumnName);

                    if (nCol == null)
                    {
                        colEntry.Caption = col.Caption;
                    }
                    else
                    {
                        colEntry.Caption = nCol.Text;
                    }

                    // Expression columns become read-only here; Test relies on this flag to route
                    // Debit, Credit, category and object names through its special branch.
                    colEntry.ReadOnly = !string.IsNullOrEmpty(col.Expression);
                    TargetTable.Columns.Add(colEntry);
                }
            }

            // setup gridview
            dgvTarget.DataSource = TargetTable;
            foreach (DataGridViewColumn gridCol in dgvTarget.Columns)
            {
                gridCol.HeaderText = TargetTable.Columns[gridCol.Index].Caption;
            }

            // the last two columns are made invisible to avoid further complexity
            dgvTarget.Columns[dgvTarget.Columns.Count - 1].Visible = false;
            // These are the last two copied entry columns at this point, before the isKnown column
            // is appended below.
            dgvTarget.Columns[dgvTarget.Columns.Count - 2].Visible = false;

            // add IsKnown entry
            DataColumn colKnown = new DataColumn(isKnownColumName, typeof(bool));

            colKnown.AllowDBNull = true;
            colKnown.DefaultValue = DBNull.Value;
            colKnown.Caption = "Bereits vorhanden";
            colKnown.ReadOnly = true;
            TargetTable.Columns.Add(colKnown);
        }

        /// <summary>
        /// Looks at the targets still unassigned in lbTarget. Returns the date column name if the
        /// date is unmapped, or the value column name when value, debit and credit are all three
        /// unmapped; null means the required fields are covered.
        /// </summary>
        private string CheckRequiredFields()
        {
            int valueOrDebitOrCredit = 0;

            foreach (bralevoItem<string> item in lbTarget.Items)
            {
                if (item.ID == Global.dataStorage.Entries.DateColumn.ColumnName) return item.ID;

                if (item.ID == Global.dataStorage.Entries.ValueColumn.ColumnName || item.ID == Global.dataStorage.Entries.DebitColumn.ColumnName || item.ID == Global.dataStorage.Entries.CreditColumn.ColumnName)
                {
                    valueOrDebitOrCredit++;
                }
            }

            if (valueOrDebitOrCredit >= 3) return Global.dataStorage.Entries.ValueColumn.ColumnName;

            return null;
        }

        /// <summary>
        /// Refills the mapping lists from the current tables, then reapplies saved mappings and
        /// finally matches remaining source columns to targets with the same name.
        /// </summary>
        private void FillStaticListBox()
        {
            listFields.Items.Clear();
            lbTarget.Items.Clear();

            foreach (DataColumn col in TargetTable.Columns)
            {
                if (col.ColumnName == isKnownColumName) continue;
                bralevoItem<string> item = new bralevoItem<string>(col.Caption, col.ColumnName);
                lbTarget.Items.Add(item);
            }

            lbSource.Items.Clear();
            foreach (DataColumn col in SourceTable.Columns)
            {
                if (col.ColumnName == "#") continue;

                lbSource.Items.Add(col.ColumnName);
            }

            // Saved mappings run first and map source column to target text; mappings whose source
            // column is not in this file are skipped.
            Dictionary<string, string> formMaps = Global.formSettings.GetSetting<Dictionary<string, string>>(GetFormSettingsKey("ImportWizard.1.Mappings"), new Dictionary<string, string>());
            foreach (string sourceColumn in formMaps.Keys)
            {
                if (!lbSource.Items.Contains(sourceColumn)) continue;
                Assign(formMaps[sourceColumn], sourceColumn);
            }

            // try to assign available columns by the same name
            // .. go from the down because of the modification in the list itself
            for (int i = lbSource.Items.Count - 1; i >= 0; i--)
            {
                // Assign removes the source from lbSource on a match, so walking backwards keeps
                // the remaining indices valid. Matching is case-insensitive, so a source column
                // "date" maps to a target whose text is "Date".
                Assign(lbSource.Items[i].ToString(), lbSource.Items[i].ToString());
            }

        }

        /// <summary>
        /// Builds the TargetTable preview from SourceTable using the mappings and logs problems to
        /// lbProtokoll. Errors in a single cell are logged and the row continues; errors for the
        /// whole row are logged and the row is left out.
        /// </summary>
        private bool Test()
        {
            // Source columns have no assignments
            if (listFields.Items.Count == 0)
            {
                Form1.DisplayError(Properties.Resources.MapAtLeastOneLine, Properties.Resources.ErrorImporting);
                return (false);
            }

            int i = 0;
            string from = CheckRequiredFields();

            if (!string.IsNullOrEmpty(from))
            {
                Form1.DisplayError(string.Format(Properties.Resources.RequiredImportFieldsError,
                                          Global.dataStorage.Entries.DateColumn.Caption,
                                          Global.dataStorage.Entries.ValueColumn.Caption),
                              Properties.Resources.ErrorImporting);
                return false;
            }

            // BeginLoadData suspends notifications and constraint checks while the rows are
            // rebuilt, and Rows.Clear drops the previous test so rerunning the page does not add
            // rows twice.
            TargetTable.BeginLoadData();
            // Textausgabe löschen
            lbProtokoll.Clear();

            // Virtuelle Tabelle leeren
            TargetTable.Rows.Clear();
            foreach (DataRow SourceRow in SourceTable.Rows)
            {
                DataRow TargetRow;
                i++;
                try
                {
                    TargetRow = TargetTable.NewRow();

                    foreach (ListViewItem item in this.listFields.Items)
                    {
                        try
                        {
                            // An empty source text comes from mapping a target to the Unmap entry;
                            // such mappings are skipped.
                            if (item.SubItems[1].Text != "")
                            {
                                DataColumn col = TargetTable.Columns[item.Tag.ToString()];

                                if (col.ReadOnly)
                                {
                                    // Debit and credit are read-only expression columns, so their
                                    // amount is written to the value column with a sign: debit
                                    // "12,50" gives -12.50 and credit "-3" gives 3 (with a comma
                                    // decimal culture).
                                    if (col.ColumnName == Global.dataStorage.Entries.DebitColumn.ColumnName || col.ColumnName == Global.dataStorage.Entries.CreditColumn.ColumnName)
                                    {
                                        decimal value = 0;
                                        if (!string.IsNullOrEmpty(SourceRow[item.SubItems[1].Text].ToString()))
                                        {
                                            value = ParseNumber(SourceRow[item.SubItems[1].Text].ToString());

                                            // ParseNumber returns zero both for text with no
                                            // number and for a real zero, and both raise the
                                            // not-numeric error, which the catch below logs for
                                            // this cell.
                                            if (value != 0)
                                            {
                                                TargetRow[Global.dataStorage.Entries.ValueColumn.ColumnName] = col.ColumnName == Global.dataStorage.Entries.DebitColumn.ColumnName ? Math.Abs(value) * -1 : Math.Abs(value);
                                            }
                                            else
                                            {
                                                throw new Exception(string.Format(Properties.Resources.ValueNotNumeric, SourceRow[item.SubItems[1].Text].ToString()));
                                            }
                                        }
                                    }
                                    else if (col.ColumnName == Global.dataStorage.Entries.CategoryNameColumn.ColumnName)
                                    {
                                        TargetRow[col.ColumnName] = SourceRow[item.SubItems[1].Text];
                                    }
                                    else if (col.ColumnName == Global.dataStorage.Entries.ObjectNameColumn.ColumnName)
                                    {
                                        TargetRow[col.ColumnName] = SourceRow[item.SubItems[1].Text];
                                    }
                                }
                                else
                                {
                                    if (col.ColumnName == Global.dataStorage.Entries.ValueColumn.ColumnName)
                                    {
                                        decimal value = 0;

                                        if (!string.IsNullOrEmpty(SourceRow[item.SubItems[1].Text].ToString()))
                                        {
                                            value = ParseNumber(SourceRow[item.SubItems[1].Text].ToString());
                                            if (value != 0)
                                            {
                                                TargetRow[Global.dataStorage.Entries.ValueColumn.ColumnName] = value;
                                            }
                                            else
                                            {
                                                throw new Exception(string.Format(Properties.Resources.ValueNotNumeric, SourceRow[item.SubItems[1].Text].ToString()));
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Plain assignment lets the DataTable convert the source
                                        // string to the column type; a failed conversion is logged
                                        // by the catch below.
                                        TargetRow[col.ColumnName] = SourceRow[item.SubItems[1].Text];
                                    }
                                }
                            }
                        }
                        catch (Exception exc)
                        {
                            string sException = exc.InnerException != null ? exc.InnerException.Message : exc.Message;
                            // The log gives the 1-based source row number and 1-based mapping
                            // position, for example row 3, column 2.
                            AddLogLine(string.Format(Properties.Resources.ErrorInLineColumn, i.ToString(), (item.Index + 1).ToString(), sException));
                        }
                    }

                    // check for duplicated ..
                    TargetRow[isKnownColumName] = Global.dataStorage.Entries.CheckForDuplicate((DateTime)TargetRow[Global.dataStorage.Entries.DateColumn.ColumnName],
                                                                                 (decimal)TargetRow[Global.dataStorage.Entries.ValueColumn.ColumnName],
                                                                                 TargetRow[Global.dataStorage.Entries.RecipientColumn.ColumnName].ToString());

                    TargetTable.Rows.Add(TargetRow);
                }
                catch (Exception exc)
                {
                    // log add error
                    AddLogLine(string.Format(Properties.Resources.RowCouldNotBeAdded, i.ToString()) + exc.Message);
                }
            }

            TargetTable.EndLoadData();

            AddLogLine(Properties.Resources.ProcessComplete);
            // Moves the caret to the end so the newest log lines are in view.
            lbProtokoll.SelectionStart = lbProtokoll.Text.Length;
            return true;
        }

        /// <summary>
        /// Splits on spaces and returns the first part that parses, with the current culture, to a
        /// non-zero decimal. Under a culture with comma decimals, "EUR 12,50" gives 12.50 because
        /// "EUR" fails and yields 0; text with no such part returns 0.
        /// </summary>
        private decimal ParseNumber(string value)
        {
            string[] values = value.Split(' ');

            foreach (string teil in values)
            {
                decimal result = 0;
                decimal.TryParse(teil, out result);
                if (result != 0) return result;
            }

            return 0;
        }

        private void AddLogLine(string text)
        {
            lbProtokoll.Text = lbProtokoll.Text + text + Environment.NewLine;
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            if (this.openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                tbPfad.Text = openFileDialog1.FileName;
            }
        }

        /// <summary>
        /// Opens the chosen file with the format options, skips the configured number of leading
        /// lines and loads all records into SourceTable, then shows it in the preview grid. Returns
        /// false only when the file cannot be opened.
        /// </summary>
        private bool ReadFile()
        {
            string filename = tbPfad.Text;

            // Empty boxes are reset to the default separator and quote, because only the first
            // character of each is passed to the CSV reader.
            if (string.IsNullOrEmpty(tbDelimiter.Text)) tbDelimiter.Text = ";";
            if (string.IsNullOrEmpty(tbQuote.Text)) tbQuote.Text = "\"";

            int i = 0;

            StreamReader reader;
            try
            {
                if (!string.IsNullOrEmpty(cbEncoding.Text))
                {
                    // Registering the code pages provider lets names such as windows-1252 resolve
                    // on runtimes that do not include them by default.
                    Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
                    Encoding enc = Encoding.GetEncoding(cbEncoding.Text);
                    // The final true lets a byte order mark in the file override the chosen
                    // encoding.
                    reader = new StreamReader(filename, enc, true);
                }
                else
                {
                    reader = new StreamReader(filename, true);
                }
            }
            catch (Exception exc)
            {
                Form1.DisplayError(Properties.Resources.FileMissingOrNotAccessible + Environment.NewLine + exc.Message, Properties.Resources.ErrorAccessingFile);
                return false;
            }

            // Lines are skipped before the CSV reader sees the stream, so the header, if any, is
            // expected on the first line after the skipped ones.
            for (i = 0; i < tbRowNumber.Value; i++)
            {
                reader.ReadLine();
            }

            CsvReader csv = new
            CsvReader(reader, cbHeadline.Checked, tbDelimiter.Text.ToCharArray()[0], tbQuote.Text.ToCharArray()[0], '"', '#', ValueTrimmingOptions.UnquotedOnly, 4096, null);

            int column = 1;
            string[] sHeaderList = new string[column];

            try
            {
                // If FieldCount throws, column stays 1 and the one-element header array gets
                // "err", so SourceTable has a single "err" column. If only GetFieldHeaders throws,
                // the headers are too short for column and CreateSourceTable generates numbered
                // names instead.
                column = csv.FieldCount;

                sHeaderList = csv.GetFieldHeaders();

                // Rows with fewer fields than the first record get empty strings instead of
                // raising an error.
                csv.MissingFieldAction = MissingFieldAction.ReplaceByEmpty;
            }
            catch (Exception exc)
            {
                Global.LogToFile(exc.ToString());

                sHeaderList[0] = "err";
            }

            CreateSourceTable(column, sHeaderList);

            int quantity = 0;
            try
            {
                while (csv.ReadNextRecord())
                {
                    quantity++;
                    DataRow row = SourceTable.NewRow();

                    // The first column holds a running record number starting at 1.
                    row[0] = quantity;

                    for (int column2 = 0; column2 < column; column2++)
                    {
                        // Line breaks inside quoted fields are turned into spaces and carriage
                        // returns dropped so each value fits on one grid line.
                        StringBuilder sb = new StringBuilder(csv[column2].Replace('\n', ' ').Replace("\r", "").Trim());

                        if (cbUpperLower.Checked)
                        {
                            // With the case option, "MÜLLER GMBH" becomes "Müller Gmbh": the text
                            // is lowered first so that ToTitleCase does not leave all-caps words
                            // as they are.
                            sb = new StringBuilder(CultureInfo.InvariantCulture.TextInfo.ToTitleCase(sb.ToString().ToLowerInvariant()));
                        }

                        row[(column2 + 1)] = sb.ToString();
                    }

                    SourceTable.Rows.Add(row);
                }
            }
            catch (Exception exc)
            {
                Global.LogToFile(exc.ToString());

                // A parse error keeps the rows read so far and adds one row carrying the message
                // in the "err" column, or in the first data column when there is none.
                DataRow row = SourceTable.NewRow();
                if (SourceTable.Columns.Contains("err"))
                    row["err"] = exc.Message;
                else if (SourceTable.Columns.Count > 1)
                    row[1] = exc.Message;
                SourceTable.Rows.Add(row);
            }

            // Set even after a parse error, so leaving the format page does not reread
            // automatically; the user can reread with the read button.
            stepFileIsRead = true;

            dgvSource.DataSource = SourceTable;

            if (reader != null)
            {
                reader.Close();
            }
            return true;
        }

        /// <summary>
        /// Moves the first target whose text matches, ignoring case, out of lbTarget and the source
        /// out of lbSource into a new mapping row. The row shows target text and source name and
        /// keeps the target column name in Tag for Test. Without a match nothing changes.
        /// </summary>
        private void Assign(string target, string source)
        {
            foreach (bralevoItem<string> item in this.lbTarget.Items)
            {
                if (item.Value.ToLowerInvariant() == target.ToLowerInvariant())
                {
                    ListViewItem lvItem = new
                ListViewItem(new string[] { item.Value, source });
                    lvItem.Tag = item.ID;

                    lbTarget.Items.Remove(item);
                    lbSource.Items.Remove(source);

                    listFields.Items.Add(lvItem);

                    break;
                }
            }
        }

        #endregion

        #region Event Handling

        private void btnAssign_Click(object sender, EventArgs e)
        {
            if ((lbTarget.SelectedIndex == -1) || (lbSource.SelectedIndex == -1))
                return;

            // Choosing the Unmap entry creates a mapping with an empty source, which Test skips.
            if (lbSource.SelectedItem.ToString() == Properties.Resources.Unmap)
            {
                Assign(lbTarget.SelectedItem.ToString(), "");
            }
            else
            {
                Assign(lbTarget.SelectedItem.ToString(), lbSource.SelectedItem.ToString());
            }

            checkButtons();
        }

        private void listFields_SelectedIndexChanged(object sender, EventArgs e)
        {
            checkButtons();
        }

        /// <summary>
        /// Writes the tested rows to the entry store as one unit: every entry is added, then the
        /// entry, object and category tables accept their changes together. Any exception rejects
        /// the changes in all three tables and reports the row, column and value being processed.
        /// </summary>
        private bool Apply()
        {

            // An empty TargetTable means Test has not produced rows; DialogResult None keeps the
            // wizard open.
            if (TargetTable.Rows.Count == 0)
            {
                this.DialogResult = DialogResult.None;
                Form1.DisplayError(Properties.Resources.ExecuteTestFirst, Properties.Resources.ErrorImporting);
                return (false);
            }
            string col = "";
            int Row = 0;
            string sValue = "";

            try
            {
                foreach (DataRow row in TargetTable.Rows)
                {
                    Row++;
                    col = "";

                    // Rows the test flagged as already present are skipped unless the user chose
                    // to import duplicates.
                    if (!(bool)row[isKnownColumName] || cbImportDuplicates.Checked)
                    {
                        Data.EntriesRow entry = Global.dataStorage.Entries.NewEntriesRow();

                        entry.AccountID = Global.CurrentAccount.ID;
                        entry.CreatedAt = System.DateTime.Now;
                        // The current time serves as date until a mapped date column overwrites it
                        // in the loop below.
                        entry.Date = System.DateTime.Now;

                        foreach (DataColumn column in TargetTable.Columns)
                        {
                            if (row[column.ColumnName].ToString() != "")
                            {
                                col = column.ColumnName;
                                sValue = row[col].ToString();

                                if (col == Global.dataStorage.Entries.CategoryNameColumn.ColumnName)
                                {
                                    // With category creation on, the type argument is 1 for a
                                    // positive value and -1 otherwise; with it off, or for an
                                    // empty name, it is 0.
                                    int columnType = (cbCreateCategories.Checked) && (row[col].ToString() != "") ? (((decimal)row[Global.dataStorage.Entries.ValueColumn.ColumnName] > 0) ? 1 : -1) : 0;

                                    Guid? catID = Global.dataStorage.Categories.FindByName(row[col].ToString(), columnType);

                                    if (catID.HasValue)
                                    {
                                        entry.CategoryID = catID.Value;
                                    }
                                }
                                else if (col == Global.dataStorage.Entries.ObjectNameColumn.ColumnName)
                                {
                                    Guid? objID = Global.dataStorage.Objects.FindByName(row[col].ToString(), cbCreateObjekte.Checked);
                                    if (objID.HasValue)
                                    {
                                        entry.ObjectID = objID.Value;
                                    }
                                }
                                else if (col != Global.dataStorage.Entries.DebitColumn.ColumnName && col != Global.dataStorage.Entries.CreditColumn.ColumnName && col != isKnownColumName)
                                {
                                    entry[col] = row[col];
                                }
                            }
                        }

                        // Import rules run on the filled entry before it is added, so they see the
                        // mapped values.
                        Global.ExecuteRules(entry, Rules.RuleOrigin.Import);
                        Global.dataStorage.Entries.AddEntriesRow(entry);

                        RowsImported = true;
                    }
                }

                Global.dataStorage.Entries.AcceptChanges();
                Global.dataStorage.Objects.AcceptChanges();
                Global.dataStorage.Categories.AcceptChanges();
            }
            catch (Exception exc)
            {
                RowsImported = false;
                Form1.DisplayError(string.Format(Properties.Resources.ErrorImportingUndoing, Row.ToString(), col, sValue) + Environment.NewLine + exc.ToString(), Properties.Resources.ErrorImporting);

                Global.dataStorage.Entries.RejectChanges();
                Global.dataStorage.Objects.RejectChanges();
                Global.dataStorage.Categories.RejectChanges();

                return (false);
            }

            return (true);
        }

        /// <summary>
        /// Fills the placeholder in the object checkbox caption with the resource text.
        /// </summary>
        private void SetCaptions()
        {
            cbCreateObjekte.Text = cbCreateObjekte.Text.Replace("XXX", Properties.Resources.Autos);
        }

        #endregion

        #region External

        /// <summary>
        /// Moves the shared preview grid and its caption onto the page being shown, so pages 1 to 3
        /// all display the source data without a second grid.
        /// </summary>
        protected override void ActivatePage(int piPageNumber)
        {
            Control p = null;
            switch (piPageNumber)
            {
                case 0:
                    Global.TrackEvent("ImportWizard", "Started", "Select File");
                    break;

                case 1:
                    Global.TrackEvent("ImportWizard", "Step 2", "Format");
                    lblSourceCaption.Parent = dgvSource.Parent = p = this.tpFormat;
                    break;

                case 2:
                    Global.TrackEvent("ImportWizard", "Step 3", "Assign");
                    lblSourceCaption.Parent = dgvSource.Parent = p = this.tpAssign;
                    break;

                case 3:
                    Global.TrackEvent("ImportWizard", "Step 4", "Validate");
                    lblSourceCaption.Parent = dgvSource.Parent = p = this.tpFinish;
                    break;
            }
        }

        /// <summary>
        /// Runs when the user leaves a page; returning false keeps the wizard on that page. Page 0
        /// reads the file, page 1 checks the preview and builds the mapping lists, page 2 saves
        /// mappings and runs Test, page 3 runs Apply.
        /// </summary>
        protected override bool ValidatePage(int piPageNumber)
        {
            switch (piPageNumber)
            {
                case 0:
                    if (string.IsNullOrEmpty(tbPfad.Text) || !File.Exists(tbPfad.Text))
                    {
                        MessageBox.Show(this, Properties.Resources.SelectFileFirst, Properties.Resources.MissingFile, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return (false);
                    }

                    return ReadFile();

                case 1:
                    if (!stepFileIsRead && !ReadFile())
                    {
                        return false;
                    }

                    // Format options changed since the last read are not applied until the read
                    // button is pressed; this asks whether to continue with the old preview.
                    if (m_changed && MessageBox.Show(Properties.Resources.ChangeWithoutRefresh, Properties.Resources.ContinueWithChanges, MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.No)
                    {
                        return false;
                    }

                    if (SourceTable.Rows.Count == 0)
                    {
                        MessageBox.Show(this, Properties.Resources.NoRowsToImport, Properties.Resources.WrongFormat, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }

                    // Rebuilds the mapping lists on every pass, so returning to this page and
                    // moving forward again resets the mapping to saved and same-name matches.
                    FillStaticListBox();
                    break;

                case 2:
                    {
                        Dictionary<string, string> Mappings = new Dictionary<string, string>();

                        for (int i = 0; i < listFields.Items.Count; i++)
                        {
                            // Keyed by source column, so two mappings from the same source keep
                            // only the last one.
                            Mappings[listFields.Items[i].SubItems[1].Text] = listFields.Items[i].SubItems[0].Text;
                        }

                        Global.formSettings.StoreSetting(GetFormSettingsKey("ImportWizard.1.Mappings"), Mappings);
                        Global.formSettings.StoreSetting(GetFormSettingsKey("ImportWizard.1.CreateCategories"), cbCreateCategories.Checked);
                        Global.formSettings.StoreSetting(GetFormSettingsKey("ImportWizard.1.CreateObjects"), cbCreateObjekte.Checked);

                        return Test();
                    }

                case 3:
                    Global.TrackEvent("ImportWizard", "Finished", null);
                    return Apply();
            }
            return true;
        }

        #endregion

        /// <summary>
        /// Saves the current format options for the account, clears the stale flag and rereads the
        /// file with them.
        /// </summary>
        private void btnReadFormattedFile_Click(object sender, EventArgs e)
        {

            if (string.IsNullOrEmpty(tbDelimiter.Text)) tbDelimiter.Text = ";";
            if (string.IsNullOrEmpty(tbQuote.Text)) tbQuote.Text = "\"";
            Global.formSettings.StoreSetting(GetFormSettingsKey("ImportWizard.1.ColumnSeparator"), tbDelimiter.Text[0]);
            Global.formSettings.StoreSetting(GetFormSettingsKey("ImportWizard.1.DataDelimiter"), tbQuote.Text[0]);
            Global.formSettings.StoreSetting(GetFormSettingsKey("ImportWizard.1.StartLineNumber"), Convert.ToInt32(tbRowNumber.Value));
            Global.formSettings.StoreSetting(GetFormSettingsKey("ImportWizard.1.ContainsHeader"), cbHeadline.Checked);
            Global.formSettings.StoreSetting(GetFormSettingsKey("ImportWizard.1.StandarizeCase"), cbUpperLower.Checked);
            Global.formSettings.StoreSetting(GetFormSettingsKey("ImportWizard.1.Encoding"), cbEncoding.Text);
            m_changed = false;

            ReadFile();
        }

        /// <summary>
        /// Returns the selected mapping's target and source to their lists; the target goes back
        /// with its text and column name as stored in the mapping row.
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            if (listFields.SelectedItems.Count > 0)
            {
                ListViewItem item = listFields.SelectedItems[0];
                lbTarget.Items.Add(new bralevoItem<string>(item.Text, item.Tag.ToString()));
                lbSource.Items.Add(item.SubItems[1].Text);
                listFields.Items.Remove(item);
            }
        }

        /// <summary>
        /// All five change handlers only mark the preview as stale for the check in
        /// ValidatePage(1).
        /// </summary>
        private void tbSeperator_TextChanged(object sender, EventArgs e)
        {
            m_changed = true;
        }

        private void tbDelimiter_TextChanged(object sender, EventArgs e)
        {
            m_changed = true;
        }

        private void cbHeadline_CheckedChanged(object sender, EventArgs e)
        {
            m_changed = true;
        }

        private void cbUpperLower_CheckedChanged(object sender, EventArgs e)
        {
            m_changed = true;
        }

        private void tbRowNumber_ValueChanged(object sender, EventArgs e)
        {
            m_changed = true;
        }
    }
}
