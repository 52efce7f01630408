/*
 * Lets the user apply one set of field values to many selected entries of the current account at
 * once, committing or discarding the edits when the dialog closes. The constructor accepts pending
 * data changes, fills the filtered entry list and hooks the autocomplete providers to the shared
 * history lists. Each checkbox enables its matching input, and the Set button only writes fields
 * whose input is enabled. Entries are changed in place in the shared data storage. OK accepts
 * those changes and Cancel or any other close rejects them, so only edits made while this window
 * was open are undone.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using SuperlistView;
using calraFen;
using calraFen.Analytics;
using static calraFen.Data;
using calraFen.Logic;
using valbeZa.Controls;
using valbeZa.Providers;
using valbeZa.ViewModels;

namespace valbeZa
{
    /// <summary>
    /// Interaction logic for MultieditWindow.xaml
    /// </summary>
    public partial class MultieditWindow : Window
    {
        #region public properties
        /// <summary>
        /// Turns true as soon as the Set button has written to at least one entry, and stays true
        /// even if the dialog is later cancelled.
        /// </summary>
        public bool RowsEdited { get; private set; }
        #endregion

        #region private members
        private readonly StringListSuggestionProvider _recipientProvider = new();
        private readonly StringListSuggestionProvider _purposeProvider = new();
        private readonly StringListSuggestionProvider _tagsProvider = new();
        /// <summary>
        /// A private view over the shared entries table, so the row filter set here does not change
        /// what other views of the same table show.
        /// </summary>
        private readonly System.Data.DataView _view =
            new(Global.dataStorage.Entries);
        #endregion

        #region constructor
        public MultieditWindow()
        {
            InitializeComponent();
            // Accepting pending changes here gives Window_Closing a baseline, so its RejectChanges
            // rolls back only edits made in this window.
            Global.AcceptChanges();
            if (Global.CurrentAccount is not null)
                lblKontoName.Text
                    = string.Format(Properties.Resources.CurrentAccount, Global.CurrentAccount.Accountname);
            MultieditListHelper.BuildColumns(entriesList, _view);

            tbDate.SelectedDate = DateTime.Today;
            tbBookedAt.SelectedDate = DateTime.Today;

            // Called with null arguments because it reads only the checkbox states, which brings
            // the inputs and the Set button in line with the initial checkbox values.
            CheckboxCheck(null, null);
            FillList();
            ShowKategorien();
            tbColors.ItemsSource = Global.entryColors;

            // Autocomplete — populate each history and feed the textboxes'
            // suggestion providers, then subscribe to refreshes.
            _recipientProvider.SetSource(Global.recipient?.Cast<string>() ?? Array.Empty<string>());
            _purposeProvider.SetSource(Global.purpose?.Cast<string>() ?? Array.Empty<string>());
            _tagsProvider.SetSource(Global.tags?.Cast<string>() ?? Array.Empty<string>());
            tbEmpf.Provider = _recipientProvider;
            tbZweck.Provider = _purposeProvider;
            tbTags.Provider = _tagsProvider;

            // The handler subscribes to a static event, so it is removed when the window closes;
            // otherwise the global event would keep this window reachable.
            Global.RefreshAutocomplete += Global_RefreshAutocomplete;
            Closed += (s, e) => Global.RefreshAutocomplete -= Global_RefreshAutocomplete;
            Closed += (_, _) => _view.Dispose();
        }
        #endregion

        #region event handlers
        /// <summary>
        /// Reloads all three suggestion lists from the shared histories; a null history gives an
        /// empty list instead of an exception.
        /// </summary>
        private void Global_RefreshAutocomplete(object sender, AutoCompleteEventArgs e)
        {
            _recipientProvider?.SetSource(Global.recipient?.Cast<string>() ?? Array.Empty<string>());
            _purposeProvider?.SetSource(Global.purpose?.Cast<string>() ?? Array.Empty<string>());
            _tagsProvider?.SetSource(Global.tags?.Cast<string>() ?? Array.Empty<string>());
        }
        #endregion

        #region private methods
        private void FillList()
        {
            // With no current account the list stays unbound, and the Set button then always
            // reports that nothing is selected.
            if (Global.CurrentAccount is null)
                return;

            // Narrows the view to the current account's entries and the global filter, and also
            // serves the Refresh button to re-apply a changed filter.
            _view.RowFilter = EntryFilter.ToRowFilter(Global.CurrentAccount.ID, Global.Filter);
            entriesList.BindToSource(_view);
        }

        private void ShowKategorien()
        {
            tbKategorie.FillComboBox();
        }

        private void CheckboxCheck(object sender, RoutedEventArgs e)
        {
            tbDate.IsEnabled = cbDate.IsChecked.GetValueOrDefault();
            tbBetrag.IsEnabled = cbBetrag.IsChecked.GetValueOrDefault();
            tbEmpf.IsEnabled = cbEmpf.IsChecked.GetValueOrDefault();
            tbRecord.IsEnabled = cbRecord.IsChecked.GetValueOrDefault();
            tbKategorie.IsEnabled = cbKategorie.IsChecked.GetValueOrDefault();
            tbZweck.IsEnabled = cbZweck.IsChecked.GetValueOrDefault();
            tbBookedAt.IsEnabled = cbBookedAt.IsChecked.GetValueOrDefault();
            tbColors.IsEnabled = cbColor.IsChecked.GetValueOrDefault();
            tbFavorite.IsEnabled = cbFavorite.IsChecked.GetValueOrDefault();
            tbTags.IsEnabled = cbTags.IsChecked.GetValueOrDefault();

            // Set is available only while at least one field is ticked for writing, so a click
            // always changes something.
            btnSet.IsEnabled = cbDate.IsChecked.GetValueOrDefault()
                || cbBetrag.IsChecked.GetValueOrDefault()
                || cbEmpf.IsChecked.GetValueOrDefault()
                || cbRecord.IsChecked.GetValueOrDefault()
                || cbKategorie.IsChecked.GetValueOrDefault()
                || cbZweck.IsChecked.GetValueOrDefault()
                || cbBookedAt.IsChecked.GetValueOrDefault()
                || cbColor.IsChecked.GetValueOrDefault()
                || cbFavorite.IsChecked.GetValueOrDefault()
                || cbTags.IsChecked.GetValueOrDefault();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // A DialogResult of null, from closing through the title bar, counts as false and
            // rejects the changes.
            if (DialogResult.GetValueOrDefault())
                Global.AcceptChanges();
            else
                Global.RejectChanges();
        }

        private void BtnSet_Click(object sender, RoutedEventArgs e)
        {
            if (entriesList.SelectedItems.Count == 0)
            {
                MessageBox.Show(Properties.Resources.SelectOneEntry,
                    Properties.Resources.MissingSelection, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // When the amount field is disabled, this stays 0, and the loop below treats 0 as
            // leave the amount unchanged.
            decimal amount = default;
            if (tbBetrag.IsEnabled)
                try
                {
                    amount = Global.Evaluate(tbBetrag.Text ?? "");
                }
                catch
                {
                    MessageBox.Show(Properties.Resources.EnterValidValue,
                        Properties.Resources.WrongInput, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

            // An expression that evaluates to zero is refused as well, because 0 is the value
            // meaning no new amount.
            if (amount == 0 && tbBetrag.IsEnabled)
            {
                MessageBox.Show(Properties.Resources.EnterValidValue,
                    Properties.Resources.WrongInput, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // Commit autocomplete first (recognise newly entered category)
            tbKategorie.CommitSearch();

            // Held across the edit loop and the reselection and disposed when the handler returns.
            using var analysis = Global.CategorizingEntries(CategoryWay.Manual);

            foreach (var id in entriesList.SelectedItems)
            {
                // Items with no columns, or with LastColumn set, are skipped here and again when
                // the IDs are collected below.
                if (id?.Items is null || id.Items.Length == 0 || id.LastColumn is not null)
                    continue;

                var entry = id.Items[0].AsEntry();
                if (entry is null)
                    continue;

                // Entries whose Type is "s" keep their amount even when a new amount is given.
                if (amount != 0 && entry.Type != "s")
                    entry.Value = amount;
                // If the date picker is empty, the existing date is kept rather than cleared.
                if (tbDate.IsEnabled)
                    entry.Date = tbDate.SelectedDate ?? entry.Date;
                if (tbEmpf.IsEnabled)
                    entry.Recipient = tbEmpf.Text ?? "";
                if (tbRecord.IsEnabled)
                    entry.Record = tbRecord.Text ?? "";
                // Categories are changed only on entries whose Type is empty; if no category item
                // is selected, the category is cleared instead of kept.
                if (tbKategorie.IsEnabled && entry.Type == "")
                {
                    if (tbKategorie.SelectedItem is bralevoComboBoxItem category)
                        entry.CategoryID = category.ID;
                    else
                        entry.SetCategoryIDNull();
                }
                if (tbZweck.IsEnabled)
                    entry.Purpose = tbZweck.Text ?? "";
                // Unlike the category, an empty booking date leaves the existing value unchanged.
                if (tbBookedAt.IsEnabled)
                    if (tbBookedAt.SelectedDate.HasValue)
                        entry.BookedAt = tbBookedAt.SelectedDate.Value;
                if (tbColors.IsEnabled)
                {
                    // With no colour selected, the entry keeps its current colour.
                    if (tbColors.SelectedItem is bralevoColor color)
                        EntryColors.SetName(entry, color.Name);
                }
                if (tbFavorite.IsEnabled)
                    entry.Favorit = tbFavorite.IsChecked.GetValueOrDefault();
                if (tbTags.IsEnabled)
                {
                    // Tags are replaced, not merged: all existing tag rows are deleted first, so
                    // an empty text removes every tag.
                    foreach (var existing in entry.GetTagsRows())
                        existing.Delete();

                    // Splits on commas, trims, and drops blanks; for example "a, b,,c " gives the
                    // tags a, b and c.
                    var tagNames = (tbTags.Text ?? "")
                        .Split(',')
                        .Select(s => s.Trim())
                        .Where(s => !string.IsNullOrEmpty(s));

                    foreach (var name in tagNames)
                    {
                        var tag = Global.dataStorage.Tags.NewTagsRow();
                        tag.EntryID = entry.ID;
                        tag.TagName = name;
                        Global.dataStorage.Tags.AddTagsRow(tag);
                    }
                }

                // Set inside the loop, so a selection made up only of skipped items leaves
                // RowsEdited false.
                RowsEdited = true;
            }

            // Capture the selected row IDs before clearing the selection
            // and re-establish it by row identity afterwards.
            var selectedRowIds = new HashSet<Guid>();
            // Collects entry IDs before the selection is cleared, so the selection can be rebuilt
            // by row identity rather than by position.
            foreach (var selectedId in entriesList.SelectedItems)
            {
                if (selectedId?.Items is null || selectedId.Items.Length == 0 || selectedId.LastColumn is not null)
                    continue;
                var selectedEntry = selectedId.Items[0].AsEntry();
                if (selectedEntry is not null)
                    selectedRowIds.Add(selectedEntry.ID);
            }

            entriesList.SelectedItems.Clear();
            object? firstSelected = null;
            // Walks the items the list currently shows and reselects those whose entry ID was
            // captured; the first match is remembered so it can be scrolled into view.
            for (int i = 0; i < entriesList.ActualItemCount; i++)
            {
                var item = entriesList.ActualItemAt(i);
                var entry = item.AsEntry();
                if (entry is null || !selectedRowIds.Contains(entry.ID))
                    continue;
                entriesList.SelectedItems.Add(item);
                firstSelected ??= item;
            }
            if (firstSelected is not null)
                entriesList.EnsureVisible(firstSelected);
            // OK becomes available only after at least one Set, and the local style on the Set
            // button is removed.
            btnOK.IsEnabled = true;
            btnSet.ClearValue(StyleProperty);
        }

        private void BtnRefresh_Click(object sender, RoutedEventArgs e)
        {
            FillList();
        }

        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
        #endregion
    }
}
