/*
 * Collects the fields of one entry and writes them into Global.dataStorage as a new or edited
 * EntriesRow. The fields are date, amount or formula, recipient, purpose, category, transfer
 * account or split lines, tags, object readings and extra data. Fill loads an existing row into
 * the controls, either for editing (editItemID set, cancel enabled) or as a template for a new
 * entry. Submit validates the input, may create a missing category, and then calls SaveEntry,
 * which builds the row with its split and tag rows, runs the manual rules and links a transfer's
 * contra entry. The Value property yields the signed amount used by validation, saving and the
 * recipient label, while three tab buttons switch between three panels placed on top of each
 * other.
 */
using System;
using System.Windows.Forms;
using static calraFen.Data;
using System.Drawing;
using korLib;
using bralevoHelper;
using System.Collections.Specialized;
using calraFen.Rules;
using System.Collections.Generic;
using PopupTest;
using System.ComponentModel;
using calraFen.Properties;

namespace calraFen
{
    public partial class EntryControl : UserControl
    {
        private IContainer components;
        private TextBox tbPreis;
        private Label lblObjekt;
        private TextBox tbMenge;
        private ComboBox cbObjekte;
        private Label lblMenge;
        private Label lblStand;
        private Label lblPreis;
        private TextBox tbStand;
        private Label label3;
        private ComboBox cbColors;
        private Label label2;
        private DateTimePicker dtpValueDate;
        private CheckBox cbFavorit;
        private SaveCancelControl saveCancelControl3;
        private Label lblCreatedAt;
        private Label label4;
        private TextBox tbNotes;
        private Label label5;
        private TextBox tbFormula;
        private Label label6;
        private DataGridViewComboBoxColumn dataGridViewComboBoxColumn1;
        protected TextBox tbZweck;
        protected TextBox tbBetrag;
        protected ErrorProvider errorProvider1;
        protected bralevoComboBox korComboBox1;
        private Label lblCategory;
        private Label label21;
        private Label lblValue;
        private Label label8;
        private DateTimePicker tbDatum;
        private RadioButton rbAus;
        private RadioButton rbEin;
        private Label lblRecipient;
        private TextBox tbEmpfaenger;
        private ComboBox cbAccounts;
        private Panel pMain;
        private Label label1;
        private LinkLabel btnSplit;
        private bralevoCompleteTextBox tbTags;
        private Label label9;
        private Panel panel3;
        private Panel panel2;
        private RadioButton rbEntry;
        private RadioButton rbTransfer;
        private RadioButton rbSplit;
        private Panel panel4;
        private Panel panel5;
        private Panel panel7;
        private Panel panel6;
        private korTabButton btnMisc;
        private korTabButton btnEntry;
        private korTabButton btnAuto;
        private Panel pAuto;
        private Panel pMisc;
        private Label label7;
        private TextBox tbRecord;
        /// <summary>
        /// Raised after a successful save with the ID of the written entry, whether it was new or
        /// edited.
        /// </summary>
        public event EventHandler<korEventArgs<Guid>> DataWritten;
        /// <summary>
        /// Guid.Empty means the control is creating a new entry. Any other value is the ID of the
        /// row being edited, set by Fill and cleared again by AllowCancel(false).
        /// </summary>
        Guid editItemID = Guid.Empty;

        /// <summary>
        /// Split lines of the current entry. The same instance is kept for the control's lifetime
        /// and is refilled in place by the split dialog and by Fill.
        /// </summary>
        SplitEntryList SplitItems = new SplitEntryList();

