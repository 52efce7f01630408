/*
 * Keeps waterfall data current. Reloads run on the constructor, on any base view-model change, and
 * on any change of its own properties except Datas. Excluding Datas stops a reload's own result
 * from starting another reload.
 */
using System;

namespace calraFen.Statistics
{
    public class WaterfallViewModel : StatisticConfig
    {
        private readonly WaterfallDataService _dataService;
        private readonly BaseGraphViewModel BaseViewModel;
        private bralevoStatistics datas;
        /// <summary>
        /// The minimum defaults to 1000; category totals below it merge into one bar.
        /// </summary>
        private int minimumAmount = 1000;
        public WaterfallViewModel(BaseGraphViewModel _baseViewModel, WaterfallDataService dataService)
        {
            BaseViewModel = _baseViewModel;
            _dataService = dataService;
            // The first load runs before the handlers are attached.
            LoadData();
            BaseViewModel.PropertyChanged += BaseViewModel_PropertyChanged;
            PropertyChanged += OnPropertyChanged;
        }

        private void BaseViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            LoadData();
        }

        private void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "Datas") LoadData();
        }
        protected override async void LoadData()
        {
            // Nothing loads while the chart is disabled.
            if (!IsEnabled) return;
            var accounts = BaseViewModel.GetSelectedAccounts();

            // When every account is selected, passing null lets the service skip account
            // filtering.
            if (accounts.Count == Global.dataStorage.Accounts.Count) accounts = null;
            Datas = await _dataService.GetDataAsync(MinimumAmount, BaseViewModel.GetFrom(), BaseViewModel.GetTo(), accounts, BaseViewModel.GetIgnoredTags());
        }

        public bralevoStatistics Datas
        {
            get { return datas; }
            private set
            {
                // Assigning an equal value raises no notification.
                if (Equals(value, datas)) return;
                datas = value;
                OnPropertyChanged("Datas");
            }
        }

        public int MinimumAmount
        {
            get { return minimumAmount; }
            set
            {
                if (Equals(value, minimumAmount)) return;
                minimumAmount = value;
                // This notification reaches OnPropertyChanged, which reloads the data with the new
                // minimum.
                OnPropertyChanged("MinimumAmount");
            }
        }
    }
}
