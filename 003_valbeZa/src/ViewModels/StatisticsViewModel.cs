/*
 * Builds the statistics screen's chart state from whichever chart view model is active. The
 * constructor creates one shared BaseGraphViewModel holding the filters and hands it to eight
 * chart view models plus a dashboard. Each chart view model routes its PropertyChanged event to
 * one handler here. When one of them raises "Datas", NewChartChanged turns the statistics object
 * into LiveCharts pie or cartesian series, axes and annotation labels, then raises change
 * notifications for the view. Changing SelectedChartType enables only the matching view model, or
 * activates the dashboard, through the class's own PropertyChanged handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using calraFen;
using calraFen.Statistics;
using calraFen.ViewModels;
using Fluent;
using LiveChartsCore;
using LiveChartsCore.Drawing;
using LiveChartsCore.Kernel;
using LiveChartsCore.Measure;
using LiveChartsCore.SkiaSharpView;
using LiveChartsCore.SkiaSharpView.Drawing.Geometries;
using LiveChartsCore.SkiaSharpView.Painting;
using LiveChartsCore.SkiaSharpView.VisualElements;
using SkiaSharp;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace valbeZa.ViewModels
{
  public class StatisticsViewModel
      : ViewModel
  {
    /// <summary>
    /// Holds the statistics object from the most recent NewChartChanged call; HTMLExport and
    /// ExcelExport pass it on, so it stays null until a chart has been built.
    /// </summary>
    private bralevoStatistics currentStatistics;
    public DebitCreditViewModel DebitCreditViewModel { get; set; }
    public CapitalViewModel CapitalViewModel { get; set; }
    public ComparisonViewModel ComparisonViewModel { get; set; }
    public TrendViewModel TrendViewModel { get; set; }
    public BudgetViewModel BudgetViewModel { get; set; }
    public VehicleViewModel VehicleViewModel { get; set; }
    public SankeyViewModel SankeyViewModel { get; set; }
    public WaterfallViewModel WaterfallViewModel { get; set; }
    /// <summary>
    /// Read-only because it is built once in the constructor around an adapter over
    /// BaseGraphViewModel, not over a data series.
    /// </summary>
    public DashboardViewModel DashboardViewModel { get; }
    public BaseGraphViewModel BaseGraphViewModel { get; set; }

    public SpecialComments? SpecialComments { get; set; }

    public List<ISeries> SeriesCollection { get; set; }
    public List<ISeries> SeriesCollectionPie { get; set; }
    public bool IsPie { get; set; }
    public DiagramControlType VisibleChart { get; set; }
    public Axis[] YAxes { get; set; }
    public Axis[] XAxes { get; set; }
    public IEnumerable<ChartElement> VisualElements { get; set; }

    public string ChartTitle { get; set; }

    /// <summary>
    /// Set by Refresh to the year of the earliest entry, clamped to the current year.
    /// </summary>
    private int minYear;
    public int MinYear
    {
      get { return minYear; }
      set
      {
        if (Equals(value, minYear))
          return;
        this.minYear = value;
        this.OnPropertyChanged("MinYear");
      }
    }

    private ChartType selctedChartType = ChartType.Dashboard;

    /// <summary>
    /// Assigning the current value or ChartType.None is ignored with no event. Otherwise the change
    /// is logged and PropertyChanged is raised, which the constructor-wired handler turns into a
    /// call to EnableSelectedChartType.
    /// </summary>
    public ChartType SelectedChartType
    {
      get
      {
        return selctedChartType;
      }
      set
      {
        if (Equals(value, selctedChartType))
          return;

        if (Equals(value, ChartType.None))
          return;

        this.selctedChartType = value;

        AnalyticsHelper.Current.LogEvent(
            "Statistics",
            "ChangeChartType",
            SelectedChartType.ToString());

        OnPropertyChanged("SelectedChartType");
      }
    }

    /// <summary>
    /// Used as the y-axis labeler, so axis values show with the "N" number format, that is group
    /// separators and the culture's default decimals.
    /// </summary>
    private Func<double, string> ValueFormatter { get; set; } = value => value.ToString("N");
    /// <summary>
    /// Shows the point value followed by its share of the stack, e.g. 250 out of a total of 1000
    /// gives "250.00 (25.00 %)" in a culture with two default decimals.
    /// </summary>
    private Func<ChartPoint, string> toolTipDataLabelFormatterPercentage = (ChartPoint p) =>
    {
      return $"{p.Coordinate.PrimaryValue:N} ({p.StackedValue.Share:P})";
    };

    /// <summary>
    /// Small pie slices show only the series name. A slice needs more than 8 % of the total before
    /// its value and percentage are added to the label.
    /// </summary>
    private Func<ChartPoint, string> pieDataLabelFormatter = (ChartPoint p) =>
    {
      return p.StackedValue.Share > 0.08 ? $"{p.Coordinate.PrimaryValue:N} ({p.StackedValue.Share:P}), {p.Context.Series.Name}" : $"{p.Context.Series.Name}";
    };

    private Func<ChartPoint, string> labelPoint = (chartPoint) =>
        $"{chartPoint.Context.Series.Name}: {chartPoint.Coordinate.PrimaryValue:N}";


    public StatisticsViewModel()
    {
      // Subscribes before any chart type change can occur, so every SelectedChartType change
      // reaches EnableSelectedChartType.
      this.PropertyChanged += this.StatisticsViewModel_PropertyChanged;

      BaseGraphViewModel = new BaseGraphViewModel();

      // All eight chart view models receive the same BaseGraphViewModel, so account, tag and date
      // filters are shared between them. Each sends its PropertyChanged to the same handler, which
      // tells them apart by runtime type.
      DebitCreditViewModel = new DebitCreditViewModel(BaseGraphViewModel, new DebitCreditDataService());
      DebitCreditViewModel.PropertyChanged += this.VehicleViewModel_PropertyChanged;
      CapitalViewModel = new CapitalViewModel(BaseGraphViewModel, new CapitalDataService());
      CapitalViewModel.PropertyChanged += this.VehicleViewModel_PropertyChanged;
      ComparisonViewModel = new ComparisonViewModel(BaseGraphViewModel, new ComparisonDataService());
      ComparisonViewModel.PropertyChanged += this.VehicleViewModel_PropertyChanged;
      TrendViewModel = new TrendViewModel(BaseGraphViewModel, new TrendDataService());
      TrendViewModel.PropertyChanged += this.VehicleViewModel_PropertyChanged;
      BudgetViewModel = new BudgetViewModel(BaseGraphViewModel, new BudgetDataService());
      BudgetViewModel.PropertyChanged += this.VehicleViewModel_PropertyChanged;
      VehicleViewModel = new VehicleViewModel(BaseGraphViewModel, new VehicleDataService());
      VehicleViewModel.PropertyChanged += this.VehicleViewModel_PropertyChanged;
      SankeyViewModel = new SankeyViewModel(BaseGraphViewModel, new SankeyDataService());
      SankeyViewModel.PropertyChanged += this.VehicleViewModel_PropertyChanged;
      WaterfallViewModel = new WaterfallViewModel(BaseGraphViewModel, new WaterfallDataService());
      WaterfallViewModel.PropertyChanged += this.VehicleViewModel_PropertyChanged;

      var filterAdapter = new BaseGraphFilterAdapter(BaseGraphViewModel);
      DashboardViewModel = new DashboardViewModel(filterAdapter, new DashboardDataService());
      // Any property change on the shared filter model reloads the dashboard, but only while it is
      // the active view; inactive dashboards are not reloaded.
      BaseGraphViewModel.PropertyChanged += (_, _) =>
      {
        if (DashboardViewModel.IsActive) 
          DashboardViewModel.Load();
      };

    }

    /// <summary>
    /// Exposes BaseGraphViewModel's filter state through the dashboard's filter provider interface,
    /// and lets the dashboard move the selected time window.
    /// </summary>
    private class BaseGraphFilterAdapter
        : calraFen.Statistics.IDashboardFilterProvider
    {
      private readonly calraFen.Statistics.BaseGraphViewModel _base;

      public BaseGraphFilterAdapter(calraFen.Statistics.BaseGraphViewModel b) => _base = b;

      public List<Guid>? GetSelectedAccountIds()
      {
        var selected = _base.GetSelectedAccounts(); // enthält nur angehakte Konten
        // Only counts are compared. When every account is ticked, null is returned so no account
        // filter is applied at all.
        if (selected.Count != Global.dataStorage.Accounts.Count)
          return selected.Keys.ToList();            // nur bei Teilauswahl filtern
        return null;
      }

      public List<string>? GetIgnoredTags()
          => _base.GetIgnoredTags();

      public DateTime GetFrom() => _base.GetFrom();
      public DateTime GetTo() => _base.GetTo();
      public calraFen.Statistics.Intervall GetGroupType() => _base.SelectedGroupType;

      // Zeit um n Perioden verschieben
      public void ShiftPeriod(int delta)
      {
        // The group type's integer value is used as a number of months per interval. Example: a
        // value of 3 and delta -1 move both ends back three months, so January 2024 becomes
        // October 2023. Days are always reset to the 1st.
        var perInterval = (int)_base.SelectedGroupType;
        var newFrom = new DateTime(_base.FromYear, _base.FromMonth, 1).AddMonths(delta * perInterval);
        var newTo = new DateTime(_base.ToYear, _base.ToMonth, 1).AddMonths(delta * perInterval);

        _base.FromYear = newFrom.Year;
        _base.FromMonth = newFrom.Month;
        _base.ToYear = newTo.Year;
        _base.ToMonth = newTo.Month;
      }

    }


    async void VehicleViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      // Other property changes are ignored. The type checks are mutually exclusive, so each sender
      // rebuilds the chart from its own Datas.
      if (e?.PropertyName == "Datas")
      {
        if (sender is DebitCreditViewModel debitCreditViewModel)
          NewChartChanged(debitCreditViewModel.Datas);
        else if (sender is CapitalViewModel capitalViewModel)
          NewChartChanged(capitalViewModel.Datas);
        else if (sender is BudgetViewModel budgetViewModel)
          NewChartChanged(budgetViewModel.Datas);
        else if (sender is VehicleViewModel vehicleViewModel)
          NewChartChanged(vehicleViewModel.Datas);
        else if (sender is ComparisonViewModel comparisonViewModel)
          NewChartChanged(comparisonViewModel.Datas);
        else if (sender is SankeyViewModel sankeyViewModel)
          NewChartChanged(sankeyViewModel.Datas);
        else if (sender is TrendViewModel trendViewModel)
          NewChartChanged(trendViewModel.Datas);
        else if (sender is WaterfallViewModel waterfallViewModel)
          NewChartChanged(waterfallViewModel.Datas);
      }
    }

    /// <summary>
    /// Turns a waterfall series into candlestick points along a running total. For every point
    /// except the last, the previous total and the new total become the candle bounds. Their order
    /// depends on the sign, so positive steps draw as up candles and negative steps as down
    /// candles. The last point is drawn from zero to its own value. Example: values 100, -30 and an
    /// appended sum of 70 give totals 0→100 and 100→70, then a final bar 0→70. An empty series
    /// yields an empty list.
    /// </summary>
    private List<korFinancialPointI> PointsToFinancial(Series series)
    {
      var poins = new List<korFinancialPointI>();
      double lastClose = 0; double closeValue = 0;

      for (int i = 0; i < series.ValuePairs.Count; i++)
      {
        // The last pair is the sum appended by NewChartChanged's waterfall branch, so it stands on
        // the zero line instead of continuing the running total.
        if (i == series.ValuePairs.Count - 1)
        {
          var value = (double)series.ValuePairs[i].Y;
          if (value > 0)
            poins.Add(new korFinancialPointI(value, value, 0, value, 0));
          else
            poins.Add(new korFinancialPointI(value, 0, 0, value, value));
          continue;
        }

        var pathValue = (double)series.ValuePairs[i].Y;
        lastClose = closeValue;
        closeValue = lastClose + pathValue;

        if (series.ValuePairs[i].Y > 0)
          poins.Add(new korFinancialPointI(pathValue, closeValue, lastClose, closeValue, lastClose));
        else
          poins.Add(new korFinancialPointI(pathValue, lastClose, lastClose, closeValue, closeValue));
      }

      return poins;
    }


    /// <summary>
    /// Rebuilds the whole chart state from a statistics object and notifies the view. Sankey only
    /// switches VisibleChart. Pie rebuilds SeriesCollectionPie. Every other type rebuilds
    /// SeriesCollection, x labels and comment markers. In the Sankey and pie cases SeriesCollection
    /// and VisualElements keep their previous values and the x-axis gets no labels.
    /// </summary>
    private void NewChartChanged(bralevoStatistics statistics)
    {
      Axis xAxis = new Axis();
      Axis yAxis = new Axis();
      string[] labels = null;
      currentStatistics = statistics;

      var converter = new BrushConverter();
      // Reset first so every branch starts from a cartesian, non-pie state.
      IsPie = false;
      VisibleChart = DiagramControlType.Cartesian;

      xAxis.Name = statistics.XTitle;
      yAxis.Name = statistics.YTitle;
      xAxis.TextSize = 12;
      yAxis.TextSize = 12;

      ChartTitle = statistics.ChartTitle;

      if (statistics.VisibleChart == DiagramControlType.Sankey)
      {
        VisibleChart = DiagramControlType.Sankey;
      }
      else if (statistics.VisibleChart == DiagramControlType.Pie)
      {
        IsPie = true;
        VisibleChart = DiagramControlType.Pie;

        SeriesCollectionPie = new List<ISeries>();

        int index = 0;
        // Only the first series is used for a pie. Each positive value becomes its own
        // single-value PieSeries, so each slice carries its own name and colour.
        while (index < statistics.Series[0].ValuePairs.Count)
        {
          bralevoPointPair valuePair = statistics.Series[0].ValuePairs[index];
          if (valuePair.Y > 0)
          {
            // The colour index is the position in the source list, not the slice count. Skipped
            // zero or negative values still use up a palette colour.
            var colorValue = Graph.GetColor(index);
            SeriesCollectionPie.Add(new PieSeries<bralevoPointPair>
            {
              Name = valuePair.GetLabel(this.BaseGraphViewModel.SelectedGroupType),
              Values = new List<bralevoPointPair> { valuePair },
              DataLabelsSize = 12,
              Fill = new SolidColorPaint(new SkiaSharp.SKColor(colorValue.R, colorValue.G, colorValue.B)),
              DataLabelsFormatter = pieDataLabelFormatter,
              ToolTipLabelFormatter = toolTipDataLabelFormatterPercentage,
              DataLabelsPaint = new SolidColorPaint(GetSkColor("AppChartAnnotationForeground")),
            });
          }
          index++;
        }


      }
      else
      {
        
        SeriesCollection = new List<ISeries>();
        
        foreach (var serie in statistics.Series)
        {
          if (serie.Type == SeriesType.Bar)
          {
            SeriesCollection.Add(
            new ColumnSeries<bralevoPointPair>
            {
              Name = serie.Name,
              Values = serie.ValuePairs,
              Fill = new SolidColorPaint(new SkiaSharp.SKColor(serie.Color.R, serie.Color.G, serie.Color.B)),
              Rx = 0,
              Ry = 0,
            });
          }
          else if (serie.Type == SeriesType.Waterfall)
          {
            // Appends the total as an extra point to the series object itself, labelled as surplus
            // or deficit by its sign, before converting it to candlesticks.
            var sum = serie.PointSum();
            serie.Add(sum >= 0 ? "Überschuss" : "Fehlbetrag", sum);
            SeriesCollection.Add(new CandlesticksSeries<korFinancialPointI>
            {
              Name = serie.Name,
              Values = PointsToFinancial(serie),
              DownFill = new SolidColorPaint(new SkiaSharp.SKColor(Graph.Expense.R, Graph.Expense.G, Graph.Expense.B)),
              UpFill = new SolidColorPaint(new SkiaSharp.SKColor(Graph.Income.R, Graph.Income.G, Graph.Income.B)),
              YToolTipLabelFormatter = (point) => { return $"{point.Model?.Value:N2}"; },
              UpStroke = null,
              DownStroke = null,
            });
          }
          else if (serie.Type == SeriesType.StackedColumn)
          {
            // Stacked columns take their palette colour from how many series were added before
            // them, not from serie.Color.
            var color = Graph.GetColor(SeriesCollection.Count);
            SeriesCollection.Add(
            new StackedColumnSeries<bralevoPointPair>
            {
              Name = serie.Name,
              Values = serie.ValuePairs,
              Fill = new SolidColorPaint(new SkiaSharp.SKColor(color.R, color.G, color.B)),
              YToolTipLabelFormatter = toolTipDataLabelFormatterPercentage,
              StackGroup = serie.Group ?? 0,
            });
          }
          else if (serie.Type == SeriesType.Line)
          {
            var color = new SkiaSharp.SKColor(serie.Color.R, serie.Color.G, serie.Color.B);
            SeriesCollection.Add(new LineSeries<bralevoPointPair>
            {
              Name = serie.Name,
              Values = serie.ValuePairs,
              Fill = null,
              Stroke = new SolidColorPaint(color) { StrokeThickness = 2F, },
              GeometryStroke = new SolidColorPaint(color) { StrokeThickness = 2F },
              GeometrySize = 7.5,
              LineSmoothness = 0,
            });
          }
          else if (serie.Type == SeriesType.StackArea)
          {
            SeriesCollection.Add(new StackedAreaSeries<bralevoPointPair>
            {
              Name = serie.Name,
              Values = serie.ValuePairs,
              Fill = new SolidColorPaint(new SkiaSharp.SKColor(serie.Color.R, serie.Color.G, serie.Color.B)),
              LineSmoothness = 0,
            });
          }

          // X-axis labels come from the first series only, so all series are expected to share its
          // points in the same order.
          if (labels == null)
            labels = serie.ValuePairs.ConvertAll(val => val.GetLabel(this.BaseGraphViewModel.SelectedGroupType)).ToArray();
        }

        this.SpecialComments = statistics.SpecialComments;

        List<ChartElement> visualElements = new();
        if (statistics.SpecialComments is not null)
        {
          foreach (var d in statistics.SpecialComments)
          {
            // Each special comment becomes an "x" marker placed at the index of the interval that
            // holds the comment's date, measured from the filter's start date. The marker sits at
            // y = 0 in chart coordinates.
            var label = new LabelVisual
            {
              Text = "x",
              X = this.GetIntervalIndex(this.BaseGraphViewModel.GetFrom(), d.Key, (int)this.BaseGraphViewModel.SelectedGroupType),
              Y = 0,
              TextSize = 12,
              Paint = new SolidColorPaint(GetSkColor("AppChartAnnotationForeground")) { ZIndex = 1100 },
              BackgroundColor = GetLvcColor("AppChartAnnotationBackground"),
              Padding = new Padding(3),
              LocationUnit = MeasureUnit.ChartValues,
              HorizontalAlignment = Align.End,
            };
            visualElements.Add(label);
          }
        }
        this.VisualElements = visualElements;

      }

      // Shows about a third of the labels' density, which thins crowded date axes.
      xAxis.Labels = labels;
      xAxis.LabelsDensity = 0.3f;

      yAxis.Labeler = ValueFormatter;

      this.XAxes = new[] { xAxis };
      this.YAxes = new[] { yAxis };

      // The view binds to plain auto-properties, so these notifications are what make it pick up
      // the new chart. They are raised even for properties the current branch did not change.
      OnPropertyChanged("ChartTitle");
      OnPropertyChanged("SeriesCollection");
      OnPropertyChanged("SpecialComments");
      OnPropertyChanged("SeriesCollectionPie");
      OnPropertyChanged("IsPie");
      OnPropertyChanged("VisibleChart");
      OnPropertyChanged("XAxes");
      OnPropertyChanged("YAxes");
      OnPropertyChanged("VisualElements");
    }


    /// <summary>
    /// Counts whole calendar months between the two dates, ignoring days, and divides by the
    /// interval length with integer division. Example: start November 2023, target February 2024,
    /// interval 3 gives 12 + 2 − 11 = 3 months and index 1. A target before the start throws.
    /// </summary>
    private int GetIntervalIndex(DateTime startDate, DateTime targetDate, int intervalSize)
    {
      if (targetDate < startDate)
        throw new ArgumentException("Target date must be greater than or equal to the start date.");

      int totalMonths = (targetDate.Year - startDate.Year) * 12 + targetDate.Month - startDate.Month;
      return totalMonths / intervalSize;
    }

    /// <summary>
    /// Turns on only the chart view model matching SelectedChartType, so at most one of them is
    /// enabled. For Dashboard all of them are disabled.
    /// </summary>
    private void EnableSelectedChartType()
    {
      DebitCreditViewModel.IsEnabled = SelectedChartType == ChartType.Ausgaben;
      BudgetViewModel.IsEnabled = SelectedChartType == ChartType.Budget;
      CapitalViewModel.IsEnabled = SelectedChartType == ChartType.Kapital;
      TrendViewModel.IsEnabled = SelectedChartType == ChartType.Trend;
      VehicleViewModel.IsEnabled = SelectedChartType == ChartType.Vehicle;
      ComparisonViewModel.IsEnabled = SelectedChartType == ChartType.Vergleich;
      SankeyViewModel.IsEnabled = SelectedChartType == ChartType.Sankey;
      WaterfallViewModel.IsEnabled = SelectedChartType == ChartType.Waterfall;

      bool isDashboard = SelectedChartType == ChartType.Dashboard;
      if (isDashboard)
      {
        ChartTitle = "Übersicht"; 
        OnPropertyChanged(nameof(ChartTitle));
        // Load is triggered only on the switch to active. Later reloads come from the
        // BaseGraphViewModel handler set up in the constructor.
        if (!DashboardViewModel.IsActive)
        {
          // Ladefunktion nur einmal starten
          DashboardViewModel.IsActive = true;
          DashboardViewModel.Load();
        }
      }
      else
      {
        DashboardViewModel.IsActive = false;
      }
    }


    private async void StatisticsViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "SelectedChartType")
        EnableSelectedChartType();
    }

    private string TrimLabel(string val)
    {
      if (val.Length <= 27)
        return val;

      return val.Substring(0, 25) + "...";
    }

    public void Refresh()
    {
      // Asks the entries table for the minimum of its date column with no row filter. An empty
      // table yields DBNull, so today's date is used instead.
      var val = Global.dataStorage.Entries.Compute($"Min({Global.dataStorage.Entries.DateColumn.ColumnName})", "");
      var date = val is not DBNull ? (DateTime)val : DateTime.Today;

      // Dates in a future year are clamped so MinYear never exceeds the current year.
      if (date.Year > DateTime.Today.Year)
        date = DateTime.Today;

      this.MinYear = date.Year;


      // Only the base filter model and three chart view models are refreshed here.
      // EnableSelectedChartType then reapplies the enabled state and may start the dashboard load.
      BaseGraphViewModel.Refresh();
      TrendViewModel.Refresh();
      VehicleViewModel.Refresh();
      BudgetViewModel.Refresh();

      EnableSelectedChartType();
    }

    /// <summary>
    /// Expression-bodied, so each read of these properties creates a new RelayCommand instance.
    /// </summary>
    public ICommand CheckAllCommand => new RelayCommand(() => this.BaseGraphViewModel.OnCheckAllCommand());
    public ICommand CheckNoneCommand => new RelayCommand(() => this.BaseGraphViewModel.OnCheckNoneCommand());

    public ICommand SaveCommand { get; set; }
    public ICommand CopyCommand { get; set; }

    public ICommand ExportCommand { get; set; }
    public RelayCommand<GalleryItem> IgnoreTagCommand => new RelayCommand<GalleryItem>(OnIgnoreTagCommand);
    public RelayCommand<GalleryItem> SelectCategoryCommand => new RelayCommand<GalleryItem>(OnCategoryCommand);

    public ICommand IncludeAllTagsCommand => new RelayCommand(() => this.BaseGraphViewModel.OnIncludeAllTagsCommand());

    public ICommand ExcelExportCommand { get; set; }

    #region Command

    /// <summary>
    /// Toggles the tag's checked state on the gallery item's ListItemViewModel. A gallery item
    /// whose Content is another type makes the cast throw.
    /// </summary>
    public void OnIgnoreTagCommand(GalleryItem galleryItem)
    {
      ((ListItemViewModel)galleryItem.Content).IsChecked = !((ListItemViewModel)galleryItem.Content).IsChecked;
      AnalyticsHelper.Current.LogEvent(
              "Statistics",
              "IgnoreTagCommand");
    }
    /// <summary>
    /// Toggles the category's checked state the same way the tag command does, only logging a
    /// different event.
    /// </summary>
    public void OnCategoryCommand(GalleryItem galleryItem)
    {
      ((ListItemViewModel)galleryItem.Content).IsChecked = !((ListItemViewModel)galleryItem.Content).IsChecked;
      AnalyticsHelper.Current.LogEvent(
              "Statistics",
              "SelectCategoryCommand");
    }

    /// <summary>
    /// Exports whatever statistics were last charted, together with the current chart type, filters
    /// and vehicle view model.
    /// </summary>
    public void HTMLExport(string fileName)
    {
      valbeZa.Statistics.korStatisticExport.Export(currentStatistics, fileName, this.SelectedChartType, this.BaseGraphViewModel, this.VehicleViewModel);
      AnalyticsHelper.Current.LogEvent(
              "Statistics",
              "Export");
    }

    /// <summary>
    /// Excel counterpart of HTMLExport, using the same last-charted statistics and current chart
    /// type.
    /// </summary>
    public void ExcelExport(string fileName)
    {
      valbeZa.Statistics.korStatisticExport.ExcelExport(currentStatistics, fileName, this.SelectedChartType, this.BaseGraphViewModel, this.VehicleViewModel);
      AnalyticsHelper.Current.LogEvent(
              "Statistics",
              "ExcelExport");
    }

    public ICommand PrintSetupCommand => new RelayCommand(() => this.OnPrintSetupCommand());

    private void OnPrintSetupCommand()
    {
    }

    public ICommand PrintCommand => new RelayCommand(() => this.OnPrintCommand());

    private void OnPrintCommand()
    {
    }

    /// <summary>
    /// Looks the key up in the application's resources. A missing key or a resource that is not a
    /// SolidColorBrush gives SKColor.Empty; otherwise alpha is kept along with RGB.
    /// </summary>
    private static SKColor GetSkColor(string resourceKey)
    {
      // Return the color of a given brush resource key
      SolidColorBrush scb = Application.Current.Resources[resourceKey] as SolidColorBrush;
      if (scb != null)
      {
        Color c = scb.Color;
        return new SKColor(c.R, c.G, c.B, c.A);
      }

      return SKColor.Empty;
    }

    /// <summary>
    /// Same lookup as GetSkColor but for LiveCharts colours. The fallback is built with all RGB
    /// channels at zero.
    /// </summary>
    private static LvcColor GetLvcColor(string resourceKey)
    {
      // Return the color of a given brush resource key
      SolidColorBrush scb = Application.Current.Resources[resourceKey] as SolidColorBrush;
      if (scb != null)
      {
        Color c = scb.Color;
        return new LvcColor(c.R, c.G, c.B, c.A);
      }

      return new LvcColor(0, 0, 0);
    }

    #endregion
  }
}
