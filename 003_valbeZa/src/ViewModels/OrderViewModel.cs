/*
 * Keeps a list of orders that are not added automatically and are due, meaning their next insert
 * date is today or earlier. The list is rebuilt from Global.GetOpenOrders whenever an account row
 * changes or is deleted. Views bind to Items and HasItems, and ShowCommand passes a chosen gallery
 * item to the action supplied by the caller.
 */
using calraFen;
using static calraFen.Data;
using calraFen.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Fluent;

namespace valbeZa.ViewModels
{
    public class OrderViewModel : ViewModel
    {
        public ICommand RefreshCommand { get; private set; }
        public RelayCommand<GalleryItem> ShowCommand { get; private set; }

        public OrderViewModel(Action<GalleryItem> showOrderAction)
        {
            Items = new ObservableCollection<OrderItemViewModel>();
            Global.dataStorage.Accounts.AccountsRowChanged += Accounts_AccountsRowChanged;
            Global.dataStorage.Accounts.AccountsRowDeleted += Accounts_AccountsRowDeleted;
            ShowCommand = new RelayCommand<GalleryItem>(showOrderAction);
            // The handler is subscribed before the first Refresh, so filling the list already
            // raises a HasItems change.
            Items.CollectionChanged += Items_CollectionChanged;
            Refresh();
        }

        private void Accounts_AccountsRowDeleted(object sender, AccountsRowChangeEvent e)
        {
            Refresh();
        }

        private void Accounts_AccountsRowChanged(object sender, AccountsRowChangeEvent e)
        {
            Refresh();
        }

        private void Items_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // HasItems is computed from Items.Count, so every add, remove or Clear has to announce
            // it here.
            OnPropertyChanged(nameof(HasItems));
        }

        private ListItemViewModel selectedItem;

        public ListItemViewModel SelectedItem
        {
            get => selectedItem;

            set
            {
                if (Equals(value, selectedItem))
                {
                    return;
                }

                selectedItem = value;
                OnPropertyChanged(nameof(SelectedItem));
            }
        }

        private ObservableCollection<OrderItemViewModel> items;

        public ObservableCollection<OrderItemViewModel> Items
        {
            get => items;

            private set
            {
                if (Equals(value, items))
                {
                    return;
                }

                items = value;
                OnPropertyChanged(nameof(Items));
            }
        }

        public bool HasItems
        {
            get => Items.Count > 0;
        }

        /// <summary>
        /// This does not call Refresh itself.
        /// </summary>
        public void RecalculateNextInsertDate()
        {
            Global.RecalculateNextOrderInsertDate();
        }

        public void Refresh()
        {
            // Liste leeren
            Items.Clear();

            // The list is rebuilt from scratch on every call, including every account change or
            // deletion.
            foreach (OrdersRow order in Global.GetOpenOrders())
            {
                // Orders with AutoAdd set are never listed, whatever their date.
                if (!order.AutoAdd)
                {
                    // Only the date part is compared. A next insert at 18:00 today is still
                    // listed, while one dated tomorrow is skipped.
                    if (order.NextInsertAtNew.Date > DateTime.Today)
                    {
                        continue;
                    }
                    OrderItemViewModel item = new OrderItemViewModel(order.AccountsRow.Accountname, order.Name, order.NextInsertAtNew, order.ID);
                    Items.Add(item);
                }

            }
        }
    }
}
