/*
 * Holds the trend view's settings and selection lists, and recomputes the chart whenever the
 * shared base view model or any of its own properties changes. LoadData reads period, grouping,
 * account and tag filters from the base view model. It turns the checked items of the list that
 * matches SubChartType into either a category filter map or a set of values, passes them to
 * TrendDataService and stores the result in Datas. Refresh rebuilds the lists from the global data
 * storage and restores the stored category selection. Every list item forwards its property
 * changes, so checking an item also triggers a reload.
 */
using calraFen.ViewModels;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace calraFen.Statistics;

public class TrendViewModel : StatisticConfig
{
    public enum SubChartTypeEnum
    {
        Category,
        Purpose,
        Recipient,
        Tags,
        Color
    }

    private readonly TrendDataService _dataService;
    private readonly BaseGraphViewModel BaseViewModel;
    private bralevoStatistics datas;
    /// <summary>
    /// Defaults to Category, the first enum member.
    /// </summary>
    private SubChartTypeEnum subChartType;
    private ObservableCollection<ListItemViewModel> categories;
    private ObservableCollection<ListItemViewModel> purposes;
    private ObservableCollection<ListItemViewModel> recipients;
    private ObservableCollection<ListItemViewModel> colors;
    private ObservableCollection<ListItemViewModel> tags;
    private bool listSubCategories;

    /// <summary>
    /// The lists are created before this object subscribes to its own PropertyChanged, so their
    /// setters raise events without reloading; LoadData then runs once explicitly.
    /// </summary>
    public TrendViewModel(BaseGraphViewModel _baseViewModel, TrendDataService dataService)
    {
        Tags = [];
        Purposes = [];
        Recipients = [];
        Colors = [];
        Categories = [];
        BaseViewModel = _baseViewModel;
        _dataService = dataService;
        LoadData();
        BaseViewModel.PropertyChanged += BaseViewModel_PropertyChanged;
        PropertyChanged += OnPropertyChanged;
    }

