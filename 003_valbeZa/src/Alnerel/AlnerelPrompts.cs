using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using calraFen.Alnerel;
using valbeZa.Properties;

namespace valbeZa.Alnerel
{
    /// <summary>
    /// Verbindet <see cref="AlnerelDownloadService"/> mit der Oberfläche: Rückfragen der Bank und der Hinweis,
    /// die Freigabe im Browser fortzusetzen, kommen aus einem Download-Thread und werden deshalb in den UI-Thread gereicht.
    /// </summary>
    public static class AlnerelPrompts
    {
        public static void Attach(AlnerelDownloadService service, Func<Window> owner)
        {
            // Invoke blocks the download thread until the dialog is answered; the owner is
            // resolved on the UI thread at each call.
            service.DialogCallback = (dialog, close) => Application.Current.Dispatcher.Invoke(
                () => AlnerelDialogWindow.Ask(owner(), dialog, close));

            service.RedirectCallback = url => Application.Current.Dispatcher.Invoke(() => Task.FromResult(OpenApproval(owner(), url)));
        }

        private static bool OpenApproval(Window owner, string url)
        {
            // Die Freigabe läuft im Browser weiter – nach Rückfrage wird die Seite der Bank geöffnet.
            if (MessageBox.Show(owner, Resources.DownloadSetupRedirectAsk, Resources.Confirmation, MessageBoxButton.OKCancel, MessageBoxImage.Information) != MessageBoxResult.OK)
                return false;

            try
            {
                // UseShellExecute is required so the URL opens in the default browser instead of
                // being started as a file.
                Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
                return true;
            }
            catch (Exception ex)
            {
                // The URL is shown so it can be opened by hand; failure reports false, like a
                // cancel.
                MessageBox.Show(owner, string.Format(Resources.DownloadSetupRedirectFailed, ex.Message, url), Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }
    }
}
