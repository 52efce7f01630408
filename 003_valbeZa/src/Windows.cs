/*
 * WebShopBrowser prepares a WebView2 control for shop pages and checks whether an address is an
 * HTTPS page of a domain. WindowsSupportStatus classifies the running Windows build and maps the
 * result to a tag string. InitializeAsync returns true only once the control has a core, and false
 * after any failure. It tells the user about the failure unless the owner window closed during
 * setup.
 */
using System;
using System.Runtime.CompilerServices;
using calraFen;
using valbeZa.Properties;

namespace valbeZa
{
    // Initialisiert WebView2 für Shop-Seiten; Web-Messages und DevTools
    // werden deaktiviert.
    internal static class WebShopBrowser
    {
        private const string RuntimeDownloadUrl =
            "https://developer.microsoft.com/microsoft-edge/webview2/#download-section";

        public static async System.Threading.Tasks.Task<bool> InitializeAsync(
            Microsoft.Web.WebView2.Wpf.WebView2 browser,
            System.Windows.Window owner,
            string shopName)
        {
            // An existing core means an earlier call already succeeded and applied the settings,
            // so it is not set up again.
            if (browser.CoreWebView2 is not null)
                return true;

            try
            {
                // Creation properties set by the caller are kept; they only take effect before the
                // core is created, and browser data goes to the app's config folder.
                browser.CreationProperties ??= new Microsoft.Web.WebView2.Wpf.CoreWebView2CreationProperties
                {
                    UserDataFolder = Global.CreateAndGetConfigFolderPath()
                };
                // Resuming on the UI thread is needed because the code after the await touches the
                // control and shows message boxes.
                await browser.EnsureCoreWebView2Async().ConfigureAwait(true);
            }
            catch (Microsoft.Web.WebView2.Core.WebView2RuntimeNotFoundException)
            {
                var result = System.Windows.MessageBox.Show(
                    owner,
                    string.Format(Resources.WebView2Missing, shopName),
                    Resources.WebView2MissingTitle,
                    System.Windows.MessageBoxButton.YesNo,
                    System.Windows.MessageBoxImage.Information);

                // Only Yes opens the runtime download page; the call still returns false.
                if (result == System.Windows.MessageBoxResult.Yes)
                    bralevoURLBuilder.OpenUrl(RuntimeDownloadUrl);

                return false;
            }
            catch (Exception ex) when (
                (ex is InvalidOperationException || ex is ObjectDisposedException) &&
                !owner.IsLoaded)
            {
                // Fenster wurde während der Initialisierung geschlossen.
                return false;
            }
            catch (Exception ex)
            {
                // Other errors are recorded and reported with the owner's title as caption.
                Global.TrackException(ex);
                System.Windows.MessageBox.Show(
                    owner,
                    string.Format(Resources.WebView2Failed, shopName),
                    owner.Title,
                    System.Windows.MessageBoxButton.OK,
                    System.Windows.MessageBoxImage.Warning);
                return false;
            }

            // Web messages and developer tools are switched off only after a successful
            // initialization.
            var settings = browser.CoreWebView2.Settings;
            settings.IsWebMessageEnabled = false;
            settings.AreDevToolsEnabled = false;
            return true;
        }

        /// <summary>
        /// Prüft, ob die Adresse eine HTTPS-Seite der Domain oder einer ihrer Subdomains ist.
        /// </summary>
        public static bool IsPageOf(string source, string domain)
        {
            // Relative, unparsable or non-HTTPS addresses never count as a page of the domain.
            if (!Uri.TryCreate(source, UriKind.Absolute, out var uri) ||
                uri.Scheme != Uri.UriSchemeHttps)
            {
                return false;
            }

            // The leading dot limits matches to real subdomains: for domain "example.com", host
            // "shop.example.com" matches, "myexample.com" does not.
            return uri.Host.Equals(domain, StringComparison.OrdinalIgnoreCase) ||
                   uri.Host.EndsWith("." + domain, StringComparison.OrdinalIgnoreCase);
        }
    }

    public static class WindowsSupportStatus
    {
        public static OsSupportStatus GetStatus()
        {
            // Only the build number is checked, e.g. 22621 gives Eol, 19045 InEsu, and 19044 falls
            // through to Eol.
            var build = Environment.OSVersion.Version.Build;
            if (build >= 22631) return OsSupportStatus.Supported; // Windows 11
            if (build >= 22000) return OsSupportStatus.Eol; // Windows 11 builds 22000-22630
            if (build == 19045) return OsSupportStatus.InEsu; // letzter Windows-10-Stand
            return OsSupportStatus.Eol;
        }

        /// <summary>
        /// Values without their own case map to "unknown".
        /// </summary>
        public static string GetSentryTag(OsSupportStatus status) => status switch
        {
            OsSupportStatus.Supported => "supported",
            OsSupportStatus.InEsu => "esu",
            OsSupportStatus.Eol => "eol",
            _ => "unknown"
        };
    }
}
