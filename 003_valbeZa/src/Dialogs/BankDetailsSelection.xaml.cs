using System.Windows;
using System.Windows.Input;
using valbeZa.ViewModels;

namespace valbeZa.Dialogs
{
    /// <summary>
    /// The list of German banks to pick the bank details of an account from; the chosen bank goes to
    /// the account's download settings through <c>Global.OnBankDetailsSelected</c>.
    /// </summary>
    public partial class BankDetailsSelection : Window
    {
        readonly BankDetailsViewModel _model = new();

        public BankDetailsSelection()
        {
            InitializeComponent();
            _model.CloseAction = chosen => DialogResult = chosen;
            _model.Load();
            DataContext = _model;
            Loaded += (_, _) => FilterBox.Focus();
        }

        void List_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (_model.SelectedItem != null)
                _model.ApplyCommand.Execute(null);
        }
    }
}
