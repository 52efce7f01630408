/*
 * Shows the PayPal activity report page in an embedded browser and captures the file the user
 * downloads from it. When the window loads, it empties the local download folder, initializes the
 * browser and navigates to the report page. Each download is redirected into that folder, and its
 * state changes are watched. On completion, the file path goes to the view model. The view model's
 * ImportCompleted event then sets DialogResult true, exposes the path through FilePath and closes
 * the window.
 */
using System;
using System.IO;
using System.Windows;
using Microsoft.Web.WebView2.Core;
using calraFen;
using calraFen.Analytics;
using calraFen.Import;
using valbeZa.ViewModels;

namespace valbeZa
{
    /// <summary>
    /// Interaction logic for PayPalSync.xaml
    /// </summary>
    public partial class PayPalSync : Window
    {
        #region private members
        private readonly PayPalSyncViewModel viewModel;
        #endregion

        #region public properties
        /// <summary>
        /// Null until ImportCompleted is handled; after a successful dialog it holds the downloaded
        /// file's path.
        /// </summary>
        public string? FilePath;

        private static string DownloadFolder => Path.Combine(Global.Folders.Local, "PayPal");
        #endregion

        #region constructor
        public PayPalSync()
        {
            InitializeComponent();
            Loaded += PayPalSync_Loaded;
            AnalyticsHelper.Current.LogScreen("PayPalSync");

            viewModel = new PayPalSyncViewModel();
            viewModel.ImportCompleted += ViewModel_ImportCompleted;
            DataContext = viewModel;
        }
        #endregion

        #region public methods
        /// <summary>
        /// Removes the download folder and everything in it. IO and access errors are only tracked,
        /// and any other exception reaches the caller.
        /// </summary>
        public static void DeleteDownloads()
        {
            try
            {
                if (Directory.Exists(DownloadFolder))
                    Directory.Delete(DownloadFolder, true);
            }
            catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
            {
                Global.TrackException(ex);
            }
        }
        #endregion

        #region event handlers
        private async void PayPalSync_Loaded(object sender, RoutedEventArgs e)
        {
            DeleteDownloads();

            // If the browser cannot be initialized, no download handler is attached and no page is
            // opened.
            bool initialized = await WebShopBrowser.InitializeAsync(browserControl, this, "PayPal");
            if (!initialized)
                return;

            browserControl.CoreWebView2.DownloadStarting += CoreWebView2_DownloadStarting;
            browserControl.CoreWebView2.Navigate("https://www.paypal.com/reports/dlog");
        }

        private void ViewModel_ImportCompleted(object sender, EventArgs e)
        {
            DialogResult = true;
            FilePath = viewModel.DownloadFilePath;
            MessageBox.Show("Der Download wurde abgeschlossen. Der Import wird jetzt gestartet.",
                "Download abgeschlossen");
            Close();
        }

        private void CoreWebView2_DownloadStarting(object sender, CoreWebView2DownloadStartingEventArgs e)
        {
            Directory.CreateDirectory(DownloadFolder);

            // Keeps the file name the browser proposed but places it in the local download folder,
            // creating that folder first if needed.
            e.ResultFilePath = Path.Combine(DownloadFolder, Path.GetFileName(e.ResultFilePath));
            // Marking the event handled suppresses the browser's own download UI, so the download
            // continues silently.
            e.Handled = true;

            e.DownloadOperation.StateChanged += DownloadOperation_StateChanged;
        }

        private void DownloadOperation_StateChanged(object sender, object e)
        {
            var downloadOperation = (CoreWebView2DownloadOperation)sender;
            // Only the Completed and Interrupted states are acted on; UI work is passed through
            // the Dispatcher.
            if (downloadOperation.State == CoreWebView2DownloadState.Completed)
                Dispatcher.Invoke(() => FinishDownloadedFile(downloadOperation.ResultFilePath));
            else if (downloadOperation.State == CoreWebView2DownloadState.Interrupted)
            {
                Global.TrackEvent("PayPal", "Download interrupted", downloadOperation.InterruptReason.ToString());
                Dispatcher.Invoke(() => MessageBox.Show(this, Properties.Resources.PayPalDownloadInterrupted,
                    Title, MessageBoxButton.OK, MessageBoxImage.Warning));
            }
        }

        private void FinishDownloadedFile(string filePath)
        {
            viewModel.DownloadFilePath = filePath;
        }

        private void BtnRefresh_Click(object sender, RoutedEventArgs e)
        {
            // Before the browser is initialized there is nothing to reload.
            if (browserControl.CoreWebView2 is null)
                return;

            try
            {
                browserControl.Reload();
            }
            catch (InvalidOperationException)
            {
                // no open page
            }
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        #endregion
    }
}
