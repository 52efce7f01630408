/*
 * Builds chart statistics for a set of chart kinds and writes a built statistic to an HTML report,
 * an Excel file or a PNG image. One shared base graph model and one settings model per chart kind
 * are held as state. The SetChart overloads replace that state and then call ExecuteSetting.
 * ExecuteSetting picks a Graph subclass from the chart kind and its sub type, builds the statistic
 * and hands it out through the ChartChanged event. Export and ExcelExport take that statistic
 * back, flatten its series into header and row tables, and open the written file with the shell.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using calraFen.Properties;
using calraFen.Export;
using System.Collections.Specialized;
using System.Linq;

namespace calraFen.Statistics
{
    /// <summary>
    /// Carries the statistic built by ExecuteSetting to ChartChanged handlers.
    /// </summary>
    public class ChartChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Null when ExecuteSetting found no graph for the current chart kind and sub type.
        /// </summary>
        public bralevoStatistics Statistic;
    }

    /// <summary>
    /// Every chart rebuild goes through ExecuteSetting, and nothing is drawn until the
    /// three-argument SetChart has set Initialized.
    /// </summary>
    public class bralevoStatisticExecution
    {
        #region private fields

        /// <summary>
        /// Chart kinds handled by ExecuteSetting; None matches no branch there, so it yields a null
        /// statistic.
        /// </summary>
        public enum ChartType { None, Ausgaben, Kapital, Vergleich, Trend, Budget, Vehicle }

        /// <summary>
        /// Raised on every ExecuteSetting run past the Initialized check, including runs that
        /// produce no statistic.
        /// </summary>
        public event EventHandler<ChartChangedEventArgs> ChartChanged;

        /// <summary>
        /// One settings model per chart kind; SetChart swaps in the model for the kind it is given
        /// and leaves the others as they were.
        /// </summary>
        private DebitCreditViewModel DebitCreditViewModel;
        private CapitalViewModel CapitalViewModel;
        private ComparisonViewModel ComparisonViewModel;
        private TrendViewModel TrendViewModel;
        private BudgetViewModel BudgetViewModel;
        private VehicleViewModel VehicleViewModel;
        /// <summary>
        /// Date range, grouping and account selection shared by all graphs; the SetChart overloads
        /// that take a base model replace this instance.
        /// </summary>
        private BaseGraphViewModel BaseGraphViewModel = new BaseGraphViewModel();

        /// <summary>
        /// Decides both which graph ExecuteSetting builds and how Export and ExcelExport lay out
        /// their rows.
        /// </summary>
        private ChartType selectedChartType;
        /// <summary>
        /// Stays false until the three-argument SetChart runs, so ExecuteSetting is a no-op before
        /// then.
        /// </summary>
        private bool Initialized;
        #endregion

        /// <summary>
        /// Gives each settings model the same base model instance and its own new data service, so
        /// every chart kind has a usable model before SetChart is called.
        /// </summary>
        public bralevoStatisticExecution()
        {
            DebitCreditViewModel = new DebitCreditViewModel(BaseGraphViewModel, new DebitCreditDataService());
            CapitalViewModel = new CapitalViewModel(BaseGraphViewModel, new CapitalDataService());
            ComparisonViewModel = new ComparisonViewModel(BaseGraphViewModel, new ComparisonDataService());
            TrendViewModel = new TrendViewModel(BaseGraphViewModel, new TrendDataService());
            BudgetViewModel = new BudgetViewModel(BaseGraphViewModel, new BudgetDataService());
            VehicleViewModel = new VehicleViewModel(BaseGraphViewModel, new VehicleDataService());
        }

        #region public methods

        /// <summary>
        /// Writes the statistic as an HTML report and opens it; every failure, including the checks
        /// below, ends in a warning box rather than an exception to the caller.
        /// </summary>
        public void Export(bralevoStatistics statistic, string exportFileName)
        {
            try
            {
                // Because && binds tighter than ||, this rejects a null statistic, or a pie chart
                // while the comparison kind is selected.
                if (statistic == null || selectedChartType == ChartType.Vergleich && statistic.IsPie)
                    throw new Exception(Resources.SelectBarChartToPrint);

                ExportEntries lstEntries = new ExportEntries();
                StringCollection lstHeaders = new StringCollection();

                // Comparison and budget statistics are keyed by category labels rather than by
                // dates.
                var isAmountColumn = (selectedChartType == ChartType.Vergleich || selectedChartType == ChartType.Budget);
                // Only the vehicle price trend gets "d", which makes the first column a formatted
                // date string instead of the raw X value.
                var DateOrYear = (selectedChartType == ChartType.Vehicle) && VehicleViewModel.SubChartType == VehicleViewModel.SubChartTypeEnum.PriceTrend ? "d" : "y";

                // Category-style layout: row count comes from the first series' Points, and each
                // row is the label at that index followed by the point of every series at the same
                // index. For example, 3 labels and 2 series give 3 rows of 3 cells. An empty
                // Series list throws at Series[0] and ends in the warning box.
                if (isAmountColumn || (selectedChartType == ChartType.Ausgaben && statistic.Series[0].Type == SeriesType.StackedColumn))
                {
                    for (int i = 0; i < statistic.Series[0].Points.Count; i++)
                    {
                        List<object> row = new List<object>();
                        row.Add(statistic.Labels[i]);

                        // ignore fomat specific issues (decimal point/comma) due to SpreadsheetGear/Simplexcel
                        foreach (Series s in statistic.Series)
                        {
                            var val = s.Points[i];
                            row.Add(val);
                        }
                        lstEntries.Add(row);
                    }
                }
                else
                {
                    // Date-style layout: row count comes from the first series' Dates, and the
                    // first cell is always taken from the first series' X value.
                    for (int i = 0; i < statistic.Series[0].Dates.Count; i++)
                    {
                        List<object> row = new List<object>();

                        // ignore fomat specific issues (decimal point/comma) due to SpreadsheetGear/Simplexcel
                        var val = statistic.Series[0].Dates[i];

                        if (DateOrYear != "y")
                        {
                            // Formats X according to the base model's selected grouping.
                            row.Add(Graph.GetDateString(val.X, this.BaseGraphViewModel.SelectedGroupType));
                        }
                        else
                        {
                            row.Add(val.X);
                        }

                        // Appends the Y value of every series at the same index, so all series are
                        // read as holding at least as many dates as the first one.
                        foreach (Series s in statistic.Series)
                        {
                            var valx = s.Dates[i];
                            row.Add(valx.Y);
                        }
                        lstEntries.Add(row);
                    }
                }

                // First header matches the layout chosen above only for comparison and budget;
                // stacked-column expense rows still get the Date header.
                string mainColHeaderName = isAmountColumn ? Resources.Category : Resources.Date;
                lstHeaders.Add(mainColHeaderName);
                // Header order follows series order, so header i+1 labels row cell i+1.
                foreach (Series s in statistic.Series)
                {
                    lstHeaders.Add(s.Name);
                }

                // Checked after the headers are built, so a statistic with series but no points is
                // reported as having no values.
                if (lstEntries.Count == 0)
                    throw new Exception(Resources.NoValuesAvailable);

                var export = new HTMLExport(exportFileName);
                // The values of the selected accounts become the account line of the report.
                var accounts = this.BaseGraphViewModel.GetSelectedAccounts();
                string[] sAccounts = new string[accounts.Count];
                int j = 0;
                foreach (string acc in accounts.Values)
                {
                    sAccounts[j++] = acc;
                }
                // When every stored account is selected, the report shows the all-accounts text
                // instead of listing names. For example, 2 of 5 accounts selected gives their two
                // values joined by a comma.
                export.ExportStatistic(statistic.ChartTitle,
                    this.BaseGraphViewModel.GetFrom(), this.BaseGraphViewModel.GetTo(),
                    sAccounts.Length == Global.dataStorage.Accounts.Count ? Resources.AllAccounts : string.Join(",", sAccounts),
                    lstHeaders, lstEntries);

                // Opens the file with its associated application only if the export actually
                // produced it.
                if (File.Exists(exportFileName))
                    System.Diagnostics.Process.Start(new ProcessStartInfo(exportFileName) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Always writes PNG data whatever the file extension; there is no catch here, so save
        /// errors reach the caller.
        /// </summary>
        public void SaveImage(Bitmap bmp, string fileName)
        {
            bmp.Save(fileName, System.Drawing.Imaging.ImageFormat.Png);

            if (File.Exists(fileName))
                System.Diagnostics.Process.Start(new ProcessStartInfo(fileName) { UseShellExecute = true });
        }

        /// <summary>
        /// Same checks and row layout as Export, but the tables are passed to the Excel writer
        /// together with the target file name.
        /// </summary>
        public void ExcelExport(bralevoStatistics statistic, string exportFileName)
        {
            try
            {
                // Rejects a null statistic, or a pie chart in the comparison kind, before any rows
                // are built.
                if (statistic == null || selectedChartType == ChartType.Vergleich && statistic.IsPie)
                    throw new Exception(Resources.SelectBarChartToPrint);

                ExportEntries lstEntries = new ExportEntries();
                StringCollection lstHeaders = new StringCollection();

                // Selects the category layout for comparison and budget, as in Export.
                var isAmountColumn = (selectedChartType == ChartType.Vergleich || selectedChartType == ChartType.Budget);
                var DateOrYear = (selectedChartType == ChartType.Vehicle) && VehicleViewModel.SubChartType == VehicleViewModel.SubChartTypeEnum.PriceTrend ? "d" : "y";

                // Category-style rows are the label plus each series' point at index i; other
                // chart kinds fall to the date layout below.
                if (isAmountColumn || (selectedChartType == ChartType.Ausgaben && statistic.Series[0].Type == SeriesType.StackedColumn))
                {
                    for (int i = 0; i < statistic.Series[0].Points.Count; i++)
                    {
                        List<object> row = new List<object>();
                        row.Add(statistic.Labels[i]);

                        // ignore fomat specific issues (decimal point/comma) due to SpreadsheetGear/Simplexcel
                        foreach (Series s in statistic.Series)
                        {
                            var val = s.Points[i];
                            row.Add(val);
                        }
                        lstEntries.Add(row);
                    }
                }
                else
                {
                    // Date-style rows are read from the first series' Dates and then from every
                    // series at the same index.
                    for (int i = 0; i < statistic.Series[0].Dates.Count; i++)
                    {
                        List<object> row = new List<object>();

                        // ignore fomat specific issues (decimal point/comma) due to SpreadsheetGear/Simplexcel
                        var val = statistic.Series[0].Dates[i];

                        // Only the vehicle price trend formats the first cell as a date string.
                        if (DateOrYear != "y")
                        {
                            row.Add(Graph.GetDateString(val.X, this.BaseGraphViewModel.SelectedGroupType));
                        }
                        else
                        {
                            row.Add(val.X);
                        }

                        foreach (Series s in statistic.Series)
                        {
                            var valx = s.Dates[i];
                            row.Add(valx.Y);
                        }
                        lstEntries.Add(row);
                    }
                }

                // Headers are the key column followed by one column per series name.
                string mainColHeaderName = isAmountColumn ? Resources.Category : Resources.Date;
                lstHeaders.Add(mainColHeaderName);
                foreach (Series s in statistic.Series)
                {
                    lstHeaders.Add(s.Name);
                }

                // No rows means nothing is written and a warning is shown instead.
                if (lstEntries.Count == 0)
                    throw new Exception(Resources.NoValuesAvailable);

                var accounts = this.BaseGraphViewModel.GetSelectedAccounts();
                string[] sAccounts = new string[accounts.Count];
                int j = 0;
                foreach (string acc in accounts.Values)
                {
                    sAccounts[j++] = acc;
                }

                // The account line follows the same all-accounts rule as the HTML export.
                calraFen.ExcelExport.ExportStatistic(statistic.ChartTitle,
                    this.BaseGraphViewModel.GetFrom(),
                    this.BaseGraphViewModel.GetTo(),
                    sAccounts.Length == Global.dataStorage.Accounts.Count ? Resources.AllAccounts : string.Join(",", sAccounts),
                    lstHeaders, lstEntries, exportFileName);

                // Opens the written workbook with the shell, but only if the file exists.
                if (File.Exists(exportFileName))
                    System.Diagnostics.Process.Start(new ProcessStartInfo(exportFileName) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Builds one statistic for the current chart kind and announces it; returns without
        /// raising the event until Initialized is set.
        /// </summary>
        private void ExecuteSetting()
        {
            if (!Initialized)
                return;
            Graph graph = null;

            bralevoStatistics Statistic = null;

            // A sub type with no matching branch leaves graph null.
            if (ChartType.Ausgaben == selectedChartType)
            {
                graph = new GraphDebitCreditCompare(this.BaseGraphViewModel, this.DebitCreditViewModel);
            }
            else if (ChartType.Vergleich == selectedChartType)
            {
                if (this.ComparisonViewModel.SubChartType == calraFen.Statistics.SubChartTypeEnum.Category)
                {
                    graph = new GraphCompareCategory(this.BaseGraphViewModel, this.ComparisonViewModel);
                }
                else if (this.ComparisonViewModel.SubChartType == calraFen.Statistics.SubChartTypeEnum.Tags)
                {
                    graph = new GraphCompareTag(this.BaseGraphViewModel, this.ComparisonViewModel);
                }
                else if (this.ComparisonViewModel.SubChartType == calraFen.Statistics.SubChartTypeEnum.Purpose)
                {
                    // Purpose and recipient comparisons share one meta graph class and differ only
                    // in the entry column name passed in.
                    graph = new GraphCompareMeta(this.BaseGraphViewModel, this.ComparisonViewModel, Global.dataStorage.Entries.PurposeColumn.ColumnName);
                }
                else if (this.ComparisonViewModel.SubChartType == calraFen.Statistics.SubChartTypeEnum.Recipient)
                {
                    graph = new GraphCompareMeta(this.BaseGraphViewModel, this.ComparisonViewModel, Global.dataStorage.Entries.RecipientColumn.ColumnName);
                }
                else if (this.ComparisonViewModel.SubChartType == calraFen.Statistics.SubChartTypeEnum.Color)
                {
                    graph = new GraphCompareColor(this.BaseGraphViewModel, this.ComparisonViewModel);
                }
            }
            else if (ChartType.Kapital == selectedChartType)
            {
                graph = new GraphAssetTrend(this.BaseGraphViewModel, this.CapitalViewModel);
            }
            else if (ChartType.Budget == selectedChartType)
            {
                graph = new GraphBudget(this.BaseGraphViewModel, this.BudgetViewModel);
            }
            else if (ChartType.Vehicle == selectedChartType)
            {
                if (this.VehicleViewModel.SubChartType == VehicleViewModel.SubChartTypeEnum.PriceTrend)
                {
                    graph = new GraphObjectPriceTrend(this.BaseGraphViewModel, this.VehicleViewModel);
                }
                else if (this.VehicleViewModel.SubChartType == calraFen.Statistics.VehicleViewModel.SubChartTypeEnum.Consumption)
                {
                    graph = new GraphObjectUsageTrend(this.BaseGraphViewModel, this.VehicleViewModel);
                }
                else if (this.VehicleViewModel.SubChartType == calraFen.Statistics.VehicleViewModel.SubChartTypeEnum.Performance)
                {
                    // The boolean picks between the performance and cost variants of the monthly
                    // comparison.
                    graph = new GraphObjectMonthlyCompare(this.BaseGraphViewModel, this.VehicleViewModel, false);
                }
                else if (this.VehicleViewModel.SubChartType == calraFen.Statistics.VehicleViewModel.SubChartTypeEnum.Cost)
                {
                    graph = new GraphObjectMonthlyCompare(this.BaseGraphViewModel, this.VehicleViewModel, true);
                }
            }
            else if (ChartType.Trend == selectedChartType)
            {
                if (this.TrendViewModel.SubChartType == calraFen.Statistics.TrendViewModel.SubChartTypeEnum.Category)
                {
                    graph = new GraphTrendCategory(this.BaseGraphViewModel, this.TrendViewModel);
                }
                else if (this.TrendViewModel.SubChartType == calraFen.Statistics.TrendViewModel.SubChartTypeEnum.Tags)
                {
                    // Tag trends pass a fixed column name, while purpose, recipient and color pass
                    // names read from the entries table.
                    graph = new GraphTrendMeta(this.BaseGraphViewModel, this.TrendViewModel, "tags");
                }
                else if (this.TrendViewModel.SubChartType == calraFen.Statistics.TrendViewModel.SubChartTypeEnum.Purpose)
                {
                    graph = new GraphTrendMeta(this.BaseGraphViewModel, this.TrendViewModel, Global.dataStorage.Entries.PurposeColumn.ColumnName);
                }
                else if (this.TrendViewModel.SubChartType == calraFen.Statistics.TrendViewModel.SubChartTypeEnum.Recipient)
                {
                    graph = new GraphTrendMeta(this.BaseGraphViewModel, this.TrendViewModel, Global.dataStorage.Entries.RecipientColumn.ColumnName);
                }
                else if (this.TrendViewModel.SubChartType == calraFen.Statistics.TrendViewModel.SubChartTypeEnum.Color)
                {
                    graph = new GraphTrendMeta(this.BaseGraphViewModel, this.TrendViewModel, Global.dataStorage.Entries.ColorColumn.ColumnName);
                }
            }

            // Graph construction only prepares the graph; Create builds the statistic that is sent
            // out.
            if (graph != null)
            {
                Statistic = graph.Create();
            }

            // The null check skips raising the event when no handler is attached.
            if (ChartChanged != null)
                ChartChanged(this, new ChartChangedEventArgs() { Statistic = Statistic });
        }

        /// <summary>
        /// Replaces only the shared base model and rebuilds with the current chart kind and
        /// settings.
        /// </summary>
        public void SetChart(BaseGraphViewModel baseGraphViewModel)
        {
            this.BaseGraphViewModel = baseGraphViewModel;
            ExecuteSetting();
        }

        /// <summary>
        /// The only overload that sets Initialized, so it must run once before any rebuild produces
        /// a chart.
        /// </summary>
        public void SetChart(ChartType p_SelectedChartType, BaseGraphViewModel baseGraphViewModel, StatisticConfig p_settings)
        {
            this.BaseGraphViewModel = baseGraphViewModel;
            Initialized = true;
            selectedChartType = p_SelectedChartType;

            // The cast assumes the settings object matches the chart kind; a mismatch throws
            // InvalidCastException here, and no catch in this method handles it.
            switch (selectedChartType)
            {
                case ChartType.Ausgaben:
                    this.DebitCreditViewModel = (DebitCreditViewModel)p_settings;
                    break;
                case ChartType.Budget:
                    this.BudgetViewModel = (BudgetViewModel)p_settings;
                    break;
                case ChartType.Kapital:
                    this.CapitalViewModel = (CapitalViewModel)p_settings;
                    break;
                case ChartType.Trend:
                    this.TrendViewModel = (TrendViewModel)p_settings;
                    break;
                case ChartType.Vehicle:
                    this.VehicleViewModel = (VehicleViewModel)p_settings;
                    break;
                case ChartType.Vergleich:
                    this.ComparisonViewModel = (ComparisonViewModel)p_settings;
                    break;
                // None leaves every settings model unchanged, and the rebuild then sends a null
                // statistic.
                default:
                    break;
            }

            ExecuteSetting();
        }

        /// <summary>
        /// Changes kind and settings but keeps the current base model; it draws nothing until the
        /// three-argument overload has run.
        /// </summary>
        public void SetChart(ChartType p_selectedChartType, StatisticConfig p_settings)
        {
            selectedChartType = p_selectedChartType;

            // Stores the settings model under the new kind with the same casts as the
            // three-argument overload.
            switch (selectedChartType)
            {
                case ChartType.Ausgaben:
                    this.DebitCreditViewModel = (DebitCreditViewModel)p_settings;
                    break;
                case ChartType.Budget:
                    this.BudgetViewModel = (BudgetViewModel)p_settings;
                    break;
                case ChartType.Kapital:
                    this.CapitalViewModel = (CapitalViewModel)p_settings;
                    break;
                case ChartType.Trend:
                    this.TrendViewModel = (TrendViewModel)p_settings;
                    break;
                case ChartType.Vehicle:
                    this.VehicleViewModel = (VehicleViewModel)p_settings;
                    break;
                case ChartType.Vergleich:
                    this.ComparisonViewModel = (ComparisonViewModel)p_settings;
                    break;
                default:
                    break;
            }
            // Rebuilds and raises ChartChanged for the new kind, or returns early if not yet
            // initialized.
            ExecuteSetting();
        }

        #endregion
    }
}
