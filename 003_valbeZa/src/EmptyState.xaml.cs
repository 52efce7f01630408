/*
 * Re-raises the inner button's click as the control's own ButtonClick event, passing the original
 * sender and args; with no subscriber, nothing happens.
 */
using System.Windows;
using System.Windows.Controls;

namespace valbeZa
{
    /// <summary>
    /// Interaktionslogik für EmptyState.xaml
    /// </summary>
    public partial class EmptyState : UserControl
    {
        public event RoutedEventHandler ButtonClick;

        public EmptyState()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            ButtonClick?.Invoke(sender, e);
        }

    }
}
