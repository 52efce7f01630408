/*
 * Holds the comparison chart's options and reloads the chart whenever one of them, or anything on
 * the shared BaseGraphViewModel, changes. LoadData combines these options with the base view
 * model's period, account query, account filter and ignored tags. It passes them to
 * ComparisonDataService.GetDataAsync and stores the result in Datas. Every setter returns early
 * when the value is unchanged, so only real changes trigger a reload. Changes to Datas itself are
 * excluded, so publishing a result does not start another load.
 */
using calraFen.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace calraFen.Statistics
{
    /// <summary>
    /// IsEnabled, the PropertyChanged event and the parameterless OnPropertyChanged() used by every
    /// setter are inherited.
    /// </summary>
    public class ComparisonViewModel : StatisticConfig
    {
        private readonly ComparisonDataService _dataService;
        private readonly BaseGraphViewModel BaseViewModel;

        public ComparisonViewModel(BaseGraphViewModel _baseViewModel, ComparisonDataService dataService)
        {
            BaseViewModel = _baseViewModel;
            _dataService = dataService;
            // Loads once before subscribing, so construction itself causes exactly one load.
            // LoadData is async void, so the constructor does not wait for that load to finish.
            LoadData();
            BaseViewModel.PropertyChanged += BaseViewModel_PropertyChanged;
            this.PropertyChanged += OnPropertyChanged;
        }

        /// <summary>
        /// A change to any base property, whatever its name, triggers a full reload.
        /// </summary>
        private void BaseViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            LoadData();
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Without this check, assigning Datas in LoadData would raise PropertyChanged and
            // start the next load, over and over.
            if (e.PropertyName != nameof(Datas))
                LoadData();
        }

        bralevoStatistics datas = null;
        private SubChartTypeEnum subChartType = SubChartTypeEnum.Category;
        /// <summary>
        /// With these defaults, the first load runs with Income on and Expense off.
        /// </summary>
        private bool income = true;
        private bool expense = false;
        /// <summary>
        /// ItemCount reaches GetDataAsync as mMaxCount, so 8 yields at most seven bars of their own
        /// plus one remainder bar.
        /// </summary>
        private int _itemCount = 8;
        private bool isPie = false;
        private bool listSubCategories;
        private ObservableCollection<ListItemViewModel> categories;
        private ObservableCollection<ListItemViewModel> purposes;
        private ObservableCollection<ListItemViewModel> recipients;
        private ObservableCollection<ListItemViewModel> colors;
        private ObservableCollection<ListItemViewModel> tags;

        protected override async void LoadData()
        {
            // While disabled, option changes start no load and Datas keeps its last result.
            if (!IsEnabled)
                return;
            // Several quick changes each start their own load, and Datas ends up holding whichever
            // result is assigned last.
            Datas = await _dataService.GetDataAsync(
                SubChartType,
                ListSubCategories,
                Expense,
                Income,
                ItemCount,
                IsPie ? DiagramType.Pie : DiagramType.Bar,
                (int)BaseViewModel.SelectedGroupType,
                BaseViewModel.GetAccountQuery(),
                BaseViewModel.GetFrom(),
                BaseViewModel.GetTo(),
                BaseViewModel.GetIgnoredTags(),
                BaseViewModel.GetAccountFilter());
        }

        public bralevoStatistics Datas
        {
            get => datas;
            private set
            {
                if (Equals(value, datas))
                    return;

                datas = value;
                OnPropertyChanged();
            }   
        }

        public SubChartTypeEnum SubChartType
        {
            get => subChartType;
            set
            {
                if (Equals(value, subChartType))
                    return;

                subChartType = value;
                OnPropertyChanged();
            }
        }

        public bool Income
        {
            get => income;
            set
            {
                if (Equals(value, income))
                    return;

                income = value;
                OnPropertyChanged();
            }
        }

        public bool Expense
        {
            get => expense;
            set
            {
                if (Equals(value, expense))
                    return;

                expense = value;
                OnPropertyChanged();
            }
        }

        public int ItemCount
        {
            get => _itemCount;
            set
            {
                if (Equals(value, _itemCount))
                    return;

                _itemCount = value;
                OnPropertyChanged();
            }
        }

        public bool IsPie
        {
            get => isPie;
            set
            {
                if (Equals(value, isPie))
                    return;

                isPie = value;
                OnPropertyChanged();
            }
        }

        public bool ListSubCategories
        {
            get => listSubCategories;
            set
            {
                if (Equals(value, listSubCategories))
                    return;

                listSubCategories = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// These collection setters are private. Setting any of them raises PropertyChanged under a
        /// name other than Datas and therefore reloads the chart.
        /// </summary>
        public ObservableCollection<ListItemViewModel> Categories
        {
            get => categories;
            private set
            {
                if (Equals(value, categories))
                    return;

                categories = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<ListItemViewModel> Purposes
        {
            get => purposes;
            private set
            {
                if (Equals(value, purposes))
                    return;

                purposes = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<ListItemViewModel> Recipients
        {
            get => recipients;
            private set
            {
                if (Equals(value, recipients))
                    return;

                recipients = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<ListItemViewModel> Colors
        {
            get => colors;
            private set
            {
                if (Equals(value, colors))
                    return;

                colors = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<ListItemViewModel> Tags
        {
            get => tags;
            private set
            {
                if (Equals(value, tags))
                    return;

                tags = value;
                OnPropertyChanged();
            }
        }
    }
}
