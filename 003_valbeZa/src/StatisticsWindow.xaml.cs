/*
 * Hosts the statistics view and supplies the file dialogs behind the view model's save, Excel
 * export and HTML export commands. The constructor sets up the month spinners, creates the view
 * model, hands it these commands and makes it the DataContext. Data is loaded only when the
 * content has been rendered: the view model refreshes, and then a chart type passed to the
 * constructor is selected, unless it is None. Saving renders the visible chart controls to PNG at
 * their on-screen pixel size, while both exports pass the chosen path to the view model. Key
 * handlers toggle IsChecked on list and gallery entries, and clicking a chart point opens a
 * monthly comparison for that point's date.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using LiveChartsCore;
using LiveChartsCore.Kernel;
using LiveChartsCore.Kernel.Sketches;
using LiveChartsCore.SkiaSharpView;
using LiveChartsCore.SkiaSharpView.Painting;
using LiveChartsCore.SkiaSharpView.SKCharts;
using LiveChartsCore.SkiaSharpView.VisualElements;
using calraFen.ViewModels;
using valbeZa.Converters;
using SkiaSharp;
using calraFen;

namespace valbeZa
{
    /// <summary>
    /// Interaktionslogik für StatisticsWindow.xaml
    /// </summary>
    public partial class StatisticsWindow : Window
    {
        /// <summary>
        /// ViewModel für StatisticsWindow.
        /// </summary>
        readonly ViewModels.StatisticsViewModel viewModel;

        /// <summary>
        /// Chart-Art, die beim Öffnen vorausgewählt wird (z.B. Ausgabe-Heatmap). Wird nach dem Laden angewendet.
        /// </summary>
        private readonly calraFen.Statistics.ChartType _initialChartType;

        /// <summary>
        /// Konstruktor für <see cref="StatisticsWindow"/>.
        /// </summary>
        public StatisticsWindow(calraFen.Statistics.ChartType initialChartType = calraFen.Statistics.ChartType.None)
        {
            _initialChartType = initialChartType;
            InitializeComponent();

            AnalyticsHelper.Current.LogScreen("Statistics");

            // FromMonth und ToMonth TextToValueConverter festlegen
            this.spinnerFromMonth.TextToValueConverter = new SpinnerIntToMonthConverter();
            this.spinnerToMonth.TextToValueConverter = new SpinnerIntToMonthConverter();

            // ViewModel erzeugen
            viewModel = new valbeZa.ViewModels.StatisticsViewModel();
            // The commands are assigned before DataContext is set, so bindings find them when they
            // are first evaluated.
            viewModel.SaveCommand = new RelayCommand(this.OnSaveCommand);
            viewModel.ExcelExportCommand = new RelayCommand(this.OnExcelExportCommand);
            viewModel.ExportCommand = new RelayCommand(this.OnExportCommand);

            this.DataContext = viewModel;
        }

        private void OnSaveCommand()
        {
            // SaveFileDialog
            var dialog = new Microsoft.Win32.SaveFileDialog();
            dialog.DefaultExt = ".png";
            dialog.FileName = "*.png"; // Vorgeschlagener Dateiname
            dialog.Filter = "PNG-Datei (*.png)|*.png"; // Dateiendungsfilter
            dialog.Title = "Diagramm speichern unter..."; // Titel

            // Only an explicit true goes on; a cancelled dialog returns false and nothing is
            // written.
            bool? result = dialog.ShowDialog();
            if (result == true)
            {
                // Save document
                string filename = dialog.FileName;

                // Chart-Größe ermitteln
                LiveChartsCore.SkiaSharpView.WPF.CartesianChart currChart = (LiveChartsCore.SkiaSharpView.WPF.CartesianChart)this.FindName("chart");
                // Bounds are in device-independent units and are scaled to pixels, e.g. 400 x 300
                // at a DPI scale of 1.5 gives 600 x 450; the int cast drops fractions.
                var bounds = System.Windows.Media.VisualTreeHelper.GetDescendantBounds(currChart);
                var dpi = System.Windows.Media.VisualTreeHelper.GetDpi(currChart);
                int Width = (int)(bounds.Width * dpi.DpiScaleX);
                int Height = (int)(bounds.Height * dpi.DpiScaleY);

                // cartesian chart speichern
                var chart = new SKCartesianChart(currChart)
                {
                    Width = Width,
                    Height = Height
                };

                // SKCartesianChart draws the chart off-screen from the on-screen control's
                // settings at the computed pixel size.
                chart.SaveImage(filename);

                // falls pie chart sichtbar ist - also speichern
                if(this.pieChart.Visibility == Visibility.Visible)
                {
                    // The pie chart is rendered at the width and height computed from the
                    // cartesian chart.
                    LiveChartsCore.SkiaSharpView.WPF.PieChart pieChart = (LiveChartsCore.SkiaSharpView.WPF.PieChart)this.FindName("pieChart");

                    var chartpie = new SKPieChart(pieChart)
                    {
                        Width = Width,
                        Height = Height
                    };
                    chartpie.SaveImage(filename);
                }

                AnalyticsHelper.Current.LogEvent("Statistics", "Save");

                // view file
                if (System.IO.File.Exists(filename))
                {
                    // UseShellExecute lets the system open the image with its default program,
                    // since a data file is started rather than an executable.
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(filename) { UseShellExecute = true });
                }
            }
        }

        private void OnExcelExportCommand()
        {
            // SaveFileDialog
            var dialog = new Microsoft.Win32.SaveFileDialog();
            dialog.DefaultExt = ".xlsx";
            dialog.FileName = "*.xlsx"; // Vorgeschlagener Dateiname
            dialog.Filter = "Excel-Datei (*.xlsx)|*.xlsx"; // Dateiendungsfilter
            dialog.Title = "Export speichern unter..."; // Titel

            bool? result = dialog.ShowDialog();
            if (result == true)
            {
                // The view model writes the workbook to the chosen path; a cancelled dialog
                // exports nothing.
                viewModel.ExcelExport(dialog.FileName);
            }
        }

        private void OnExportCommand()
        {
            // SaveFileDialog
            var dialog = new Microsoft.Win32.SaveFileDialog();

            dialog.FileName = "*.html"; // Vorgeschlagener Dateiname
            dialog.DefaultExt = ".html"; // Standard-Dateiendung
            dialog.Filter = "HTML-Datei(*.html) | *.html | HTM - Datei(*.htm) | *.htm"; // Dateiendungsfilter
            dialog.Title = "Export speichern unter..."; // Titel

            // Show save file dialog box
            bool? result = dialog.ShowDialog();
            if (result == true)
            {
                // Runs only when the user confirmed a path.
                viewModel.HTMLExport(dialog.FileName);
            }
        }

        /// <summary>
        /// Event-Handler für StatisticsWindow. Refreshen, wenn das Fenster geöffnet wird.
        /// </summary>
        private void RibbonWindow_ContentRendered(object sender, EventArgs e)
        {
            // Refresh runs after the first render, so the window is already visible while the data
            // loads; the preselected chart type is applied afterwards.
            viewModel.Refresh();
            if (_initialChartType != calraFen.Statistics.ChartType.None)
            {
                viewModel.SelectedChartType = _initialChartType;
            }
        }

        /// <summary>
        /// Schließt Fenster.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// KeyDown-Event. Space-Taste behandeln.
        /// </summary>
        private void ListBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Space flips the checked state of the selected entry, which must be a
            // ListItemViewModel for the cast.
            if (e.Key == System.Windows.Input.Key.Space)
            {
                // Falls Leertaste -> IsChecked setzen
                ListBox list = sender as ListBox;
                // Without a selection the key press is ignored.
                if (list != null && list.SelectedItem != null)
                {
                    ((ListItemViewModel)list.SelectedItem).IsChecked = !((ListItemViewModel)list.SelectedItem).IsChecked;
                }
            }
        }

        /// <summary>
        /// As a Preview handler this runs in the tunnelling phase, before the gallery item's own
        /// key handling; Space and Enter both toggle the content's IsChecked.
        /// </summary>
        private void GalleryItem_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Falls Leertaste oder Enter -> IsChecked setzen
            if (e.Key == System.Windows.Input.Key.Space || e.Key == System.Windows.Input.Key.Enter)
            {
                ((ListItemViewModel)((Fluent.GalleryItem)sender).Content).IsChecked = !((ListItemViewModel)((Fluent.GalleryItem)sender).Content).IsChecked;
            }
        }

        /// <summary>
        /// Klick auf Chart-Punkt -> MonthlyCompare öffnen.
        /// </summary>
        private void chart_ChartPointPointerDown(IChartView chart, ChartPoint point)
        {
            // Clicks that hit no point are ignored.
            if (point == null)
                return;

            // Only points whose data source is a bralevoPointPair with a date open the comparison.
            var item = point.Context.DataSource as calraFen.Statistics.bralevoPointPair;
            if (item != null)
            {
                if (item.Date.HasValue)
                {
                    // The second month is the point's date plus SelectedGroupType as a count of
                    // months, e.g. a value of 3 compares a month with the month three later.
                    var wnd = new MonthlyCompareWindow(item.Date.Value, item.Date.Value.AddMonths((int)viewModel.BaseGraphViewModel.SelectedGroupType));
                    // Setting Owner keeps the modal comparison window tied to this window.
                    wnd.Owner = this;
                    wnd.ShowDialog();
                }
            }
        }

    }
}
