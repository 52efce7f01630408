/*
 * Holds the settings of a statistic view and reloads its result whenever one of them, or anything
 * on the shared base view model, changes. Each reload hands these settings, together with the base
 * view model's group type, account query, date range, ignored tags and selected account IDs, to
 * DebitCreditDataService and stores what it returns in Datas. Every setter ignores unchanged
 * values, so only real changes raise PropertyChanged and start a reload.
 */
using System;
using System.Linq;

namespace calraFen.Statistics
{
    public class DebitCreditViewModel : StatisticConfig
    {
        readonly private DebitCreditDataService _dataService;
        private readonly BaseGraphViewModel BaseViewModel;

        /// <summary>
        /// Holds the latest service result; its own change notification is the only one that does
        /// not trigger a reload.
        /// </summary>
        private bralevoStatistics datas;
        private bool transfers;
        private bool plusMinus;
        private bool average;
        private DebitCreditBreakup breakup;
        /// <summary>
        /// Defaults are a category minimum of 1000 and 8 items.
        /// </summary>
        private int categoryMinumumAmout = 1000;
        private int itemCount = 8;

        /// <summary>
        /// Loads once before subscribing, so the first load runs before any change handler is
        /// attached.
        /// </summary>
        public DebitCreditViewModel(BaseGraphViewModel _baseViewModel, DebitCreditDataService dataService)
        {
            this.BaseViewModel = _baseViewModel;
            _dataService = dataService;
            LoadData();

            this.BaseViewModel.PropertyChanged += BaseViewModel_PropertyChanged;
            this.PropertyChanged += OnPropertyChanged;
        }

        private void BaseViewModel_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            LoadData();
        }

        private void OnPropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // LoadData sets Datas, which raises PropertyChanged again. Without this check, every
            // load would start another one.
            if (e.PropertyName != "Datas")
            {
                LoadData();
            }
        }

        /// <summary>
        /// Does nothing while IsEnabled is false. As async void it cannot be awaited, and Datas is
        /// set whenever the service call finishes.
        /// </summary>
        protected override async void LoadData()
        {
             if (!IsEnabled)
                return;

            // SelectedGroupType is passed as its integer value; the account IDs are the keys of
            // the selected-accounts dictionary.
            Datas = await _dataService.GetDataAsync(Transfers, Breakup, PlusMinus, CategoryMinimumAmount, Average, (int)BaseViewModel.SelectedGroupType, BaseViewModel.GetAccountQuery(), BaseViewModel.GetFrom(), BaseViewModel.GetTo(), BaseViewModel.GetIgnoredTags(), BaseViewModel.GetSelectedAccounts().Keys.ToList());
        }

        #region Properties

        public bralevoStatistics Datas
        {
            get => datas;
            private set
            {
                // Returns early on an equal value, so no notification and no reload happen.
                if (Equals(value, datas)) return;
                datas = value;
                OnPropertyChanged();
            }
        }

        public bool Transfers
        {
            get => transfers;
            set
            {
                if (Equals(value, transfers)) return;
                transfers = value;
                OnPropertyChanged();
            }
        }
        public bool PlusMinus
        {
            get => plusMinus;
            set
            {
                if (Equals(value, plusMinus)) return;
                plusMinus = value;
                OnPropertyChanged();
            }
        }

        public DebitCreditBreakup Breakup
        {
            get => breakup;
            set
            {
                if (Equals(value, breakup)) return;
                breakup = value;

                OnPropertyChanged();
            }
        }
        public bool Average
        {
            get => average;
            set
            {
                if (Equals(value, average)) return;
                average = value;
                OnPropertyChanged();
            }
        }
        public int CategoryMinimumAmount
        {
            get => categoryMinumumAmout;
            set
            {
                if (Equals(value, categoryMinumumAmout)) return;
                categoryMinumumAmout = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets whether the chart breaks the amounts up by category.
        /// </summary>
        public bool ShowCategories => Breakup == DebitCreditBreakup.Category;

        /// <summary>
        /// The number of category series a chart broken up by category shows at most.
        /// </summary>
        public int ItemCount
        {
            get => itemCount;
            set
            {
                if (Equals(value, itemCount)) return;
                itemCount = value;
                OnPropertyChanged();
            }
        }

        #endregion
    }
}