        public EntryControl()
        {
            InitializeComponent();
            Global.RefreshAutocomplete += Global_RefreshAutocomplete;
            // All three tab panels get the same scaled position and size, so they overlap exactly
            // and TabChanged only has to toggle their visibility.
            pAuto.Location = pMisc.Location = pMain.Location = new Point(0, Global.ScaleY(31));
            pAuto.Size = pMisc.Size = pMain.Size = new Size(Global.ScaleX(907), Global.ScaleY(141));
            SetStyle(ControlStyles.DoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            btnEntry.Selected = true;

            // Lets the category box trigger the same submit path as pressing Enter in the other
            // fields.
            korComboBox1.Submit += new EventHandler(KorComboBox1_Submit);
        }

        private void KorComboBox1_Submit(object sender, EventArgs e)
        {
            Submit();
        }

        private void EntryControl_Paint(object sender, PaintEventArgs e)
        {
            if (!Visible)
            {
                return;
            }
            // Fills and outlines the area below the tab buttons, starting one pixel above their
            // lower edge so the border meets them.
            Pen bsk1 = new Pen(new SolidBrush(Color.FromArgb(101, 147, 207)));
            Rectangle r1 = new Rectangle(0, btnEntry.Height - 1, ClientRectangle.Width - 1, ClientRectangle.Height - btnEntry.Height);

            e.Graphics.FillRectangle(new SolidBrush(bralevoLib.bralevoLib.colorTable.ToolStripGradientBegin), r1);
            e.Graphics.DrawRectangle(bsk1, r1);

        }

        /// <summary>
        /// Rebuilds the suggestion lists of the recipient and purpose boxes from the global
        /// collections. Clearing first avoids adding duplicates on repeated refreshes; the tag box
        /// gets the tag collection assigned directly.
        /// </summary>
        private void Global_RefreshAutocomplete(object sender, AutoCompleteEventArgs e)
        {
            this.tbEmpfaenger.AutoCompleteCustomSource.Clear();
            this.tbEmpfaenger.AutoCompleteCustomSource.AddRange(Global.recipient.Cast<string>().ToArray());
            this.tbZweck.AutoCompleteCustomSource.Clear();
            this.tbZweck.AutoCompleteCustomSource.AddRange(Global.purpose.Cast<string>().ToArray());
            tbTags.AutoCompleteCustomSource = Global.tags;
        }

        /// <summary>
        /// True when the outgoing direction is checked. The setter sets both radio buttons
        /// explicitly so the pair never ends up with neither or both checked.
        /// </summary>
        private bool isExpense
        {
            get
            {
                return rbAus.Checked;
            }
            set
            {
                rbAus.Checked = value;
                rbEin.Checked = !value;
            }
        }

        private DateTime Date
        {
            get
            {
                return tbDatum.Value;
            }
            set
            {
                tbDatum.Value = value;
            }
        }

        private string Recipient
        {
            get
            {
                return tbEmpfaenger.Text;
            }
            set
            {
                tbEmpfaenger.Text = value;
            }
        }

        string Record
        {
            get
            {
                return tbRecord.Text;
            }
            set
            {
                tbRecord.Text = value;
            }
        }

        /// <summary>
        /// Reflects the transfer radio button. Setting it checks rbTransfer, which unchecks its
        /// siblings in the same panel and lets TypeChanged swap the category box for the account
        /// list.
        /// </summary>
        bool isTransfer
        {
            get
            {
                return rbTransfer.Checked;
            }
            set
            {
                rbTransfer.Checked = true;
            }
        }

        bool isSplitEntry
        {
            get
            {
                return rbSplit.Checked;
            }
            set
            {
                rbSplit.Checked = true;
            }
        }
        /// <summary>
        /// Returns the ID of the selected account, or Guid.Empty when nothing or the blank first
        /// entry is selected. The setter picks the item with a matching ID and leaves the selection
        /// unchanged if none matches.
        /// </summary>
        private Guid TransferAccountID
        {
            get
            {
                if (cbAccounts.SelectedItem != null)
                {
                    return ((bralevoItem<Guid>)cbAccounts.SelectedItem).ID;
                }
                return Guid.Empty;
            }
            set
            {
                foreach (bralevoItem<Guid> item in cbAccounts.Items)
                {
                    if (item.ID == value)
                    {
                        cbAccounts.SelectedItem = item;
                    }
                }
            }
        }

        /// <summary>
        /// A category counts as new when no list item is selected but non-blank text has been typed
        /// into the box. Submit then offers to create it.
        /// </summary>
        public bool isNewCategory
        {
            get
            {
                return korComboBox1.SelectedIndex == -1 && korComboBox1.Text.Trim() != "";
            }
        }

        /// <summary>
        /// Falls back to the typed text when no list item is selected, which is how a new category
        /// gets its name.
        /// </summary>
        public string CategoryName
        {
            get
            {
                if (korComboBox1.SelectedItem != null)
                {
                    return ((bralevoComboBoxItem)korComboBox1.SelectedItem).Name;
                }
                return korComboBox1.Text;
            }
        }

        public Guid CategoryID
        {
            get
            {
                if (korComboBox1.SelectedItem != null)
                {
                    return ((bralevoComboBoxItem)korComboBox1.SelectedItem).ID;
                }
                return Guid.Empty;
            }
            // Guid.Empty clears both the selection and the typed text, so neither hasCategory nor
            // isNewCategory stays true afterwards.
            set
            {
                if(value.Equals(Guid.Empty))
                {
                    korComboBox1.SelectedItem = null;
                    korComboBox1.Text = "";
                    return;
                }
                korComboBox1.SelectItem(value);
            }
        }

        public bool hasCategory
        {
            get
            {
                return this.korComboBox1.SelectedItem != null;
            }
        }

        public string Purpose
        {
            get
            {
                return tbZweck.Text;
            }
            set
            {
                tbZweck.Text = value;
            }
        }

        void ShowCategories()
        {
            // Selection and text are cleared before the list is rebuilt so no stale item or typed
            // name survives. BeginUpdate/EndUpdate suppress redrawing while the items are filled.
            korComboBox1.Text = "";
            korComboBox1.SelectedIndex = -1;
            korComboBox1.BeginUpdate();
            bralevoComboBox.FillComboBox(this.korComboBox1.Items);
            korComboBox1.EndUpdate();
        }

        /// <summary>
        /// When the ChangeByCategory setting is on, picking a category switches the direction:
        /// Income categories check the incoming button, every other type checks the outgoing one.
        /// </summary>
        protected void cbKategorie_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (korComboBox1.SelectedItem != null)
            {
                if (Global.Settings.ChangeByCategory)
                {
                    rbEin.Checked = ((bralevoComboBoxItem)korComboBox1.SelectedItem).Type == bralevoComboBoxItem.ItemType.Income;
                    rbAus.Checked = ((bralevoComboBoxItem)korComboBox1.SelectedItem).Type != bralevoComboBoxItem.ItemType.Income;
                }
            }
        }

