/*
 * Ribbon window that shows statistics through a StatisticsViewModel and wires its save, Excel
 * export and HTML export commands to save-file dialogs. Each dialog passes the chosen path back to
 * the view model or its Core. The view model refreshes once the window has first rendered. Saving
 * captures whichever chart is visible, the pie chart taking precedence, as a bitmap at the screen
 * scale. Space or Enter toggles the checked state of a gallery item.
 */
using static calraFen.Data;
using calraFen.Reporting;
using calraFen.ViewModels;
using valbeZa.ViewModels;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace valbeZa
{
    /// <summary>
    /// Interaktionslogik für Statistics.xaml
    /// </summary>
    public partial class Statistics : Fluent.RibbonWindow
    {
        private readonly StatisticsViewModel viewModel;

        public Statistics()
        {
            InitializeComponent();
            AnalyticsHelper.Current.LogScreen("Statistics");
            spinnerFromMonth.TextToValueConverter = new SpinnerIntToMonthConverter();
            spinnerToMonth.TextToValueConverter = new SpinnerIntToMonthConverter();
            viewModel = new StatisticsViewModel();
            // The commands are assigned before DataContext is set, so the bindings find them in
            // place from the start.
            viewModel.SaveCommand = new RelayCommand(OnSaveCommand);
            viewModel.ExcelExportCommand = new RelayCommand(OnExcelExportCommand);
            viewModel.ExportCommand = new RelayCommand(OnExportCommand);
            DataContext = viewModel;
        }


        private void OnSaveCommand()
        {
            Microsoft.Win32.SaveFileDialog saveDialog = new Microsoft.Win32.SaveFileDialog();
            saveDialog.DefaultExt = ".png";
            saveDialog.FileName = "*.png";
            saveDialog.Filter = "PNG-Datei (*.png)|*.png";
            saveDialog.Title = "Diagramm speichern unter...";

            // ShowDialog returns a nullable bool; only an explicit true, a confirmed path,
            // continues, while false or null leaves everything untouched.
            if (saveDialog.ShowDialog() == true)
            {
                // The image is captured at click time, so it shows the chart as currently
                // displayed, and the event is logged only after SaveImage returns without
                // throwing.
                viewModel.Core.SaveImage(ControlToImage(), saveDialog.FileName);
                AnalyticsHelper.Current.LogEvent("Statistics", "Save");
            }
        }

        private void OnExcelExportCommand()
        {
            Microsoft.Win32.SaveFileDialog saveDialog = new Microsoft.Win32.SaveFileDialog();
            saveDialog.DefaultExt = ".xlsx";
            saveDialog.FileName = "*.xlsx";
            saveDialog.Filter = "Excel-Datei (*.xlsx)|*.xlsx";
            saveDialog.Title = "Export speichern unter...";

            if (saveDialog.ShowDialog() == true)
            {
                viewModel.ExcelExport(saveDialog.FileName);
            }
        }

        private void OnExportCommand()
        {
            Microsoft.Win32.SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog();

            dialog.FileName = "*.html";
            dialog.DefaultExt = ".html";
            dialog.Filter = "HTML-Datei(*.html) | *.html | HTM - Datei(*.htm) | *.htm";
            dialog.Title = "Export speichern unter...";
            if (dialog.ShowDialog() == true)
            {
                viewModel.HTMLExport(dialog.FileName);
            }
        }

        /// <summary>
        /// Refresh is deferred until the window's content has first been drawn.
        /// </summary>
        private void RibbonWindow_ContentRendered(object sender, EventArgs e)
        {
            viewModel.Refresh();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        public System.Drawing.Bitmap ControlToImage()
        {
            // The pixel size is the bounds scaled by dpi/96; for example, if ScaleX(96) returned
            // 144, a chart 400 units wide would yield a bitmap 600 pixels wide.
            double dpiX = calraFen.Global.ScaleX(96);
            double dpiY = calraFen.Global.ScaleY(96);

            Visual control = this.chart;
            if (this.pieChart.Visibility == Visibility.Visible) { control = this.pieChart; };
            // GetDescendantBounds gives the rendered extent of the chart and its children in the
            // chart's own coordinates, which may start away from the origin.
            System.Windows.Rect bounds = VisualTreeHelper.GetDescendantBounds(control);
            System.Windows.Media.Imaging.RenderTargetBitmap rtb = new System.Windows.Media.Imaging.RenderTargetBitmap((int)(bounds.Width * dpiX / 96.0), (int)(bounds.Height * dpiY / 96.0), dpiX, dpiY, PixelFormats.Pbgra32);
            // Drawing the chart through a VisualBrush into a rectangle at the origin drops any
            // offset in bounds, so the chart lands at the bitmap's top-left corner.
            DrawingVisual dv = new DrawingVisual();
            using (DrawingContext ctx = dv.RenderOpen())
            {                
                VisualBrush vb = new VisualBrush(control);
                ctx.DrawRectangle(vb, null, new System.Windows.Rect(new System.Windows.Point(), bounds.Size));
            }

            rtb.Render(dv);

            // A BMP round trip through memory converts the WPF bitmap into a
            // System.Drawing.Bitmap; the stream is left open because a GDI+ Bitmap built from a
            // stream needs it for the bitmap's lifetime.
            MemoryStream outStream = new MemoryStream();
            BitmapEncoder enc = new BmpBitmapEncoder();
            enc.Frames.Add(BitmapFrame.Create(rtb));
            enc.Save(outStream);
            return new Bitmap(outStream);
        }

        /// <summary>
        /// The item's Content must be a ListItemViewModel; any other content makes the cast throw
        /// InvalidCastException.
        /// </summary>
        private void GalleryItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space || e.Key == Key.Enter)
            {
                ((ListItemViewModel)((Fluent.GalleryItem)sender).Content).IsChecked = !((ListItemViewModel)((Fluent.GalleryItem)sender).Content).IsChecked;
            }
        }
    }
}
