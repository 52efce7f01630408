/*
 * Shows the given accounts in a dialog, marks and preselects the one that matches the passed IBAN,
 * currency and optional number, and returns the account the user confirms. Each account is wrapped
 * in an AccountItem that builds a detail line from owner name and type. The match is searched over
 * the wrapped accounts in the same order, so the found index points straight into the item list.
 * Confirming with OK or a double-click sets SelectedAccount and then DialogResult, which ends the
 * dialog; with nothing selected, the dialog stays open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using calraFen.Alnerel;

namespace valbeZa.Alnerel
{
    /// <summary>
    /// Kontoauswahl für den Online-Zugriff; zeigt einen Hinweis, wenn kein passendes Konto gefunden wird.
    /// </summary>
    public partial class AlnerelAccountPickerWindow : Window
    {
        /// <summary>
        /// Eintrag der Kontoliste mit Bezeichnung und Zusatzangaben.
        /// </summary>
        public class AccountItem
        {
            public AlnerelAccountInfo Account { get; }
            public string Label => Account.Label;
            public string Details { get; }
            public Visibility DetailsVisibility =>
                string.IsNullOrEmpty(Details) ? Visibility.Collapsed : Visibility.Visible;
            public bool IsCurrent { get; set; }
            public Visibility CurrentVisibility =>
                IsCurrent ? Visibility.Visible : Visibility.Collapsed;

            public AccountItem(AlnerelAccountInfo account)
            {
                Account = account;
                // A null label becomes empty so IndexOf has a receiver; with an empty label every
                // non-blank value is kept.
                string label = account.Label ?? string.Empty;
                // Blank parts and parts the label already contains (case-insensitive) are dropped,
                // e.g. label "Savings 1", owner "Home", type "Savings" gives Details "Home".
                Details = string.Join(" · ", new[] { account.OwnerName, account.Type }
                    .Where(v => !string.IsNullOrWhiteSpace(v))
                    .Where(v => label.IndexOf(v, StringComparison.CurrentCultureIgnoreCase) < 0));
            }
        }

        public AlnerelAccountInfo SelectedAccount { get; private set; }

        public AlnerelAccountPickerWindow(
            IEnumerable<AlnerelAccountInfo> accounts,
            string currentIban,
            string currentCurrency,
            string currentNumber = null)
        {
            InitializeComponent();

            var items = accounts.Select(a => new AccountItem(a)).ToList();
            // A negative result is treated as no match, so no item is flagged as current.
            int current = AlnerelAccountMatch.IndexOfCurrent(
                items.Select(i => i.Account).ToList(), currentIban, currentCurrency, currentNumber);
            if (current >= 0)
                items[current].IsCurrent = true;

            lbAccounts.ItemsSource = items;
            // With -1 nothing is preselected, and OK does nothing until the user picks an item.
            lbAccounts.SelectedIndex = current;
            // The hint appears only when accounts exist but none matched; an empty list shows no
            // hint.
            lblNoMatch.Visibility = current >= 0 || items.Count == 0
                ? Visibility.Collapsed : Visibility.Visible;

            // Scrolling and focus wait for Loaded, so the list is laid out before the preselected
            // item is brought into view.
            Loaded += (s, e) =>
            {
                if (lbAccounts.SelectedItem != null)
                    lbAccounts.ScrollIntoView(lbAccounts.SelectedItem);
                lbAccounts.Focus();
            };
        }

        private void Submit()
        {
            if (lbAccounts.SelectedItem is AccountItem item)
            {
                SelectedAccount = item.Account;
                DialogResult = true;
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e) => Submit();

        private void lbAccounts_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e) => Submit();
    }
}
