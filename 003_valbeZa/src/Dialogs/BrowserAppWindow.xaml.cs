/*
 * Shows information about the browser version of the app, with text that depends on whether
 * storage is currently on OneDrive, and logs the screen and the open action to analytics. The
 * connect button appears only when OneDrive can be offered, and it closes the window with
 * DialogResult true for the caller to act on.
 */
using calraFen;
using calraFen.Storage;
using valbeZa.Storage;
using System.Windows;

namespace valbeZa.Dialogs
{
    public partial class BrowserAppWindow : Window
    {
        public BrowserAppWindow()
        {
            InitializeComponent();
            AnalyticsHelper.Current.LogScreen("BrowserApp");

            // The link text shows the address without its scheme or trailing slash.
            lnkAddress.Inlines.Add("https://app.ledgerweb.example/".Replace("https://", "").TrimEnd('/'));
            bool usesOneDrive = StorageBootstrap.Current.Kind == StorageLocationKind.OneDrive;
            tbData.Text = usesOneDrive ? valbeZa.Properties.Resources.BrowserAppOnOneDrive
                                       : valbeZa.Properties.Resources.BrowserAppNotOnOneDrive;
            btnConnectOneDrive.Visibility = StorageBootstrap.CanOfferOneDrive
                ? Visibility.Visible : Visibility.Collapsed;
        }

        void Open_Click(object sender, RoutedEventArgs e)
        {
            AnalyticsHelper.Current.LogEvent("BrowserApp", "Open");
            bralevoURLBuilder.OpenUrl.Invoke("https://app.ledgerweb.example/");
        }

        void ConnectOneDrive_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