        internal void ShowAccounts()
        {
            cbAccounts.Items.Clear();
            // A blank item with Guid.Empty is always placed first, so a transfer target can be
            // deselected and TransferAccountID then reads as Guid.Empty.
            cbAccounts.Items.Add(new bralevoItem<Guid>("", Guid.Empty));
            foreach (AccountsRow account in Global.dataStorage.Accounts)
            {
                cbAccounts.Items.Add(new bralevoItem<Guid>(account.Accountname, account.ID));
            }
        }

        /// <summary>
        /// The direction buttons are shown only in SplitInput mode. There the sign comes from these
        /// buttons rather than from the typed amount, as applied in Value and SaveEntry.
        /// </summary>
        internal void SetInputMode()
        {
            rbEin.Visible = rbAus.Visible = Global.Settings.SplitInput;
        }

        /// <summary>
        /// Returns the raw amount text only when it is not a plain decimal. SaveEntry stores this
        /// as the entry's Formula, so a plain number such as "12" gives "" while text that only
        /// Global.EvaluateDateFormula understands is kept. A zero Value also gives "".
        /// </summary>
        public string ValueString
        {
            get
            {
                if (Value == 0)
                {
                    return "";
                }
                try
                {
                    Convert.ToDecimal(tbBetrag.Text);
                    return "";
                }
                catch
                {
                    return tbBetrag.Text;
                }
            }
        }
        /// <summary>
        /// Computes the signed amount. A split entry takes the sum of its lines; otherwise the text
        /// is evaluated against the value date, and any evaluation failure leaves 0, which Submit
        /// reports as an invalid amount.
        /// </summary>
        public decimal Value
        {
            get
            {
                decimal value = 0;
                if(isSplitEntry)
                {
                    value = SplitItems.Sum;
                }
                else
                {
                    try
                    {
                        value = Global.EvaluateDateFormula(tbBetrag.Text, dtpValueDate.Value);
                    }
                    catch { }
                }
                // In SplitInput mode, and in the designer or before settings exist, the typed sign
                // is discarded and the direction buttons decide it. For example, "-20" gives 20
                // with incoming checked and -20 with outgoing checked. Otherwise the sign is taken
                // from the text as typed.
                if (DesignMode || Global.Settings == null || Global.Settings.SplitInput)
                {
                    value = Math.Abs(value);
                    if (rbAus.Checked)
                    {
                        value *= -1;
                    }
                }
                return value;
            }
            set
            {
                tbBetrag.Text = value.ToString(Global.AlternatingNumberFormat);
            }
        }

        /// <summary>
        /// Shows the split total in the amount box, which TypeChanged makes read-only for split
        /// entries. The text change also runs DirectionChanged.
        /// </summary>
        private void CalculateSplitSum()
        {
            if (isSplitEntry)
            {
                tbBetrag.Text = SplitItems.Sum.ToString();
            }
        }

        /// <summary>
        /// Prepares the tag box, loads all lists through Refresh, binds the colour choices and then
        /// asks Global to refresh the autocomplete data.
        /// </summary>
        public void Init()
        {
            tbTags.Initialize();
            Refresh();
            cbColors.DataSource = Global.entryColors;
            Global.DoRefreshAutocomplete(false);
        }

        /// <summary>
        /// Besides repainting, reloads objects, input mode, accounts and categories from the data
        /// store. Because ShowCategories clears the category box, any category chosen or typed
        /// before the call is lost.
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();
            ShowObjects();
            SetInputMode();
            ShowAccounts();
            ShowCategories();
        }

        private void ShowObjects()
        {
            // Index 0 is a plain empty string, not a bralevoItem. Every code path that casts items
            // therefore starts at index 1 or checks the index first.
            cbObjekte.Items.Clear();
            cbObjekte.Items.Add("");
            // Select with an empty filter returns all rows, sorted by the Name column.
            foreach (ObjectsRow row in Global.dataStorage.Objects.Select("", Global.dataStorage.Objects.NameColumn.ColumnName))
            {
                cbObjekte.Items.Add(new bralevoItem<Guid>(row.Name, row.ID));
            }
        }

