/*
 * Feeds a dashboard view. It reads the period, account selection and ignored tags from the filter
 * provider, fetches figures for that period and for the period just before it, and exposes them as
 * bindable figure cards, percent changes, a trend chart and a heatmap. Load is the path that
 * refreshes all of this. Computed properties have no setters, so Load raises their change
 * notifications by name once Data and _previous are replaced. Clicking a category or a heatmap
 * cell fills DrillDownEntries by querying the global entry storage directly with the same filters.
 * A second click on the same target closes the list.
 */
using calraFen;
using calraFen.Statistics;
using calraFen.ViewModels;
using valbeZa.Properties;
using LiveChartsCore;
using LiveChartsCore.Defaults;
using LiveChartsCore.Drawing;
using LiveChartsCore.SkiaSharpView;
using LiveChartsCore.SkiaSharpView.Painting;
using SkiaSharp;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace valbeZa.ViewModels;

public class DashboardViewModel : ViewModel
{
    private readonly IDashboardFilterProvider _filters;
    private readonly DashboardDataService _dataService;

    private bool _isActive;
    private bool _isLoading;
    private DashboardData _data = new();
    /// <summary>
    /// Figures for the preceding period. Only the *Change properties read it, and it is replaced
    /// together with Data on each Load that completes while active.
    /// </summary>
    private DashboardData _previous = new();

    /// <summary>
    /// Drill-down state: at most one of the category id and the date is set, because each selection
    /// method clears the other. Load resets both.
    /// </summary>
    private Guid? _drillDownCategoryId;
    private DateTime? _drillDownDate;
    private string _drillDownTitle;
    private ISeries[] _trendSeries;
    private Axis[] _trendXAxes, _trendYAxes;
    private ISeries[] _heatmapSeries;
    private Axis[] _heatmapXAxes, _heatmapYAxes;

    /// <summary>
    /// Bound list for the drill-down panel. It is cleared and refilled in place rather than
    /// replaced, so the view keeps one collection instance.
    /// </summary>
    public ObservableCollection<DashboardEntryItem> DrillDownEntries { get; } = new();

    /// <summary>Zellenfarbe für 0-Betrag (Standard: hellgrau); überschreibbar.</summary>
    public SKColor HeatmapZeroColor { get; set; } = new SKColor(238, 238, 238);

    public DashboardViewModel(IDashboardFilterProvider filters, DashboardDataService dataService)
    {
        _filters               = filters;
        _dataService           = dataService;
        // Period navigation only moves the filter window one step back or forward. Nothing here
        // reloads, so Load must run for the figures to follow.
        PrevMonthCommand       = new RelayCommand(() => _filters.ShiftPeriod(-1));
        NextMonthCommand       = new RelayCommand(() => _filters.ShiftPeriod(1));
        SelectCategoryCommand  = new RelayCommand<DashboardCategoryVM>(SelectCategory);
    }

    /// <summary>
    /// Gate for Load: while false, Load returns before fetching. A Load already awaiting data also
    /// drops its results if this has turned false in the meantime.
    /// </summary>
    public bool IsActive
    {
        get => _isActive;
        set { _isActive = value; OnPropertyChanged("IsActive"); }
    }

    public bool IsLoading
    {
        get => _isLoading;
        private set { _isLoading = value; OnPropertyChanged("IsLoading"); }
    }

    public DashboardData Data
    {
        get => _data;
        private set { _data = value; OnPropertyChanged("Data"); }
    }

    public string CurrencySymbol => Data?.CurrencySymbol ?? "";

