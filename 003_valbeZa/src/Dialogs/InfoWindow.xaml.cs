/*
 * Shows an about dialog filled from the running assembly's metadata, with a one-time update check
 * for copies that do not run as UWP. On load it reads product, version, build date, commit and
 * company, and the packaging check decides both the version suffix and whether the update panel
 * shows. The check button runs the blocking version request on a worker thread. It then replaces
 * itself with an action button whose label and target come from the response kept in the shared
 * update object.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Navigation;

namespace valbeZa.Dialogs
{
    public partial class InfoWindow : Window
    {
        /// <summary>
        /// Shared by the check and the action button, so the action button acts on the response of
        /// the check that made it visible.
        /// </summary>
        private bralevoLib.bralevoUpdate _update = new bralevoLib.bralevoUpdate();

        public InfoWindow()
        {
            InitializeComponent();
            Loaded += InfoWindow_Loaded;
        }

        private void InfoWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Read assembly metadata (product, version, build date, copyright)
            var assembly = Assembly.GetExecutingAssembly();
            string appName = assembly.GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? assembly.GetName().Name;
            string appVersion = assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion
                                ?? assembly.GetName().Version?.ToString() ?? "";
            // Cuts build metadata off the informational version, e.g. "2.1.0+9f3c" becomes
            // "2.1.0".
            int plusIndex = appVersion.IndexOf('+');
            if (plusIndex >= 0) appVersion = appVersion.Substring(0, plusIndex);
            string company = assembly.GetCustomAttribute<AssemblyCompanyAttribute>()?.Company ?? "";

            DesktopBridge.Helpers desktopbridgeHelpers = new DesktopBridge.Helpers();
            // The same flag hides the update panel below, so Store copies never offer a download.
            bool bStore = desktopbridgeHelpers.IsRunningAsUwp();

            tbAppName.Text = appName;
            tbAppVersion.Text = "v. " + appVersion + (bStore ? " Store" : " Web");

            // The BuildDate metadata value holds the date; the short commit hash is
            // appended when known so that a bug report can be traced back to the
            // exact source state. The word "Build:" is rendered by the XAML.
            string rawBuildDate = assembly.GetCustomAttributes<AssemblyMetadataAttribute>()
                .FirstOrDefault(a => a.Key == "BuildDate")?.Value ?? "";
            string buildCommit = calraFen.Analytics.BuildCommit.Short(calraFen.Analytics.BuildCommit.Of(assembly));
            // With no build date and commit "abc1234", the text is " (abc1234)" and Trim turns it
            // into "(abc1234)".
            tbBuildDate.Text = buildCommit.Length > 0
                ? (rawBuildDate + " (" + buildCommit + ")").Trim()
                : rawBuildDate;
            tbCopyright.Text = "(c) " + company;

            tbLinkText.Text = Properties.Resources.InfoVisitLink;

            tbLicense.Text = Properties.Resources.InfoLicenseText;

            // UPDATE-PRÜFUNG IST NUR IN DER WEB-EDITION RELEVANT
            updatePanel.Visibility = bStore ? Visibility.Collapsed : Visibility.Visible;
        }

        private async void BtnCheck_Click(object sender, RoutedEventArgs e)
        {
            btnCheck.IsEnabled = false;
            btnUpdateAction.Visibility = Visibility.Collapsed;
            tbUpdateResult.Text = Properties.Resources.SearchForUpdates;

            // bralevoUpdate.RequestCurrentAppVersion blocks until the HTTP request returns - keep the dialog responsive
            await Task.Run(() => _update.RequestCurrentAppVersion());

            if (_update.isValidResponse)
            {
                if (_update.ResponseHasNewVersion)
                {
                    tbUpdateResult.Text = String.Format(Properties.Resources.UpdateAvailable, _update.ResponseAppVersion);
                    btnUpdateAction.Content = Properties.Resources.DownloadNow;
                }
                else
                {
                    tbUpdateResult.Text = Properties.Resources.UsingCurrentVersion;
                    btnUpdateAction.Content = Properties.Resources.VisitWebsite;
                }
            }
            else
            {
                // The response text is added only when the helper reports an error; otherwise just
                // the failure message shows.
                tbUpdateResult.Text = Properties.Resources.CheckFailed +
                                      (_update.HasError ? _update.ResponseText : "");
                btnUpdateAction.Content = Properties.Resources.VisitWebsite;
            }

            // The check button is collapsed for good, so each open window checks only once.
            btnCheck.Visibility = Visibility.Collapsed;
            btnUpdateAction.Visibility = Visibility.Visible;
        }

        private void BtnUpdateAction_Click(object sender, RoutedEventArgs e)
        {
            // Only send the user to the web for a real installer - same rule as the one in the update notice
            string downloadLink = calraFen.UpdateNotice.DownloadLink(_update.ResponseLink);
            // A null link, e.g. after a failed check, falls back to the home page.
            if (downloadLink != null)
            {
                Process.Start(new ProcessStartInfo(downloadLink) { UseShellExecute = true });
            }
            else
            {
                calraFen.bralevoURLBuilder.OpenURL(calraFen.bralevoURLBuilder.URLTarget.Home, "updateClick");
            }
        }

        private void LnkHome_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            calraFen.bralevoURLBuilder.OpenURL(calraFen.bralevoURLBuilder.URLTarget.Home, "InfoDialog");
            // Marking the event handled keeps the hyperlink from navigating by itself as well.
            e.Handled = true;
        }

        private void LnkIcons8_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(new ProcessStartInfo("http://www.icons8.com") { UseShellExecute = true });
            e.Handled = true;
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
