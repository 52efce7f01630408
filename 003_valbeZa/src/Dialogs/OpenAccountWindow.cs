/*
 * Lets the user pick an account from the names Global reports as available, or import one from a
 * chosen file. It hands the account's Guid back through OpenedAccount. Both paths end in Finish,
 * which closes the dialog with a true result only for a non-empty Guid; otherwise it shows a
 * notice and stays open.
 */
using valbeZa.Properties;
using Microsoft.Win32;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

namespace valbeZa.Dialogs
{
    public partial class OpenAccountWindow : System.Windows.Window, System.Windows.Markup.IComponentConnector
    {
        public OpenAccountWindow()
        {
            this.InitializeComponent();

            // The list is sorted case-insensitively and materialized once, so Count and
            // ItemsSource see the same items.
            var files = calraFen.Global.GetAvailableAccountFiles()
                         .OrderBy(f => f, StringComparer.OrdinalIgnoreCase)
                         .ToList();

            this.AccountList.ItemsSource = files;
            this.IntroText.Text = files.Count == 0
                                  ? Properties.Resources.OpenAccountNone
                                  : Properties.Resources.OpenAccountIntro;
        }

        public Guid OpenedAccount { get; private set; }

        /// <summary>
        /// The show button is enabled only while an entry is selected; Show_Click still re-checks
        /// because double-click also calls it.
        /// </summary>
        private void AccountList_SelectionChanged(object sender, SelectionChangedEventArgs e)
            => this.ShowButton.IsEnabled = this.AccountList.SelectedItem != null;

        // Double-click on an entry opens it directly.
        private void AccountList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (this.AccountList.SelectedItem != null) this.Show_Click(sender, e);
        }

        private void Show_Click(object sender, RoutedEventArgs e)
        {
            // With no selection or a non-string item, nothing happens.
            if (!(this.AccountList.SelectedItem is string file)) return;
            this.Finish(calraFen.Global.IncludeAccount(file));
        }

        private void FromFile_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new Microsoft.Win32.OpenFileDialog
            {
                Filter = "calraFen (*.koracc;*.xml)|*.koracc;*.xml"
            };
            if (dlg.ShowDialog(this) != true) return;
            this.Finish(calraFen.Global.ImportAccountFile(dlg.FileName));
        }

        private void Finish(Guid accountId)
        {
            if (accountId == Guid.Empty)
            {
                MessageBox.Show(this, Properties.Resources.OpenAccountNotOpened, this.Title,
                                MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            this.OpenedAccount = accountId;
            // Setting DialogResult closes the window, and ShowDialog returns true with
            // OpenedAccount already set for the caller.
            this.DialogResult = true;
        }
    }
}