    // Figure cards; each *Change is the change against the previous period of the same length, in percent.
    public decimal NetWorth => Data.NetWorth;
    public decimal NetWorthToday => Data.NetWorthToday;
    public decimal NetWorthChange => Change(Data.NetWorth, _previous.NetWorth);
    public decimal MonthBalance => Data.TotalIncome - Data.TotalExpenses;
    public decimal MonthBalanceChange => Change(MonthBalance, _previous.TotalIncome - _previous.TotalExpenses);
    /// <summary>
    /// Same value as MonthBalanceChange, exposed under a second name.
    /// </summary>
    public decimal MonthChange => MonthBalanceChange;
    public decimal Obligations => Data.Obligations;
    public decimal ObligationsChange => Change(Data.Obligations, _previous.Obligations);
    public decimal SavingsQuota => Data.SavingsRate;
    /// <summary>
    /// Unlike the other changes this is a difference of rates rather than a relative change: rates
    /// 0.25 and 0.20 give 5, i.e. percentage points.
    /// </summary>
    public decimal SavingsQuotaChange => (Data.SavingsRate - _previous.SavingsRate) * 100;
    public decimal Income => Data.TotalIncome;
    public decimal IncomeChange => Change(Data.TotalIncome, _previous.TotalIncome);
    public decimal Expenses => Data.TotalExpenses;
    public decimal ExpensesChange => Change(Data.TotalExpenses, _previous.TotalExpenses);

    /// <summary>
    /// Relative change in percent against the magnitude of the previous value, so the sign follows
    /// the direction of movement even for negative bases. For example, 120 against 100 gives 20,
    /// and -25 against -50 gives 50. A previous value of 0 yields 0 instead of dividing by zero.
    /// </summary>
    private static decimal Change(decimal current, decimal previous)
        => previous == 0 ? 0 : (current - previous) / Math.Abs(previous) * 100;

    public string PeriodExpensesLabel => _filters.GetGroupType() switch
    {
        Intervall.Quater => Resources.DashboardExpensesQuarterly,
        Intervall.Half => Resources.DashboardExpensesHalf,
        Intervall.Yearly => Resources.DashboardExpensesYearly,
        _ => Resources.DashboardTitle,
    };

    public string PeriodIncomeLabel => _filters.GetGroupType() switch
    {
        Intervall.Quater  => Resources.DashboardIncomeQuarterly,
        Intervall.Half => Resources.DashboardIncomeHalf,
        Intervall.Yearly     => Resources.DashboardIncomeYearly,
        _                  => Resources.DashboardIncome,
    };

    public string TrendLabel => _filters.GetGroupType() switch
    {
        Intervall.Quater  => Resources.DashboardTrendQuarterly,
        Intervall.Half => Resources.DashboardTrendHalf,
        Intervall.Yearly     => Resources.DashboardTrendYearly,
        _                  => Resources.DashboardTrend,
    };

    public string HeatmapLabel => _filters.GetGroupType() switch
    {
        Intervall.Monthly => Resources.DashboardHeatmap,
        _               => Resources.DashboardHeatmapWeekly,
    };

    public string MonthLabel
    {
        get
        {
            var from = _filters.GetFrom();
            // The quarter is derived from the start month: month 7 gives (7-1)/3+1 = 3, so Q3. The
            // half is 1 for months up to 6. Monthly shows the full month name in upper case,
            // formatted with the current culture.
            return _filters.GetGroupType() switch
            {
                Intervall.Quater  => $"Q{(from.Month - 1) / 3 + 1} {from.Year}",
                Intervall.Half => $"H{(from.Month <= 6 ? 1 : 2)} {from.Year}",
                Intervall.Yearly     => from.Year.ToString(),
                _                  => from.ToString("MMMM yyyy").ToUpper(),
            };
        }
    }

    // 0.0 = rein, 1.0+ = alles ausgegeben (Bar bleibt maximal voll).
    public double IncomeBarFill
    {
        // Share of income already spent. Expenses of 800 against income of 1000 give 0.8, while
        // 1200 against 1000 is capped at 1.0. Zero or negative income gives 0, so the division
        // never runs on zero.
        get
        {
            if (Data == null || Data.TotalIncome <= 0)
                return 0.0;
            return Math.Min(1.0, (double)(Data.TotalExpenses / Data.TotalIncome));
        }
    }

