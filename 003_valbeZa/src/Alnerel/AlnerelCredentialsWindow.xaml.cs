using System.Windows;
using calraFen.Alnerel;
using PasswordBox = System.Windows.Controls.PasswordBox;
using TextBox = System.Windows.Controls.TextBox;

namespace valbeZa.Alnerel
{
    /// <summary>
    /// Fragt die Zugangsdaten für eine Bank ab.
    /// </summary>
    public partial class AlnerelCredentialsWindow : Window
    {
        public string UserId => tbUserId.Text.Trim();

        /// <summary>
        /// Hidden PIN row yields an empty PIN, so a procedure without PIN never returns text typed
        /// into the hidden box.
        /// </summary>
        public string Pin => pinRow.Visibility == Visibility.Visible ? pbPin.Password : string.Empty;

        /// <param name="userId">Ggf. bereits vorhandene Benutzerkennung als Vorgabe.</param>
        /// <param name="login">Das Anmeldeverfahren – je nach Verfahren entfällt das PIN-Feld.</param>
        /// <param name="bank">Die Bank – liefert ggf. die eigene Bezeichnung der Eingabefelder und einen Hinweis.</param>
        public AlnerelCredentialsWindow(string? userId, AlnerelLogin login, AlnerelConnectionInfo? bank)
        {
            InitializeComponent();

            tbUserId.Text = userId ?? string.Empty;
            if (bank?.UserIdLabel != null) lblUserId.Content = bank.UserIdLabel;
            if (bank?.PasswordLabel != null) lblPin.Content = bank.PasswordLabel;

            if (bank?.Advice != null)
            {
                tbAdvice.Text = bank.Advice;
                tbAdvice.Visibility = Visibility.Visible;
            }

            if (!login.AsksPin())
            {
                // Verfahren ohne PIN: nur die Benutzerkennung wird abgefragt.
                pinRow.Visibility = Visibility.Collapsed;
                tbIntro.Text = valbeZa.Properties.Resources.AlnerelCredentialsNoPin;
            }

            Loaded += (s, e) =>
            {
                // With a prefilled user ID and a PIN to enter, focus goes straight to the PIN;
                // otherwise the user ID field gets it.
                if (string.IsNullOrEmpty(tbUserId.Text) || !login.AsksPin())
                    tbUserId.Focus();
                else
                    pbPin.Focus();
            };
        }

        /// <summary>
        /// Liefert <c>false</c>, wenn der Benutzer die Eingabe abgebrochen hat.
        /// Setzt das Verfahren keine Benutzerkennung voraus, wird gar nichts abgefragt und sofort <c>true</c> geliefert.
        /// </summary>
        public static bool Ask(Window owner, string? userId, AlnerelLogin login, AlnerelConnectionInfo? bank, out string? enteredUserId, out string? pin)
        {
            // Both outputs stay null on cancel and when no user ID is needed; only the return
            // value tells these cases apart.
            enteredUserId = null;
            pin = null;

            if (!login.AsksUserId())
                return true;

            var window = new AlnerelCredentialsWindow(userId, login, bank) { Owner = owner };
            if (window.ShowDialog() != true)
                return false;

            enteredUserId = window.UserId;
            pin = window.Pin;
            return true;
        }

        /// <summary>
        /// Setting DialogResult closes the modal window and makes ShowDialog return true.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e) => DialogResult = true;
    }
}
