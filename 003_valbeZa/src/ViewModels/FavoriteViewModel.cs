/*
 * Keeps a gallery list of favourite entries in step with the data: the constructor wires the apply
 * command, subscribes to entry and data-write events, and each of these, like construction itself,
 * rebuilds Items from scratch through Refresh.
 */
using System;
using System.Collections.ObjectModel;
using calraFen;
using calraFen.ViewModels;
using Fluent;
using static calraFen.Data;

namespace valbeZa.ViewModels
{
    /// <summary>
    /// The gallery of favourites: the entries marked as favourite, of all accounts, newest first. Choosing
    /// one takes it as the start of a new entry.
    /// </summary>
    public class FavoriteViewModel : ViewModel
    {
        public RelayCommand<GalleryItem> ApplyCommand { get; private set; }

        public FavoriteViewModel(Action<GalleryItem> applyFavoriteAction)
        {
            Items = new ObservableCollection<EntryItemViewModel>();
            // HasItems is derived from Items, so every clear or add must announce it; a Refresh of
            // 3 favourites raises it 4 times.
            Items.CollectionChanged += (s, e) => OnPropertyChanged(nameof(HasItems));
            ApplyCommand = new RelayCommand<GalleryItem>(applyFavoriteAction);
            Global.EntryModified += (s, e) => Refresh();
            Global.DataWritten += (s, e) =>
            {
                // Only writes whose Values name "entries" rebuild the list.
                if (Array.IndexOf(e.Values, "entries") > -1) Refresh();
            };
            Refresh();
        }

        public ObservableCollection<EntryItemViewModel> Items { get; }

        public bool HasItems => Items.Count > 0;

        public void Refresh()
        {
            Items.Clear();
            // Keeps rows whose Favorit column is true, ordered by the date column descending.
            foreach (EntriesRow entry in Global.dataStorage.Entries.Select("Favorit = True", Global.dataStorage.Entries.DateColumn.ColumnName + " DESC"))
            {
                // An entry without a value is shown with 0.
                Items.Add(new EntryItemViewModel(entry.CategoryFullName, entry.Purpose, entry.Recipient,
                    entry.IsValueNull() ? 0 : entry.Value, entry.ID, entry.Date));
            }
        }
    }
}