    /// <summary>
    /// Builds new wrapper objects on every read. Load raises a change for this property so bound
    /// lists rebuild from the new Data.
    /// </summary>
    public IEnumerable<DashboardCategoryVM> CategoryVMs =>
        Data?.Categories?.Select(c => new DashboardCategoryVM(c)) ?? Enumerable.Empty<DashboardCategoryVM>();

    public ICommand PrevMonthCommand { get; }
    public ICommand NextMonthCommand { get; }
    public ICommand SelectCategoryCommand { get; }

    public string DrillDownTitle
    {
        get => _drillDownTitle;
        // Setting the title also raises HasDrillDown, since that flag depends only on whether the
        // title is empty.
        private set { _drillDownTitle = value; OnPropertyChanged("DrillDownTitle"); OnPropertyChanged("HasDrillDown"); }
    }
    public bool HasDrillDown => !string.IsNullOrEmpty(_drillDownTitle);

    public ISeries[] TrendSeries { get => _trendSeries; private set { _trendSeries = value; OnPropertyChanged("TrendSeries"); } }
    public Axis[] TrendXAxes { get => _trendXAxes; private set { _trendXAxes = value; OnPropertyChanged("TrendXAxes"); } }
    public Axis[] TrendYAxes { get => _trendYAxes; private set { _trendYAxes = value; OnPropertyChanged("TrendYAxes"); } }
    public ISeries[] HeatmapSeries { get => _heatmapSeries; private set { _heatmapSeries = value; OnPropertyChanged("HeatmapSeries"); } }
    public Axis[] HeatmapXAxes { get => _heatmapXAxes; private set { _heatmapXAxes = value; OnPropertyChanged("HeatmapXAxes"); } }
    public Axis[] HeatmapYAxes { get => _heatmapYAxes; private set { _heatmapYAxes = value; OnPropertyChanged("HeatmapYAxes"); } }

    /// <summary>
    /// Returns the inclusive last day of the current period. Quarter and half add 3 or 6 months to
    /// the start and step back a day, so a start on day 1 of month 4 gives the last day of month 6.
    /// Yearly always ends on 31 December of the start's year, and monthly on the last day of the
    /// start's month, whatever day the start has.
    /// </summary>
    private DateTime GetPeriodEnd()
    {
        var from = _filters.GetFrom();
        return _filters.GetGroupType() switch
        {
            Intervall.Quater  => from.AddMonths(3).AddDays(-1),
            Intervall.Half => from.AddMonths(6).AddDays(-1),
            Intervall.Yearly     => new DateTime(from.Year, 12, 31),
            _                  => new DateTime(from.Year, from.Month, DateTime.DaysInMonth(from.Year, from.Month)),
        };
    }

