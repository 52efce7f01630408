/*
 * Opens a wizard over the entries whose Type is the empty string, loads them into a
 * CategoryWizardViewModel and binds it as DataContext. The view model closes the window through
 * its CloseAction, which logs an analytics event for apply or cancel. Pressing Space in the list
 * flips Apply on the selected items.
 */
using static calraFen.Data;
using valbeZa.ViewModels;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace valbeZa
{
    public partial class CategoryWizard : Window
    {
        private readonly CategoryWizardViewModel viewModel;

        public CategoryWizard()
        {
            InitializeComponent();
            AnalyticsHelper.Current.LogScreen("CategoryWizard");
            viewModel = new CategoryWizardViewModel();
            // The default handler is installed only when the view model has not set one itself, so
            // a handler from the view model takes precedence.
            if (viewModel.CloseAction == null)
            {
                viewModel.CloseAction = (bool saved) =>
                {
                    if (saved)
                    {
                        AnalyticsHelper.Current.LogEvent("CategoryWizard", "Apply"); 
                    }
                    else
                    {
                        AnalyticsHelper.Current.LogEvent("CategoryWizard", "Cancle");
                    }
                    this.Close();
                };
            }
            List < calraFen.Data.EntriesRow> entries = new List<calraFen.Data.EntriesRow>();
            // Walking DefaultView gives the rows in the view's current sort and filter, and
            // row.Row yields the typed row behind each view row.
            foreach (DataRowView row in calraFen.Global.dataStorage.Entries.DefaultView)
            {
                calraFen.Data.EntriesRow drv = (EntriesRow)row.Row;

                // Rows with any other Type value are left out of the wizard entirely.
                if (drv.Type == "") entries.Add(drv);
            }
           
            // Load runs before DataContext is set, so the bindings attach to an already filled
            // view model.
            viewModel.Load(entries);
            
            this.DataContext = viewModel;
        }

        /// <summary>
        /// Each selected item is flipped on its own, so a mixed selection stays mixed: items with
        /// Apply true and false become false and true.
        /// </summary>
        private void ListViewItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                foreach (WizardEntryItemViewModel itemViewModel in lv.SelectedItems)
                {
                    itemViewModel.Apply = !itemViewModel.Apply;
                }
            }
        }
    }
}
