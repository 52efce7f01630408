/*
 * Edits the rows of Global.dataStorage.Orders in a dialog. cbOrders lists the orders by name, and
 * selecting one loads its row into the controls. currentRow is the state the handlers share:
 * SaveCurrent writes the controls back to it before the selection changes, before a new order is
 * created or one is deleted, and when the form closes with OK. The frequency inputs live on hidden
 * tab pages, and whichever set matches the checked radio button is moved into pControly. On OK the
 * edits are committed and automatic entries are created; any other close calls
 * Global.RejectChanges, which rolls back to the AcceptChanges done in the constructor.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using bralevoLib;
using bralevoHelper;
using calraFen.Properties;

namespace calraFen
{
    public partial class OrderForm : bralevoForm
    {
        /// <summary>
        /// Row currently shown in the controls, or null when none is loaded; CheckForm disables all
        /// editing controls while it is null.
        /// </summary>
        Data.OrdersRow currentRow;

        public OrderForm()
        {
            InitializeComponent();
            // The link label's words come from resources; the designer gives it the value "reset",
            // which lblLastEntry_LinkClicked compares against.
            lblLastEntry.Words = calraFen.Properties.Resources.DateResetWord;
            // The designer sets rbDaily.Checked before it attaches the handler, so the handler
            // never ran for it; this call moves the daily controls into pControly before any row
            // is loaded.
            Mode_CheckedChanged(rbDaily, null);

            // Die aktuellen Datensätze sichern
            Global.AcceptChanges();
            // Monatsnamen füllen
            int i = 0;
            // Replaces the month names from the designer resources with the current culture's
            // genitive names.
            year_month.Items.Clear();
            // MonthGenitiveNames can hold an empty 13th entry; skipping empty names keeps the item
            // IDs at 0 to 11, matching the loader's rule that the index is Year_Month - 1.
            foreach (string s in DateTimeFormatInfo.CurrentInfo.MonthGenitiveNames)
                if (!string.IsNullOrEmpty(s))
                    year_month.Items.Add(new bralevoItem<int>(s, i++));
            // Konten füllen
            foreach (Data.AccountsRow row in Global.dataStorage.Accounts.Select("", string.Format("{0}", Global.dataStorage.Accounts.PositionColumn.ColumnName)))
                cbAccount.Items.Add(new bralevoItem<Guid>(row.Accountname, row.ID));
            // Bit n of Week_DaysOfWeek belongs to the DayOfWeek value n, so these captions line up
            // with the masks used when loading and saving.
            cbWeekDay0_Sun.Text = DateTimeFormatInfo.CurrentInfo.GetDayName(DayOfWeek.Sunday);
            cbWeekDay1_Mon.Text = DateTimeFormatInfo.CurrentInfo.GetDayName(DayOfWeek.Monday);
            cbWeekDay2_Tue.Text = DateTimeFormatInfo.CurrentInfo.GetDayName(DayOfWeek.Tuesday);
            cbWeekDay3_Wed.Text = DateTimeFormatInfo.CurrentInfo.GetDayName(DayOfWeek.Wednesday);
            cbWeekDay4_Thu.Text = DateTimeFormatInfo.CurrentInfo.GetDayName(DayOfWeek.Thursday);
            cbWeekDay5_Fri.Text = DateTimeFormatInfo.CurrentInfo.GetDayName(DayOfWeek.Friday);
            cbWeekDay6_Sat.Text = DateTimeFormatInfo.CurrentInfo.GetDayName(DayOfWeek.Saturday);
            // Owner-drawn through cbColors_DrawItem; SaveCurrent casts SelectedItem to
            // bralevoColor.
            cbColors.DataSource = Global.entryColors;
            // Order matters: the order list and the categories must be filled before
            // SelectCurrent, whose selection change loads the first row into the controls.
            FillComboBox();
            FillCategories();
            SelectCurrent();
        }

        private void CheckForm()
        {
            #region Steuerelemente je nach Zustand (de)-aktivieren
            // Child controls follow their container's Enabled state, so the frequency inputs
            // inside pControly and the tab control are switched along with it.
            dtpEnd.Enabled =
                day_DayIntervall.Enabled =
                dtpBegin.Enabled =
                month_monthIntervall.Enabled =
                month_dayOfMonth.Enabled =
                pControly.Enabled =
                rbYearly.Enabled =
                rbMonthly.Enabled =
                rbWeekly.Enabled =
                rbDaily.Enabled =
                tbZweck.Enabled =
                tbName.Enabled =
                tbEmpfaenger.Enabled =
                tbBetrag.Enabled =
                bralevoTabControl1.Enabled =
                bralevoComboBox1.Enabled =
                cbAccount.Enabled =
                cbColors.Enabled =
                cbWorkdayOnly.Enabled =
                cbAuto.Enabled = currentRow != null;
            #endregion

        }

        /// <summary>
        /// Find first empty TabPage
        /// </summary>
        /// <returns>First ampty tabpage or null</returns>
        Control FindEmptyTab()
        {
            // Returns the first page that has no children. Once the mode handler has run, this is
            // the page whose controls currently sit in pControly.
            foreach (TabPage Page in bralevoTabControl1.TabPages)
                if (Page.Controls.Count == 0)
                    return Page;
            return null;
        }

        /// <summary>
        /// Versetzt die Frequenzsteuerelemente
        /// </summary>
        /// <param name="sender">Der Radiobutton</param>
        private void Mode_CheckedChanged(object sender, EventArgs e)
        {
            // Each call first returns whatever pControly holds to the empty page, so pControly
            // never shows controls from two pages at once.
            Control Page = FindEmptyTab();
            if (Page != null)
                MoveControls(pControly, Page);

            // Checked is not tested here, so only the sender decides which page's controls are
            // moved in.
            if (sender == rbDaily)
                MoveControls(tpDaily, pControly);
            else if (sender == rbWeekly)
                MoveControls(tpWeekly, pControly);
            else if (sender == rbMonthly)
                MoveControls(tpMonthly, pControly);
            else if (sender == rbYearly)
                MoveControls(tpYearly, pControly);
        }

        /// <summary>
        /// Setting Parent removes the control from from.Controls, so index 0 is always the next
        /// one; a foreach over the collection would break as it shrinks.
        /// </summary>
        void MoveControls(Control from, Control to)
        {
            while (from.Controls.Count > 0)
                from.Controls[0].Parent = to;
        }

        #region Methoden zur eigentlichen Verwaltung
        /// <summary>
        /// The order of steps is save, then load: the old row gets the values still shown before
        /// they are overwritten.
        /// </summary>
        private void cbOrders_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Die Inhalte der TextBoxen und die Formularelemente aktualisieren
            CheckForm();

            // Das gewünschte Element suchen
            bralevoItem<Guid> current = (bralevoItem<Guid>)cbOrders.SelectedItem;
            // current is null when nothing is selected, and row then stays null.
            Data.OrdersRow row = current == null ? null : Global.dataStorage.Orders.FindByID(current.ID);

            // Das "aktuelle" Element würde NICHT ge(en)ändert
            if (row == currentRow)
                return;   // Nichts am aktuellen Element geändert

            // Aktuelle Daten wegschreiben
            if (currentRow != null)
                SaveCurrent();

            // Neues Element bestimmen
            if (cbOrders.SelectedIndex > -1)
            {
                // A new currentRow must be set before the loads below, because setting the radio
                // buttons fires Mode_CheckedChanged and the controls refer to this row.
                currentRow = row;

                // Die Inhalte der TextBoxen und reihenfolgeabhägigen Elemente aktualisieren
                lineProperties.Text = string.Format(calraFen.Properties.Resources.PropertiesOf, currentRow.Name);
                tbBetrag.Text = currentRow.ValueFormula;
                tbEmpfaenger.Text = currentRow.Recipient;
                tbName.Text = currentRow.Name;
                tbZweck.Text = currentRow.Purpose;
                cbAuto.Checked = currentRow.AutoAdd;
                cbWorkdayOnly.Checked = currentRow.WorkdayOnly;
                // Also reached after a reset link click, to show the new date or "-".
                UpdateLastInsertedAtLabel();

                // A null category clears the selection instead of keeping the previous order's
                // category.
                if (currentRow.IsCategoryIDNull())
                    bralevoComboBox1.SelectedIndex = -1;
                else
                    bralevoComboBox1.SelectItem(currentRow.CategoryID);

                // If no account matches, cbAccount keeps whatever it showed before.
                foreach (bralevoItem<Guid> i in cbAccount.Items)
                    if (i.ID == currentRow.AccountID)
                    {
                        cbAccount.SelectedItem = i;
                        break;
                    }

                // Falls back to the first colour when no colour name matches the row's name.
                cbColors.SelectedIndex = 0;
                int j = 0;
                foreach (bralevoColor i in cbColors.Items)
                {
                    if (i.Name == EntryColors.NameOf(currentRow))
                    {
                        cbColors.SelectedIndex = j;
                        break;
                    }
                    ++j;
                }

                dtpBegin.Value = currentRow.StartsAt;
                dtpEnd.Value = currentRow.ValidUntil;

                // Exactly one of these becomes true for a known OrderType, and that radio button's
                // CheckedChanged brings its page into pControly.
                rbDaily.Checked = currentRow.OrderType == (int)OrderTypes.Daily;
                rbWeekly.Checked = currentRow.OrderType == (int)OrderTypes.Weekly;
                rbMonthly.Checked = currentRow.OrderType == (int)OrderTypes.Monthly;
                rbYearly.Checked = currentRow.OrderType == (int)OrderTypes.Yearly;

                // NumericUpDown throws ArgumentOutOfRangeException for values outside its range: 1
                // to 365 days, 1 to 53 weeks, 1 to 31 for day of month, 1 to 12 for the month
                // interval.
                day_DayIntervall.Value = currentRow.Day_Intervall;

                week_weekIntervall.Value = (decimal)currentRow.Week_Intervall;
                // Example: Week_DaysOfWeek 0x22 checks Monday (0x2) and Friday (0x20) and clears
                // all the others.
                cbWeekDay0_Sun.Checked = (currentRow.Week_DaysOfWeek & 0x1) == 0x1;
                cbWeekDay1_Mon.Checked = (currentRow.Week_DaysOfWeek & 0x2) == 0x2;
                cbWeekDay2_Tue.Checked = (currentRow.Week_DaysOfWeek & 0x4) == 0x4;
                cbWeekDay3_Wed.Checked = (currentRow.Week_DaysOfWeek & 0x8) == 0x8;
                cbWeekDay4_Thu.Checked = (currentRow.Week_DaysOfWeek & 0x10) == 0x10;
                cbWeekDay5_Fri.Checked = (currentRow.Week_DaysOfWeek & 0x20) == 0x20;
                cbWeekDay6_Sat.Checked = (currentRow.Week_DaysOfWeek & 0x40) == 0x40;

                month_dayOfMonth.Value = (decimal)currentRow.Month_DayOfMonth;
                month_monthIntervall.Value = (decimal)currentRow.Month_Intervall;

                year_dayOfMonth.Value = (decimal)currentRow.Year_DayOfMonth;
                // Year_Month is 1-based; 0 or less leaves the month combo unchanged.
                if(currentRow.Year_Month>0)
                    year_month.SelectedIndex = currentRow.Year_Month - 1;
            }
        }

        /// <summary>
        /// Only the frequency fields of the selected type are written; the fields of the other
        /// types keep their stored values.
        /// </summary>
        private void SaveCurrent()
        {
            if (currentRow == null)
                return;

            // Inhalte der Formularelemente übernehmen.
            currentRow.ValueFormula = tbBetrag.Text;
            currentRow.Recipient = tbEmpfaenger.Text;
            currentRow.Name = tbName.Text;

            currentRow.Purpose = tbZweck.Text;
            currentRow.AutoAdd = cbAuto.Checked;
            currentRow.WorkdayOnly = cbWorkdayOnly.Checked;

            if (bralevoComboBox1.SelectedIndex > -1)
                currentRow.CategoryID = ((bralevoComboBoxItem)bralevoComboBox1.SelectedItem).ID;
            else
                currentRow.SetCategoryIDNull();

            // The previous account is kept so that both accounts are marked as modified when an
            // order is moved between them.
            var oldAccount = currentRow.AccountID;
            currentRow.AccountID = ((bralevoItem<Guid>)cbAccount.SelectedItem).ID;
            EntryColors.SetName(currentRow, ((bralevoColor)(cbColors.SelectedItem)).Name);

            // Dates are stored in order whatever way round they were entered, e.g. begin 1 March
            // and end 1 January give StartsAt 1 January and ValidUntil 1 March.
            if (dtpBegin.Value < dtpEnd.Value)
            {
                currentRow.StartsAt = dtpBegin.Value;
                currentRow.ValidUntil = dtpEnd.Value;
            }
            else
            {
                currentRow.StartsAt = dtpEnd.Value;
                currentRow.ValidUntil = dtpBegin.Value;
            }

            if (rbDaily.Checked)
            {
                currentRow.OrderType = (int)OrderTypes.Daily;
                currentRow.Day_Intervall = Convert.ToInt32(day_DayIntervall.Value);
            }
            else if (rbWeekly.Checked)
            {
                currentRow.OrderType = (int)OrderTypes.Weekly;
                currentRow.Week_Intervall = Convert.ToInt32(week_weekIntervall.Value);
                // Example: Sunday and Wednesday checked gives 0x1 | 0x8 = 0x9.
                currentRow.Week_DaysOfWeek = 0x0 |
                (cbWeekDay0_Sun.Checked ? (int)0x1 : 0x0) |
                (cbWeekDay1_Mon.Checked ? (int)0x2 : 0x0) |
                (cbWeekDay2_Tue.Checked ? (int)0x4 : 0x0) |
                (cbWeekDay3_Wed.Checked ? (int)0x8 : 0x0) |
                (cbWeekDay4_Thu.Checked ? (int)0x10 : 0x0) |
                (cbWeekDay5_Fri.Checked ? (int)0x20 : 0x0) |
                (cbWeekDay6_Sat.Checked ? (int)0x40 : 0x0);
            }
            else if (rbMonthly.Checked)
            {
                currentRow.OrderType = (int)OrderTypes.Monthly;
                currentRow.Month_DayOfMonth = Convert.ToInt32(month_dayOfMonth.Value);
                currentRow.Month_Intervall = Convert.ToInt32(month_monthIntervall.Value);
            }
            else if (rbYearly.Checked)
            {
                currentRow.OrderType = (int)OrderTypes.Yearly;
                currentRow.Year_DayOfMonth = Convert.ToInt32(year_dayOfMonth.Value);
                // No selected month (index -1) stores 0, which the loader treats as "leave the
                // month unset".
                currentRow.Year_Month = year_month.SelectedIndex + 1;
            }
            // Rows that are Unchanged cause no account to be marked.
            if (currentRow.RowState == DataRowState.Modified ||
                currentRow.RowState == DataRowState.Added)
            {
                Global.MarkAsModified(currentRow.AccountID);
                Global.MarkAsModified(oldAccount);
            }
        }


        private void btnNew_Click(object sender, EventArgs e)
        {
            // Erst wegschreiben, was sich geändert hat
            SaveCurrent();

            // New orders start as daily, once a day, valid from today for one year, on the current
            // account.
            Data.OrdersRow item = Global.dataStorage.Orders.NewOrdersRow();
            item.ID = Guid.NewGuid();
            item.Name = calraFen.Properties.Resources.NewOrder;
            item.AccountID = Global.CurrentAccount.ID;
            item.OrderType = (int)OrderTypes.Daily;
            item.StartsAt = DateTime.Today;
            item.ValidUntil = DateTime.Today.AddYears(1);

            // All intervals and days start at 1, the minimum of their NumericUpDown, so loading
            // the new row stays in range.
            item.Day_Intervall = 1;
            item.Month_DayOfMonth = 1;
            item.Month_Intervall = 1;
            item.Week_Intervall = 1;
            item.Year_DayOfMonth = 1;

            Global.dataStorage.Orders.AddOrdersRow(item);
            // Zum aktuellen Datensatz machen
            currentRow = item;

            // Die Anzeige aktualisieren
            FillComboBox();
            // currentRow already points to the new row, so SelectCurrent finds it in the refilled
            // list and selects it.
            SelectCurrent();
            tbName.Focus();
        }

        private void FillComboBox()
        {
            cbOrders.BeginUpdate();
            cbOrders.Items.Clear();

            // DataViewRowState.CurrentRows leaves deleted rows out of the list; rows are sorted by
            // name.
            foreach (Data.OrdersRow row in Global.dataStorage.Orders.Select("", Global.dataStorage.Orders.NameColumn.ColumnName, DataViewRowState.CurrentRows))
            {
                bralevoItem<Guid> item = new bralevoItem<Guid>(row.Name, row.ID);
                cbOrders.Items.Add(item);
            }
            cbOrders.EndUpdate();
        }

        private void SelectCurrent()
        {
            cbOrders.BeginUpdate();
            // With no current row, the first order is selected and then loaded.
            if (currentRow == null && cbOrders.Items.Count > 0)
                cbOrders.SelectedIndex = 0;
            else
                foreach (bralevoItem<Guid> result in cbOrders.Items)
                    if (result.ID == currentRow.ID)
                    {
                        // Clearing currentRow makes the selection change handler see a different
                        // row, so it loads it instead of returning early; the caller has already
                        // saved.
                        currentRow = null;
                        cbOrders.SelectedItem = result;
                        break;
                    }
            cbOrders.EndUpdate();
            CheckForm();
        }
        /// <summary>
        /// Lädt die Kategorien und übernimmt die alten Einträge
        /// </summary>
        private void FillCategories()
        {
            // Clears text and selection before refilling, so no category from earlier stays shown.
            bralevoComboBox1.Text = "";
            bralevoComboBox1.SelectedIndex = -1;
            bralevoComboBox1.BeginUpdate();
            bralevoComboBox.FillComboBox(bralevoComboBox1.Items);
            bralevoComboBox1.EndUpdate();
        }

        /// <summary>
        /// Saves first, then deletes the order selected in the list; afterwards the first remaining
        /// order is shown.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (cbOrders.SelectedIndex > -1)
            {
                // Erst wegschreiben, was sich geändert hat
                SaveCurrent();

                bralevoItem<Guid> idx = (bralevoItem<Guid>)cbOrders.SelectedItem;
                var row = Global.dataStorage.Orders.FindByID(idx.ID);
                // A row added in this session is not yet stored, so deleting it does not mark its
                // account; in ADO.NET, Delete removes an Added row outright and marks any other
                // row as Deleted.
                if (row.RowState != DataRowState.Added)
                    Global.MarkAsModified(row.AccountID);
                row.Delete();
                // Nulling currentRow makes SelectCurrent pick the first remaining order and stops
                // the deleted row from being saved.
                currentRow = null;
                FillComboBox();
                SelectCurrent();
            }
        }
        #endregion

        private void OrderForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                SaveCurrent();
                // Entries for automatic orders are created before AcceptChanges, so they are
                // committed together with the edited orders.
                Global.CreateEntriesForAutomaticOrders();
                Global.AcceptChanges();
                Global.TrackEvent("Order", "Edited", null);

            }
            else
                Global.RejectChanges();
        }

        #region Button OK & Cancel
        private void btnOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        #endregion

        #region ColorItem zeichnen
        /// <summary>
        /// Zeichnet den hübschen ColorItem mit enthaltener Farbnamensangabe
        /// </summary>
        private void cbColors_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            e.DrawFocusRectangle();
            // Colour swatch for this item; it is painted gray below when the item is disabled.
            Color c = Color.FromArgb(((bralevoColor)(cbColors.Items[e.Index])).DisplayArgb);
            Color textColor = SystemColors.WindowText;
            if ((e.State & DrawItemState.Disabled) == DrawItemState.Disabled)
            {
                c = SystemColors.GrayText;
                textColor = SystemColors.GrayText;
            }
            // A 10 by 10 swatch, inset 2 pixels from the top-left of the item, with the name drawn
            // 12 pixels to the right.
            e.Graphics.FillRectangle(new SolidBrush(c), new Rectangle(e.Bounds.X + 2, e.Bounds.Y + 2, 10, 10));
            // Selected items use HighlightText so the name stays readable on the highlight
            // background.
            e.Graphics.DrawString(((bralevoColor)(cbColors.Items[e.Index])).ToString(), cbColors.Font, new SolidBrush((e.State & DrawItemState.Selected) == DrawItemState.Selected ? SystemColors.HighlightText : textColor), e.Bounds.X + 12, e.Bounds.Y);
        }
        #endregion

        private void lblLastEntry_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (e.Link.LinkData.ToString() == "reset")
            {
                // DateTime.MinValue means no date was found, and the field is then set to null
                // instead of storing MinValue.
                DateTime lastSelected = currentRow.FindLastInseredAt();
                if (lastSelected == DateTime.MinValue)
                    currentRow.SetLastInsertedAtNull();
                else
                    currentRow.LastInsertedAt = lastSelected;
                UpdateLastInsertedAtLabel();
            }
        }

        void UpdateLastInsertedAtLabel()
        {
            // Shows the date through the DateReset resource format, or "-" when no insertion date
            // is stored.
            if (!currentRow.IsLastInsertedAtNull())
                lblLastEntry.Text = string.Format(calraFen.Properties.Resources.DateReset, currentRow.LastInsertedAt);
            else
                lblLastEntry.Text = "-";
        }
    }
}