    /// <summary>
    /// Any change on the base view model, such as period or grouping, triggers a full reload.
    /// </summary>
    private void BaseViewModel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        LoadData();
    }

    /// <summary>
    /// Datas is excluded because LoadData itself sets it; without this guard each result would
    /// start another reload.
    /// </summary>
    private void OnPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName is nameof(Datas))
        {
            return;
        }

        LoadData();
    }

    /// <summary>
    /// async void, so callers cannot await it. The IsEnabled check skips all work while the view is
    /// inactive. Each call makes its own service call, and Datas holds whichever result is assigned
    /// last.
    /// </summary>
    protected override async void LoadData()
    {
        if (!IsEnabled)
        {
            return;
        }

        bralevoStatistics? datasTemp = null;
        if (SubChartType is SubChartTypeEnum.Category)
        {
            var temp = await _dataService.GetDataByCategoryAsync(
                GetCategoriesWithQuery(),
                (int)BaseViewModel.SelectedGroupType,
                BaseViewModel.GetAccountQuery(),
                BaseViewModel.GetFrom(),
                BaseViewModel.GetTo(),
                BaseViewModel.GetIgnoredTags(),
                BaseViewModel.GetAccountFilter());

            datasTemp = temp;
        }
        else
        {
            // Maps the sub chart type to the column name the service expects; "Payee" matches none
            // of the service's special cases, so it is compared by column value.
            string column = null;
            if (SubChartType == SubChartTypeEnum.Tags)
            {
                column = "tags";
            }
            else if (SubChartType == SubChartTypeEnum.Purpose)
            {
                column = Global.dataStorage.Entries.PurposeColumn.ColumnName;
            }
            else if (SubChartType == SubChartTypeEnum.Recipient)
            {
                column = "Payee";
            }
            else if (SubChartType == SubChartTypeEnum.Color)
            {
                column = Global.dataStorage.Entries.ColorColumn.ColumnName;
            }

            var temp = await _dataService.GetDataByColumnAsync(
                column,
                GetValues(column!),
                (int)BaseViewModel.SelectedGroupType,
                BaseViewModel.GetAccountQuery(),
                BaseViewModel.GetFrom(),
                BaseViewModel.GetTo(),
                BaseViewModel.GetIgnoredTags(),
                BaseViewModel.GetAccountFilter());

            datasTemp = temp;
        }

        Datas = datasTemp;
    }

    public bralevoStatistics Datas
    {
        get => datas;
        private set
        {
            if (Equals(value, datas))
            {
                return;
            }

            datas = value;
            OnPropertyChanged(nameof(Datas));
        }
    }

    public SubChartTypeEnum SubChartType
    {
        get => subChartType;
        set
        {
            if (Equals(value, subChartType))
            {
                return;
            }

            subChartType = value;
            OnPropertyChanged(nameof(SubChartType));
        }
    }

    public ObservableCollection<ListItemViewModel> Categories
    {
        get => categories;
        private set
        {
            if (Equals(value, categories))
            {
                return;
            }

            categories = value;
            OnPropertyChanged(nameof(Categories));
        }
    }

    public ObservableCollection<ListItemViewModel> Purposes
    {
        get => purposes;
        private set
        {
            if (Equals(value, purposes))
            {
                return;
            }

            purposes = value;
            OnPropertyChanged(nameof(Purposes));
        }
    }

    public ObservableCollection<ListItemViewModel> Recipients
    {
        get => recipients;
        private set
        {
            if (Equals(value, recipients))
            {
                return;
            }

            recipients = value;
            OnPropertyChanged(nameof(Recipients));
        }
    }

    public ObservableCollection<ListItemViewModel> Colors
    {
        get => colors;
        private set
        {
            if (Equals(value, colors))
            {
                return;
            }

            colors = value;
            OnPropertyChanged(nameof(Colors));
        }
    }

    public ObservableCollection<ListItemViewModel> Tags
    {
        get => tags;
        private set
        {
            if (Equals(value, tags))
            {
                return;
            }

            tags = value;
            OnPropertyChanged(nameof(Tags));
        }
    }

    /// <summary>
    /// Returns null, not an empty map, when nothing is checked. If ListSubCategories is false, only
    /// checked top-level categories are used. Each gets an OR filter over itself and the rows from
    /// GetSubcategories: parent P with children S1 and S2 gives column='P' OR column='S1' OR
    /// column='S2'. Checked subcategories are then ignored. If true, each checked category gets its
    /// own single-ID filter.
    /// </summary>
    public Dictionary<Guid, string> GetCategoriesWithQuery()
    {
        // This call also persists the current checks as a side effect.
        var selCategories = GetSelectedCategories();
        if (selCategories.Count < 1)
        {
            return null;
        }

        var mCategores = new Dictionary<Guid, string>();
        if (ListSubCategories is false)
        {
            foreach (var id in selCategories)
            {
                var c_row = Global.dataStorage.Categories.FindByID(id);
                if (c_row.IsParentIDNull())
                {
                    var query = $"{Global.dataStorage.Entries.CategoryIDColumn.ColumnName}='{id}'";
                    foreach (var sub_c in c_row.GetSubcategories())
                    {
                        query += $" OR {Global.dataStorage.Entries.CategoryIDColumn.ColumnName}='{sub_c.ID}'";
                    }
                    mCategores.Add(c_row.ID, query);
                }
            }
        }
        else
        {
            foreach (var id in selCategories)
            {
                mCategores.Add(id, $"{Global.dataStorage.Entries.CategoryIDColumn.ColumnName}='{id}'");
            }
        }
        return mCategores;
    }

    /// <summary>
    /// Returns the checked IDs in list order and stores them under the trend category setting on
    /// every call; Refresh reads that setting back as the preselection.
    /// </summary>
    private List<Guid> GetSelectedCategories()
    {
        var list= new List<Guid>();
        foreach (var itm in this.Categories)
        {
            if (itm.IsChecked)
            {
                list.Add(itm.Id);
            }
        }
        Global.AppSettings.StoreSetting("Statistic.Trend.Categories", list);
        return list;
    }

    /// <summary>
    /// column must be "tags", the color column, the purpose column or "Payee"; any other value
    /// leaves itms null, and the loop then throws a NullReferenceException.
    /// </summary>
    public StringCollection GetValues(string column)
    {
        var sValues = new StringCollection();

        ObservableCollection<ListItemViewModel> itms = null;
        if (column == "tags")
        {
            itms = Tags;
        }
        else if (column == Global.dataStorage.Entries.ColorColumn.ColumnName)
        {
            itms = Colors;
        }
        else if (column == Global.dataStorage.Entries.PurposeColumn.ColumnName)
        {
            itms = Purposes;
        }
        else if (column == "Payee")
        {
            itms = Recipients;
        }

        foreach (var itm in itms)
        {
            if (itm.IsChecked)
            {
                sValues.Add(itm.Text);
            }
        }

        return sValues;
    }

    public bool ListSubCategories
    {
        get => listSubCategories;
        set
        {
            if (Equals(value, listSubCategories))
            {
                return;
            }

            listSubCategories = value;
            OnPropertyChanged(nameof(ListSubCategories));
        }
    }

    /// <summary>
    /// Tags, Purposes, Recipients and Colors are cleared in place, while Categories is replaced by
    /// a new collection.
    /// </summary>
    public void Refresh()
    {
        Tags.Clear();
        Purposes.Clear();
        Recipients.Clear();
        Colors.Clear();

        // Erst alle Tags laden
        var dt = Global.dataStorage.TagNames.Select("", Global.dataStorage.TagNames.TagNameColumn.ColumnName);

        // Tag names arrive sorted by name through the Select sort argument.
        foreach (Data.TagNamesRow dr in dt)
        {
            var itm = new ListItemViewModel("", dr.TagName);
            Tags.Add(itm);
            itm.PropertyChanged += Itm_PropertyChanged;
        }

        // HashSet.Add returns false for a name already seen, so each non-empty purpose appears
        // once, in the sort order of the purpose column.
        var mPurpose = new HashSet<string>();
        foreach (var entry in Global.dataStorage.Entries.Select("", Global.dataStorage.Entries.PurposeColumn.ColumnName))
        {
            if (!string.IsNullOrEmpty(entry.Purpose) && mPurpose.Add(entry.Purpose) is true)
            {
                var itm = new ListItemViewModel("", entry.Purpose);
                this.Purposes.Add(itm);
                itm.PropertyChanged += Itm_PropertyChanged;
            }
        }

        var mRecipient = new HashSet<string>();
        foreach (var entry in Global.dataStorage.Entries.Select("", "Payee"))
        {
            // Recipient names come from Global.Payees.NameOf for each entry and are deduplicated
            // the same way; the rows are sorted by the Payee column, not by the resolved name.
            string recipient = Global.Payees.NameOf(entry);
            if (!string.IsNullOrEmpty(recipient) && mRecipient.Add(recipient) is true)
            {
                var itm = new ListItemViewModel("", recipient);
                this.Recipients.Add(itm);
                itm.PropertyChanged += Itm_PropertyChanged;
            }
        }

        // Colors are taken as listed, without removing empty or repeated captions.
        foreach (var itm in Global.entryColors)
        {
            var itmView = new ListItemViewModel("", itm.caption);
            this.Colors.Add(itmView);
            itmView.PropertyChanged += Itm_PropertyChanged;
        }

        // This is read before Categories is replaced. That assignment raises PropertyChanged and
        // runs LoadData, which in category mode writes the new items' checks over this setting.
        var preselection = Global.AppSettings.GetSetting("Statistic.Trend.Categories", new List<Guid>());

        var dataSource = new CategoriesDataSource();
        this.Categories = dataSource.Load();
        foreach (var itm in this.Categories)
        {
            // IsChecked is set before subscribing, so restoring the preselection raises no reload
            // per item.
            itm.IsChecked = preselection.Contains(itm.Id);
            itm.PropertyChanged += Itm_PropertyChanged;
        }
    }

    /// <summary>
    /// Forwards an item's property name, such as a check change, as this object's own change, which
    /// OnPropertyChanged turns into a reload.
    /// </summary>
    private void Itm_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        OnPropertyChanged(e.PropertyName);
    }
}
