/*
 * Hosts a WebView2 browser whose user data folder is the one returned by
 * Global.CreateAndGetConfigFolderPath, loads a fixed page once the window has loaded, and passes
 * each message the page posts, as JSON, to MobileSyncViewModel. When the view model raises
 * ImportCompleted, the window shows a confirmation and closes itself. InitBrowser waits for
 * EnsureCoreWebView2Async before NavigateToString or Reload are called, and initialization
 * failures go to Global.TrackException.
 */
using calraFen;
using valbeZa.ViewModels;
using Microsoft.Web.WebView2.Core;
using Microsoft.Win32;
using System;
using System.Windows;

namespace valbeZa
{
    /// <summary>
    /// Interaction logic for MobileSync.xaml
    /// </summary>
    public partial class MobileSync : Window
    {
        readonly MobileSyncViewModel viewModel;

        public string UserDataFolderPath
        {
            get { return Global.CreateAndGetConfigFolderPath(); }
        }

        public MobileSync()
        {
            this.InitializeComponent();
            // WebView2 reads CreationProperties only when its core is created, so they must be set
            // here, before Source is set in Loaded or EnsureCoreWebView2Async runs; set later,
            // they would not take effect.
            this.browserControl.CreationProperties = new Microsoft.Web.WebView2.Wpf.CoreWebView2CreationProperties() { UserDataFolder = UserDataFolderPath };
            this.Loaded += MobileSync_Loaded;

            AnalyticsHelper.Current.LogScreen("MobileSync");

            this.viewModel = new MobileSyncViewModel(); ;
            // The handler is attached before DataContext is set, so an import finished through
            // bindings is not missed.
            this.viewModel.ImportCompleted += ViewModel_ImportCompleted;
            DataContext = this.viewModel;
        }

        private void MobileSync_Loaded(object sender, RoutedEventArgs e)
        {
            // Setting Source creates the core browser with the creation properties above, then
            // navigates.
            browserControl.Source = new Uri("https://sync.example/mobile/desktop");
        }

        private void ViewModel_ImportCompleted(object sender, EventArgs e)
        {
            MessageBox.Show("Der Import wurde abgeschlossen.", "Import abgeschlossen");
            Close();
        }

        /// <summary>
        /// Wird aufgerufen wenn das Fenster geladen wird
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Blocks on EnsureCoreWebView2Async when IsInitialized is false; the result is the
        /// control's IsInitialized flag, and callers stop when it is false.
        /// </summary>
        private bool InitBrowser()
        {
            if (!this.browserControl.IsInitialized)
            {
                // Attached before the initialization starts so a failed initialization is
                // reported.
                this.browserControl.CoreWebView2InitializationCompleted += BrowserControl_CoreWebView2InitializationCompleted;
                var task = this.browserControl.EnsureCoreWebView2Async();
                task.Wait();
            }

            return this.browserControl.IsInitialized;
        }

        private void BrowserControl_CoreWebView2InitializationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs e)
        {
            if (!e.IsSuccess)
            {
                Global.TrackException(e.InitializationException);
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (!InitBrowser())
                return;

            // NavigateToString renders the text of cb as HTML content, not as an address.
            browserControl.NavigateToString(cb.Text);
        }

        private void browserControl_WebMessageReceived(object sender, CoreWebView2WebMessageReceivedEventArgs e)
        {
            // Hands the message as JSON-encoded text to the view model; each new message replaces
            // the previous value.
            viewModel.Json = e.WebMessageAsJson;
        }

        private void BtnRefresh_Click(object sender, RoutedEventArgs e)
        {
            if (!InitBrowser())
                return;

            // An InvalidOperationException from Reload is swallowed, so a failed refresh leaves
            // the window as it was.
            try
            {
                this.browserControl.Reload();
            }
            catch (InvalidOperationException)
            {

            }
        }

        /// <summary>
        /// Event Handler für den Button: btnClose
        /// Schließt das Fenster
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void browserControl_NavigationCompleted_1(object sender, Microsoft.Web.WebView2.Core.CoreWebView2NavigationCompletedEventArgs e)
        {
            if (!e.IsSuccess)
            {
                // A failed navigation only writes its WebErrorStatus to the console; nothing is
                // shown to the user.
                Console.WriteLine(e.WebErrorStatus);
            }
        }
    }
}
