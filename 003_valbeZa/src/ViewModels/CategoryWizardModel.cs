/*
 * Backs a dialog that lists entries with a predicted category, filters and sorts them, and writes
 * chosen predictions back to the data store. Load first checks whether prediction is possible. If
 * only the model is missing, it trains one and calls itself again; otherwise it adds items on a
 * worker thread while updating Progress. The items sit behind a default collection view whose
 * filter is reinstalled whenever Items or a filter setting changes, and ApplyChanges and CheckAll
 * act only on rows that view currently shows.
 */
using static calraFen.Data;
using calraFen.ViewModels;
using bralevoML;
using valbeZa.ML;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
namespace valbeZa.ViewModels
{
    public class CategoryWizardViewModel : ViewModel
    {
        private System.Collections.ObjectModel.ObservableCollection<WizardEntryItemViewModel> items;

        private int progress;
        private bool hasModel;

        public RelayCommand ApplyCommand { get; set; }
        /// <summary>
        /// Each read builds a new command whose argument checks or unchecks every visible item.
        /// </summary>
        public RelayCommand<bool> CheckAllCommand
        {
            get
            {
                return new RelayCommand<bool>(check =>
                {
                    CheckAll(check);
                });
            }
        }
        public RelayCommand CloseCommand
        {
            get
            {
                return new RelayCommand(() => { CloseAction(false); });
            }
        }
        /// <summary>
        /// Set by the view; it is called with false on close and with true after changes are
        /// applied.
        /// </summary>
        public Action<bool> CloseAction { get; set; }

        public ICommand SortCommand { get; private set; }

        public static WizardEntryItemViewModel EntriesRowToWizardEntryItemViewModel(EntriesRow row)
        {
            return new WizardEntryItemViewModel(row.CategoryName, row.Purpose, row.Recipient, row.Value, row.ID, row.Date);
        }

