/*
 * Shows one input requested by the bank and returns the user's answer. The constructor fills in
 * the message, using DefaultMessage when the bank's text is blank, and decodes an optional image
 * from bytes. It then shows the controls for the dialog's InputKind: an option list, a plain or
 * masked field, or a confirmation. Submit writes Answer according to that same kind and closes the
 * window. The static Ask shows a non-polling dialog modally and returns its answer. A polling
 * dialog is queued on the owner's dispatcher, always yields null, and is closed when the token is
 * cancelled.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Imaging;
using calraFen.Alnerel;
using PasswordBox = System.Windows.Controls.PasswordBox;
using TextBox = System.Windows.Controls.TextBox;

namespace valbeZa.Alnerel
{
    /// <summary>
    /// Eine von der Bank angeforderte zusätzliche Eingabe – Auswahl, Eingabefeld oder Bestätigung.
    /// </summary>
    public partial class AlnerelDialogWindow : Window
    {
        /// <summary>
        /// Kept so that Submit can read the input kind again after construction.
        /// </summary>
        private readonly AlnerelDialog _dialog;

        /// <summary>
        /// Only Submit sets this: an option key, the field text, or an empty string for a
        /// confirmation. After a cancel it stays null.
        /// </summary>
        public string? Answer { get; private set; }

        public AlnerelDialogWindow(AlnerelDialog dialog)
        {
            _dialog = dialog;
            InitializeComponent();

            // A message that is empty or only whitespace counts as missing.
            tbMessage.Text = string.IsNullOrWhiteSpace(dialog.Message) ? DefaultMessage(dialog) : dialog.Message;

            if (dialog.ImageData is { Length: > 0 })
            {
                try
                {
                    var image = new BitmapImage();
                    image.BeginInit();
                    image.StreamSource = new MemoryStream(dialog.ImageData);
                    // OnLoad decodes the whole image during EndInit, so the bitmap no longer needs
                    // the stream. If decoding throws, the catch below leaves the image hidden.
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.EndInit();
                    imgChallenge.Source = image;
                    imgChallenge.Visibility = Visibility.Visible;
                }
                catch { /* defekte Grafik – der Text reicht */ }
            }

            switch (dialog.InputKind)
            {
                case AlnerelDialogInputKind.Selection:
                    lbOptions.ItemsSource = dialog.Options;
                    // The first option is preselected so that OK works at once. With no options
                    // nothing is selected, and Submit then ignores OK.
                    if (dialog.Options.Count > 0) lbOptions.SelectedIndex = 0;
                    lbOptions.Visibility = Visibility.Visible;
                    btnOK.Content = "Auswählen";
                    break;

                case AlnerelDialogInputKind.Field:
                    panelField.Visibility = Visibility.Visible;
                    var masked = dialog.IsSecretInput;  // geheime Eingaben werden maskiert
                    // Only one of the two boxes is visible. Submit reads whichever box is visible,
                    // so this choice also decides where the answer comes from.
                    tbField.Visibility = masked ? Visibility.Collapsed : Visibility.Visible;
                    pbField.Visibility = masked ? Visibility.Visible : Visibility.Collapsed;

                    Loaded += (s, e) =>
                    {
                        if (masked) pbField.Focus(); else tbField.Focus();
                    };
                    break;

                case AlnerelDialogInputKind.Confirmation:
                    if (dialog.Polls)
                    {
                        // Die Freigabe wird im Hintergrund abgefragt: kein Fortfahren, nur Warten oder Abbrechen.
                        btnOK.Visibility = Visibility.Collapsed;
                        // With OK hidden, Cancel becomes the default button, so pressing Enter
                        // cancels the wait.
                        btnCancel.IsDefault = true;
                        panelWaiting.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        btnOK.Content = "Fortfahren";
                    }
                    break;
            }
        }

        /// <summary>Erklärt, worum es geht – gebraucht wird die Erklärung nur in den Fällen, in denen die Bank dafür keinen Text liefert.</summary>
        private static string DefaultMessage(AlnerelDialog dialog) => dialog.InputKind switch
        {
            AlnerelDialogInputKind.Confirmation => dialog.FollowsRedirect
                ? (dialog.Polls
                    ? "Bitte schließen Sie die Freigabe auf der Seite Ihrer Bank ab."
                    : "Bitte schließen Sie die Freigabe auf der Seite Ihrer Bank ab und klicken Sie anschließend auf Fortfahren.")
                : (dialog.Polls
                    ? "Bitte bestätigen Sie den Vorgang in Ihrer Banking-App."
                    : "Bitte bestätigen Sie den Vorgang in Ihrer Banking-App und klicken Sie anschließend auf Fortfahren."),
            _ => "Ihre Bank verlangt eine Bestätigung.",
        };

        /// <summary>
        /// Fragt ab. Gibt <c>null</c> bei Abbruch, im Bestätigungsfall einen leeren Text zurück.
        /// Ein abfragender Bestätigungsdialog wird über den Dispatcher geöffnet, liefert stets <c>null</c>
        /// und wird geschlossen, sobald <paramref name="close"/> ausgelöst wird.
        /// </summary>
        public static Task<string?> Ask(Window owner, AlnerelDialog dialog, CancellationToken close)
        {
            // A non-polling dialog runs modally on the calling thread, so the returned task has
            // already completed.
            if (!dialog.Polls)
            {
                var window = new AlnerelDialogWindow(dialog) { Owner = owner };
                return Task.FromResult(window.ShowDialog() == true ? window.Answer : null);
            }

            // The task completes once the polling window closes, or at once if no window is
            // opened.
            var answered = new TaskCompletionSource<string?>();
            // BeginInvoke only queues the work, so Ask returns the task right away instead of
            // blocking inside ShowDialog.
            owner.Dispatcher.BeginInvoke((Action)(() =>
            {
                // If the token was cancelled before the queued call runs, the approval is already
                // over and no window is opened.
                if (close.IsCancellationRequested)
                {
                    answered.TrySetResult(null);  // bereits abgeschlossen – kein Fenster mehr öffnen
                    return;
                }

                var window = new AlnerelDialogWindow(dialog) { Owner = owner };
                // The token callback may run on another thread, so Close is marshalled to the
                // window's dispatcher. The using block removes the registration after ShowDialog
                // returns, so a later cancellation does not reach the closed window.
                using (close.Register(() => window.Dispatcher.BeginInvoke((Action)window.Close)))
                    window.ShowDialog();

                // The result is null both when the token closes the window and when the user
                // cancels.
                answered.TrySetResult(null);
            }));
            return answered.Task;
        }

        private void Submit()
        {
            switch (_dialog.InputKind)
            {
                case AlnerelDialogInputKind.Selection:
                    if (lbOptions.SelectedItem is AlnerelDialogOption option)
                    {
                        Answer = option.Key;
                        DialogResult = true;
                    }
                    break;
                case AlnerelDialogInputKind.Field:
                    Answer = pbField.Visibility == Visibility.Visible ? pbField.Password : tbField.Text;
                    DialogResult = true;
                    break;
                // Confirmation: an empty string separates "continue" from a cancel, which yields
                // null.
                default:
                    Answer = string.Empty;
                    DialogResult = true;
                    break;
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e) => Submit();

        /// <summary>
        /// A double-click selects the same way as OK and does nothing if no option is selected.
        /// </summary>
        private void lbOptions_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e) => Submit();
    }
}
