/*
 * Holds the shared chart filter state: a month range, a grouping interval, a checklist of accounts
 * and a checklist of tags to exclude. It turns that state into date bounds, account sets or
 * row-filter text for other statistics code. The range fields and the interval are read from
 * Global.AppSettings in the constructor and written back whenever they change. Refresh rebuilds
 * both checklists from Global.dataStorage and subscribes to each item, so a change to any item
 * raises an Accounts or IgnoredTags notification here. GetFrom and GetTo widen the chosen months
 * outward to whole periods of the selected interval.
 */
namespace calraFen.Statistics
{
    public class BaseGraphViewModel : StatisticConfig
    {
        private int fromYear;
        private int toYear;
        private int fromMonth;
        private int toMonth;
        private Intervall selectedGroupType;
        private string title;
        private System.Collections.ObjectModel.ObservableCollection<calraFen.ViewModels.ListItemViewModel> accounts;

        /// <summary>
        /// Clamps the year to DateTime's range and the month to 1..12, so out-of-range stored or
        /// typed values still give a valid date; month 13 becomes December and month 0 becomes
        /// January, always on day 1.
        /// </summary>
        internal static System.DateTime FirstOfMonth(int year, int month)
        {
            var ym = new System.DateTime(
                        System.Math.Clamp(year, System.DateTime.MinValue.Year, System.DateTime.MaxValue.Year),
                        System.Math.Clamp(month, 1, 12), 1);
            return ym;
        }

        public System.DateTime GetFrom()
        {
            System.DateTime ym = BaseGraphViewModel.FirstOfMonth(FromYear, FromMonth);
            // An interval not handled below keeps the first day of the From month as it is.
            switch (selectedGroupType)
            {
                case Intervall.Monthly:
                    ym = new System.DateTime(ym.Year, ym.Month, 1);
                    break;
                case Intervall.Quater:
                    // Rounds down to the first month of the quarter: month 8 gives (7 / 3) * 3 + 1
                    // = 7, so August snaps to July 1.
                    int f3 = (ym.Month - 1) / 3 * 3 + 1;
                    ym = new System.DateTime(ym.Year, f3, 1);
                    break;
                case Intervall.Half:
                    int f6 = ym.Month <= 6 ? 1 : 7;
                    ym = new System.DateTime(ym.Year, f6, 1);
                    break;
                case Intervall.Yearly:
                    ym = new System.DateTime(ym.Year, 1, 1);
                    break;
            }
            return ym;
        }

        public System.DateTime GetTo()
        {
            System.DateTime ym = BaseGraphViewModel.FirstOfMonth(ToYear, ToMonth);
            // An interval not handled below returns the first day of the To month, not its last
            // day.
            switch (selectedGroupType)
            {
                case Intervall.Monthly:
                    // DaysInMonth accounts for leap years, so February 2024 ends on the 29th.
                    ym = new System.DateTime(ym.Year, ym.Month, System.DateTime.DaysInMonth(ym.Year, ym.Month));
                    break;
                case Intervall.Quater:
                    // f3 is the zero-based quarter; month 8 gives 2, so the end month is (2 + 1) *
                    // 3 = 9, i.e. September 30.
                    int f3 = (ym.Month - 1) / 3;
                    ym = new System.DateTime(ym.Year, (f3 + 1) * 3, System.DateTime.DaysInMonth(ym.Year, (f3 + 1) * 3));
                    break;
                case Intervall.Half:
                    int f6 = ym.Month <= 6 ? 6 : 12;
                    ym = new System.DateTime(ym.Year, f6, System.DateTime.DaysInMonth(ym.Year, f6));
                    break;
                case Intervall.Yearly:
                    ym = new System.DateTime(ym.Year, 12, 31);
                    break;
                default:
                    break;
            }
            return ym;
        }

        private System.Collections.ObjectModel.ObservableCollection<calraFen.ViewModels.ListItemViewModel> ignoredTags;

