/*
 * Code-behind only builds the XAML content; the Loaded handler performs no action.
 */
using calraFen;
using calraFen.Controls;
using calraFen.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace valbeZa
{
    public partial class ItemEditControl : UserControl
    {
        public ItemEditControl()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
