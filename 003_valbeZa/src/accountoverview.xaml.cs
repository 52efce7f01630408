/*
 * Shows the accounts in a grouped, sortable list window. The constructor creates the view model,
 * initializes account balances in the shared global data storage and binds the view model. When
 * the list control loads, its handler sets the subtotal labels, columns, grouping by open or
 * closed status and balance formatting, then fills the list from the view model's accounts. A
 * column handler keeps grouping on whichever column the user sorts by.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SuperlistView;
using valbeZa.ViewModels;
using static calraFen.Data;
using System.Data;

namespace valbeZa
{
    public partial class AccountOverview : Window
    {
        private readonly AccountOverviewViewModel viewModel;
        
        public AccountOverview()
        {
            InitializeComponent();
            viewModel = new AccountOverviewViewModel();
            // Balances are set up here, before the list's Loaded handler runs, because the balance
            // column and the group subtotals read AccountBalance.
            calraFen.Global.dataStorage.Accounts.InitializeAccountBalances();
            DataContext = viewModel;
        }

        private void LvUsers_Loaded(object sender, RoutedEventArgs e)
        {
            if (lvUsers == null)
                return;

            // Set section labels for group subtotals
            lvUsers.GroupSectionTextSingular = "Konto";
            lvUsers.GroupSectionTextPlural = "Konten";

            // Set GroupSubtotalAmountAccessor to extract AccountBalance from AccountsRow objects
            lvUsers.GroupSubtotalAmountAccessor = item =>
            {
                // Items that are not AccountsRow add 0 to a group's subtotal.
                var accountRow = item as AccountsRow;
                return accountRow != null ? accountRow.AccountBalance : 0.0m;
            };

            // Clearing first keeps a repeated Loaded event from adding the columns a second time.
            lvUsers.Columns.Clear();

            // Define columns as required
            lvUsers.Columns.Add(new Column("Accountname", "Name", 150,
                item => (item as AccountsRow)?.Accountname));

            lvUsers.Columns.Add(new Column("Owner", "Inhaber", 150,
                item => (item as AccountsRow)?.Owner));

            lvUsers.Columns.Add(new Column("Currency", "Währung", 60,
                item => (item as AccountsRow)?.Currency));

            lvUsers.Columns.Add(new Column("AccountType", "Kontotyp", 100,
                item => (item as AccountsRow)?.AccountType));

            lvUsers.Columns.Add(new Column("Bank", "Bankinstitut", 100,
                item => (item as AccountsRow)?.Bank));

            // Status column with grouping
            var statusColumn = new Column("Closed", "Status", 80, item =>
            {
                var accountRow = item as AccountsRow;
                // The grouping key is this same text, so the groups are "Aktiv" and "Geschlossen".
                return accountRow != null ? (accountRow.Closed ? "Geschlossen" : "Aktiv") : "";
            });
            statusColumn.GroupItemAccessor = statusColumn.ColumnItemAccessor;
            statusColumn.SortOrder = SortOrder.Ascending;
            statusColumn.IsGrouped = true;
            // Null rows sort first. Because false sorts before true, open accounts come before
            // closed ones, then lower Position comes first. Ties fall to an ordinal name compare,
            // so "Giro" sorts before "giro".
            statusColumn.Comparitor = (x, y) =>
            {
                var rowX = x as AccountsRow;
                var rowY = y as AccountsRow;

                if (rowX == null && rowY == null) return 0;
                if (rowX == null) return -1;
                if (rowY == null) return 1;

                // First sort by Closed status within the group
                int result = rowX.Closed.CompareTo(rowY.Closed);
                if (result != 0) return result;

                // Then by Position
                result = rowX.Position.CompareTo(rowY.Position);
                if (result != 0) return result;

                // Finally by account name
                return string.Compare(rowX.Accountname, rowY.Accountname, StringComparison.Ordinal);
            };
            lvUsers.Columns.Add(statusColumn);

            // Account Balance column with right alignment and formatted text
            var balanceColumn = new Column("AccountBalance", "Kontostand", 100,
                item => (item as AccountsRow)?.AccountBalance ?? 0.0m);
            balanceColumn.Alignment = Alignment.Right;
            // N2 gives two decimals with group separators in the current culture, e.g. 1234.5
            // shows as 1,234.50 under an English culture.
            balanceColumn.ColumnItemFormattedAccessor = item =>
            {
                var accountRow = item as AccountsRow;
                return accountRow != null ? accountRow.AccountBalance.ToString("N2") : "";
            };
            balanceColumn.ColumnItemFontColorAccessor = item =>
            {
                var accountRow = item as AccountsRow;
                if (accountRow != null)
                {
                    // Only negative balances get the expense colour; zero and positive balances
                    // use normal text colour.
                    return accountRow.AccountBalance < 0 ? ThemeColors.CategoryExpense : ThemeColors.WindowText;
                }
                return ThemeColors.WindowText;
            };
            lvUsers.Columns.Add(balanceColumn);

            // Handle ColumnDataChanged for sorting and grouping
            lvUsers.Columns.ColumnDataChanged += (s, ev) =>
            {
                // Only sort-order changes move the grouping; other column property changes are
                // ignored.
                if (ev.WhatChanged != Column.WhatPropertyChanged.SortOrder)
                    return;

                if (ev.Column.SortOrder != SortOrder.None)
                {
                    // The sorted column becomes the only grouped column, and its groups follow its
                    // sort direction. Clearing the sort on a column ungroups it without grouping
                    // any other column.
                    ev.Column.IsGrouped = true;
                    ev.Column.GroupSortOrder = ev.Column.SortOrder;
                    foreach (Column otherColumn in lvUsers.Columns)
                    {
                        if (otherColumn != ev.Column)
                            otherColumn.IsGrouped = false;
                    }
                }
                else
                {
                    ev.Column.IsGrouped = false;
                }
            };

            // Populate the list with accounts
            lvUsers.Items.Clear();
            foreach (AccountsRow accountRow in viewModel.dataStorageAccounts)
            {
                // Deleted DataRows are skipped, since reading their fields such as AccountBalance
                // throws in ADO.NET.
                if (accountRow.RowState != DataRowState.Deleted)
                {
                    lvUsers.Items.Add(accountRow);
                }
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
