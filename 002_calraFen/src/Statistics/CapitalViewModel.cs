/*
 * Drives the capital chart. Any change on the shared base view model, or on Transfers or
 * DiffAccounts, reloads Datas from CapitalDataService using the base view model's interval,
 * account query, selected accounts, date range and ignored tags. Changes to Datas itself are
 * ignored, so storing a result does not start another load.
 */
using System.ComponentModel;

namespace calraFen.Statistics;

public class CapitalViewModel : StatisticConfig
{
    private readonly CapitalDataService _dataService;
    private readonly BaseGraphViewModel BaseViewModel;

    public CapitalViewModel(BaseGraphViewModel _baseViewModel, CapitalDataService dataService)
    {
        BaseViewModel = _baseViewModel;
        _dataService = dataService;
        // Called before the handlers are attached, and returns at once while IsEnabled is false.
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

    bool transfers = false;
    public bool Transfers
    {
        get => transfers;
        set
        {
            if (Equals(value, transfers))
                return;
            transfers = value;
            OnPropertyChanged(nameof(Transfers));
        }
    }

    bool diffAccounts = false;
    public bool DiffAccounts
    {
        get => diffAccounts;
        set
        {
            if (Equals(value, diffAccounts))
                return;
            diffAccounts = value;
            OnPropertyChanged(nameof(DiffAccounts));
        }
    }

    private void OnPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName != nameof(Datas))
            LoadData();
    }

    protected override async void LoadData()
    {
        if (!IsEnabled) return;
        // Transfers decides whether entries of type 'u' count toward the balance; DiffAccounts
        // adds one line per selected account.
        Datas = await _dataService.GetDataAsync(Transfers, DiffAccounts,
            (int)BaseViewModel.SelectedGroupType, BaseViewModel.GetAccountQuery(),
            BaseViewModel.GetSelectedAccounts(), BaseViewModel.GetFrom(), BaseViewModel.GetTo(), BaseViewModel.GetIgnoredTags());
    }
}
