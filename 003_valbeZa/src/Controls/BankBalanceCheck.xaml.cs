using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace valbeZa.Controls
{
    /// <summary>
    /// Compares the balance the bank reports with the balance the account will have after the import,
    /// so a missing or doubled entry shows before anything is imported.
    /// </summary>
    public partial class BankBalanceCheck : UserControl
    {
        public BankBalanceCheck()
        {
            InitializeComponent();
        }

        /// <param name="bankBalance">The balance the bank reported; null when it sent none.</param>
        /// <param name="projected">The account's balance once the chosen entries are imported.</param>
        public void Show(decimal? bankBalance, decimal projected)
        {
            // Without a bank balance only the projected balance is shown. The mark, the details
            // and the hint are emptied.
            if (bankBalance is not { } bank)
            {
                MarkText.Text = "";
                ResultText.Text = string.Format(Properties.Resources.BalanceAfterImport, projected);
                DetailsText.Text = "";
                HintText.Visibility = Visibility.Collapsed;
                return;
            }

            // Exact decimal equality, with no tolerance. Scale does not matter: 100.0 equals
            // 100.00, but 100.00 and 100.001 differ.
            var matches = bank == projected;
            MarkText.Text = matches ? "✓" : "!";
            MarkText.Foreground = matches ? Brushes.SeaGreen : (Brush)FindResource("AppErrorForeground");
            ResultText.Text = matches
                ? string.Format(Properties.Resources.BalanceMatchesBank, bank)
                : string.Format(Properties.Resources.BalanceDiffersFromBank, projected - bank, bank);
            DetailsText.Text = string.Format(Properties.Resources.BalanceDetails, bank, projected);
            HintText.Text = Properties.Resources.BalanceDifferenceHint;
            HintText.Visibility = matches ? Visibility.Collapsed : Visibility.Visible;
        }
    }
}
