using System.Data;
using System.Windows;
using calraFen;
using valbeZa.Storage;
using static calraFen.Data;

namespace valbeZa.Dialogs
{
    /// <summary>
    /// The monthly budget of each expense category, edited in one list. OK saves the categories,
    /// cancelling puts the budgets back as they were.
    /// </summary>
    public partial class Budgets : Window, IDisposable
    {
        /// <summary>The expense categories by name; it follows the table while the window is open.</summary>
        readonly DataView _categories;

        /// <summary>Each category's budget as it was when the window opened.</summary>
        readonly Dictionary<Guid, object> _before = new();

        public Budgets()
        {
            InitializeComponent();
            var table = Global.dataStorage.Categories;
            _categories = new DataView(table,
                "Income = false OR Income IS NULL", table.NameColumn.ColumnName, DataViewRowState.CurrentRows);
            foreach (DataRowView view in _categories)
            {
                var row = (CategoriesRow)view.Row;
                _before[row.ID] = row[table.BudgetColumn];
            }
            BudgetGrid.ItemsSource = _categories;
        }

        void Ok_Click(object sender, RoutedEventArgs e)
        {
            BudgetGrid.CommitEdit(System.Windows.Controls.DataGridEditingUnit.Row, true);
            var budget = Global.dataStorage.Categories.BudgetColumn;
            bool changed = _categories.Cast<DataRowView>().Any(v => !Equals(v.Row[budget], _before[((CategoriesRow)v.Row).ID]));
            if (changed)
            {
                Global.SaveCategories();
                StorageBootstrap.FlushPendingUploads(this);
                Global.OnDataWritten("categories");
            }
            DialogResult = true;
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            if (DialogResult == true)
                return;

            // Cancelled: what was typed is taken back.
            BudgetGrid.CancelEdit();
            var budget = Global.dataStorage.Categories.BudgetColumn;
            foreach (DataRowView view in _categories)
            {
                var row = (CategoriesRow)view.Row;
                if (_before.TryGetValue(row.ID, out var value) && !Equals(row[budget], value))
                    row[budget] = value;
            }
        }

        public void Dispose() => _categories.Dispose();
    }
}