    /// <summary>
    /// Fire-and-forget refresh: exceptions are caught here, and IsLoading is cleared in finally
    /// whatever the outcome.
    /// </summary>
    public async void Load()
    {
        if (!IsActive) return;

        IsLoading = true;
        try
        {
            // The savings target falls back to 0.20 when the settings object is null, and 0.20 is
            // also passed as the default to the setting lookup.
            var savingsTarget = Global.formSettings?.GetSetting<decimal>("Dashboard.SavingsTarget", 0.20m) ?? 0.20m;
            var data = await _dataService.GetDataAsync(
                _filters.GetFrom(),
                GetPeriodEnd(),
                _filters.GetGroupType(),
                _filters.GetSelectedAccountIds(),
                _filters.GetIgnoredTags(),
                savingsTarget);
            var from = _filters.GetFrom();
            // The comparison period ends the day before the current start and begins earlier by
            // the group type's numeric value in months. It uses the same grouping, accounts,
            // ignored tags and savings target as the current period.
            var previous = await _dataService.GetDataAsync(
                from.AddMonths(-(int)_filters.GetGroupType()),
                from.AddDays(-1),
                _filters.GetGroupType(),
                _filters.GetSelectedAccountIds(),
                _filters.GetIgnoredTags(),
                savingsTarget);

            // Checked again after both awaits, so results for a dashboard deactivated mid-fetch
            // are not published.
            if (!IsActive) return;

            // _previous is set before Data, so both hold matching periods before any notification
            // goes out.
            _previous = previous;
            Data = data;

            // Any open drill-down refers to the old period, so it is closed.
            _drillDownCategoryId = null;
            _drillDownDate       = null;
            DrillDownTitle = null;
            DrillDownEntries.Clear();

            var expenseStroke = new SolidColorPaint(new SKColor(Graph.Expense.R, Graph.Expense.G, Graph.Expense.B));
            var incomeStroke  = new SolidColorPaint(new SKColor(Graph.Income.R,  Graph.Income.G,  Graph.Income.B));

            // Expenses are drawn as rounded columns and income as a straight line over them. Both
            // series take their values from data's per-period lists, and the x axis is labelled
            // with data.MonthLabels.
            TrendSeries = new ISeries[]
            {
                new ColumnSeries<decimal>
                {
                    Name   = PeriodExpensesLabel,
                    Values = data.MonthlyExpenses,
                    Fill   = expenseStroke,
                    Rx = 2, Ry = 2,
                },
                new LineSeries<decimal>
                {
                    Name   = PeriodIncomeLabel,
                    Values = data.MonthlyIncome,
                    Fill   = null,
                    Stroke = new SolidColorPaint(new SKColor(Graph.Income.R, Graph.Income.G, Graph.Income.B)) { StrokeThickness = 2 },
                    GeometryStroke = incomeStroke, GeometrySize = 6,
                    LineSmoothness = 0,
                },
            };

            TrendXAxes = new Axis[] { new Axis { Labels = data.MonthLabels, TextSize = 10 } };
            TrendYAxes = new Axis[] { new Axis { TextSize = 10 } };

            HeatmapSeries = new ISeries[]
            {
                new HeatSeries<WeightedPoint>
                {
                    // Colour gradient from the zero colour through two blues. Each cell's weight
                    // is its amount, so the colour scales with the cell amount.
                    HeatMap = new LvcColor[] { HeatmapZeroColor.AsLvcColor(), new SKColor(109, 154, 220).AsLvcColor(), new SKColor(26, 82, 161).AsLvcColor() },
                    Values  = data.HeatmapCells
                        .Select(c => new WeightedPoint(c.DayColumn, c.WeekRow, (double)c.Amount))
                        .ToList(),
                },
            };

            // Monthly lays weeks out as rows and weekdays as columns. Other groupings lay months
            // out as rows and five week slots as columns.
            switch (_filters.GetGroupType())
            {
                case Intervall.Monthly:
                    // The row count is the highest WeekRow plus one, or 5 when there are no cells.
                    // Limits of -0.5 to count-0.5 centre each integer row in its band.
                    int heatmapRows = data.HeatmapCells.Count > 0
                        ? data.HeatmapCells.Max(c => c.WeekRow) + 1
                        : 5;
                    var rowLabels = Enumerable.Range(1, heatmapRows).Select(i => $"W{i}").ToArray();
                    HeatmapXAxes = new Axis[]
                    {
                        new Axis
                        {
                            Labels     = new[] { "Mo", "Di", "Mi", "Do", "Fr", "Sa", "So" },
                            MinLimit   = -0.5,
                            MaxLimit   = 6.5,
                            TextSize   = 10,
                        },
                    };
                    // IsInverted puts the first week row at the top.
                    HeatmapYAxes = new Axis[] { new Axis { Labels = rowLabels, IsInverted = true, MinLimit = -0.5, MaxLimit = heatmapRows - 0.5, TextSize = 10 } };
                    break;

                default:
                    // Inclusive month count: from month 1 to month 6 of one year gives 0*12 + 6 -
                    // 1 + 1 = 6 rows.
                    int totalMonths = (data.ToDate.Year - data.FromDate.Year) * 12 + data.ToDate.Month - data.FromDate.Month + 1;
                    var monthLabels = Enumerable.Range(0, totalMonths)
                        .Select(i => { var d = data.FromDate; d = d.AddMonths(i); return d.ToString("MMM"); })
                        .ToArray();

                    HeatmapXAxes = new Axis[]
                    {
                        new Axis
                        {
                            Labels     = new[] { "W1", "W2", "W3", "W4", "W5" },
                            MinLimit   = -0.5,
                            MaxLimit   = 4.5,
                            TextSize   = 10,
                        },
                    };
                    HeatmapYAxes = new Axis[] { new Axis { Labels = monthLabels, IsInverted = true, MinLimit = -0.5, MaxLimit = totalMonths - 0.5, TextSize = 10 } };
                    break;
            }

            // These properties are computed from Data, _previous or the filters and have no
            // setters, so the view only re-reads them when they are named here. A new computed
            // property must be added to this list.
            OnPropertyChanged("MonthLabel");
            OnPropertyChanged("PeriodExpensesLabel");
            OnPropertyChanged("PeriodIncomeLabel");
            OnPropertyChanged("TrendLabel");
            OnPropertyChanged("HeatmapLabel");
            OnPropertyChanged("HeatmapHeight");
            OnPropertyChanged("IncomeBarFill");
            OnPropertyChanged("CategoryVMs");
            OnPropertyChanged("CurrencySymbol");
            OnPropertyChanged("NetWorth");
            OnPropertyChanged("NetWorthToday");
            OnPropertyChanged("NetWorthChange");
            OnPropertyChanged("MonthBalance");
            OnPropertyChanged("MonthBalanceChange");
            OnPropertyChanged("MonthChange");
            OnPropertyChanged("Obligations");
            OnPropertyChanged("ObligationsChange");
            OnPropertyChanged("SavingsQuota");
            OnPropertyChanged("SavingsQuotaChange");
            OnPropertyChanged("Income");
            OnPropertyChanged("IncomeChange");
            OnPropertyChanged("Expenses");
            OnPropertyChanged("ExpensesChange");
        }
        catch (Exception)
        {
            // On failure, an active dashboard falls back to an empty data set.
            if (IsActive)
                Data = new DashboardData();
        }
        finally
        {
            IsLoading = false;
        }
    }

