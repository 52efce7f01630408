using valbeZa.Controls;
using System.Windows;
using System.Windows.Controls;

namespace valbeZa.Dialogs
{
    /// <summary>
    /// Modal host for an AccountStatesChoice; Merge answers true.
    /// </summary>
    public partial class DataMergeWindow : Window
    {
        internal DataMergeWindow(AccountStatesChoice choice)
        {
            InitializeComponent();
            // The choice builds the content shown in this window.
            ChoiceHost.Content = choice.Build();
        }

        void Merge_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the modal window.
            DialogResult = true;
        }
    }
}
