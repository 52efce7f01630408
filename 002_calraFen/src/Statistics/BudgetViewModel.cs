/*
 * Keeps the budget chart's category checklist and reloads Datas from BudgetDataService whenever
 * the shared base view model, this view model's own properties or a category item changes. Checked
 * categories become row-filter fragments keyed by category ID. These are passed together with the
 * base view model's interval, account filter, date range and ignored tags.
 */
using calraFen.ViewModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace calraFen.Statistics;

public class BudgetViewModel : StatisticConfig
{
    private readonly BudgetDataService _dataService;
    private readonly BaseGraphViewModel BaseViewModel;

    public BudgetViewModel(BaseGraphViewModel _baseViewModel, BudgetDataService dataService)
    {
        Categories = new ObservableCollection<ListItemViewModel>();
        BaseViewModel = _baseViewModel;
        _dataService = dataService;
        // Runs before the handlers are attached. With the list still empty, no category is checked
        // and the service receives null.
        LoadData();
        BaseViewModel.PropertyChanged += BaseViewModel_PropertyChanged;
        PropertyChanged += OnPropertyChanged;
    }

    private void BaseViewModel_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        LoadData();
    }

    bralevoStatistics? datas;
    public bralevoStatistics? Datas
    {
        get => datas;
        private set
        {
            if (Equals(value, datas))
                return;
            datas = value;
            OnPropertyChanged(nameof(Datas));
        }
    }

    ObservableCollection<ListItemViewModel> categories;
    public ObservableCollection<ListItemViewModel> Categories
    {
        get => categories;
        private set
        {
            if (Equals(value, categories))
                return;
            categories = value;
            OnPropertyChanged(nameof(Categories));
        }
    }

    bool listSubCategories = false;
    public bool ListSubCategories
    {
        get => listSubCategories;
        set
        {
            if (Equals(value, listSubCategories))
                return;
            listSubCategories = value;
            OnPropertyChanged(nameof(ListSubCategories));
        }
    }

    private void OnPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Datas is excluded because LoadData sets it; reacting to it would start another load for
        // every result.
        if (e.PropertyName != nameof(Datas))
            LoadData();
    }

    protected override async void LoadData()
    {
        if (!IsEnabled) return;
        // The base view model's group type, cast to int, is what the service uses as its stride in
        // months.
        Datas = await _dataService.GetDataAsync(
            GetCategoriesWithQuery(),
            (int)BaseViewModel.SelectedGroupType,
            BaseViewModel.GetAccountQuery(),
            BaseViewModel.GetFrom(),
            BaseViewModel.GetTo(),
            BaseViewModel.GetIgnoredTags(),
            BaseViewModel.GetAccountFilter());
    }

    public Dictionary<Guid, string>? GetCategoriesWithQuery()
    {
        List<Guid> SelectCat = GetSelectedCategories();
        if (SelectCat.Count < 1)
            return null;
        var mCategories = new Dictionary<Guid, string>();

        // Without sub-category listing, only checked top-level categories are kept, each matching
        // its own ID or any subcategory's ID. For example, P with children A and B gives
        // CategoryID='P' OR CategoryID='A' OR CategoryID='B'. Checked subcategories are dropped.
        if (!ListSubCategories)
        {
            foreach (var g in SelectCat)
            {
                var c = Global.dataStorage.Categories.FindByID(g);
                if (c.IsParentIDNull())
                {
                    string Query = string.Format($"{ Global.dataStorage.Entries.CategoryIDColumn.ColumnName}='" + g.ToString() + "'");
                    foreach (var f in c.GetSubcategories())
                        Query += string.Format($" OR { Global.dataStorage.Entries.CategoryIDColumn.ColumnName}='" + f.ID.ToString() + "'");
                    mCategories.Add(c.ID, Query);
                }
            }
        }
        else
        {
            // With sub-category listing, each checked category, top-level or not, matches its own
            // ID alone.
            foreach (var g in SelectCat)
            {
                string Query = string.Format($"{ Global.dataStorage.Entries.CategoryIDColumn.ColumnName}='" + g.ToString() + "'");
                mCategories.Add(g, Query);
            }
        }

        return mCategories;
    }

    private List<Guid> GetSelectedCategories()
    {
        var mCategories = new List<Guid>();
        foreach (var p in Categories)
        {
            if (p.IsChecked)
            {
                mCategories.Add(p.Id);
            }
        }

        return mCategories;
    }

    public void Refresh()
    {
        var catData = new CategoriesDataSource();
        Categories = catData.Load();
        // Assigning Categories above already raised a reload before any item was checked. Here
        // each category with a set, non-zero budget is checked before its handler is attached, so
        // these checks raise no reload of their own. The LoadData below then plots them.
        foreach (var c in Categories)
        {
            var cr = Global.dataStorage.Categories.FindByID(c.Id);
            c.IsChecked = !cr.IsBudgetNull() && cr.Budget != decimal.Zero;
            c.PropertyChanged += Aiv_PropertyChanged;
        }
        LoadData();
    }

    private void Aiv_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Re-raises the item's property name on this view model, so checking or unchecking a
        // category reaches OnPropertyChanged and reloads.
        OnPropertyChanged(e.PropertyName);
    }

    /// <summary>
    /// Returns the index of the last sub-item directly after the category with parentID, that
    /// category's own index if none follow, or -1 if it is absent. For [P, A(sub), B(sub), Q] and P
    /// it returns 2.
    /// </summary>
    private int IndexOfCategory(Guid parentID)
    {
        int retVal = 0;
        foreach (var t in Categories)
        {
            if (t.Id == parentID)
            {
                while (retVal + 1 < Categories.Count && Categories[retVal + 1].IsSubItem)
                    retVal++;

                return retVal;
            }
            retVal++;
        }
        return -1;
    }
}
