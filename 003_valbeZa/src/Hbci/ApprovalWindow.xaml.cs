/*
 * Shows a pending approval with an optional bank message; any close not started by Finish,
 * including the cancel button or title bar, invokes the cancel callback once.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace valbeZa.Hbci
{
    public partial class ApprovalWindow : Window
    {
        private readonly Action? cancel;
        private bool finished;

        public ApprovalWindow(string? bankMessage, Action cancel)
        {
            InitializeComponent();

            this.cancel = cancel;

            if (!string.IsNullOrWhiteSpace(bankMessage))
            {
                tbBankMessage.Text = bankMessage;
                tbBankMessage.Visibility = Visibility.Visible;
            }
        }

        public void Finish()
        {
            // Set first so the OnClosing that Close triggers skips the cancel callback.
            finished = true;
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            if (!finished)
            {
                // Marked before invoking so a repeated close cannot cancel twice.
                finished = true;
                cancel?.Invoke();
            }

            base.OnClosing(e);
        }
    }
}
