/*
 * Fills SplitItems with a Clone of each given part and binds that list to a grid with purpose,
 * category and amount columns. A sum label below the grid is kept current through the list's
 * ListChanged event. After OK, the caller takes the edited parts from SplitItems.
 */
using System;
using System.Windows.Forms;
using calraFen.Controls;

namespace calraFen
{
    /// <summary>
    /// Edits the parts of a split booking: each with its purpose, category and amount.
    /// </summary>
    public class SplitEntryForm : Form
    {
        private readonly Label lblSum;

        /// <param name="items">The parts so far; they stay as they are until the dialog is confirmed.</param>
        public SplitEntryForm(SplitEntryList items)
        {
            SplitItems = new SplitEntryList();
            foreach (SplitEntry item in items)
            {
                SplitItems.Add((SplitEntry)item.Clone());
            }

            TableLayoutPanel table = DialogLayout.Fields(this, "Splitbuchung");
            var grid = DialogLayout.AddWide(table, new DataGridView
            {
                AutoGenerateColumns = false,
                Width = Global.ScaleX(560),
                Height = Global.ScaleY(220),
                AllowUserToAddRows = true,
                AllowUserToDeleteRows = true,
            });
            // With AutoGenerateColumns off, only these three columns appear, each bound by
            // DataPropertyName to the SplitEntry property of that name.
            grid.Columns.Add(new DataGridViewTextBoxColumn
            {
                DataPropertyName = nameof(SplitEntry.Purpose),
                HeaderText = Properties.Resources.Purpose,
                AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill,
            });
            // The cell stores the category's ID and shows its FullName, both taken from the items
            // of the helper's list.
            grid.Columns.Add(new DataGridViewComboBoxColumn
            {
                DataPropertyName = nameof(SplitEntry.CategoryID),
                HeaderText = Properties.Resources.Category,
                DataSource = bralevoCategoryListControlHelper.Items(),
                ValueMember = nameof(bralevoComboBoxItem.ID),
                DisplayMember = nameof(bralevoComboBoxItem.FullName),
                Width = Global.ScaleX(180),
            });
            grid.Columns.Add(new DataGridViewTextBoxColumn
            {
                DataPropertyName = nameof(SplitEntry.Value),
                HeaderText = Properties.Resources.Value,
                DefaultCellStyle = { Format = Global.NumberFormat, Alignment = DataGridViewContentAlignment.MiddleRight },
                Width = Global.ScaleX(100),
            });
            grid.DataSource = SplitItems;

            lblSum = DialogLayout.AddWide(table, new Label { AutoSize = true, Anchor = AnchorStyles.Right });
            // The label is refreshed whenever the list reports a change. The direct call below
            // shows the sum of the parts present at the start, since no event fires for them.
            SplitItems.ListChanged += (sender, e) => ShowSum();
            ShowSum();
            DialogLayout.Buttons(this, table, ("OK", DialogResult.OK), ("Abbrechen", DialogResult.Cancel));
        }

        /// <summary>The parts as edited.</summary>
        public SplitEntryList SplitItems { get; }

        private void ShowSum()
        {
            // The sum is formatted with Global.NumberFormat, like the amount column.
            lblSum.Text = "Summe: " + SplitItems.Sum.ToString(Global.NumberFormat);
        }
    }
}
