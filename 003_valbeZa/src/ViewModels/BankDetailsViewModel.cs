/*
 * Backs a dialog for choosing a bank from a list loaded from an embedded semicolon-separated
 * resource. The list can be sorted by column and filtered by text. Items are shown through their
 * default collection view. Changing Items or FilterText reinstalls the filter predicate, which
 * makes the view refilter. Apply hands the selected bank's fields to Global.OnBankDetailsSelected,
 * and both Apply and Close end through CloseAction, which the owner must set before either command
 * runs.
 */
using static calraFen.Data;
using calraFen.ViewModels;
using LumenWorks.Framework.IO.Csv;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Resources;
using System.Windows.Data;
using System.Windows.Input;
namespace valbeZa.ViewModels {
    public class BankDetailsViewModel : ViewModel {
        ObservableCollection<BankDetailsItemViewModel> items;
        private string _sortColumn;
        private ListSortDirection _sortDirection;
        Object selectedItem;

        public RelayCommand ApplyCommand { get; set; }

        /// <summary>
        /// Every read returns a new command. It closes the dialog with false and publishes no
        /// selection.
        /// </summary>
        public RelayCommand CloseCommand {
            get {
                return new RelayCommand(() => {
                    CloseAction(false);
                });
            }
        }

        public Action<bool> CloseAction { get; set; }

        public ICommand SortCommand { get; private set; }

        /// <summary>
        /// Each call appends to Items without clearing them first. The reader treats the first
        /// record as headers, uses ';' as delimiter, '"' for quoting and escaping and '#' for
        /// comment lines, and trims only unquoted values.
        /// </summary>
        public void Load() {
            // Read bank details from the CSV resource
            using (CsvReader csv = new CsvReader(new StringReader(valbeZa.Properties.Resources.BankDetails), true, ';', '"', '"', '#', ValueTrimmingOptions.UnquotedOnly)) {
                int fieldCount = csv.FieldCount;

                string[] headers = csv.GetFieldHeaders();
                // Records with too few fields yield empty strings for the missing columns instead
                // of raising an error.
                csv.MissingFieldAction = MissingFieldAction.ReplaceByEmpty;
                while (csv.ReadNextRecord()) {
                    // Only columns 1 to 4, 24 and 25 of each record are passed to the item
                    // constructor, by position.
                    Items.Add(new BankDetailsItemViewModel(csv[1], csv[2], csv[3], csv[4], csv[24], csv[25]));
                }
            }
        }

        private string filterText = "";
        public BankDetailsViewModel() {
            ApplyCommand = new RelayCommand(() => {
                ApplyChanges();
            });
            SortCommand = new RelayCommand<Object>(Sort);
            // Subscribing before Items is assigned matters. The Items setter raises
            // PropertyChanged, and this handler then installs the filter on the newly created
            // view.
            PropertyChanged += BankDetailsViewModel_PropertyChanged;
            Items = new ObservableCollection<BankDetailsItemViewModel>();
        }

        private void BankDetailsViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            if (e.PropertyName == "Items" || e.PropertyName == "FilterText") {
                // The default view of an ObservableCollection is a ListCollectionView. Assigning
                // Filter, even the same predicate again, makes it refilter, which is how a new
                // FilterText takes effect.
                ListCollectionView itemsView = (ListCollectionView)ItemsView;
                itemsView.Filter = filter;
            }
        }

        /// <summary>
        /// Sorting the same column again flips the direction, and a new column starts ascending.
        /// Only one sort description is kept at a time.
        /// </summary>
        public void Sort(Object parameter) {
            string SortPropertyName = parameter as string;
            // if sort by the same column toggle sort direction
            if (_sortColumn == SortPropertyName) {
                _sortDirection = (_sortDirection == ListSortDirection.Ascending)
                                          ? ListSortDirection.Descending
                                          : ListSortDirection.Ascending;
            } else {
                _sortColumn = SortPropertyName;
                _sortDirection = ListSortDirection.Ascending;
            }

            ItemsView.SortDescriptions.Clear();
            ItemsView.SortDescriptions.Add(new SortDescription(_sortColumn, _sortDirection));
        }

        /// <summary>
        /// The selection is published as six strings in a fixed order: Blz, Bic, Institut, City,
        /// Pintanaccessurl and VersionNumber. The dialog closes with true even when nothing is
        /// selected.
        /// </summary>
        private void ApplyChanges() {
            if (SelectedItem != null) {
                BankDetailsItemViewModel accountItem = (BankDetailsItemViewModel)SelectedItem;
                calraFen.Global.OnBankDetailsSelected(new string[] { accountItem.Blz, accountItem.Bic, accountItem.Institut, accountItem.City, accountItem.Pintanaccessurl, accountItem.VersionNumber.ToString() });
            }
            CloseAction(true);
        }

        public ObservableCollection<BankDetailsItemViewModel> Items {
            get { return items; }
            private set {
                if (Object.Equals(value, this.items))
                    return;
                this.items = value;
                // The view is replaced together with the collection, so the existing sort and
                // filter do not carry over until the PropertyChanged handler sets the filter
                // again.
                ItemsView = CollectionViewSource.GetDefaultView(Items);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// string.Contains is case-sensitive here, so the filter "Berlin" matches the city "Berlin"
        /// but not "berlin". Empty filter text lets every item through.
        /// </summary>
        private bool filter(object Item) {
            bool result = true;
            BankDetailsItemViewModel item = (BankDetailsItemViewModel)Item;
            if (!String.IsNullOrEmpty(FilterText)) {
                result &= item.Bic.Contains(FilterText) 
                    || item.Blz.Contains(FilterText)
                    || item.City.Contains(FilterText)
                    || item.Institut.Contains(FilterText)
                    || item.Pintanaccessurl.Contains(FilterText);
            }
            return result;
        }

        public ICollectionView ItemsView { get; set; }

        public string FilterText {
            get {
                return filterText;
            }
            set {
                if (Object.Equals(value, this.filterText)) {
                    return;
                }
                this.filterText = value;
                OnPropertyChanged();
            }
        }
        
        /// <summary>
        /// Setting the selection raises no change notification. It is only read when Apply runs.
        /// </summary>
        public object SelectedItem {
            get {
                return selectedItem;
            }
            set {
                selectedItem = value;
            }
        }
    }

}