        public BaseGraphViewModel()
        {
            // Values are assigned through the properties, so each loaded value is stored straight
            // back and raises PropertyChanged; the years default to the current year and the
            // months to 1 and 12.
            ToYear = Global.AppSettings.GetSetting("Statistic.Base.ToYear", System.DateTime.Today.Year);
            FromYear = Global.AppSettings.GetSetting("Statistic.Base.FromYear", System.DateTime.Today.Year);
            FromMonth = Global.AppSettings.GetSetting("Statistic.Base.FromMonth", 1);
            ToMonth = Global.AppSettings.GetSetting("Statistic.Base.ToMonth", 12);

            // Both lists start empty and are filled only by Refresh.
            Accounts = new System.Collections.ObjectModel.ObservableCollection<calraFen.ViewModels.ListItemViewModel>();
            IgnoredTags = new System.Collections.ObjectModel.ObservableCollection<calraFen.ViewModels.ListItemViewModel>();
            // The stored number is cast to Intervall; if it equals None, the setter rejects it and
            // the field stays unchanged.
            SelectedGroupType = (Intervall)Global.AppSettings.GetSetting("Statistic.Base.Interval", 1);
        }

        public string ChartTitle
        {
            get
            {
                return this.title;
            }
            set
            {
                if (object.Equals(value, this.title))
                    return;
                this.title = value;
                this.OnPropertyChanged("ChartTitle");
            }
        }

        public int FromYear
        {
            get => fromYear;
            set
            {
                if (object.Equals(value, fromYear))
                {
                    return;
                }
                fromYear = value;
                Global.AppSettings.StoreSetting("Statistic.Base.FromYear", FromYear);
                OnPropertyChanged();
            }
        }

        public int FromMonth
        {
            get => fromMonth;
            set
            {
                if (object.Equals(value, fromMonth))
                {
                    return;
                }
                fromMonth = value;
                Global.AppSettings.StoreSetting("Statistic.Base.FromMonth", FromMonth);
                OnPropertyChanged();
            }
        }

        public int ToMonth
        {
            get => toMonth;
            set
            {
                if (object.Equals(value, toMonth))
                {
                    return;
                }
                toMonth = value;
                Global.AppSettings.StoreSetting("Statistic.Base.ToMonth", ToMonth);
                OnPropertyChanged();
            }
        }

        public int ToYear
        {
            get => toYear;
            set
            {
                if (object.Equals(value, toYear))
                {
                    return;
                }
                toYear = value;
                Global.AppSettings.StoreSetting("Statistic.Base.ToYear", ToYear);
                OnPropertyChanged();
            }
        }

