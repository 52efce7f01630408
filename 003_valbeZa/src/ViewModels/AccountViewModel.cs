/*
 * Keeps a sorted list of account items in step with the accounts table and with global application
 * state, and marks which accounts have entries matching the current filter or search. The
 * constructor creates the collection and its default view. It then subscribes to row add, change
 * and delete events, stored-state changes, key changes and account selection, and each handler
 * patches the existing items in place. UpdateFilteredAccounts is called from outside. It scans the
 * entries table and sets HasFilterResults on every item. Item lookups are linear scans by Id.
 */
using calraFen;
using static calraFen.Data;
using calraFen.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Threading;

namespace valbeZa.ViewModels {
    /// <summary>
    /// Items, itemsView and the event subscriptions are all bound to the one collection created in
    /// the constructor, since the Items setter is private and only called there.
    /// </summary>
    public class AccountViewModel : ViewModel {
        ObservableCollection<AccountItemViewModel> items;
        AccountItemViewModel selectedItem;
        ICollectionView itemsView;

        public AccountViewModel() {
            Items = new ObservableCollection<AccountItemViewModel>();
            // The default view is the shared view that WPF controls bound to Items display, so the
            // sort set here applies to them.
            itemsView = CollectionViewSource.GetDefaultView(Items);
            // IsClosed ascending puts open accounts (false) before closed ones (true). Position
            // and then Text break ties.
            itemsView.SortDescriptions.Add(new SortDescription("IsClosed", ListSortDirection.Ascending));
            itemsView.SortDescriptions.Add(new SortDescription("Position", ListSortDirection.Ascending));
            itemsView.SortDescriptions.Add(new SortDescription("Text", ListSortDirection.Ascending));
            Global.dataStorage.Accounts.AccountsRowChanged += Accounts_AccountsRowChanged;
            Global.dataStorage.Accounts.AccountsRowDeleted += Accounts_AccountsRowDeleted;
            Global.StoredStateChanged += Global_StoredStateChanged;
            Global.AccountKeys.CollectionChanged += AccountKeys_CollectionChanged;
            Global.AccountSelected += Global_AccountSelected;
            Items.CollectionChanged += Items_CollectionChanged;
        }

        /// <summary>
        /// Does nothing if the requested account is already selected. Otherwise it selects the
        /// first item with that Id, and leaves the selection unchanged when no item matches.
        /// </summary>
        private void Global_AccountSelected(object sender, SelectedAccountChagnedEventArgs e) {
            if (SelectedItem != null && e.Id == SelectedItem.Id) return;
            foreach (var item in Items) {
                if (item.Id == e.Id) {
                    SelectedItem = item;
                    break;
                }
            }
        }

        /// <summary>
        /// Any change to the key collection recomputes IsProtected for every item, whatever kind of
        /// change was reported.
        /// </summary>
        private void AccountKeys_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            foreach (var item in items) {
                item.IsProtected = Global.AccountKeys.HasKey(item.Id);
            }
        }

        /// <summary>
        /// The event may be raised off the UI thread. The handler then re-posts itself to the
        /// dispatcher and returns, so items bound to the UI are only changed on the UI thread.
        /// Without a running Application there is no dispatcher, and the loop runs directly.
        /// </summary>
        private void Global_StoredStateChanged() {
            var dispatcher = System.Windows.Application.Current?.Dispatcher;
            if (dispatcher != null && !dispatcher.CheckAccess()) {
                dispatcher.BeginInvoke(new Action(Global_StoredStateChanged));
                return;
            }
            foreach (var item in items) {
                item.Modified = Global.IsNotStored(item.Id);
            }
        }

