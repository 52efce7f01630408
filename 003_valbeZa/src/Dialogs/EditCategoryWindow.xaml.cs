/*
 * Edits an existing category, or creates a new one when the window is given null. The constructor
 * fills the parent combo and then the fields. OK gathers the fields into a CategoryProperties and
 * checks them. It then either adds a new row or applies the values to the existing one, and
 * exposes the resulting ID through CategoryID with DialogResult true.
 */
using calraFen;
using calraFen.Controls;
using static calraFen.Data;
using calraFen.Logic;
using valbeZa.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace valbeZa.Dialogs
{
    /// <summary>
    /// Interaction logic for EditCategoryWindow.xaml.
    /// </summary>
    public partial class EditCategoryWindow : Window
    {
        CategoriesRow _category;

        public Guid CategoryID { get; private set; }

        public EditCategoryWindow(CategoriesRow category)
        {
            InitializeComponent();

            _category = category;

            // The combo must be filled first so that FillBoxes can select the current parent in
            // it.
            FillParentCombo();
            FillBoxes();
        }

        void FillParentCombo()
        {
            // The edited category is left out so it cannot become its own parent; for a new
            // category every item is offered.
            cbParent.ItemsSource = new System.Collections.ObjectModel.ObservableCollection<bralevoComboBoxItem>(
                bralevoCategoryListControlHelper.Items(true).Where(c => _category == null || c.ID != _category.ID));
        }

        void FillBoxes()
        {
            if (_category != null)
            {
                var p = CategoryProperties.FromCategory(_category);
                Title = string.Format(valbeZa.Properties.Resources.PropertiesFor, p.Name);
                tbName.Text = p.Name;
                tbKeywords.Text = p.Keywords;
                rbIncome.IsChecked = p.Income;
                rbExpense.IsChecked = !p.Income;
                cbSub.IsChecked = p.ParentId.HasValue;
                tbBudget.Text = p.Budget;
                if (p.ParentId != null)
                    cbParent.SelectItem(p.ParentId.Value);
            }
            else
            {
                Title = valbeZa.Properties.Resources.Properties;
                tbName.Text = valbeZa.Properties.Resources.NewCategory;
                tbKeywords.Text = "";
                cbSub.IsChecked = false;
                tbBudget.Text = "0.00";
            }
            // The parent combo is enabled only while the subcategory box is checked; CbSub_Changed
            // keeps them in step.
            cbParent.IsEnabled = cbSub.IsChecked.GetValueOrDefault();
        }

        void CbSub_Changed(object sender, RoutedEventArgs e)
        {
            cbParent.IsEnabled = cbSub.IsChecked.GetValueOrDefault();
        }

        void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            cbParent.CommitSearch();
            // ParentId stays null when the subcategory box is unchecked or no item is selected.
            var p = new CategoryProperties
            {
                Name = tbName.Text,
                Keywords = tbKeywords.Text,
                Income = rbIncome.IsChecked.GetValueOrDefault(),
                ParentId = !cbSub.IsChecked.GetValueOrDefault() ? null : (cbParent.SelectedItem as bralevoComboBoxItem)?.ID,
                Budget = tbBudget.Text,
            };
            // For an income category that has a budget, answering No keeps the dialog open for
            // editing.
            if (p.IsIncomeWithBudget && MessageBox.Show(valbeZa.Properties.Resources.BudgetForIncome, valbeZa.Properties.Resources.BudgetForIncomeTitle, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                return;
            // Only the SelfReference result blocks saving here.
            if (p.Check(_category) == CategoryProblem.SelfReference)
            {
                MessageBox.Show(valbeZa.Properties.Resources.CategorySelfReference, valbeZa.Properties.Resources.WrongAssignment, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // After Add, _category holds the new row, so a repeated OK applies to it rather than
            // adding a second one.
            if (_category == null)
                _category = p.Add();
            else
                p.ApplyTo(_category);
            CategoryID = _category.ID;
            DialogResult = true;
        }
    }
}
