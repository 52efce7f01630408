/*
 * Presents the category table as editable items whose budgets can be written back and saved. Every
 * category row change or delete rebuilds Items from the whole table. ApplyAndSave copies each
 * item's budget into its row, saves, and flushes pending uploads. Storage events are detached
 * during that write. Dispose removes the storage subscriptions.
 */
using static calraFen.Data;
using calraFen.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Data;
using System.Windows.Interop;

namespace valbeZa.ViewModels {
    public class CategoryViewModel : ViewModel, IDisposable {
        ObservableCollection<CategoryItemViewModel> items;
        CategoryItemViewModel selectedItem;

        public CategoryViewModel() {
            Items = new ObservableCollection<CategoryItemViewModel>();
            calraFen.Global.dataStorage.Categories.CategoriesRowChanged += Categories_CategoriesRowChanged;
            calraFen.Global.dataStorage.Categories.CategoriesRowDeleted += Categories_CategoriesRowDeleted;
            Items.CollectionChanged += Items_CollectionChanged;
            // Items must exist, and Items_CollectionChanged must be subscribed, before Refresh
            // fills the list, so HasItems is notified from the first load.
            Refresh();
        }

        public void Dispose() {
            calraFen.Global.dataStorage.Categories.CategoriesRowChanged -= Categories_CategoriesRowChanged;
            calraFen.Global.dataStorage.Categories.CategoriesRowDeleted -= Categories_CategoriesRowDeleted;
        }

        private void Categories_CategoriesRowDeleted(object sender, CategoriesRowChangeEvent e) {
            Refresh();
        }

        private void Categories_CategoriesRowChanged(object sender, CategoriesRowChangeEvent e) {
            Refresh();
        }

        /// <summary>
        /// Returns the first item with the given Id, or null.
        /// </summary>
        internal CategoryItemViewModel GetItemById(Guid IdToFind) {
            foreach (var item in Items) {
                if (item.Id == IdToFind) {
                    return item;
                }
            }
            return null;
        }

        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            OnPropertyChanged(nameof(HasItems));
        }

        internal void ApplyAndSave() {
            // Without detaching, each row.Budget assignment would trigger Refresh, which clears
            // Items while the loop below is still enumerating it.
            calraFen.Global.dataStorage.Categories.CategoriesRowChanged -= Categories_CategoriesRowChanged;
            calraFen.Global.dataStorage.Categories.CategoriesRowDeleted -= Categories_CategoriesRowDeleted;
            foreach (CategoryItemViewModel ci in Items) {
                CategoriesRow row = calraFen.Global.dataStorage.Categories.FindByID(ci.Id);
                // Items whose category row no longer exists are skipped.
                if (row != null) {
                    row.Budget = ci.Budget;
                }
            }
            calraFen.Global.SaveCategories();
            valbeZa.Storage.StorageBootstrap.FlushPendingUploads(System.Windows.Application.Current?.MainWindow, false);
            calraFen.Global.dataStorage.Categories.CategoriesRowChanged += Categories_CategoriesRowChanged;
            calraFen.Global.dataStorage.Categories.CategoriesRowDeleted += Categories_CategoriesRowDeleted;
            // One refresh after re-subscribing picks up the saved values and any change made while
            // the handlers were detached.
            Refresh();
        }

        public CategoryItemViewModel SelectedItem {
            get { return selectedItem; }
            set {
                if (Object.Equals(value, this.selectedItem))
                    return;
                this.selectedItem = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<CategoryItemViewModel> Items {
            get { return items; }
            private set {
                if (Object.Equals(value, this.items))
                    return;
                this.items = value;
                OnPropertyChanged();
            }
        }

        public bool HasItems {
            get {
                return Items.Count > 0;
            }
        }

        /// <summary>
        /// Rebuilds the list from every row. A null Budget shows as 0, and a null Income counts as
        /// false. The Clear and each Add raise CollectionChanged.
        /// </summary>
        private void Refresh() {
            Items.Clear();
            foreach (System.Data.DataRow r in calraFen.Global.dataStorage.Categories.Select()) {
                CategoriesRow row = (CategoriesRow)r;
                Items.Add(new CategoryItemViewModel(row.Name, row.FullName, row.IsBudgetNull() ? 0 : row.Budget, row.ID, !row.IsIncomeNull() && row.Income));
            }
        }
    }
}