        /// <summary>
        /// NumberOfAccounts is computed from Items.Count, so every add or remove must raise its
        /// change notification here.
        /// </summary>
        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            OnPropertyChanged(nameof(NumberOfAccounts));
        }

        /// <summary>
        /// A deleted row's current values can't be read, so the Id is taken from the Original
        /// version. A row without one can't be matched that way, and Sync instead drops every item
        /// whose Id is no longer in the table.
        /// </summary>
        private void Accounts_AccountsRowDeleted(object sender, AccountsRowChangeEvent e) {
            if (e.Row.HasVersion(DataRowVersion.Original)) {
                Remove((Guid)e.Row["ID", DataRowVersion.Original]);
            } else {
                Sync();
            }
        }

        /// <summary>
        /// Add builds a new item from the row. Change updates the matching item's fields in place
        /// and ignores rows with no item. Other row actions are ignored.
        /// </summary>
        private void Accounts_AccountsRowChanged(object sender, AccountsRowChangeEvent e) {
            if (e.Action == DataRowAction.Add) {
                Items.Add(new AccountItemViewModel(e.Row.Accountname, e.Row.IsAccountVerified(), e.Row.Closed, e.Row.ID) {
                    Modified = Global.IsNotStored(e.Row.ID),
                    Position = e.Row.Position
                });
            } else if (e.Action == DataRowAction.Change) {
                AccountItemViewModel item = GetItemById(e.Row.ID);
                if (item == null) {
                    return;
                }
                item.Text = e.Row.Accountname;
                item.IsVerified = e.Row.IsAccountVerified();
                item.IsClosed = e.Row.Closed;
                item.Position = e.Row.Position;
            }
        }

        /// <summary>
        /// Returns the first item with the given Id, or null when none matches.
        /// </summary>
        private AccountItemViewModel GetItemById(Guid IdToFind) {
            foreach (var item in Items) {
                if (item.Id == IdToFind) {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Walks backwards so that RemoveAt does not shift the indexes still to be visited.
        /// </summary>
        public void Sync() {
            for (int i = Items.Count - 1; i >= 0; i--) {
                var item = Items[i];
                if (Global.dataStorage.Accounts.FindByID(item.Id) == null) {
                    Items.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Removes every item with the given Id, not only the first. An unknown Id leaves Items
        /// unchanged.
        /// </summary>
        public void Remove(Guid IdToRemove) {
            for (int i = Items.Count - 1; i >= 0; i--) {
                var item = Items[i];
                if (item.Id == IdToRemove) {
                    Items.RemoveAt(i);
                }
            }
        }

        public int NumberOfAccounts {
            get {
                return Items.Count;
            }
        }

        public AccountItemViewModel SelectedItem {
            get { return selectedItem; }
            set {
                // Skipping equal values avoids raising PropertyChanged when Global_AccountSelected
                // re-selects the current item.
                if (Object.Equals(value, this.selectedItem))
                    return;
                this.selectedItem = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<AccountItemViewModel> Items {
            get { return items; }
            private set {
                if (Object.Equals(value, this.items))
                    return;
                this.items = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// With neither filter nor search active, every account counts as having results and no
        /// entries are scanned.
        /// </summary>
        public void UpdateFilteredAccounts() {
            if (!Global.Filter.IsFilterActive() && !Global.Filter.IsSearchActive()) {
                foreach (var account in Items) {
                    account.HasFilterResults = true;
                }
                return;
            }
            // date filter
            int year = Global.Filter.Year;
            DateTime from = new DateTime(1970, 1, 1);
            DateTime to = new DateTime(DateTime.Today.Year + 1, 1, 1);
            bool dateFilter = false;
            // A Year of 0 means no date restriction, and dateFilter stays false. Month takes
            // precedence over quarter.
            if (year != 0) {
                dateFilter = true;
                from = new DateTime(year, 1, 1);
                to = new DateTime(year + 1, 1, 1);
                if (Global.Filter.Month != 0) {
                    int month = Global.Filter.Month - 1;
                    from = from.AddMonths(month);
                    to = from.AddMonths(1);
                } else if (Global.Filter.Quater != 0) {
                    // Quarter 1 has no case because from already starts in January.
                    switch (Global.Filter.Quater) {
                        case 2:
                            from = from.AddMonths(3);
                            break;
                        case 3:
                            from = from.AddMonths(6);
                            break;
                        case 4:
                            from = from.AddMonths(9);
                            break;
                    }
                    to = from.AddMonths(3);
                }
            }
            // The search text is lowercased once, and each field below is lowercased too, so the
            // match ignores case.
            string searchString = Global.Filter.SearchString?.ToLowerInvariant() ?? String.Empty;
            IEnumerable<EntriesRow> accountRows;
            // A search without an active filter only considers entries dated within the last two
            // years from today.
            if (!Global.Filter.IsFilterActive()) {
                accountRows = Global.dataStorage.Entries
                    .Where(row => row.RowState != DataRowState.Deleted)
                    .Where(row => row.Date >= DateTime.Today.AddYears(-2));
            } else {
                // Each Where passes every row through when its filter option is off, so only
                // enabled options narrow the set. The lambdas read Global.Filter only when the
                // query is enumerated for the HashSet below.
                accountRows = Global.dataStorage.Entries.Where(row => row.RowState != DataRowState.Deleted)
                .Where(row => dateFilter ? (row.Date >= from) && (row.Date < to) : true)
                .Where(row => Global.Filter.FilterObjects ? row.IsObjectIDNull() == false : true)
                .Where(row => Global.Filter.ShowNonVerified ? row.IsVerifiedDateNull() : true)
                .Where(row => Global.Filter.FilterCategory != null ? row.IsCategoryIDNull() == false && row.CategoryID == Global.Filter.FilterCategory.Id : true)
                .Where(row => Global.Filter.FilterEmptyCategories ? row.IsCategoryIDNull() && (row.Type != "u" && row.Type != "s") : true)
                .Where(row => Global.Filter.FilterAutoCategories ? calraFen.Categorizing.CategoryOrigin.IsAutomatic(row) : true)
                .Where(row => Global.Filter.FilterFavorites ? row.Favorit : true)
                .Where(row => Global.Filter.FilterTag != null ? row.ContainsTag(Global.Filter.FilterTag?.Text) : true);
            }

            // Apply search
            if (Global.Filter.IsSearchActive()) {
                accountRows = accountRows.Where(row => {
                    if (!Global.Filter.IsSearchActive()) {
                        return true;
                    }

                    // Each text column is read by name and cast with as string. A DBNull or
                    // missing value becomes null, and == true then turns it into false instead of
                    // throwing. The last two columns are checked with their typed null tests.
                    return
                        ((row["Recipient"] as string)?.ToLowerInvariant().Contains(searchString) == true) ||
                        ((row["CategoryFullName"] as string)?.ToLowerInvariant().Contains(searchString) == true) ||
                        ((row["ObjectName"] as string)?.ToLowerInvariant().Contains(searchString) == true) ||
                        ((row["Purpose"] as string)?.ToLowerInvariant().Contains(searchString) == true) ||
                        ((row["Notes"] as string)?.ToLowerInvariant().Contains(searchString) == true) ||
                        ((row["Record"] as string)?.ToLowerInvariant().Contains(searchString) == true) ||
                        ((row["SpecialComment"] as string)?.ToLowerInvariant().Contains(searchString) == true) ||
                        ((row["SecurityName"] as string)?.ToLowerInvariant().Contains(searchString) == true) ||
                        ((row["SecurityISIN"] as string)?.ToLowerInvariant().Contains(searchString) == true) ||
                        ((row["SecurityWKN"] as string)?.ToLowerInvariant().Contains(searchString) == true) ||
                        ((row["AmazonOrderNumber"] as string)?.ToLowerInvariant().Contains(searchString) == true) ||
                        (row.IsPayeePayerAcctNoNull() == false && row.PayeePayerAcctNo.ToLowerInvariant().Contains(searchString)) ||
                        (row.IsEndToEndIdNull() == false && row.EndToEndId.ToLowerInvariant().Contains(searchString));
                });
            }

            // Enumerating here runs the whole filter and search query once. Grouping by AccountID
            // and taking the keys gives each matching account once.
            HashSet<Guid> accountsWithResults = new HashSet<Guid>(
                accountRows
                    .GroupBy(row => row.AccountID)
                    .Select(group => group.Key)
            );

            foreach (var account in Items) {
                account.HasFilterResults = accountsWithResults.Contains(account.Id);
            }
        }
    }
}
