/*
 * WPF dialog exposing the rbAdd and cbAutoAdd check states as two flags, which the caller reads
 * after ShowDialog returns true.
 */
using System.Windows;

namespace valbeZa.Dialogs
{
    public partial class OrderApplyWindow : Window
    {
        /// <summary>
        /// An unchecked or indeterminate (null) IsChecked reads as false.
        /// </summary>
        public bool AddOrder => rbAdd.IsChecked == true;
        public bool AutoAdd => cbAutoAdd.IsChecked == true;

        public OrderApplyWindow()
        {
            InitializeComponent();
        }

        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the modal window and makes ShowDialog return true.
            DialogResult = true;
        }
    }
}