        /// <summary>
        /// Checks the input and saves it, returning false when the user declines to overwrite or a
        /// validation fails. It returns true once SaveEntry has been called, even if SaveEntry was
        /// cancelled. Submit_KeyPress uses this result to decide whether the Enter key was handled.
        /// </summary>
        bool Submit()
        {
            // Editing an existing entry needs an explicit confirmation before it is overwritten.
            if (!editItemID.Equals(Guid.Empty))
            {
                if (MessageBox.Show(Resources.ConfirmEntryOverwrite, Resources.ConfirmEntryOverwriteTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    return false;
                }
            }
            // Read once so that validation, new-category creation and saving all use the same
            // evaluated amount.
            decimal betrag = Value;
            if (betrag == 0)
            {
                DisplayError(Resources.InvalidAmout, Resources.InvalidInput);
                return false;
            }
            // A transfer to the account currently shown is rejected. A blank target (Guid.Empty)
            // passes this check.
            if (isTransfer && Global.CurrentAccount.ID == TransferAccountID)
            {
                DisplayError(Resources.InvalidTransferAccount, Resources.InvalidInput);
                return false;
            }
            //Check for correct floats
            if (cbObjekte.SelectedIndex > 0)
            {
                try
                {
                    decimal d = Global.Evaluate(tbStand.Text);
                }
                catch
                {
                    DisplayError(string.Format(Resources.InvalidNumericConversion, lblStand.Text), Resources.InvalidInput);
                    return false;
                }
                try
                {
                    decimal d = Global.Evaluate(tbMenge.Text);
                }
                catch
                {
                    DisplayError(string.Format(Resources.InvalidNumericConversion, lblMenge.Text), Resources.InvalidInput);
                    return false;
                }
                try
                {
                    decimal d = Global.Evaluate(tbPreis.Text);
                }
                catch
                {
                    DisplayError(string.Format(Resources.InvalidNumericConversion, lblPreis.Text), Resources.InvalidInput);
                    return false;
                }
            }
            // If the user agrees, the typed category is created, stored and selected, so SaveEntry
            // can attach it. If the user declines, the entry is saved without a category.
            if (isNewCategory)
            {
                if (MessageBox.Show(Resources.CategoryNotFoundCreate, Resources.CreateNewCategory, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    CategoriesRow category = Global.dataStorage.Categories.NewCategoriesRow();
                    category.Name = CategoryName;
                    // The new category's type follows the amount's sign: -15 makes it an expense
                    // category, while 0 or more makes it an income category.
                    category.Income = betrag >= 0;
                    category.ID = Guid.NewGuid();
                    Global.dataStorage.Categories.AddCategoriesRow(category);
                    Global.SaveCategories();
                    CategoryID = category.ID;
                }
            }
            // The form is cleared only after a completed save. A cancelled transfer dialog keeps
            // the input so the user can retry.
            if (SaveEntry(betrag))
            {
                ClearBoxes();
            }
            return true;

        }

        private void DisplayError(string p, string p_2)
        {
            MessageBox.Show(p, p_2, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Builds or updates the EntriesRow from the controls and writes its split, tag and
        /// contra-entry data. It returns false when the user cancels the transfer dialog.
        /// </summary>
        private bool SaveEntry(decimal betrag)
        {
            EntriesRow item = null;
            if(!editItemID.Equals(Guid.Empty))
            {
                item = Global.dataStorage.Entries.FindByID(editItemID);
                // Committing pending changes here lets the later RejectChanges undo only the edits
                // made during this save when the transfer dialog is cancelled.
                item?.AcceptChanges();
            }
            // Used for new entries and when the edited row no longer exists. The row is created
            // detached and added to the table further below.
            if(item == null)
            {
                item = Global.dataStorage.Entries.NewEntriesRow();
                item.ID = Guid.NewGuid();
                item.AccountID = Global.CurrentAccount.ID;
                item.CreatedAt = DateTime.Now;
            }

            item.Date = Date;
            // Placeholders in recipient, record and purpose are resolved against the entry date,
            // so a template produces text for the date being booked.
            item.Recipient = Global.ReplacePlaceholders(Recipient, item.Date);
            item.Record = Global.ReplacePlaceholders(Record, item.Date);
            EntryColors.SetName(item, ((bralevoColor)cbColors.SelectedItem).Name);
            // The category is cleared first and set again only for a plain entry with a selected
            // category, so split and transfer entries never keep an old one.
            item.SetCategoryIDNull();
            item.Purpose = Global.ReplacePlaceholders(Purpose, item.Date);
            item.Favorit = cbFavorit.Checked;
            item.Notes = tbNotes.Text;
            if(dtpValueDate.Checked)
            {
                item.BookedAt = dtpValueDate.Value;
            }
            else
            {
                item.SetBookedAtNull();
            }

            // New split rows are collected but added to the table only at the end. This is after
            // the edited entry's old split rows have been removed, so the removal loop never
            // touches the new ones.
            List<SplitEntriesRow> rows = new List<SplitEntriesRow>();

            item.Value = betrag;
            if (isSplitEntry)
            {
                item.Formula = "";
                item.Type = "s";
                foreach(SplitEntry entry in SplitItems)
                {
                    SplitEntriesRow row = Global.dataStorage.SplitEntries.NewSplitEntriesRow();
                    // In SplitInput mode each line keeps its magnitude and takes the sign of the
                    // direction buttons, matching the sign Value gives the total.
                    if(Global.Settings.SplitInput)
                    {
                        row.Value = Math.Abs(entry.Value);
                        if(rbAus.Checked)
                        {
                            row.Value *= -1;
                        }
                    }
                    else
                    {
                        row.Value = entry.Value;
                    }
                    row.EntryID = item.ID;
                    row.ID = Guid.NewGuid();
                    if (entry.CategoryID.HasValue)
                    {
                        row.CategoryID = entry.CategoryID.Value;
                    }
                    row.Text = entry.Purpose;
                    rows.Add(row);
                }
            }
            else
            {
                // Type codes used here and in Fill: "s" split, "u" transfer, "" plain entry. Only
                // non-split entries keep a formula.
                item.Formula = ValueString;

                if (isTransfer)
                {
                    item.Type = "u";
                    item.TransferAccountID = TransferAccountID;
                }
                else
                {
                    if (hasCategory)
                    {
                        item.CategoryID = CategoryID;
                    }
                    item.Type = "";
                }
            }

            AddObjectInfo(item);
            // Existing tags are removed and then rewritten from the tag box, so the stored tags
            // always equal the current box content.
            foreach (TagsRow row in item.GetTagsRows())
            {
                Global.dataStorage.Tags.Rows.Remove(row);
            }
            foreach (string tag in tbTags.GetValues())
            {
                TagsRow tagRow = Global.dataStorage.Tags.NewTagsRow();
                tagRow.EntryID = item.ID;
                tagRow.TagName = tag;
                Global.dataStorage.Tags.AddTagsRow(tagRow);
            }
            // Rules run on the finished row before any contra entry is created or updated, so a
            // linked contra entry sees their changes.
            Global.ExecuteRules(item, RuleOrigin.Manual);
            if (!editItemID.Equals(Guid.Empty))
            {
                if (item.Type == "u")
                {
                    // An edited transfer without a counterpart asks the user to pick one. With no
                    // row picked a new contra entry is created; cancelling rolls the row back and
                    // aborts the save.
                    if (!item.HasContraEntry())
                    {
                        FindTransferForm f = new FindTransferForm(item);
                        if (f.ShowDialog() == DialogResult.OK)
                        {
                            if (f.SelectedRow == null)
                            {
                                CreateContraEntry(item);
                            }
                            else
                            {
                                Global.dataStorage.UpdateContraEntry(item, f.SelectedRow, true);
                            }
                        }
                        else
                        {
                            item.RejectChanges();
                            return false;
                        }
                    }
                    else if(MessageBox.Show(Resources.RefreshContraEntry, Resources.RefreshContraEntryTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                    {
                        Global.dataStorage.UpdateContraEntry(item, item.GetContraEntry(), false);
                    }
                    
                }
                else
                {
                    // The entry is no longer a transfer, so its link to a contra entry is removed.
                    item.SetContraEntryIDNull();
                }
                foreach (SplitEntriesRow row in item.GetSplitEntriesRows())
                {
                    Global.dataStorage.SplitEntries.Rows.Remove(row);
                }
                // The edit is finished: edit mode ends and the cancel button is disabled.
                AllowCancel(false);
            }
            else
            {
                // A new transfer needs its counterpart chosen before the row is added. Cancelling
                // returns before AddEntriesRow, so the new entry is not added to the table.
                if (item.Type == "u")
                {
                    FindTransferForm f = new FindTransferForm(item);
                    if (f.ShowDialog() == DialogResult.OK)
                    {
                        if (f.SelectedRow == null)
                        {
                            CreateContraEntry(item);
                        }
                        else
                        {
                            Global.dataStorage.UpdateContraEntry(item, f.SelectedRow, true);
                        }
                    }
                    else
                    {
                        item = null;
                        return false;
                    }
                }
                Global.dataStorage.Entries.AddEntriesRow(item);
            }
            foreach (SplitEntriesRow row in rows)
            {
                Global.dataStorage.SplitEntries.AddSplitEntriesRow(row);
            }
            if (DataWritten != null)
            {
                DataWritten.Invoke(this, new korEventArgs<Guid>(item.ID));
            }
            return true;
        }

        /// <summary>
        /// Creates the counter entry in the target account after asking for its booking date, which
        /// defaults to the original date. If the target account is not found, nothing is created.
        /// </summary>
        private void CreateContraEntry(EntriesRow rowToCopy)
        {
            AccountsRow account = Global.dataStorage.Accounts.FindByID(rowToCopy.TransferAccountID);
            if(account != null)
            {
                EntriesRow newRow = Global.dataStorage.Entries.NewEntriesRow();

                newRow.ID = Guid.NewGuid();
                // Sorter is one past the current maximum, placing the new row after all existing
                // entries.
                newRow.Sorter = Global.dataStorage.Entries.MaxSorter + 1;
                newRow.CreatedAt = DateTime.Now;
                InputBox input = new InputBox();
                input.Title = Resources.BookedContraAccount;
                input.Description = string.Format(Resources.EnterEntryBookedDate, account.Accountname);
                input.Value = rowToCopy.Date;
                if(input.ShowDialog() == DialogResult.OK)
                {
                    newRow.Date = (DateTime)input.Value;
                    // The counter row is filled from the original by UpdateContraEntry before it
                    // is added to the table.
                    Global.dataStorage.UpdateContraEntry(rowToCopy, newRow, false);
                    Global.dataStorage.Entries.AddEntriesRow(newRow);
                }
                else
                {
                    DisplayError(Resources.NoContraWasEntryCreated, Resources.NoContraEntryCreated);
                }
            }            
        }

        private void AddObjectInfo(EntriesRow vorgang)
        {
            // Index 0 is the blank item and -1 means no selection. Both clear the object link and
            // reset the three readings to 0.
            if (cbObjekte.SelectedIndex < 1)
            {
                vorgang.SetObjectIDNull();
                vorgang.ObjectValue = 0;
                vorgang.ObjectAmount = 0;
                vorgang.ObjectCost = 0;
                return;
            }
            vorgang.ObjectID = ((bralevoItem<Guid>) this.cbObjekte.SelectedItem).ID;
            // The readings are assigned one after another. If one fails, the earlier ones keep
            // their new values and the entry is still saved after the message is shown.
            try
            {
                vorgang.ObjectValue = Global.Evaluate(this.tbStand.Text);
                vorgang.ObjectAmount = Global.Evaluate(this.tbMenge.Text);
                vorgang.ObjectCost = Global.Evaluate(this.tbPreis.Text);
            }
            catch
            {
                DisplayError(Resources.InvalidNumbericAutoData, Resources.InvalidInput);
            }
        }

        /// <summary>
        /// Resets the fields for the next entry but keeps date, entry type, direction and category.
        /// Index 0 in the object list is always the blank item, so that reset is always possible.
        /// </summary>
        private void ClearBoxes()
        {
            tbZweck.Text = "";
            tbBetrag.Text = "0";
            tbEmpfaenger.Text = "";
            tbRecord.Text = "";
            cbAccounts.SelectedItem = null;
            SplitItems.Clear();
            tbTags.Clear();
            lblCreatedAt.Text = "-";
            tbNotes.Text = "";
            tbFormula.Text = "";
            dtpValueDate.Checked = false;
            cbFavorit.Checked = false;
            cbColors.SelectedIndex = 0;
            cbObjekte.SelectedIndex = 0;
            tbStand.Text = "";
            tbMenge.Text = "";
            tbPreis.Text = "";
            // Focus goes back to the date field so the next entry can be typed straight away.
            tbDatum.Focus();
        }

        private void EntryControl_Resize(object sender, EventArgs e)
        {
            // The custom background depends on the control size, so the whole control is repainted
            // after a resize.
            Invalidate();
        }

        private void comboBox1_DrawItem(object sender, DrawItemEventArgs e)
        {
            // An empty or closed list draws with index -1, and there is no colour item to show for
            // it.
            if(e.Index < 0)
            {
                return;
            }
            e.DrawBackground();
            e.DrawFocusRectangle();
            Color backColor = Color.FromArgb(((bralevoColor)cbColors.Items[e.Index]).DisplayArgb);
            Color textColor = SystemColors.WindowText;
            if ((e.State & DrawItemState.Disabled) == DrawItemState.Disabled)
            {
                backColor = SystemColors.GrayText;
                textColor = SystemColors.GrayText;
            }
            // The swatch is a square inset by the scaled margin on each side. For example, a
            // 17-pixel row with a margin of 2 gives a 13-pixel square at X+2, Y+2, and the name is
            // drawn just to the right of the square.
            int size = e.Bounds.Height - Global.ScaleY(2) * 2;
            e.Graphics.FillRectangle(new SolidBrush(backColor), new Rectangle(e.Bounds.X + Global.ScaleX(2), e.Bounds.Y + Global.ScaleY(2), size, size));
            e.Graphics.DrawString(((bralevoColor)cbColors.Items[e.Index]).ToString(),
                cbColors.Font,
                new SolidBrush((e.State & DrawItemState.Selected) == DrawItemState.Selected
                  ? SystemColors.HighlightText : textColor), e.Bounds.X + size + Global.ScaleX(2), e.Bounds.Y);
        }

        /// <summary>
        /// Passing false also leaves edit mode by clearing editItemID, so the next save creates a
        /// new entry.
        /// </summary>
        private void AllowCancel(bool allow)
        {
            if(!allow)
            {
                editItemID = Guid.Empty;
            }
            saveCancelControl3.EnableCancel(allow);
        }

        /// <summary>
        /// Loads the entry with the given ID into the controls. With edit true the save overwrites
        /// that entry; with edit false it acts as a template for a new one and leaves the current
        /// date, favourite flag and object readings untouched.
        /// </summary>
        internal void Fill(Guid val, bool edit)
        {
            ClearBoxes();
            if(edit)
            {
                editItemID = val;
                AllowCancel(true);
            }
            else
            {
                AllowCancel(false);
            }
            EntriesRow item = Global.dataStorage.Entries.FindByID(val);
            if(item == null)
            {
                return;
            }
            if (edit)
            {
                Date = item.Date;
            }
            Recipient = item.Recipient;
            Record = item.Record;
            Purpose = item.Purpose;
            tbNotes.Text = item.Notes;
            tbFormula.Text = item.Formula;
            if(item.Type == "u")
            {
                isTransfer = true;
                if (!item.IsTransferAccountIDNull())
                {
                    TransferAccountID = item.TransferAccountID;
                }
                // TransferAccountID stays Guid.Empty when the target account is not in the list,
                // because ClearBoxes removed the selection and the setter found no match.
                if(TransferAccountID == Guid.Empty)
                    DisplayError(Resources.NoContraAccountFound, Resources.ContraAccountNotOpened);
            }
            else if (item.IsCategoryIDNull() && item.Type == "s")
            {
                // Only an entry typed "s" without its own category is loaded as a split. Its lines
                // are copied into SplitItems, using magnitudes in SplitInput mode because the sign
                // is restored through isExpense below.
                isSplitEntry = true;

                foreach(SplitEntriesRow row in item.GetSplitEntriesRows())
                {
                    if(row.IsCategoryIDNull())
                    {
                        SplitItems.Add(new SplitEntry(row.Text, null, Global.Settings.SplitInput ? Math.Abs(row.Value) : row.Value));
                    }
                    else
                    {
                        SplitItems.Add(new SplitEntry(row.Text, row.CategoryID, Global.Settings.SplitInput ? Math.Abs(row.Value) : row.Value));
                    }
                }
            }
            else
            {
                if (item.IsCategoryIDNull())
                {
                    CategoryID = Guid.Empty;
                }
                else
                {
                    CategoryID = item.CategoryID;
                }
                rbEntry.Checked = true;
            }
            StringCollection tags = new StringCollection();
            foreach (TagsRow row in item.GetTagsRows())
            {
                tags.Add(row.TagName);
            }
            tbTags.SetValues(tags);

            // The direction comes from the stored sign. In SplitInput mode only the magnitude is
            // shown, for example -42.5 checks outgoing and shows 42.5.
            decimal betrag = item.Value;
            isExpense = betrag < 0;
            if (Global.Settings.SplitInput)
            {
                Value = Math.Abs(betrag);
            }
            else
            {
                Value = betrag;
            }
            // The first colour is the fallback when no colour name matches the entry.
            cbColors.SelectedIndex = 0;
            foreach (bralevoColor color in cbColors.Items)
            {
                if (color.Name == EntryColors.NameOf(item))
                {
                    cbColors.SelectedItem = color;
                }
            }
            // The assignment inside the condition both sets the checkbox and decides whether the
            // booking date is copied.
            if (dtpValueDate.Checked = !item.IsBookedAtNull())
            {
                dtpValueDate.Value = item.BookedAt;
            }
            if (edit)
            {
                cbFavorit.Checked = !item.IsFavoritNull() && item.Favorit;
                lblCreatedAt.Text = item.IsCreatedAtNull() ? "" : item.CreatedAt.ToString();
            }
            else
            {
                lblCreatedAt.Text = "-";
            }
            
            selectObjektFromList(item.IsObjectIDNull() ? Guid.Empty : item.ObjectID);
            if (edit)
            {
                tbStand.Text = item.ObjectValue.ToString();
                tbMenge.Text = item.ObjectAmount.ToString();
                tbPreis.Text = item.ObjectCost.ToString();
            }
        }

        /// <summary>
        /// Starts with the blank item and then looks for the matching ID from index 1 onward,
        /// skipping the string at index 0. An unknown ID leaves the blank item selected.
        /// </summary>
        private void selectObjektFromList(Guid o)
        {
            cbObjekte.SelectedItem = cbObjekte.Items[0];
            if (!o.Equals(Guid.Empty))
            {
                for (int index = 1; index < cbObjekte.Items.Count; ++index)
                {
                    if (((bralevoItem<Guid>)cbObjekte.Items[index]).ID == o)
                    {
                        cbObjekte.SelectedItem = cbObjekte.Items[index];
                    }
                }
            }
        }

        public void Cancel()
        {
            ClearBoxes();
            AllowCancel(false);
        }

        private void saveCancelControl1_Cancel(object sender, EventArgs e)
        {
            Cancel();
        }

        private void saveCancelControl1_Save(object sender, EventArgs e)
        {
            Submit();
        }

        /// <summary>
        /// Only discards the form when an edit is in progress; a new entry being typed is left as
        /// it is.
        /// </summary>
        internal void EndEdit()
        {
            if(editItemID != Guid.Empty)
            {
                Cancel();
            }
        }

        /// <summary>
        /// With an object selected, the three labels name its units; they are also used in Submit's
        /// error messages. The blank item restores the generic labels.
        /// </summary>
        private void cbObjekte_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbObjekte.SelectedIndex > 0)
            {
                bralevoItem<Guid> selectedItem = (bralevoItem<Guid>)cbObjekte.SelectedItem;
                ObjectsRow row = Global.dataStorage.Objects.FindByID(selectedItem.ID);
                lblStand.Text = string.Format(Resources.UnitStatus, row.Unit);
                lblMenge.Text = string.Format(Resources.QuantityUnit, row.UsageUnit);
                lblPreis.Text = string.Format(Resources.PricePerUnit, row.UsageUnit);
            }
            else
            {
                lblStand.Text = Resources.Status;
                lblMenge.Text = Resources.Quantity;
                lblPreis.Text = Resources.Price;
            }
        }

        private void Submit_KeyPress(object sender, KeyPressEventArgs e)
        {
            // KeyChar 13 equals Keys.Enter. The key counts as handled only when Submit reports
            // success.
            if (e.KeyChar == (int)Keys.Enter)
            {
                e.Handled = Submit();
            }
        }
        private void btnSplit_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The dialog works on the current lines. On OK its result replaces the contents of the
            // same SplitItems instance and the new total is shown.
            SplitEntryForm f = new SplitEntryForm(SplitItems);
            f.ShowDialog();
            if(f.DialogResult == DialogResult.OK)
            {
                SplitItems.Clear();
                foreach(SplitEntry entry in f.SplitItems)
                {
                    SplitItems.Add(entry);
                }
                CalculateSplitSum();
            }
        }

        /// <summary>
        /// Both the button being unchecked and the one being checked raise this event. Only the
        /// checked one updates the layout: transfers show the account list instead of categories,
        /// and splits lock the amount and category while showing the split link.
        /// </summary>
        private void TypeChanged(object sender, EventArgs e)
        {
            RadioButton b = (RadioButton)sender;
            if(b.Checked)
            {
                lblCategory.Text = isTransfer ? Resources.ContraAccount : Resources.Category;
                korComboBox1.Visible = !isTransfer;
                cbAccounts.Visible = isTransfer;

                tbBetrag.ReadOnly = isSplitEntry;
                btnSplit.Visible = isSplitEntry;
                lblCategory.Enabled = !isSplitEntry;
                korComboBox1.Enabled = !isSplitEntry;
            }
        }

        private void DirectionChanged(object sender, EventArgs e)
        {
            // Wired to the direction buttons and to amount text changes. Zero or negative amounts
            // label the party as recipient and positive amounts as orderer.
            lblRecipient.Text = Value <= 0 ? Resources.Recipient : Resources.Orderer;
        }

        private void TabChanged(object sender, EventArgs e)
        {
            // Exactly one panel is visible and its tab button marked, depending on which button
            // was clicked.
            btnEntry.Selected = pMain.Visible = (sender == btnEntry);
            btnAuto.Selected = pAuto.Visible = (sender == btnAuto);
            btnMisc.Selected = pMisc.Visible = (sender == btnMisc);
        }

        /// <summary>
        /// Copies a favourite into the form as a new entry, not as an edit.
        /// </summary>
        public void ApplyFavorite(Guid favoriteId)
        {
            Fill(favoriteId, false);
        }

        private void Submit_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if(e.KeyCode == Keys.Enter)
            {
                TextBox b = sender as TextBox;
                if(b != null)
                {
                    // A text box submits on Enter only when its entire text is selected. Other
                    // senders submit on Enter at once.
                    if(b.SelectionLength > 0 && b.SelectionLength == b.Text.Length)
                    {
                        Submit();
                    }
                }
                else
                {
                    Submit();
                }
            }
        }

        /// <summary>
        /// Suggests a category after the recipient or purpose field is validated. It runs only when
        /// ML is enabled on a 64-bit OS, the text changed since the last prediction, the entry is
        /// plain, amount, recipient and purpose are filled, and no category is chosen or typed.
        /// </summary>
        private async void field_Validated(object sender, EventArgs e)
        {
            if (!Global.Settings.UseML || !Environment.Is64BitOperatingSystem)
            {
                return;
            }
            if (!rePredrict)
            {
                return;
            }
            if (isTransfer || isSplitEntry)
            {
                return;
            }
            if (Value == 0 || string.IsNullOrEmpty(Recipient) || string.IsNullOrEmpty(Purpose))
            {
                return;
            }
            if (hasCategory || isNewCategory)
            {
                return;
            }
            if (Global.PredictCategory != null)
            {
                // The predicted name is looked up among existing categories. An unknown name
                // leaves the category empty, but the flag is still reset, so prediction is not
                // tried again until the recipient or purpose text changes.
                string categoryName = await Global.PredictCategory.Invoke(Recipient, Purpose, Value);
                Guid? categoryId = Global.dataStorage.Categories.FindByName(categoryName);
                if (categoryId != null)
                {
                    CategoryID = categoryId.Value;
                }
                rePredrict = false;
            }
        }

        /// <summary>
        /// Set by text changes in the recipient and purpose boxes and cleared after a prediction,
        /// so each text change allows at most one new prediction.
        /// </summary>
        private bool rePredrict = true;
        private void field_TextChanged(object sender, EventArgs e)
        {
            rePredrict = true;

        }
    }
}
