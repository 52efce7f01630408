/*
 * Asks the user for a new name, prefilled with the caller's value, and hands it back through
 * NewName only when the entry is not blank.
 */
using valbeZa.Properties;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace valbeZa.Dialogs
{
    public partial class MergeCategoriesWindow : System.Windows.Window, System.Windows.Markup.IComponentConnector
    {

        public string NewName { get; private set; }

        public MergeCategoriesWindow(string initialName)
        {
            this.InitializeComponent();
            this.tbNewName.Text = initialName;
        }

        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            // Empty or whitespace-only text shows a warning and keeps the dialog open, so NewName
            // stays null until a valid name is confirmed.
            if (string.IsNullOrWhiteSpace(this.tbNewName.Text))
            {
                MessageBox.Show(Properties.Resources.MergeNameRequired, Properties.Resources.Information, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            this.NewName = this.tbNewName.Text;
            this.DialogResult = true;
        }
    }
}
