using System.Windows;
using calraFen;
using calraFen.Dialogs;

namespace valbeZa.Dialogs
{
    /// <summary>
    /// WPF implementation of <see cref="IDialogService"/>. Lives in valbeZa – the UI project –
    /// so calraFen.Logic (in calraFen3) does not take a dependency on WPF.
    /// </summary>
    public class WpfDialogService : IDialogService
    {
        private readonly System.Func<Window> _getOwner;

        /// <param name="getOwner">
        /// Resolves the current owner window at call time. Needed for the modal
        /// password dialog: if it has no owner, showing it steals the foreground
        /// from the main window and triggers the flashing-taskbar prompt.
        /// </param>
        public WpfDialogService(System.Func<Window> getOwner)
        {
            _getOwner = getOwner;
        }

        public bool Confirm(string message, string title)
        {
            // Every result other than Yes counts as false.
            return MessageBox.Show(message, title, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
        }

        public string RequestPassword(PasswordRequest request, string accountName)
        {
            // The owner is resolved on every call, not at construction. If _getOwner is null, the
            // dialog has no owner.
            var window = new PasswordWindow(request, accountName)
            {
                Owner = _getOwner?.Invoke()
            };
            // Null means cancelled or closed. Callers tell this apart from an empty password by
            // the null.
            return window.ShowDialog() == true ? window.PasswordString : null;
        }

        public void ShowMessage(string message, string title)
        {
            MessageBox.Show(message, title, MessageBoxButton.OK, MessageBoxImage.Information);
        }
    }
}