    /// <summary>
    /// Empties the trend series, the trend y axes and the heatmap series.
    /// </summary>
    public void ClearCharts()
    {
        TrendSeries   = Array.Empty<ISeries>();
        TrendYAxes    = Array.Empty<Axis>();
        HeatmapSeries = Array.Empty<ISeries>();
    }

    /// <summary>
    /// Pixel height for the heatmap. Monthly uses 40 per week row plus 20, so 5 rows give 220.
    /// Other groupings use 38 per month plus 20, clamped to 120..400: 3 months give 134, and 12
    /// months give 476, which is capped to 400. Without data the height is 160.
    /// </summary>
    public double HeatmapHeight
    {
        get
        {
            if (Data == null) return 160;
            if (_filters.GetGroupType() == Intervall.Monthly)
            {
                int rows = Data.HeatmapCells.Count > 0 ? Data.HeatmapCells.Max(c => c.WeekRow) + 1 : 5;
                return rows * 40 + 20;
            }
            int totalMonths = (Data.ToDate.Year - Data.FromDate.Year) * 12 + Data.ToDate.Month - Data.FromDate.Month + 1;
            return Math.Min(400, Math.Max(120, totalMonths * 38 + 20));
        }
    }

    /// <summary>
    /// Toggles the category drill-down. A second click on the category already shown, with no date
    /// drill-down open, closes it. Otherwise it lists that category's expenses in the current
    /// period.
    /// </summary>
    private void SelectCategory(DashboardCategoryVM cat)
    {
        if (cat == null) return;

        if (_drillDownCategoryId == cat.Id && !_drillDownDate.HasValue)
        {
            _drillDownCategoryId = null;
            DrillDownTitle = null;
            DrillDownEntries.Clear();
            return;
        }

        _drillDownCategoryId = cat.Id;
        _drillDownDate = null;
        DrillDownTitle = cat.Name;
        DrillDownEntries.Clear();

        var filterFrom   = _filters.GetFrom();
        // One day past the inclusive period end, compared with < so that entries at any time on
        // the last day still count.
        var filterTo     = GetPeriodEnd().AddDays(1);
        var accountIds   = _filters.GetSelectedAccountIds();
        // A null or empty account selection means all accounts.
        var allAccounts  = accountIds == null || accountIds.Count == 0;
        var ignoredTags  = _filters.GetIgnoredTags();
        // Guid.Empty stands for the no-category bucket, matched by entries whose top category
        // resolves to null.
        bool isNoCategory = cat.Id == Guid.Empty;


        // Keeps non-deleted expense rows (negative value, type other than "u") that fall in the
        // period and account selection and carry no ignored tags. Split rows ("s") pass whatever
        // their own category, since their parts are checked one by one below. Results are ordered
        // newest first.
        var rows = Global.dataStorage.Entries
            .Where(r => r.RowState != System.Data.DataRowState.Deleted
                     && r.Value < 0 && r.Type != "u"
                     && r.Date >= filterFrom && r.Date < filterTo
                     && (allAccounts || accountIds.Contains(r.AccountID))
                     && !r.ContainsIgnoredTag(ignoredTags)
                     && (r.Type == "s" //split entries are handled in the loop below
                        || (isNoCategory
                            ? GetTopCategoryId(r) == null
                            : GetTopCategoryId(r) == cat.Id)))
            .OrderByDescending(r => r.Date);

        var result = new List<DashboardEntryItem>();
        foreach (var r in rows)
        {
            if(r.Type == "s") //splitEntry
            {
                foreach (var sr in r.GetSplitEntriesRows())
                {
                    bool match = isNoCategory
                    ? GetTopCategoryIdSplit(sr) == null
                    : GetTopCategoryIdSplit(sr) == cat.Id;
                    // Only negative parts whose top category matches are listed, each with its own
                    // text and absolute amount.
                    if (sr.Value < 0 && match) //amount was spent on this category
                    {
                        result.Add(new DashboardEntryItem
                        {
                            DateLabel   = r.Date.ToString("dd.MM."),
                            Description = !sr.IsTextNull() ? sr.Text : string.Empty,
                            Amount      = Math.Abs(sr.Value),
                        });
                    }
                }
                continue;
            }
            else
            {

            var desc = BuildDescription(r);

            result.Add(new DashboardEntryItem
            {
                DateLabel   = r.Date.ToString("dd.MM."),
                Description = desc ?? string.Empty,
                Amount      = Math.Abs(r.Value),
            });
            }
        }
        // Only the first 50 matches in newest-first order are shown.
        foreach (var item in result.Take(50))
            DrillDownEntries.Add(item);
    }