        /// <summary>
        /// Runs off the UI thread. Each conversion builds a WizardEntryItemViewModel, whose
        /// constructor waits for its prediction, and only the collection add is marshalled to the
        /// dispatcher. Progress rises in equal steps: 4 rows give 25, 50, 75, 100. An empty list
        /// adds nothing and leaves Progress unchanged.
        /// </summary>
        internal void AddPredictedItems(List<EntriesRow> rows)
        {
            var i = 0;
            var ctx = SynchronizationContext.Current;
            rows.ConvertAll(EntriesRowToWizardEntryItemViewModel).ForEach(itm =>
            {
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    Items.Add(itm);
                });
                var equalPart = 100f / rows.Count;
                Progress = (int)(equalPart * ++i);
            });
        }

        public async void Load(List<EntriesRow> rows)
        {
            var predictQualification = MLPredicter.QualifyPrediction();

            if (predictQualification == MLPredicter.MLError.None)
            {
                // Set before items arrive, so IsTraining turns false.
                HasModel = true;

                await Task.Run(() => { AddPredictedItems(rows); }); //on separate thread
            }
            else if (MLPredicter.QualifyModelCreation() == MLPredicter.MLError.None)
            {
                // When training succeeds the model file now exists, so the repeated Load passes
                // QualifyPrediction and fills the list; on failure nothing is shown.
                var wasSuccessful = await MLPredicter.CreateModel();

                if (wasSuccessful)
                    Load(rows);
            }
        }

        private bool filterEmptyCategories = true;
        /// <summary>
        /// Default score threshold; together with filterEmptyCategories, the list starts with only
        /// uncategorized entries scoring at least 50.
        /// </summary>
        private int filterMinScore = 50;

        public CategoryWizardViewModel()
        {
            ApplyCommand = new RelayCommand(() => { ApplyChanges(); });
            SortCommand = new RelayCommand<object>(Sort);

            // Subscribed before Items is assigned, so the handler also installs the filter on the
            // first view.
            PropertyChanged += CategoryWizardViewModel_PropertyChanged;
            Items = new System.Collections.ObjectModel.ObservableCollection<WizardEntryItemViewModel>();
        }

        private void CategoryWizardViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Setting Filter on a ListCollectionView refreshes it, so reassigning the same
            // predicate re-applies the current thresholds.
            if (new[] { nameof(Items), nameof(FilterMinScore), nameof(FilterEmptyCategories) }.Contains(e.PropertyName))
            {
                ListCollectionView view = (ListCollectionView)ItemsView;
                view.Filter = filter;
            }
        }

        private string _sortColumn;
        private ListSortDirection _sortDirection;

        /// <summary>
        /// A new column is sorted ascending, and choosing the same column again flips the
        /// direction. Any previous sort is replaced, so only one column is sorted at a time.
        /// </summary>
        public void Sort(object parameter)
        {
            string column = parameter as string;
            if (_sortColumn != column)
            {
                _sortColumn = column;
                _sortDirection = ListSortDirection.Ascending;
            }
            else
                _sortDirection = _sortDirection == ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending;

            ItemsView.SortDescriptions.Clear();
            ItemsView.SortDescriptions.Add(new SortDescription(_sortColumn, _sortDirection));
        }

        private void CheckAll(bool check)
        {
            foreach (var item in ItemsView)
            {
                var itemVM = (WizardEntryItemViewModel)item;
                itemVM.Apply = check;
            }
        }

        private void ApplyChanges()
        {
            var hasChanges = false;

            // Only items passing the current filter are considered, and only checked ones with
            // non-empty prediction text are written.
            foreach (var item in ItemsView)
            {
                var itemVM = (WizardEntryItemViewModel)item;
                if (itemVM.Apply && !string.IsNullOrEmpty(itemVM.Prediction.Text))
                {
                    var entriesRow = calraFen.Global.dataStorage.Entries.FindByID(itemVM.Id);
                    if (entriesRow.SetCategoryByName(itemVM.Prediction.Text))
                        hasChanges = true;
                }
            }

            //mark file as changed if any prediction was applied
            if (hasChanges)
                calraFen.Global.OnDataWritten("entries");

            // The dialog closes with true even when no row changed.
            CloseAction(true);
        }

        public System.Collections.ObjectModel.ObservableCollection<WizardEntryItemViewModel> Items
        {
            get { return items; }
            private set
            {
                if (object.Equals(value, items)) return;

                items = value;
                // A new collection gets its own default view, which the PropertyChanged handler
                // then gives the filter.
                ItemsView = CollectionViewSource.GetDefaultView(Items);
                this.OnPropertyChanged("Items");
            }
        }

        /// <summary>
        /// Both conditions must hold. With the default settings, an uncategorized item scoring 50
        /// is shown, while one scoring 49 or having a category is hidden. A threshold of 0 or less
        /// disables the score test.
        /// </summary>
        private bool filter(object Item)
        {
            bool result = true;
            var item = (WizardEntryItemViewModel)Item;
            if (FilterEmptyCategories)
                result &= string.IsNullOrEmpty(item.Category);

            if (FilterMinScore > 0)
                result &= item.Prediction.Score >= FilterMinScore;

            return result;
        }

        private void ItemsView_Filter(object sender, FilterEventArgs e)
        {
            var item = (WizardEntryItemViewModel)e.Item;
            if (FilterEmptyCategories)
                e.Accepted &= string.IsNullOrEmpty(item.Category);

            if (FilterMinScore > 0)
                e.Accepted &= item.Prediction.Score > FilterMinScore;
        }

        public ICollectionView ItemsView { get; set; }

        public bool FilterEmptyCategories
        {
            get { return filterEmptyCategories; }
            set
            {
                if (object.Equals(value, filterEmptyCategories)) return;

                filterEmptyCategories = value;
                this.OnPropertyChanged("FilterEmptyCategories");
            }
        }

        public int FilterMinScore
        {
            get { return filterMinScore; }
            set
            {
                if (object.Equals(value, filterMinScore)) return;

                filterMinScore = value;
                this.OnPropertyChanged("FilterMinScore");
            }
        }

        public bool IsTraining { get { return !HasModel; } }

        public bool HasModel
        {
            get { return hasModel; }
            set
            {
                if (object.Equals(value, hasModel)) return;

                hasModel = value;
                this.OnPropertyChanged("HasModel");
                // IsTraining is derived from HasModel, so both notifications are raised together.
                this.OnPropertyChanged("IsTraining");
            }
        }

        public int Progress
        {
            get { return progress; }
            set
            {
                if (object.Equals(value, progress)) return;

                progress = value;
                this.OnPropertyChanged("Progress");
            }
        }
    }
}
