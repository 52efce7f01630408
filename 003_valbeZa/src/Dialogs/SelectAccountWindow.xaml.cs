using System.Data;
using System.Windows;
using System.Windows.Controls;
using calraFen;
using static calraFen.Data;

namespace valbeZa.Dialogs
{
    /// <summary>Lets the person choose the account that selected entries are moved to.</summary>
    public partial class SelectAccountWindow : Window
    {
        /// <param name="currentAccountId">The account the entries are in; it is not offered.</param>
        public SelectAccountWindow(Guid currentAccountId)
        {
            InitializeComponent();
            AccountBox.ItemsSource = Global.dataStorage.Accounts
                .Where(a => a.RowState != DataRowState.Deleted && a.ID != currentAccountId && (a.IsClosedNull() || !a.Closed))
                .OrderBy(a => a.Accountname, StringComparer.CurrentCultureIgnoreCase)
                .ToList();
        }

        /// <summary>The chosen account; null until one was chosen and confirmed.</summary>
        public Guid? TargetAccountID { get; private set; }

        void AccountBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
            => OkButton.IsEnabled = AccountBox.SelectedItem != null;

        void Ok_Click(object sender, RoutedEventArgs e)
        {
            TargetAccountID = (AccountBox.SelectedItem as AccountsRow)?.ID;
            DialogResult = TargetAccountID != null;
        }
    }
}