    /// <summary>
    /// Toggles a date drill-down for the heatmap cell at the given column and row. Unknown
    /// coordinates, and cells whose Date is DateTime.MinValue, are ignored.
    /// </summary>
    public void SelectHeatmapCell(int dayCol, int weekRow)
    {
        var cell = Data?.HeatmapCells?.FirstOrDefault(c => c.DayColumn == dayCol && c.WeekRow == weekRow);
        if (cell == null || cell.Date == DateTime.MinValue) return;

        if (_drillDownDate == cell.Date.Date && !_drillDownCategoryId.HasValue)
        {
            _drillDownDate = null;
            DrillDownTitle = null;
            DrillDownEntries.Clear();
            return;
        }

        _drillDownDate       = cell.Date.Date;
        _drillDownCategoryId = null;
        // A cell spanning one day shows the weekday and date. A wider cell shows its first and
        // last date.
        DrillDownTitle       = cell.Date.Date == cell.DateEnd.Date
            ? cell.Date.ToString("dddd, dd.MM.yyyy")
            : $"{cell.Date:dd.MM.yyyy} – {cell.DateEnd:dd.MM.yyyy}";
        DrillDownEntries.Clear();

        var accountIds = _filters.GetSelectedAccountIds();
        var allAccounts = accountIds == null || accountIds.Count == 0;
        var ignoredTags = _filters.GetIgnoredTags();

        // Uses the same expense filters as the category drill-down but over the cell's dates,
        // compared on the date part so both ends are inclusive. Results are ordered oldest first,
        // with no category filter and no cap on count.
        var rows = Global.dataStorage.Entries
            .Where(r => r.RowState != System.Data.DataRowState.Deleted && r.Value < 0 && r.Type != "u"
                     && r.Date.Date >= cell.Date.Date && r.Date.Date <= cell.DateEnd.Date
                     && (allAccounts || accountIds.Contains(r.AccountID))
                     && !r.ContainsIgnoredTag(ignoredTags))
            .OrderBy(r => r.Date);

        foreach (var r in rows)
        {
            if (r.Type == "s")
            {
                foreach (var sr in r.GetSplitEntriesRows())
                {
                    // Every negative part of a split row is listed, regardless of category.
                    if (sr.Value < 0)
                        DrillDownEntries.Add(new DashboardEntryItem
                        {
                            DateLabel   = r.Date.ToString("dd.MM."),
                            Description = !sr.IsTextNull() ? sr.Text : string.Empty,
                            Amount      = Math.Abs(sr.Value),
                        });
                }
                continue;
            }

            var desc = BuildDescription(r);
            DrillDownEntries.Add(new DashboardEntryItem
            {
                DateLabel   = r.Date.ToString("dd.MM."),
                Description = desc ?? string.Empty,
                Amount      = Math.Abs(r.Value),
            });
        }
    }