        public Intervall SelectedGroupType
        {
            get => selectedGroupType;
            set
            {
                if (object.Equals(value, selectedGroupType))
                {
                    return;
                }
                // None is refused, so this setter never stores None and the persisted interval
                // keeps its previous value.
                if (object.Equals(value, Intervall.None))
                {
                    return;
                }
                selectedGroupType = value;
                Global.AppSettings.StoreSetting("Statistic.Base.Interval", (int)SelectedGroupType);
                OnPropertyChanged();
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<calraFen.ViewModels.ListItemViewModel> Accounts
        {
            get => accounts;
            private set
            {
                if (object.Equals(value, accounts))
                {
                    return;
                }
                accounts = value;
                OnPropertyChanged();
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<calraFen.ViewModels.ListItemViewModel> IgnoredTags
        {
            get => ignoredTags;
            private set
            {
                if (object.Equals(value, ignoredTags))
                {
                    return;
                }
                ignoredTags = value;
                OnPropertyChanged();
            }
        }

        public void Refresh()
        {
            // Handlers are detached before Clear, so discarded items no longer raise notifications
            // on this object.
            foreach (var old in Accounts) old.PropertyChanged -= this.Aiv_PropertyChanged;
            Accounts.Clear();
            foreach (var old in IgnoredTags) old.PropertyChanged -= this.ignoredTag_PropertyChanged;
            IgnoredTags.Clear();

            foreach (var account in Global.dataStorage.Accounts.InDisplayOrder())
            {
                string theText = account.Accountname;

                var aiv = new calraFen.ViewModels.ListItemViewModel(string.Empty, theText, account.ID);
                Accounts.Add(aiv);
                // The handler is attached before IsChecked is set, so checking each new account
                // can already raise an Accounts notification; every account starts selected.
                aiv.PropertyChanged += this.Aiv_PropertyChanged;
                aiv.IsChecked = true;
            }

            foreach (var tn in Global.dataStorage.TagNames.Select(string.Empty, string.Format("{0}", Global.dataStorage.TagNames.TagNameColumn.ColumnName)))
            {
                // Each tag item gets a fresh Guid on every Refresh; only its Text is used later,
                // by GetIgnoredTags.
                var aiv = new calraFen.ViewModels.ListItemViewModel(string.Empty, tn.TagName, System.Guid.NewGuid());
                IgnoredTags.Add(aiv);
                aiv.PropertyChanged += this.ignoredTag_PropertyChanged;
                // Tags start unchecked, meaning no tag is ignored after a refresh.
                aiv.IsChecked = false;
            }
        }

        public System.Collections.Generic.Dictionary<System.Guid, string> GetSelectedAccounts()
        {
            var dict = new System.Collections.Generic.Dictionary<System.Guid, string>();

            foreach (var a in Accounts)
            {
                if (a.IsChecked)
                {
                    // Dictionary.Add throws if two account items share an Id.
                    dict.Add(a.Id, a.Text);
                }
            }

            return dict;
        }
        /// <summary>
        /// Returns null when the checked count equals the store's account count, which callers take
        /// as no account filter. Otherwise it returns the checked IDs; the list is empty when
        /// nothing is checked.
        /// </summary>
        public System.Collections.Generic.IReadOnlyCollection<System.Guid> GetAccountFilter()
        {
            var dict = GetSelectedAccounts();

            if (dict.Count != Global.dataStorage.Accounts.Count)
            {
                return System.Linq.Enumerable.ToList(dict.Keys);
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Builds a row filter such as "AccountID='guid1' OR AccountID='guid2'" from the entries'
        /// account column name.
        /// </summary>
        public string GetAccountQuery()
        {
            var list = new System.Collections.Generic.List<string>();

            foreach (var id in GetSelectedAccounts().Keys)
            {
                list.Add(string.Format(@"{0}='{1}'", Global.dataStorage.Entries.AccountIDColumn.ColumnName, id));
            }

            // All accounts selected gives null, so no filter is applied.
            if (list.Count == Global.dataStorage.Accounts.Count)
                return null;

            // Nothing selected gives "1=2", an expression no row satisfies, so the result is empty
            // instead of unfiltered.
            if (list.Count == 0)
                return "1=2";

            return string.Join(" OR ", list.ToArray());
        }

        /// <summary>
        /// Any property change of an account item, not only IsChecked, is reported as a change of
        /// Accounts.
        /// </summary>
        private void Aiv_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            this.OnPropertyChanged("Accounts");
        }

        /// <summary>
        /// A checked tag item means that tag is excluded; the list holds the tag texts, in list
        /// order.
        /// </summary>
        public System.Collections.Generic.List<string> GetIgnoredTags()
        {
            var list = new System.Collections.Generic.List<string>();

            foreach (var tag in IgnoredTags)
                if (tag.IsChecked)
                {
                    list.Add(tag.Text);
                }

            return list;
        }

        private void ignoredTag_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            this.OnPropertyChanged("IgnoredTags");
        }

        /// <summary>
        /// Selecting every account makes GetAccountFilter and GetAccountQuery return null.
        /// </summary>
        public void OnCheckAllCommand()
        {
            foreach (var a in Accounts)
            {
                a.IsChecked = true;
            }
        }

        /// <summary>
        /// With no account checked, GetAccountQuery returns "1=2" and GetAccountFilter returns an
        /// empty list.
        /// </summary>
        public void OnCheckNoneCommand()
        {
            foreach (var a in Accounts)
            {
                a.IsChecked = false;
            }
        }

        /// <summary>
        /// Unchecking every tag leaves GetIgnoredTags empty; the account selection is not touched.
        /// </summary>
        public void OnIncludeAllTagsCommand()
        {
            foreach (var t in IgnoredTags)
            {
                t.IsChecked = false;
            }
        }
    }
}
