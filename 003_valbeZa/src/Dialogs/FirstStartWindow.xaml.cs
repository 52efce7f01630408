using calraFen;
using calraFen.Analytics;
using static calraFen.Data;
using calraFen.FirstStart;
using calraFen.Logic;
using valbeZa.Storage;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace valbeZa.Dialogs
{
    /// <summary>
    /// The first start window: sets up the main account and optional further accounts, then asks
    /// how the user wants to go on.
    /// </summary>
    public partial class FirstStartWindow : Window
    {
        /// <summary>
        /// Creates the database with the planned accounts and returns the new main account. The
        /// flag tells whether example data is wanted as well.
        /// </summary>
        private readonly Func<IReadOnlyList<PlannedAccount>, bool, AccountsRow> create;

        /// <summary>
        /// The way the user chose to go on after the setup.
        /// </summary>
        public Next Choice
        {
            get;
            private set;
        }

        /// <summary>
        /// The ways to go on after the first start.
        /// </summary>
        public enum Next
        {
            None = 0,
            OneDrive = 1,
            FromBank = 2,
            FromFile = 3,
            ByHand = 4
        }

        /// <summary>
        /// One extra account line of the setup.
        /// </summary>
        public sealed class ExtraAccount
        {
            /// <summary>
            /// The account name as typed.
            /// </summary>
            public string Name { get; set; } = "";
        }

        /// <summary>
        /// The input lines of the account setup.
        /// </summary>
        private readonly ObservableCollection<ExtraAccount> extra = new();

        /// <summary>
        /// Needed for focus switching of new extra accounts.
        /// </summary>
        private ExtraAccount focusNext;

        public FirstStartWindow(Func<IReadOnlyList<PlannedAccount>, bool, AccountsRow> create)
        {
            InitializeComponent();

            AnalyticsHelper.Current.LogScreen("FirstStart");

            this.create = create;

            txtMain.Text = Properties.Resources.FirstStartMainAccountName;
            listExtra.ItemsSource = extra;
            tbOneDrive.Visibility = StorageBootstrap.CanOfferOneDrive ? Visibility.Visible : Visibility.Collapsed;

            Loaded += delegate
            {
                txtMain.Focus();
                txtMain.SelectAll();
            };
        }

        private void Create_Click(object sender, RoutedEventArgs e)
        {
            // Trimmed, so a name of only spaces counts as missing.
            string mainName = txtMain.Text.Trim();

            if (mainName.Length == 0)
            {
                ShowError(Properties.Resources.FirstStartNameMissing);
                txtMain.Focus();
                return;
            }

            decimal cash = 0;

            if (chkCash.IsChecked == true)
            {
                if (!AmountInput.TryReadNumber(txtCash.Text.Trim(), out decimal? read))
                {
                    ShowError(Properties.Resources.FirstStartBalanceInvalid);
                    txtCash.Focus();
                    return;
                }

                // If the read succeeds without a value, the starting balance is 0.
                cash = read.GetValueOrDefault();
            }

            // The main account goes first and always starts at 0. Only the cash account can get an
            // opening balance.
            var accounts = new List<PlannedAccount>
            {
                new(mainName, 0m)
            };

            if (chkCash.IsChecked == true)
            {
                accounts.Add(new PlannedAccount(Properties.Resources.FirstStartCash, cash));
            }

            if (chkSavings.IsChecked == true)
            {
                accounts.Add(new PlannedAccount(Properties.Resources.FirstStartSavings, 0m));
            }

            if (chkCreditCard.IsChecked == true)
            {
                accounts.Add(new PlannedAccount(Properties.Resources.FirstStartCreditCard, 0m));
            }

            // Blank extra lines are dropped without a message, and names are passed trimmed.
            accounts.AddRange(extra
                .Select(account => account.Name.Trim())
                .Where(name => name.Length > 0)
                .Select(name => new PlannedAccount(name, 0m)));

            // Runs only after every input has been checked. The page switch follows the return, so
            // the result is shown only once creation is done.
            var main = create(accounts, chkExample.IsChecked == true);

            tbNextIntro.Text = string.Format(Properties.Resources.FirstStartNextIntro, main.Accountname);
            pageAccounts.Visibility = Visibility.Collapsed;
            pageNext.Visibility = Visibility.Visible;
            optFromBank.Focus();
        }

        private void ShowError(string text)
        {
            tbError.Text = text;
            tbError.Visibility = Visibility.Visible;
        }

        private void AddExtra_Click(object sender, RoutedEventArgs e)
        {
            // Remembers the new line so that ExtraName_Loaded focuses only its box, not every box
            // that loads when the list renders again.
            focusNext = new ExtraAccount();
            extra.Add(focusNext);
        }

        private void RemoveExtra_Click(object sender, RoutedEventArgs e)
        {
            // Each remove button inherits the line it belongs to as its DataContext.
            if ((sender as FrameworkElement)?.DataContext is ExtraAccount account)
            {
                extra.Remove(account);
            }
        }

        /// <summary>
        /// The focus right into the new account name box - there is nothing more to do with the mouse here.
        /// </summary>
        private void ExtraName_Loaded(object sender, RoutedEventArgs e)
        {
            if (sender is TextBox box && box.DataContext == focusNext)
            {
                // Cleared first, so a later reload of the same box does not take the focus again.
                focusNext = null;
                box.Focus();
            }
        }

        private void OneDrive_Click(object sender, RoutedEventArgs e)
        {
            Finish(Next.OneDrive);
        }

        private void Next_Click(object sender, RoutedEventArgs e)
        {
            // If neither bank nor file is checked, the choice falls back to ByHand.
            Finish(optFromBank.IsChecked == true ? Next.FromBank
                : optFromFile.IsChecked == true ? Next.FromFile
                : Next.ByHand);
        }

        private void Finish(Next choice)
        {
            Choice = choice;
            AnalyticsHelper.Current.LogEvent("FirstStart", choice.ToString());
            // Setting DialogResult closes the window. This works only when it was opened with
            // ShowDialog, and the caller then reads Choice.
            DialogResult = true;
        }
    }
}
