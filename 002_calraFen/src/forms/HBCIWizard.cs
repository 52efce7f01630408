/*
 * Downloads the current account's bank transactions over HBCI and imports them as entries. The
 * constructor fills the target account labels, presets the date range from the last stored entry
 * and builds the list columns. Load creates the TAN dialog, which calls back into WaitForTANAsync.
 * The load button asks for a PIN and calls Hbci.LoadTransactions with the account's connection
 * data and the optional date bounds. It streams the loader's messages into the trace box and shows
 * the result in the list. Import turns each kept transaction into an entries row, runs the
 * download rules on it and commits.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using BinaryComponents.SuperList;
using libfintx;
using Transaction = calraFen.Download.DownloadedTransaction;
using BinaryComponents.SuperList.Sections;
using calraFen.Hbci;
using calraFen.Rules;
using bralevoLib;
using SectionFactory = BinaryComponents.SuperList.Sections.SectionFactory;
using BinaryComponents.WinFormsUtility.Drawing;
using Color = System.Drawing.Color;

namespace calraFen.Hbci
{
    public class HBCIWizardNew : bralevoForm
    {
        #region[Members]
        private RowOverrideExample ro;
        private TANDialog _tanDialog;
        /// <summary>
        /// Result of the last load. A fresh list is assigned before each load, and it becomes null
        /// when the loader reports failure, which FillList and the import button's enabled state
        /// both handle.
        /// </summary>
        private List<Transaction> transactions = new List<Transaction>();

        /// <summary>
        /// Set by any change to the date range controls and cleared when a load starts;
        /// btnImport_Click uses it to warn that the listed transactions may not match the current
        /// range.
        /// </summary>
        private bool m_changed=false;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DateTimePicker fromDateTimePicker;
        private System.Windows.Forms.DateTimePicker toDateTimePicker;
        protected System.Windows.Forms.Button btnLoad;
        private BinaryComponents.SuperList.ListControl bralevoList1;
        private bralevoLib.Line line2;
        private System.Windows.Forms.CheckBox cbImportKnown;
        private System.Windows.Forms.TextBox traceTextBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox cbTo;
        private System.Windows.Forms.CheckBox cbFrom;
        private System.Windows.Forms.Label lblTargetAccount;
        private System.Windows.Forms.Label label2;
        private bralevoLib.Line line3;
        private System.Windows.Forms.Label lblTargetNumber;
        private System.Windows.Forms.Label label3;
        protected System.Windows.Forms.Button btnImport;
        protected System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.PictureBox pbPhotoTan;
        #endregion[/Members]

        #region[Constructers]
        public HBCIWizardNew()
        {
            Global.AcceptChanges();
            InitializeComponent();

            // setup list
            ro = new RowOverrideExample(bralevoList1);
            // Rows compare by transaction Id through the comparer at the end of this file.
            bralevoList1.Items.ObjectComparer = new bralevoImportEntryRowComparer();
            bralevoList1.GroupSectionFont = new Font(bralevoList1.Font, FontStyle.Bold);
            bralevoList1.GroupSectionForeColor = Color.FromArgb(123, 164, 224);
            bralevoList1.GroupSectionTextPlural = calraFen.Properties.Resources.Entries;
            bralevoList1.GroupSectionTextSingular = calraFen.Properties.Resources.Entry;
            bralevoList1.ListSection.GroupIndent = 0;
            bralevoList1.GroupSectionVerticalAlignment = GdiPlusEx.VAlignment.Bottom;
            //get target account
            lblTargetNumber.Text = Global.CurrentAccount.Accountnumber + " - " + Global.CurrentAccount.Bank;
            lblTargetAccount.Text = Global.CurrentAccount.Accountname;

            //get last entry date
            DateTime d = Global.dataStorage.Entries.LastEntryDate(Global.CurrentAccount.ID);
            // These assignments already raise the CheckedChanged and ValueChanged handlers wired
            // in InitializeComponent, so m_changed is true before the first load and is reset only
            // when a load starts.
            cbTo.Checked = true;
            if (d == DateTime.MinValue)
            {
                // With no earlier entries the lower bound is switched off, so a load sends no
                // start date; the picker still shows January 1 of the current year if the user
                // enables it.
                cbFrom.Checked = false;
                fromDateTimePicker.Enabled = false;
                fromDateTimePicker.Value = new DateTime(DateTime.Today.Year, 1, 1);
            }
            else
            {
                cbFrom.Checked = true;
                // The range starts on the last stored entry's date, so that day itself is included
                // in the next download.
                fromDateTimePicker.Value = d;
            }
            toDateTimePicker.Value = DateTime.Today;


            // Anpassen des Titels wg. Importer
            Text = string.Format(calraFen.Properties.Resources.HBCIImportTo, Global.CurrentAccount.Accountname);
            Icon = Properties.StaticResource.calraFen;

            ShowColumns();

        }
        #endregion[/Constructers]

        /// <summary>
        /// Returns true only when the user confirms with OK; Cancel or closing the box yields
        /// false.
        /// </summary>
        internal bool ShowWarning()
        {
            var ret = MessageBox.Show(Properties.Resources.HBCIWarning, Properties.Resources.Confirmation, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
            return ret == DialogResult.OK;
        }

        internal bool HasPreRequisits()
        {
            // Needs an account number, at least one of bank code or BIC, and all of IBAN, HBCI
            // URL, HBCI version and user id; any null or empty one of these makes the result
            // false.
            bool ret = !string.IsNullOrEmpty( Global.CurrentAccount.Accountnumber) &&
                        (!string.IsNullOrEmpty(Global.CurrentAccount.BankCode) ||
                        !string.IsNullOrEmpty(Global.CurrentAccount.Bic)) &&
                        (
                        !string.IsNullOrEmpty(Global.CurrentAccount.Iban) &&
                        !string.IsNullOrEmpty(Global.CurrentAccount.HbciUrl) &&
                        !string.IsNullOrEmpty(Global.CurrentAccount.HbciVersion) &&
                        !string.IsNullOrEmpty(Global.CurrentAccount.HbciUserId)
                        );
            return ret;
        }

        private void HBCIWizard_Load(object sender, EventArgs e)
        {
            btnLoad.Enabled = true;
            // Created once on Load and handed to every later load; it gets WaitForTANAsync as its
            // callback and the picture box for a photo TAN image.
            _tanDialog = new TANDialog(WaitForTANAsync, pbPhotoTan);
        }

        /// <summary>
        /// TAN abfragen
        /// </summary>
        public async Task<string> WaitForTANAsync(TANDialog tanDialog)
        {
            // When the bank sends a matrix code, its bytes are decoded and copied into a new
            // Bitmap, because a GDI+ bitmap needs its source stream, and that stream is disposed
            // when the using blocks end.
            if (tanDialog.MatrixCode != null)
            {
                using (var memory = new MemoryStream(tanDialog.MatrixCode.ImageData))
                using (var source = new System.Drawing.Bitmap(memory))
                {
                    pbPhotoTan.Image = new System.Drawing.Bitmap(source);
                }
            }


            var tan = new TanForm();
            string value = null;
            // A cancelled TanForm leaves value null, and the caller receives that null as the TAN.
            if (tan.ShowDialog() == DialogResult.OK)
            {
                value = tan.Pin;
            }

            // TanForm is modal and already closed here, so the awaited task is complete and the
            // method finishes synchronously.
            string result = await Task.FromResult(value);

            return result;
        }
        #region[Methods]
        private void ShowColumns()
        {
            // Grouped and visible column lists are cleared along with the columns so the set is
            // rebuilt from scratch.
            bralevoList1.Columns.GroupedItems.Clear();
            bralevoList1.Columns.VisibleItems.Clear();
            bralevoList1.Columns.Clear();
            Column col = null;
            // Each column has a raw accessor used for sorting and, where shown differently, a
            // formatted accessor for display.
            col = new Column("EntryDate", Global.dataStorage.Entries.DateColumn.Caption, Global.ScaleX(100), null);
            col.ColumnItemAccessor = new ColumnItemValueAccessor(delegate (object item)
            {
                return ((Transaction)item).ValueDate;
            }
            );
            col.ColumnItemFormattedAccessor = new ColumnItemValueAccessor(delegate (object item)
            {
                Transaction r = (Transaction)item;
                return r.ValueDate.ToShortDateString();
            }
            );
            bralevoList1.Columns.Add(col);

            col = new Column("Recipient", Global.dataStorage.Entries.RecipientColumn.Caption, Global.ScaleX(100), null);
            col.ColumnItemAccessor = new ColumnItemValueAccessor(delegate (object item)
            {
                Transaction r = (Transaction)item;
                return r.PartnerName;
            }
            );
            bralevoList1.Columns.Add(col);

            col = new Column("Purpose", Global.dataStorage.Entries.PurposeColumn.Caption, Global.ScaleX(100), null);
            col.ColumnItemAccessor = new ColumnItemValueAccessor(delegate (object item)
            {
                Transaction r = (Transaction)item;
                return r.Description;
            }
            );
            bralevoList1.Columns.Add(col);

            col = new Column("Amount", Global.dataStorage.Entries.ValueColumn.Caption, Global.ScaleX(100), null);
            col.ColumnItemAccessor = new ColumnItemValueAccessor(delegate (object item)
            {
                Transaction r = (Transaction)item;
                return r.Amount;
            }
            );
            // N2 uses the current culture; for example 1234.5 shows as 1,234.50 under an English
            // culture.
            col.ColumnItemFormattedAccessor = new ColumnItemValueAccessor(delegate (object item)
            {
                Transaction r = (Transaction)item;
                return r.Amount.ToString("N2");
            }
            );
            col.Alignment = BinaryComponents.SuperList.Alignment.Right;
            bralevoList1.Columns.Add(col);

            // The column keyed ValueDate shows InputDate under the booked-at caption, while the
            // column keyed EntryDate shows ValueDate.
            col = new Column("ValueDate", Global.dataStorage.Entries.BookedAtColumn.Caption, Global.ScaleX(100), null);
            col.ColumnItemAccessor = new ColumnItemValueAccessor(delegate (object item)
            {
                Transaction r = (Transaction)item;
                return r.InputDate;
            }
            );
            col.ColumnItemFormattedAccessor = new ColumnItemValueAccessor(delegate (object item)
            {
                Transaction r = (Transaction)item;
                return r.InputDate.ToShortDateString();
            }
            );
            bralevoList1.Columns.Add(col);

            col = new Column("isKnownEntry", Properties.Resources.AlreadyAvailable, Global.ScaleX(100), null);
            col.ColumnItemAccessor = new ColumnItemValueAccessor( (object item) =>
            {
                var t = (Transaction)item;
                // IsKnownEntry is shown as the localized Yes or No text.
                return t.IsKnownEntry ? Properties.Resources.Yes : Properties.Resources.No;
            }
            );
            bralevoList1.Columns.Add(col);

            // Default order is ascending by the first column, the value date.
            bralevoList1.Columns[0].SortOrder = SortOrder.Ascending;
        }


        /// <summary>
        /// Rebuilds the list from transactions; a null result from a failed load leaves it empty.
        /// </summary>
        private void FillList()
        {
            bralevoList1.Items.Clear();
            if (transactions != null)
            {

                bralevoList1.Items.AddRange(transactions);
            }
        }

        /// <summary>
        /// Each transaction that is not skipped becomes a new entries row for the current account.
        /// Rules with origin Download run on each row before it is added, so they can change its
        /// fields. AcceptChanges and the tracking event happen once, and only when at least one row
        /// was added.
        /// </summary>
        private void ImportEntries()
        {
            bool changed = false;

            // evaluate Data
            foreach (Transaction item in transactions)
            {
                // do not import known entries if the check box is not checked
                if (item.IsKnownEntry && !cbImportKnown.Checked) continue;

                Data.EntriesRow newRow = Global.dataStorage.Entries.NewEntriesRow();

                newRow.AccountID = Global.CurrentAccount.ID;
                newRow.CreatedAt = System.DateTime.Now;
                newRow.Date = item.ValueDate;
                newRow.BookedAt = item.InputDate;
                newRow.PayeePayerAcctNo = item.AccountCode;
                newRow.PayeePayerBankCode = item.BankCode;
                newRow.EndToEndId = item.EndToEndId;
                newRow.Purpose = item.Description;
                newRow.Recipient = item.PartnerName;
                newRow.Value = item.Amount;
                Global.ExecuteRules(newRow, RuleOrigin.Download);
                changed = true;
                Global.dataStorage.Entries.AddEntriesRow(newRow);
            }
            if (changed)
            {
                Global.AcceptChanges();
                Global.TrackEvent("HBCI", "Imported");
            }
        }
        #endregion[/Methods]
        #region[Events]
        private async void cmdRefresh_Click(object sender, EventArgs e)
        {
            // The import button, m_changed and the list are reset first, so a failed or cancelled
            // load leaves nothing to import. An unchecked date box passes null and leaves that
            // bound open.
            btnImport.Enabled = false;
            m_changed = false;
            bralevoList1.Items.Clear();
            transactions = new List<Transaction>();
            DateTime? _from = null;
            DateTime? _to = null;

            if (cbFrom.Checked)
                _from = fromDateTimePicker.Value;
            if (cbTo.Checked)
                _to = toDateTimePicker.Value;

            PinForm pan = new PinForm();
            // If the PIN dialog is cancelled, nothing is loaded and FillList below just clears the
            // list.
            if (pan.ShowDialog() == DialogResult.OK)
            {
                string pin = pan.Pin;
                var loader = new calraFen.Hbci.Hbci();

                // A new loader is created per click, and its messages are appended to the trace
                // box.
                loader.OnNewMessage += new NewMessageEventHandler(Loader_OnNewMessage);
                Cursor = Cursors.WaitCursor;
                // Disabling the form blocks a second load while the await is pending; finally
                // restores it even after an exception.
                Enabled = false;
                try
                {
                    transactions = await loader.LoadTransactions(_tanDialog, Global.CurrentAccount.Accountnumber, Global.CurrentAccount.BankCode, Global.CurrentAccount.Bic, Global.CurrentAccount.Iban, Global.CurrentAccount.HbciUrl, Global.CurrentAccount.HbciVersion, Global.CurrentAccount.HbciUserId, pin, _from, _to);
                    // LoadTransactions returns null when synchronization or the transaction
                    // request fails, so Import stays disabled then.
                    btnImport.Enabled = transactions != null;
                    Global.TrackEvent("HBCI", "Loaded");
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString(),Properties.Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // The logged text appends the inner exception's text after the full exception
                    // text.
                    string notify = ex.ToString() + (ex.InnerException == null ? "" : ex.InnerException.ToString());
                    LogMessage(notify);
                    Global.TrackException(ex);
                }
                finally
                {
                    Cursor = Cursors.Arrow;
                    Enabled = true;
                }
            }
            // Runs on every path, including a cancelled PIN dialog and a failed load.
            FillList();
        }

        private void LogMessage(string value)
        {
            // Each message becomes one line; moving the caret to the end scrolls the box to the
            // newest message.
            traceTextBox.Text += value + Environment.NewLine;
            traceTextBox.SelectionStart = traceTextBox.TextLength;
            traceTextBox.ScrollToCaret();
        }

        private void Loader_OnNewMessage(object source, StringEventArgs e)
        {
            LogMessage(e.Value);
        }

        private void cbFrom_CheckedChanged(object sender, EventArgs e)
        {
            m_changed = true;
            // The picker is usable only while its bound is active.
            fromDateTimePicker.Enabled = cbFrom.Checked;
        }

        private void cbTo_CheckedChanged(object sender, EventArgs e)
        {
            m_changed = true;
            toDateTimePicker.Enabled = cbTo.Checked;
        }

        private void cbUpperLower_CheckedChanged(object sender, EventArgs e)
        {
            m_changed = true;

        }

        private void fromDateTimePicker_ValueChanged(object sender, EventArgs e)
        {
            m_changed = true;

        }

        private void toDateTimePicker_ValueChanged(object sender, EventArgs e)
        {
            m_changed = true;

        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            // If the range changed since the last load, the user is asked first; No returns before
            // anything is imported.
            if (m_changed)
            {
                var ret = MessageBox.Show(Properties.Resources.ChangeWithoutRefresh,Properties.Resources.ContinueWithChanges, MessageBoxButtons.YesNo, MessageBoxIcon.Information);
                if (ret == DialogResult.No) return;
            }

            ImportEntries();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }


        #endregion[/Events]

        #region[Designer]
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built layout, which also wires the click, check, value-change and Load
        /// handlers; that is why setting control values in the constructor already raises them.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HBCIWizardNew));
            SectionFactory sectionFactory1 = new SectionFactory();
            this.label1 = new System.Windows.Forms.Label();
            this.cbTo = new System.Windows.Forms.CheckBox();
            this.cbFrom = new System.Windows.Forms.CheckBox();
            this.fromDateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.toDateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.cbImportKnown = new System.Windows.Forms.CheckBox();
            this.bralevoList1 = new BinaryComponents.SuperList.ListControl();
            this.btnLoad = new System.Windows.Forms.Button();
            this.lblTargetNumber = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lblTargetAccount = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.traceTextBox = new System.Windows.Forms.TextBox();
            this.btnImport = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.line2 = new bralevoLib.Line();
            this.line3 = new bralevoLib.Line();
            this.pbPhotoTan = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbPhotoTan)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // cbTo
            // 
            resources.ApplyResources(this.cbTo, "cbTo");
            this.cbTo.Name = "cbTo";
            this.cbTo.UseVisualStyleBackColor = true;
            this.cbTo.CheckedChanged += new System.EventHandler(this.cbTo_CheckedChanged);
            // 
            // cbFrom
            // 
            resources.ApplyResources(this.cbFrom, "cbFrom");
            this.cbFrom.Name = "cbFrom";
            this.cbFrom.UseVisualStyleBackColor = true;
            this.cbFrom.CheckedChanged += new System.EventHandler(this.cbFrom_CheckedChanged);
            // 
            // fromDateTimePicker
            // 
            this.fromDateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            resources.ApplyResources(this.fromDateTimePicker, "fromDateTimePicker");
            this.fromDateTimePicker.Name = "fromDateTimePicker";
            this.fromDateTimePicker.ValueChanged += new System.EventHandler(this.fromDateTimePicker_ValueChanged);
            // 
            // toDateTimePicker
            // 
            this.toDateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            resources.ApplyResources(this.toDateTimePicker, "toDateTimePicker");
            this.toDateTimePicker.Name = "toDateTimePicker";
            this.toDateTimePicker.ValueChanged += new System.EventHandler(this.toDateTimePicker_ValueChanged);
            // 
            // cbImportKnown
            // 
            resources.ApplyResources(this.cbImportKnown, "cbImportKnown");
            this.cbImportKnown.Name = "cbImportKnown";
            this.cbImportKnown.UseVisualStyleBackColor = true;
            // 
            // bralevoList1
            // 
            this.bralevoList1.AllowDrop = true;
            this.bralevoList1.AllowRowDragDrop = false;
            this.bralevoList1.AllowSorting = true;
            this.bralevoList1.AlternatingRowColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.bralevoList1, "bralevoList1");
            this.bralevoList1.BackColor = System.Drawing.SystemColors.Control;
            this.bralevoList1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.bralevoList1.FocusedItem = null;
            this.bralevoList1.GroupSectionFont = null;
            this.bralevoList1.GroupSectionForeColor = System.Drawing.SystemColors.WindowText;
            this.bralevoList1.GroupSectionTextPlural = "Items";
            this.bralevoList1.GroupSectionTextSingular = "Item";
            this.bralevoList1.GroupSectionVerticalAlignment = GdiPlusEx.VAlignment.Top;
            this.bralevoList1.IndentColor = System.Drawing.Color.LightGoldenrodYellow;
            this.bralevoList1.MultiSelect = true;
            this.bralevoList1.Name = "bralevoList1";
            this.bralevoList1.SectionFactory = sectionFactory1;
            this.bralevoList1.SeparatorColor = System.Drawing.Color.FromArgb(123, 164, 224);
            this.bralevoList1.ShowCustomizeSection = false;
            this.bralevoList1.ShowHeaderSection = true;
            // 
            // btnLoad
            // 
            resources.ApplyResources(this.btnLoad, "btnLoad");
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Click += new System.EventHandler(this.cmdRefresh_Click);
            // 
            // lblTargetNumber
            // 
            resources.ApplyResources(this.lblTargetNumber, "lblTargetNumber");
            this.lblTargetNumber.Name = "lblTargetNumber";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // lblTargetAccount
            // 
            resources.ApplyResources(this.lblTargetAccount, "lblTargetAccount");
            this.lblTargetAccount.Name = "lblTargetAccount";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // traceTextBox
            // 
            resources.ApplyResources(this.traceTextBox, "traceTextBox");
            this.traceTextBox.Name = "traceTextBox";
            // 
            // btnImport
            // 
            resources.ApplyResources(this.btnImport, "btnImport");
            this.btnImport.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnImport.Name = "btnImport";
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // line2
            // 
            resources.ApplyResources(this.line2, "line2");
            this.line2.Expandable = false;
            this.line2.Name = "line2";
            // 
            // line3
            // 
            resources.ApplyResources(this.line3, "line3");
            this.line3.Expandable = false;
            this.line3.Name = "line3";
            // 
            // pbPhotoTan
            // 
            resources.ApplyResources(this.pbPhotoTan, "pbPhotoTan");
            this.pbPhotoTan.ErrorImage = Properties.StaticResource.tan;
            this.pbPhotoTan.Image = Properties.StaticResource.tan;
            this.pbPhotoTan.InitialImage = Properties.StaticResource.tan;
            this.pbPhotoTan.Name = "pbPhotoTan";
            this.pbPhotoTan.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbPhotoTan.TabStop = false;
            // 
            // HBCIWizardNew
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbTo);
            this.Controls.Add(this.pbPhotoTan);
            this.Controls.Add(this.cbFrom);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.fromDateTimePicker);
            this.Controls.Add(this.btnImport);
            this.Controls.Add(this.toDateTimePicker);
            this.Controls.Add(this.traceTextBox);
            this.Controls.Add(this.cbImportKnown);
            this.Controls.Add(this.line2);
            this.Controls.Add(this.bralevoList1);
            this.Controls.Add(this.btnLoad);
            this.Controls.Add(this.lblTargetNumber);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.line3);
            this.Controls.Add(this.lblTargetAccount);
            this.Controls.Add(this.label2);
            this.MaximizeBox = false;
            this.Name = "HBCIWizardNew";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.HBCIWizard_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbPhotoTan)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion[/Designer]
    }

    #region[helper]
    /// <summary>
    /// Comparer used for comparing Transaction objects when sorting.
    /// </summary>
    public class bralevoImportEntryRowComparer : System.Collections.IComparer
    {
        /// <summary>
        /// Compare one object with another.
        /// </summary>
        /// <param name="x">The first object to compare.</param>
        /// <param name="y">The second object to compare.</param>
        /// <returns>Returns -1 if x &lt; y; 0 if x = y or 1 if x &gt; y.</returns>
        public int Compare(object x, object y)
        {
            // The objects to compare must always be Transaction objects.
            if (!(x is Transaction) || !(y is Transaction))
                throw new Exception("The object to compare is of the wrong type.");

            // get the current item to compare.
            var itemX = (Transaction)x;

            // get the item to compare againstg.
            var itemY = (Transaction)y;

            // return the sort order.
            return itemX.Id.CompareTo(itemY.Id);
        }
    }
    #endregion[/helper]
}
