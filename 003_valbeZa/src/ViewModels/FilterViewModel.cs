using System.Collections.ObjectModel;
using calraFen;
using calraFen.Controls;
using calraFen.ViewModels;
using static calraFen.Data;

namespace valbeZa.ViewModels
{
    /// <summary>
    /// The filter band of the main window: period, category, tag, kinds of entries and the search text.
    /// Every change of a filter value is reported as a property change; the categories and tags to choose
    /// from are lists of their own (<see cref="Refresh"/>).
    /// </summary>
    public class FilterViewModel : ViewModel
    {
        /// <summary>
        /// Year, month and quarter use 0 for "no restriction"; Reset puts them back to 0.
        /// </summary>
        private int filterYear;
        private int filterMonth;
        private int filterQuarter;
        private ListItemViewModel filterCategory;
        private ListItemViewModel filterTag;
        private bool filterEmptyCategories;
        private bool filterAutoCategories;
        private bool filterFavorites;
        private bool showArchive;
        private bool showNonVerified;
        private string searchString = string.Empty;

        public FilterViewModel()
        {
            Categories = new ObservableCollection<ListItemViewModel>();
            Tags = new ObservableCollection<ListItemViewModel>();
        }

        /// <summary>The categories to filter by, each subcategory after its parent.</summary>
        public ObservableCollection<ListItemViewModel> Categories { get; }

        /// <summary>The tags to filter by.</summary>
        public ObservableCollection<ListItemViewModel> Tags { get; }

        public int FilterYear
        {
            get => filterYear;
            set => Set(ref filterYear, value);
        }

        public int FilterMonth
        {
            get => filterMonth;
            set => Set(ref filterMonth, value);
        }

        public int FilterQuarter
        {
            get => filterQuarter;
            set => Set(ref filterQuarter, value);
        }

        public ListItemViewModel FilterCategory
        {
            get => filterCategory;
            set => Set(ref filterCategory, value);
        }

        public ListItemViewModel FilterTag
        {
            get => filterTag;
            set => Set(ref filterTag, value);
        }

        /// <summary>Only entries that still need a category.</summary>
        public bool FilterEmptyCategories
        {
            get => filterEmptyCategories;
            set => Set(ref filterEmptyCategories, value);
        }

        /// <summary>Only entries whose category was set automatically.</summary>
        public bool FilterAutoCategories
        {
            get => filterAutoCategories;
            set => Set(ref filterAutoCategories, value);
        }

        public bool FilterFavorites
        {
            get => filterFavorites;
            set => Set(ref filterFavorites, value);
        }

        /// <summary>Also the entries older than two years.</summary>
        public bool ShowArchive
        {
            get => showArchive;
            set => Set(ref showArchive, value);
        }

        /// <summary>Only entries not yet verified.</summary>
        public bool ShowNonVerified
        {
            get => showNonVerified;
            set => Set(ref showNonVerified, value);
        }

        public string SearchString
        {
            get => searchString;
            // Null becomes the empty string, so SearchString is never null; setting null while the
            // search is empty raises nothing.
            set => Set(ref searchString, value ?? string.Empty);
        }

        /// <summary>Fills the categories and tags to choose from again, after they changed.</summary>
        public void Refresh()
        {
            Categories.Clear();
            // The categories keep the order the helper gives; IsSubItem is passed on with each
            // one.
            foreach (bralevoComboBoxItem category in bralevoCategoryListControlHelper.Items())
                Categories.Add(new ListItemViewModel("Category", category.FullName, category.ID, category.IsSubItem));
            // The collection instance stays the same; this notification makes bindings read the
            // property again as well.
            OnPropertyChanged(nameof(Categories));

            Tags.Clear();
            // An empty filter selects every tag, sorted by tag name ascending.
            foreach (TagNamesRow tag in Global.dataStorage.TagNames.Select("", Global.dataStorage.TagNames.TagNameColumn.ColumnName))
                Tags.Add(new ListItemViewModel("Tag", tag.TagName));
            OnPropertyChanged(nameof(Tags));
        }

        /// <summary>Removes every filter and the search; reported as one change.</summary>
        public void Reset()
        {
            // The fields are written directly, so no single property reports a change on its own.
            filterYear = filterMonth = filterQuarter = 0;
            filterCategory = null;
            filterTag = null;
            filterEmptyCategories = filterAutoCategories = filterFavorites = false;
            showArchive = showNonVerified = false;
            searchString = string.Empty;
            // An empty property name tells WPF bindings that every property may have changed, so
            // the reset is one notification.
            OnPropertyChanged(string.Empty);
        }

        /// <summary>Ends the search; the filters stay.</summary>
        public void ResetSearch()
        {
            SearchString = string.Empty;
        }

        /// <summary>Lets the entries of every tag through again.</summary>
        public void OnIncludeAllTagsCommand()
        {
            // Null means no tag filter, the same value Reset uses.
            FilterTag = null;
        }

        /// <summary>The filter of the entries view as these values set it.</summary>
        public bralevoFilter GetBralevoFilter() => new bralevoFilter
        {
            Year = FilterYear,
            Month = FilterMonth,
            Quater = FilterQuarter,
            FilterCategory = FilterCategory,
            FilterTag = FilterTag,
            FilterEmptyCategories = FilterEmptyCategories,
            FilterAutoCategories = FilterAutoCategories,
            FilterFavorites = FilterFavorites,
            ShowArchive = ShowArchive,
            ShowNonVerified = ShowNonVerified,
            SearchString = SearchString,
        };

        /// <summary>
        /// CallerMemberName fills in the name of the calling property, so each setter reports
        /// itself.
        /// </summary>
        private void Set<T>(ref T field, T value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            // The static Equals compares without failing when either side is null; an equal value
            // changes nothing and raises nothing.
            if (Equals(field, value))
                return;
            field = value;
            OnPropertyChanged(propertyName);
        }
    }
}
