/*
 * Builds a dialog whose fields are filled from a CategoryProperties read from the given row, or
 * with defaults for a new category. On OK it gathers the fields into a new CategoryProperties,
 * which is either added as a category or applied to the row. Apply runs in the OK button's Click
 * handler, after the button has already set the form's result to OK, so setting DialogResult to
 * None there keeps the dialog open. CategoryID is set only when Apply gets past both of its
 * checks.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using calraFen.Logic;
using static calraFen.Data;

namespace calraFen
{
    /// <summary>
    /// Makes a new category or edits one: name, key phrases, income or expense, parent and budget.
    /// </summary>
    public class EditCategory : Form
    {
        /// <summary>
        /// Null for a new category until Apply adds it; from then on it holds the added row, whose
        /// ID becomes CategoryID.
        /// </summary>
        private CategoriesRow? category;
        private readonly TextBox tbName;
        private readonly TextBox tbKeywords;
        private readonly RadioButton rbIncome;
        private readonly RadioButton rbExpense;
        private readonly CheckBox cbSub;
        private readonly bralevoComboBox cbParent;
        private readonly TextBox tbBudget;

        /// <param name="owner">The window the dialog belongs to.</param>
        /// <param name="row">The category to edit, null for a new one.</param>
        public EditCategory(IWin32Window owner, CategoriesRow? row)
        {
            category = row;
            Owner = (owner as Control)?.FindForm();
            TableLayoutPanel table = DialogLayout.Fields(this, Properties.Resources.Properties);
            tbName = DialogLayout.Add(table, "Name", new TextBox());
            tbKeywords = DialogLayout.Add(table, "Stichwörter", new TextBox());
            rbIncome = DialogLayout.Add(table, string.Empty, new RadioButton { Text = Properties.Resources.Income, AutoSize = true });
            rbExpense = DialogLayout.Add(table, string.Empty, new RadioButton { Text = Properties.Resources.Expense, AutoSize = true, Checked = true });
            cbSub = DialogLayout.Add(table, string.Empty, new CheckBox { Text = "Unterkategorie von", AutoSize = true });
            cbParent = DialogLayout.Add(table, string.Empty, new bralevoComboBox { DropDownStyle = ComboBoxStyle.DropDownList });
            tbBudget = DialogLayout.Add(table, "Budget", new TextBox());

            bralevoComboBox.FillComboBox(cbParent.Items, true, false);
            if (row != null)
            {
                // Removes the edited category from the parent choices. The matches are copied with
                // ToList first so the loop never removes from the collection it is enumerating.
                foreach (bralevoComboBoxItem item in cbParent.Items.Cast<bralevoComboBoxItem>().Where(i => i.ID == row.ID).ToList())
                {
                    cbParent.Items.Remove(item);
                }
                CategoryProperties p = CategoryProperties.FromCategory(row);
                Text = string.Format(Properties.Resources.PropertiesFor, p.Name);
                tbName.Text = p.Name;
                tbKeywords.Text = p.Keywords;
                rbIncome.Checked = p.Income;
                rbExpense.Checked = !p.Income;
                cbSub.Checked = p.ParentId.HasValue;
                tbBudget.Text = p.Budget;
                if (p.ParentId.HasValue)
                {
                    cbParent.SelectItem(p.ParentId.Value);
                }
            }
            else
            {
                tbName.Text = Properties.Resources.NewCategory;
                tbBudget.Text = "0.00";
            }
            // The handler below fires only on changes, so the starting state is set here once.
            cbParent.Enabled = cbSub.Checked;
            cbSub.CheckedChanged += (sender, e) => cbParent.Enabled = cbSub.Checked;

            Button[] buttons = DialogLayout.Buttons(this, table, ("OK", DialogResult.OK), ("Abbrechen", DialogResult.Cancel));
            buttons[0].Click += (sender, e) => Apply();
        }

        /// <summary>The id of the category made or edited.</summary>
        public Guid CategoryID { get; private set; }

        private void Apply()
        {
            // ParentId is null whenever the checkbox is off, even if an item is still selected in
            // the parent list.
            var p = new CategoryProperties
            {
                Name = tbName.Text,
                Keywords = tbKeywords.Text,
                Income = rbIncome.Checked,
                ParentId = cbSub.Checked ? (cbParent.SelectedItem as bralevoComboBoxItem)?.ID : null,
                Budget = tbBudget.Text,
            };
            // Answering No keeps the dialog open with its fields as entered; Yes goes on to save.
            if (p.IsIncomeWithBudget && MessageBox.Show(Properties.Resources.BudgetForIncome, Properties.Resources.BudgetForIncomeTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                DialogResult = DialogResult.None;
                return;
            }
            // The self reference check runs only for an existing row; a new category is not
            // checked.
            if (category != null && p.Check(category) == CategoryProblem.SelfReference)
            {
                MessageBox.Show(Properties.Resources.CategorySelfReference, Properties.Resources.WrongAssignment, MessageBoxButtons.OK, MessageBoxIcon.Error);
                DialogResult = DialogResult.None;
                return;
            }
            // A new category is added here exactly once, and CategoryID is then taken from the
            // added row.
            if (category == null)
            {
                category = p.Add();
            }
            else
            {
                p.ApplyTo(category);
            }
            CategoryID = category.ID;
        }
    }
}
