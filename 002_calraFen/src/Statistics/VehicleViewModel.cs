/*
 * Holds the vehicle statistics view's settings and recomputes its chart whenever the shared base
 * view model or any of its own properties changes. LoadData picks one of the VehicleDataService
 * queries by SubChartType. It passes the selected vehicle's object row together with grouping,
 * account query, period and ignored tags from the base view model, and stores the result in Datas.
 * Refresh fills Vehicles from the object table and selects the first entry, which in turn triggers
 * a reload.
 */
using calraFen.ViewModels;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace calraFen.Statistics;

public class VehicleViewModel : StatisticConfig
{
    public enum SubChartTypeEnum
    {
        PriceTrend,
        Consumption,
        Performance,
        Cost
    }

    private readonly VehicleDataService _dataService;
    private readonly BaseGraphViewModel BaseViewModel;
    private bralevoStatistics datas;
    /// <summary>
    /// Defaults to PriceTrend, the first enum member.
    /// </summary>
    private SubChartTypeEnum subChartType;
    private ObservableCollection<ListItemViewModel> vehicles;
    private decimal currentMilage;
    private decimal currentConsumption;
    private decimal averagePrice;
    private ListItemViewModel selectedVehicle;

    /// <summary>
    /// Vehicles is assigned before the self-subscription, so that assignment does not reload; the
    /// first LoadData runs with no selected vehicle, so GetSelectedObject passes null.
    /// </summary>
    public VehicleViewModel(BaseGraphViewModel _baseViewModel, VehicleDataService dataService)
    {
        BaseViewModel = _baseViewModel;
        _dataService = dataService;
        Vehicles = [];
        LoadData();
        BaseViewModel.PropertyChanged += BaseViewModel_PropertyChanged;
        PropertyChanged += OnPropertyChanged;
    }

    private void BaseViewModel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        LoadData();
    }

    /// <summary>
    /// Datas is skipped because LoadData sets it. Every other property triggers a reload when it
    /// changes, including CurrentMilage, CurrentConsumption and AveragePrice.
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
    /// async void and skipped while IsEnabled is false. Performance and Cost call the same monthly
    /// comparison query and differ only in the flag, false or true. No account filter collection is
    /// passed here.
    /// </summary>
    protected override async void LoadData()
    {
        if (!IsEnabled)
        {
            return;
        }

        bralevoStatistics? datasTemp = null;
        if (SubChartType is SubChartTypeEnum.PriceTrend)
        {
            var temp = await _dataService.GetDataPriceTrendAsync(
                GetSelectedObject(),
                (int)BaseViewModel.SelectedGroupType,
                BaseViewModel.GetAccountQuery(),
                BaseViewModel.GetFrom(),
                BaseViewModel.GetTo(),
                BaseViewModel.GetIgnoredTags());

            datasTemp = temp;
        }
        else if (SubChartType is SubChartTypeEnum.Consumption)
        {
            var temp = await _dataService.GetDataUsageTrendAsync(
                GetSelectedObject(),
                (int)BaseViewModel.SelectedGroupType,
                BaseViewModel.GetAccountQuery(),
                BaseViewModel.GetFrom(),
                BaseViewModel.GetTo(),
                BaseViewModel.GetIgnoredTags());

            datasTemp = temp;
        }
        else if (SubChartType is SubChartTypeEnum.Performance)
        {
            var temp = await _dataService.GetDataMonthlyCompareAsync(
                GetSelectedObject(),
                false,
                (int)BaseViewModel.SelectedGroupType,
                BaseViewModel.GetAccountQuery(),
                BaseViewModel.GetFrom(),
                BaseViewModel.GetTo(),
                BaseViewModel.GetIgnoredTags());

            datasTemp = temp;
        }
        else if (SubChartType is SubChartTypeEnum.Cost)
        {
            var temp = await _dataService.GetDataMonthlyCompareAsync(
                GetSelectedObject(),
                true,
                (int)BaseViewModel.SelectedGroupType,
                BaseViewModel.GetAccountQuery(),
                BaseViewModel.GetFrom(),
                BaseViewModel.GetTo(),
                BaseViewModel.GetIgnoredTags());

            datasTemp = temp;
        }

        // If SubChartType held a value outside the four members, datasTemp would stay null and
        // Datas would be cleared.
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

    public ObservableCollection<ListItemViewModel> Vehicles
    {
        get => vehicles;
        private set
        {
            if (Equals(value, vehicles))
            {
                return;
            }

            vehicles = value;
            OnPropertyChanged(nameof(Vehicles));
        }
    }

    public decimal CurrentMilage
    {
        get => currentMilage;
        set
        {
            if (Equals(value, currentMilage))
            {
                return;
            }

            currentMilage = value;
            OnPropertyChanged(nameof(CurrentMilage));
        }
    }

    public decimal CurrentConsumption
    {
        get => currentConsumption;
        set
        {
            if (Equals(value, currentConsumption))
            {
                return;
            }

            currentConsumption = value;
            OnPropertyChanged(nameof(CurrentConsumption));
        }
    }

    public decimal AveragePrice
    {
        get => averagePrice;
        set
        {
            if (Equals(value, averagePrice))
            {
                return;
            }

            averagePrice = value;
            OnPropertyChanged(nameof(AveragePrice));
        }
    }

    public ListItemViewModel SelectedVehicle
    {
        get => selectedVehicle;
        set
        {
            if (Equals(value, selectedVehicle))
            {
                return;
            }

            selectedVehicle = value;
            OnPropertyChanged(nameof(SelectedVehicle));
        }
    }

    /// <summary>
    /// Null when no vehicle is selected; otherwise the object row found by the item's ID.
    /// </summary>
    public Data.ObjectsRow? GetSelectedObject()
    {
        if (SelectedVehicle != null)
        {
            return Global.dataStorage.Objects.FindByID(SelectedVehicle.Id);
        }

        return null;
    }

    /// <summary>
    /// Objects come sorted by name through Select's sort argument. When the table is empty,
    /// SelectedVehicle keeps its previous value; otherwise selecting the first item raises
    /// PropertyChanged and reloads the chart. These items are not subscribed for property changes.
    /// </summary>
    public void Refresh()
    {
        var dt = Global.dataStorage.Objects.Select("", $"{Global.dataStorage.Objects.NameColumn.ColumnName}");
        Vehicles.Clear();

        foreach (Data.ObjectsRow dr in dt)
        {
            var itm = new ListItemViewModel("", dr.Name, dr.ID);
            Vehicles.Add(itm);
        }

        if (Vehicles.Count > 0)
        {
            SelectedVehicle = Vehicles[0];
        }
    }
}