    /// <summary>
    /// Joins recipient and purpose with a middle dot when both are present and not blank. Otherwise
    /// it returns whichever exists, or an empty string.
    /// </summary>
    private static string BuildDescription(Data.EntriesRow r)
    {
        var recip = !r.IsRecipientNull() && !string.IsNullOrWhiteSpace(r.Recipient) ? r.Recipient : null;
        var purp  = !r.IsPurposeNull()   && !string.IsNullOrWhiteSpace(r.Purpose)   ? r.Purpose   : null;

        if (recip != null && purp != null) return recip + " · " + purp;
        return recip ?? purp ?? string.Empty;
    }

    /// <summary>
    /// Resolves an entry's category one level up. A category with a parent reports the parent id,
    /// and a top-level one reports its own id. A missing category id or an unresolved category row
    /// gives null.
    /// </summary>
    private static Guid? GetTopCategoryId(Data.EntriesRow r)
    {
        if (r.IsCategoryIDNull() || r.KategorienRow == null) return null;
        return r.KategorienRow.IsParentIDNull() ? r.CategoryID : r.KategorienRow.ParentID;
    }
    /// <summary>
    /// Applies the same rule as GetTopCategoryId to a split part's own category.
    /// </summary>
    private static Guid? GetTopCategoryIdSplit(Data.SplitEntriesRow sr)
    {
        if (sr.IsCategoryIDNull() || sr.KategorienRow == null) return null;
        return sr.KategorienRow.IsParentIDNull() ? sr.CategoryID : sr.KategorienRow.ParentID;
    }
}
