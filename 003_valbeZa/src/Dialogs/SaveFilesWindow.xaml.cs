using System.Windows;
using static calraFen.Data;

namespace valbeZa.Dialogs
{
    /// <summary>
    /// Lists the accounts with unsaved changes and asks whether to save them: true saves, false leaves
    /// them unsaved, and cancelling (<see cref="WasCancelled"/>) keeps the program open.
    /// </summary>
    public partial class SaveFilesWindow : Window
    {
        public SaveFilesWindow(List<AccountsRow> modified)
        {
            InitializeComponent();
            AccountList.ItemsSource = modified.Select(a => a.Accountname).ToList();
        }

        /// <summary>Whether the person cancelled, with the button or by closing the window.</summary>
        public bool WasCancelled { get; private set; } = true;

        void Save_Click(object sender, RoutedEventArgs e)
        {
            WasCancelled = false;
            DialogResult = true;
        }

        void DontSave_Click(object sender, RoutedEventArgs e)
        {
            WasCancelled = false;
            DialogResult = false;
        }
    }
}
