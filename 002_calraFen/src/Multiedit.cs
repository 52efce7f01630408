/*
 * A dialog that writes the same field values into many selected entry rows at once. Every pending
 * change in the shared data storage is accepted before the dialog starts, so each Set click edits
 * rows in place and closing with OK accepts all of them while any other close rejects them
 * together. Each checkbox enables its paired input through CheckboxCheck, and btnSet_Click writes
 * only the fields whose input is enabled. The list shows the rows of the entries default view,
 * with columns built from the stored column settings.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Drawing;

using BinaryComponents.SuperList;
using BinaryComponents.SuperList.Sections;
using calraFen.Properties;

using bralevoLib;
using System.Linq;

namespace calraFen
{
    /// <summary>
    /// Summary description for Multiedit.
    /// </summary>
    public class Multiedit : bralevoForm
    {
        /// <summary>
        /// Set to true for each selected item that btnSet_Click walks through, even when that
        /// item's row is not changed.
        /// </summary>
        public bool RowsEdited = false;
        private RowOverrideExample ro;
        #region CodeBehind
        private CheckBox cbEmpf;
        private CheckBox cbZweck;
        private CheckBox cbDate;
        private Panel panel1;
        private TextBox tbZweck;
        private TextBox tbBetrag;
        private TextBox tbEmpf;
        private CheckBox cbBetrag;
        private CheckBox cbKategorie;
        private DateTimePicker tbDate;
        private Button btnOK;
        private Button btnCancel;
        private Button btnSet;
        private Button btnRefresh;

        private System.ComponentModel.Container components;
        private bralevoComboBox tbKategorie;
        private BinaryComponents.SuperList.ListControl bralevoList1;
        private CheckBox cbBookedAt;
        private DateTimePicker tbBookedAt;
        private CheckBox cbColor;
        private CheckBox cbFavorite;
        private CheckBox tbFavorite;
        private ComboBox tbColors;
        private Line line1;
        private Line lblKontoName;
        private Line line2;
        private CheckBox cbTags;
        private PopupTest.bralevoCompleteTextBox tbTags;
        private CheckBox cbRecord;
        private TextBox tbRecord;

        /// <summary>
        /// Order matters: the controls must exist before anything uses them, and pending changes
        /// are accepted before any edit so that a rejected close discards only the edits made in
        /// this dialog.
        /// </summary>
        public Multiedit()
        {
            InitializeComponent();
            ro = new RowOverrideExample(bralevoList1);
            Global.AcceptChanges();
            lblKontoName.Text = string.Format(Resources.CurrentAccount, Global.CurrentAccount.Accountname);
            Form1.SetupBralevoList(bralevoList1);
            // Called directly so that the enabled state of the inputs and of btnSet matches the
            // designer's initial checkbox states.
            CheckboxCheck(null, null);
            ShowColumns();
            FillList();
            ShowKategorien();
            tbTags.Initialize();
            tbTags.AutoCompleteCustomSource = Global.tags;
            tbColors.DataSource = Global.entryColors;
            Icon = StaticResource.calraFen;
        }
        /// <summary>
        /// Rebuilds the list from the entries default view, so that view's current sort and filter
        /// decide which rows appear. Each item is the EntriesRow itself, which the column accessors
        /// in ShowColumns cast back. It also runs on Refresh.
        /// </summary>
        private void FillList()
        {
            bralevoList1.Items.Clear();
            foreach (System.Data.DataRowView rr in Global.dataStorage.Entries.DefaultView)
            {
                bralevoList1.Items.Add((Data.EntriesRow)rr.Row);
            }
        }
        private void ShowKategorien()
        {
            bralevoComboBox.FillComboBox(tbKategorie.Items);
        }
        /// <summary>
        /// Rebuilds all columns from the column settings in displayorder. Only names that have an
        /// accessor branch below become columns, and a Favorite column is always appended at the
        /// end.
        /// </summary>
        private void ShowColumns()
        {
            bralevoList1.Columns.GroupedItems.Clear();
            bralevoList1.Columns.VisibleItems.Clear();
            bralevoList1.Columns.Clear();
            bool nameselected = false;
            BinaryComponents.SuperList.Column c = null;
            foreach (Data.ColumnsRow cc in Global.dataStorage.Columns.Select("", "displayorder"))
            {
                string name = cc.Name;
                // The sum column is never shown in this dialog.
                if (name != Global.dataStorage.Entries.SumColumn.ColumnName)
                {
                    c = new BinaryComponents.SuperList.Column(cc.Name, cc.Text, cc.Width, null);
                    if (cc.Align == "right")
                    {
                        c.Alignment = Alignment.Right;
                    }

                    if (name == Global.dataStorage.Entries.DateColumn.ColumnName)
                    {
                        c.ColumnItemAccessor = item => ((Data.EntriesRow)item).Date;
                        c.ColumnItemFormattedAccessor = item => ((Data.EntriesRow)item).Date.ToShortDateString();
                    }
                    else if (name == Global.dataStorage.Entries.RecipientColumn.ColumnName)
                    {
                        c.ColumnItemAccessor = item => ((Data.EntriesRow)item).Recipient;
                    }
                    else if (name == Global.dataStorage.Entries.RecordColumn.ColumnName)
                    {
                        c.ColumnItemAccessor = item => ((Data.EntriesRow)item).Record;
                    }
                    else if (name == Global.dataStorage.Entries.PurposeColumn.ColumnName)
                    {
                        c.ColumnItemAccessor = item => ((Data.EntriesRow)item).Purpose;
                    }
                    else if (name == Global.dataStorage.Entries.CategoryNameColumn.ColumnName)
                    {
                        c.ColumnItemAccessor = item => ((Data.EntriesRow)item).CategoryNameWithParent();
                    }
                    else if (name == Global.dataStorage.Entries.BookedAtColumn.ColumnName)
                    {
                        // A null BookedAt sorts as DateTime.MinValue, so such rows sort first when
                        // ascending, and it displays as empty text.
                        c.ColumnItemAccessor = item => ((Data.EntriesRow)item).IsBookedAtNull() ? DateTime.MinValue : ((Data.EntriesRow)item).BookedAt;
                        c.ColumnItemFormattedAccessor = item => !((Data.EntriesRow)item).IsBookedAtNull() ? ((Data.EntriesRow)item).BookedAt.ToShortDateString() : "";
                    }
                    else if (name == Global.dataStorage.Entries.CreatedAtColumn.ColumnName)
                    {
                        c.ColumnItemAccessor = item => ((Data.EntriesRow)item).IsCreatedAtNull() ? DateTime.MinValue : ((Data.EntriesRow)item).CreatedAt;
                        c.ColumnItemFormattedAccessor = item => !((Data.EntriesRow)item).IsCreatedAtNull() ? ((Data.EntriesRow)item).CreatedAt.ToString("dd.MM.yyyy HH:mm") : "";
                    }
                    else if (name == Global.dataStorage.Entries.ObjectNameColumn.ColumnName)
                    {
                        c.ColumnItemAccessor = item => ((Data.EntriesRow)item).ObjectName;
                    }
                    else if (name == Global.dataStorage.Entries.ObjectValueColumn.ColumnName)
                    {
                        c.ColumnItemAccessor = item => ((Data.EntriesRow)item).ObjectValue;
                        // Values of zero or below display as empty text, but the raw value is
                        // still used for sorting.
                        c.ColumnItemFormattedAccessor = item => ((Data.EntriesRow)item).ObjectValue > 0M ? ((Data.EntriesRow)item).ObjectValue.ToString("N2") : "";
                    }
                    else if (name == Global.dataStorage.Entries.ObjectAmountColumn.ColumnName)
                    {
                        c.ColumnItemAccessor = item => ((Data.EntriesRow)item).ObjectAmount;
                        c.ColumnItemFormattedAccessor = item => ((Data.EntriesRow)item).ObjectAmount > 0M ? ((Data.EntriesRow)item).ObjectAmount.ToString("N2") : "";
                    }
                    else if (name == Global.dataStorage.Entries.ObjectCostColumn.ColumnName)
                    {
                        c.ColumnItemAccessor = item => ((Data.EntriesRow)item).ObjectCost;
                        c.ColumnItemFormattedAccessor = item => ((Data.EntriesRow)item).ObjectCost > 0M ? ((Data.EntriesRow)item).ObjectCost.ToString("N2") : "";
                    }
                    else if (name == Global.dataStorage.Entries.DebitColumn.ColumnName)
                    {
                        // A null Debit sorts as 0 and shows empty. The Value column below instead
                        // shows "0" when null.
                        c.ColumnItemAccessor = item => ((Data.EntriesRow)item).IsDebitNull() ? 0M : ((Data.EntriesRow)item).Debit;
                        c.ColumnItemFormattedAccessor = item => !((Data.EntriesRow)item).IsDebitNull() ? ((Data.EntriesRow)item).Debit.ToString("N2") : "";
                    }
                    else if (name == Global.dataStorage.Entries.CreditColumn.ColumnName)
                    {
                        c.ColumnItemAccessor = item => ((Data.EntriesRow)item).IsCreditNull() ? 0M : ((Data.EntriesRow)item).Credit;
                        c.ColumnItemFormattedAccessor = item => !((Data.EntriesRow)item).IsCreditNull() ? ((Data.EntriesRow)item).Credit.ToString("N2") : "";
                    }
                    else if (name == Global.dataStorage.Entries.ValueColumn.ColumnName)
                    {
                        c.ColumnItemAccessor = item => ((Data.EntriesRow)item).IsValueNull() ? 0M : ((Data.EntriesRow)item).Value;
                        c.ColumnItemFormattedAccessor = item => !((Data.EntriesRow)item).IsValueNull() ? ((Data.EntriesRow)item).Value.ToString("N2") : "0";
                    }
                    else if (name == Global.dataStorage.Entries.ColorColumn.ColumnName)
                    {
                        c.ColumnItemAccessor = item => ((Data.EntriesRow)item).Color;
                        // Both the text and the cell background come from looking up the row's
                        // color name in Global.entryColors. A null color gives an empty
                        // background.
                        c.ColumnItemFormattedAccessor = item => Global.entryColors.FindByName(EntryColors.NameOf((Data.EntriesRow)item)).ToString();
                        c.ColumnItemBackgroundColorAccessor = item => ((Data.EntriesRow)item).IsColorNull() ? Color.Empty : Color.FromArgb(Global.entryColors.FindByName(EntryColors.NameOf((Data.EntriesRow)item)).DisplayArgb);
                        c.CellType = typeof(RowOverrideExample.MyColorCellSection);
                    }
                    else if (name == "Tags")
                    {
                        // Tags has no typed column, so it is matched by the literal name "Tags".
                        c.ColumnItemAccessor = item => ((Data.EntriesRow)item).Tags();
                    }
                    else
                    {
                        // Any stored column without a branch above is dropped and is not added.
                        c = null;
                    }

                    if (c != null)
                        bralevoList1.Columns.Add(c);
                }
            }
            // Fixed width of 50. A row shows Yes only when Favorit is non-null and true.
            c = new BinaryComponents.SuperList.Column(Global.dataStorage.Entries.FavoritColumn.ColumnName, Resources.Favourite, 50, null);
            c.ColumnItemAccessor = item => !((Data.EntriesRow)item).IsFavoritNull() && ((Data.EntriesRow)item).Favorit ? Resources.Yes : Resources.No;
            bralevoList1.Columns.Add(c);

            // nameselected never changes, so the first column always sorts ascending. If the loop
            // added no columns, that first column is Favorite.
            if (!nameselected)
            {
                bralevoList1.Columns[0].SortOrder = SortOrder.Ascending;
            }
        }
        /// <summary>
        /// Handles CheckedChanged for every checkbox. For example, checking cbDate enables tbDate,
        /// and btnSet then becomes enabled. Because of |=, this can only turn btnSet on; unchecking
        /// every box leaves it enabled. tbFavorite is also a CheckBox in panel1, so it counts when
        /// it is both enabled and checked.
        /// </summary>
        private void CheckboxCheck(object sender, EventArgs e)
        {
            tbDate.Enabled = cbDate.Checked;
            tbBetrag.Enabled = cbBetrag.Checked;
            tbEmpf.Enabled = cbEmpf.Checked;
            tbRecord.Enabled = cbRecord.Checked;
            tbKategorie.Enabled = cbKategorie.Checked;
            tbZweck.Enabled = cbZweck.Checked;
            tbBookedAt.Enabled = cbBookedAt.Checked;
            tbColors.Enabled = cbColor.Checked;
            tbFavorite.Enabled = cbFavorite.Checked;
            tbTags.Enabled = cbTags.Checked;

            foreach (Control c in panel1.Controls)
            {
                if (c is CheckBox)
                {
                    btnSet.Enabled |= c.Enabled && (c as CheckBox).Checked;
                }
            }
        }
        /// <summary>
        /// Any close other than OK, including the window's close box, rolls back every change made
        /// since the constructor.
        /// </summary>
        private void Multiedit_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
                Global.AcceptChanges();
            else
                Global.RejectChanges();
        }
        #endregion

        /// <summary>
        /// Needs at least one selected item. The amount is parsed first, so bad input stops the
        /// method before any row is touched.
        /// </summary>
        private void btnSet_Click(object sender, EventArgs e)
        {
            if (bralevoList1.SelectedItems.Count > 0)
            {
                Data.EntriesRow r;
                decimal res = 0;

                if (tbBetrag.Enabled)
                {
                    try
                    {
                        // Global.Evaluate parses the text. Both an exception and a result of 0 are
                        // rejected: entering "0" shows the same error as text that cannot be
                        // parsed.
                        res = Global.Evaluate(tbBetrag.Text);
                    }
                    catch
                    {
                        Form1.DisplayError(Resources.EnterValidValue, Resources.WrongInput);
                        return;
                    }
                    if (res == 0)
                    {
                        Form1.DisplayError(Resources.EnterValidValue, Resources.WrongInput);
                        return;
                    }
                }

                foreach (RowIdentifier lvi in bralevoList1.SelectedItems)
                {
                    // Only identifiers whose LastColumn is null are edited, and the row is the
                    // first element of their Items array.
                    if (lvi.LastColumn == null)
                    {
                        r = (Data.EntriesRow)((object[])lvi.Items)[0];
                        if (r != null)
                        {
                            // res is nonzero only when the amount input is enabled and valid. Rows
                            // of type "s" keep their value.
                            if (res != 0 && r.Type != "s")
                                r.Value = res;

                            if (tbDate.Enabled)
                            {
                                // Only the date part is stored, whereas BookedAt below takes the
                                // picker's full value, including its time.
                                r.Date = tbDate.Value.Date;
                            }

                            if (tbEmpf.Enabled)
                            {
                                r.Recipient = tbEmpf.Text;
                            }

                            if (tbRecord.Enabled)
                            {
                                r.Record = tbRecord.Text;
                            }

                            // Only rows with an empty Type get a category. When the combo box has
                            // no selection, the category is cleared to null.
                            if (tbKategorie.Enabled && r.Type == "")
                            {
                                if (tbKategorie.SelectedItem != null)
                                {
                                    r.CategoryID = (tbKategorie.SelectedItem as bralevoComboBoxItem).ID;
                                }
                                else
                                {
                                    r.SetCategoryIDNull();
                                }
                            }
                            if (tbZweck.Enabled)
                            {
                                r.Purpose = tbZweck.Text;
                            }
                            if (tbBookedAt.Enabled)
                            {
                                r.BookedAt = tbBookedAt.Value;
                            }
                            if (tbColors.Enabled)
                            {
                                // The combo box is a DropDownList whose source is
                                // Global.entryColors, and the chosen entry's name is written to
                                // the row.
                                EntryColors.SetName(r, (tbColors.SelectedItem as bralevoColor).Name);
                            }
                            if (tbFavorite.Enabled)
                            {
                                r.Favorit = tbFavorite.Checked;
                            }
                            // Replaces the tags instead of merging them: every existing tag row of
                            // the entry is deleted, then one row is added for each value. An empty
                            // input removes all of the entry's tags.
                            if (tbTags.Enabled)
                            {
                                foreach (Data.TagsRow tagsRow in r.GetTagsRows())
                                {
                                    tagsRow.Delete();
                                }
                                foreach (string tagName in tbTags.GetValues())
                                {
                                    var tr = Global.dataStorage.Tags.NewTagsRow();
                                    tr.EntryID = r.ID;
                                    tr.TagName = tagName;
                                    Global.dataStorage.Tags.AddTagsRow(tr);
                                }
                            }
                        }
                    }
                    RowsEdited = true;
                }
                // Makes the list pick up the changed rows and repaint, so the edited values show
                // without a Refresh.
                bralevoList1.Items.SynchroniseWithUINow();
                bralevoList1.ListSection.Invalidate();
            }
            else
            {
                Form1.DisplayError(Resources.SelectOneEntry, Resources.MissingSelection);
            }
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            FillList();
        }

        /// <summary>
        /// Paints each color entry as a filled square followed by its name. The square's side
        /// length is used as the text's x offset.
        /// </summary>
        private void cbColors_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            e.DrawFocusRectangle();

            // this lets us draw the color tag and the text
            // in pretty much whatever color we want by
            // assuming a default then checking if the item
            // is selected or disabled and overriding the
            // default color in those special cases
            Color drawColor = Color.FromArgb((tbColors.Items[e.Index] as bralevoColor).DisplayArgb);
            Color fontColor = SystemColors.WindowText;

            // if the item is disabled we want to make both the
            // color bar and the text gray
            if ((e.State & DrawItemState.Disabled) == DrawItemState.Disabled)
            {
                drawColor = SystemColors.GrayText;
                fontColor = SystemColors.GrayText;
            }

            // The square's side is the item height minus the scaled 2-pixel margin above and
            // below. For example, a height of 20 with ScaleY(2)=2 gives 16, so the square is drawn
            // at X+2, Y+2 and the text starts at X+16+2.
            int boxheight = e.Bounds.Height - Global.ScaleY(2) * 2;

            // draw the color box
            e.Graphics.FillRectangle(new SolidBrush(drawColor), new Rectangle(e.Bounds.X + Global.ScaleX(2), e.Bounds.Y + Global.ScaleY(2), boxheight, boxheight));

            // draw the test to the right of the color tag
            e.Graphics.DrawString(
                (tbColors.Items[e.Index] as bralevoColor).ToString(),
                tbColors.Font,
                new SolidBrush((e.State & DrawItemState.Selected) == DrawItemState.Selected
                    ? SystemColors.HighlightText
                    : fontColor),
                new PointF(e.Bounds.X + boxheight + Global.ScaleX(2), e.Bounds.Y));
        }

        /// <summary>
        /// Releases the component container when it exists, then lets the base form dispose the
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Sizes and texts come from the form's resources, and panel1 holds the
        /// checkbox and input pairs that CheckboxCheck scans. Every field checkbox's CheckedChanged
        /// goes to CheckboxCheck; btnOK and btnCancel set DialogResult, which Multiedit_Closing
        /// reads.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(Multiedit));
            BinaryComponents.SuperList.Sections.SectionFactory factory1 = new SectionFactory();
            this.tbZweck = new System.Windows.Forms.TextBox();
            this.tbBetrag = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSet = new System.Windows.Forms.Button();
            this.tbDate = new System.Windows.Forms.DateTimePicker();
            this.tbEmpf = new System.Windows.Forms.TextBox();
            this.cbBetrag = new System.Windows.Forms.CheckBox();
            this.cbEmpf = new System.Windows.Forms.CheckBox();
            this.cbZweck = new System.Windows.Forms.CheckBox();
            this.cbDate = new System.Windows.Forms.CheckBox();
            this.cbKategorie = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cbRecord = new System.Windows.Forms.CheckBox();
            this.tbRecord = new System.Windows.Forms.TextBox();
            this.cbTags = new System.Windows.Forms.CheckBox();
            this.tbTags = new PopupTest.bralevoCompleteTextBox();
            this.tbColors = new System.Windows.Forms.ComboBox();
            this.cbColor = new System.Windows.Forms.CheckBox();
            this.cbFavorite = new System.Windows.Forms.CheckBox();
            this.tbFavorite = new System.Windows.Forms.CheckBox();
            this.cbBookedAt = new System.Windows.Forms.CheckBox();
            this.tbBookedAt = new System.Windows.Forms.DateTimePicker();
            this.tbKategorie = new calraFen.bralevoComboBox();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.bralevoList1 = new BinaryComponents.SuperList.ListControl();
            this.line2 = new bralevoLib.Line();
            this.line1 = new bralevoLib.Line();
            this.lblKontoName = new bralevoLib.Line();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbZweck
            // 
            resources.ApplyResources(this.tbZweck, "tbZweck");
            this.tbZweck.Name = "tbZweck";
            // 
            // tbBetrag
            // 
            resources.ApplyResources(this.tbBetrag, "tbBetrag");
            this.tbBetrag.Name = "tbBetrag";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            // 
            // btnSet
            // 
            resources.ApplyResources(this.btnSet, "btnSet");
            this.btnSet.Name = "btnSet";
            this.btnSet.Click += new System.EventHandler(this.btnSet_Click);
            // 
            // tbDate
            // 
            this.tbDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            resources.ApplyResources(this.tbDate, "tbDate");
            this.tbDate.Name = "tbDate";
            // 
            // tbEmpf
            // 
            resources.ApplyResources(this.tbEmpf, "tbEmpf");
            this.tbEmpf.Name = "tbEmpf";
            // 
            // cbBetrag
            // 
            resources.ApplyResources(this.cbBetrag, "cbBetrag");
            this.cbBetrag.Name = "cbBetrag";
            this.cbBetrag.CheckedChanged += new System.EventHandler(this.CheckboxCheck);
            // 
            // cbEmpf
            // 
            resources.ApplyResources(this.cbEmpf, "cbEmpf");
            this.cbEmpf.Name = "cbEmpf";
            this.cbEmpf.CheckedChanged += new System.EventHandler(this.CheckboxCheck);
            // 
            // cbZweck
            // 
            resources.ApplyResources(this.cbZweck, "cbZweck");
            this.cbZweck.Name = "cbZweck";
            this.cbZweck.CheckedChanged += new System.EventHandler(this.CheckboxCheck);
            // 
            // cbDate
            // 
            resources.ApplyResources(this.cbDate, "cbDate");
            this.cbDate.Name = "cbDate";
            this.cbDate.CheckedChanged += new System.EventHandler(this.CheckboxCheck);
            // 
            // cbKategorie
            // 
            resources.ApplyResources(this.cbKategorie, "cbKategorie");
            this.cbKategorie.Name = "cbKategorie";
            this.cbKategorie.CheckedChanged += new System.EventHandler(this.CheckboxCheck);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.cbRecord);
            this.panel1.Controls.Add(this.tbRecord);
            this.panel1.Controls.Add(this.cbTags);
            this.panel1.Controls.Add(this.tbTags);
            this.panel1.Controls.Add(this.tbColors);
            this.panel1.Controls.Add(this.cbColor);
            this.panel1.Controls.Add(this.cbFavorite);
            this.panel1.Controls.Add(this.tbFavorite);
            this.panel1.Controls.Add(this.cbBookedAt);
            this.panel1.Controls.Add(this.tbBookedAt);
            this.panel1.Controls.Add(this.tbKategorie);
            this.panel1.Controls.Add(this.btnSet);
            this.panel1.Controls.Add(this.cbEmpf);
            this.panel1.Controls.Add(this.cbDate);
            this.panel1.Controls.Add(this.tbDate);
            this.panel1.Controls.Add(this.tbBetrag);
            this.panel1.Controls.Add(this.tbEmpf);
            this.panel1.Controls.Add(this.cbZweck);
            this.panel1.Controls.Add(this.cbBetrag);
            this.panel1.Controls.Add(this.tbZweck);
            this.panel1.Controls.Add(this.cbKategorie);
            this.panel1.Name = "panel1";
            // 
            // cbRecord
            // 
            resources.ApplyResources(this.cbRecord, "cbRecord");
            this.cbRecord.Name = "cbRecord";
            this.cbRecord.CheckedChanged += new System.EventHandler(this.CheckboxCheck);
            // 
            // tbRecord
            // 
            resources.ApplyResources(this.tbRecord, "tbRecord");
            this.tbRecord.Name = "tbRecord";
            // 
            // cbTags
            // 
            resources.ApplyResources(this.cbTags, "cbTags");
            this.cbTags.Name = "cbTags";
            this.cbTags.CheckedChanged += new System.EventHandler(this.CheckboxCheck);
            // 
            // tbTags
            // 
            resources.ApplyResources(this.tbTags, "tbTags");
            this.tbTags.Name = "tbTags";
            // 
            // tbColors
            // 
            this.tbColors.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.tbColors.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tbColors.FormattingEnabled = true;
            resources.ApplyResources(this.tbColors, "tbColors");
            this.tbColors.Name = "tbColors";
            this.tbColors.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cbColors_DrawItem);
            // 
            // cbColor
            // 
            resources.ApplyResources(this.cbColor, "cbColor");
            this.cbColor.Name = "cbColor";
            this.cbColor.CheckedChanged += new System.EventHandler(this.CheckboxCheck);
            // 
            // cbFavorite
            // 
            resources.ApplyResources(this.cbFavorite, "cbFavorite");
            this.cbFavorite.Name = "cbFavorite";
            this.cbFavorite.CheckedChanged += new System.EventHandler(this.CheckboxCheck);
            // 
            // tbFavorite
            // 
            resources.ApplyResources(this.tbFavorite, "tbFavorite");
            this.tbFavorite.Name = "tbFavorite";
            this.tbFavorite.UseVisualStyleBackColor = true;
            // 
            // cbBookedAt
            // 
            resources.ApplyResources(this.cbBookedAt, "cbBookedAt");
            this.cbBookedAt.Name = "cbBookedAt";
            this.cbBookedAt.CheckedChanged += new System.EventHandler(this.CheckboxCheck);
            // 
            // tbBookedAt
            // 
            this.tbBookedAt.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            resources.ApplyResources(this.tbBookedAt, "tbBookedAt");
            this.tbBookedAt.Name = "tbBookedAt";
            // 
            // tbKategorie
            // 
            this.tbKategorie.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.tbKategorie.FormattingEnabled = true;
            resources.ApplyResources(this.tbKategorie, "tbKategorie");
            this.tbKategorie.Name = "tbKategorie";
            // 
            // btnRefresh
            // 
            resources.ApplyResources(this.btnRefresh, "btnRefresh");
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // bralevoList1
            // 
            this.bralevoList1.AllowDrop = true;
            this.bralevoList1.AllowRowDragDrop = false;
            this.bralevoList1.AllowSorting = true;
            this.bralevoList1.AlternatingRowColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.bralevoList1, "bralevoList1");
            this.bralevoList1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.bralevoList1.FocusedItem = null;
            this.bralevoList1.GroupSectionFont = null;
            this.bralevoList1.GroupSectionForeColor = System.Drawing.SystemColors.WindowText;
            this.bralevoList1.GroupSectionTextPlural = "Items";
            this.bralevoList1.GroupSectionTextSingular = "Item";
            this.bralevoList1.GroupSectionVerticalAlignment = BinaryComponents.WinFormsUtility.Drawing.GdiPlusEx.VAlignment.Top;
            this.bralevoList1.IndentColor = System.Drawing.Color.LightGoldenrodYellow;
            this.bralevoList1.MultiSelect = true;
            this.bralevoList1.Name = "bralevoList1";
            this.bralevoList1.SectionFactory = factory1;
            this.bralevoList1.SeparatorColor = System.Drawing.Color.FromArgb(((int)(((byte)(123)))), ((int)(((byte)(164)))), ((int)(((byte)(224)))));
            this.bralevoList1.ShowCustomizeSection = false;
            this.bralevoList1.ShowHeaderSection = true;
            // 
            // line2
            // 
            resources.ApplyResources(this.line2, "line2");
            this.line2.Expandable = false;
            this.line2.Name = "line2";
            // 
            // line1
            // 
            resources.ApplyResources(this.line1, "line1");
            this.line1.Expandable = false;
            this.line1.Name = "line1";
            // 
            // lblKontoName
            // 
            resources.ApplyResources(this.lblKontoName, "lblKontoName");
            this.lblKontoName.Expandable = false;
            this.lblKontoName.Name = "lblKontoName";
            // 
            // Multiedit
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.line2);
            this.Controls.Add(this.line1);
            this.Controls.Add(this.lblKontoName);
            this.Controls.Add(this.bralevoList1);
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Name = "Multiedit";
            this.ShowInTaskbar = false;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.Multiedit_Closing);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
