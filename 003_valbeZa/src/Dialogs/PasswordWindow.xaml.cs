using System.Windows;
using calraFen;

namespace valbeZa.Dialogs
{
    /// <summary>
    /// Asks for the password of a protected account: to open it, or to prove the present one before the
    /// protection is changed or removed.
    /// </summary>
    public partial class PasswordWindow : Window
    {
        public PasswordWindow(PasswordRequest request, string accountName)
        {
            InitializeComponent();
            InfoText.Text = string.Format(request == PasswordRequest.Default
                ? Properties.Resources.PasswordDefaultInfo
                : Properties.Resources.EnterCurrentPassword, accountName);
            Loaded += (_, _) => PasswordInput.Focus();
        }

        /// <summary>The password typed; read after the window answered true.</summary>
        public string PasswordString { get; private set; } = "";

        void Ok_Click(object sender, RoutedEventArgs e)
        {
            PasswordString = PasswordInput.Password;
            DialogResult = true;
        }
    }
}
