/*
 * Modal PIN prompt: it focuses the password box once shown, and OK closes it with a true dialog
 * result, exposing the typed password.
 */
namespace valbeZa.Hbci;

using System.Windows;

public partial class PinWindow : Window
{
    public string Pin => pbPin.Password;

    public PinWindow()
    {
        InitializeComponent();
        Loaded += (s, e) => pbPin.Focus();
    }

    private void btnOK_Click(object sender, RoutedEventArgs e)
    {
        DialogResult = true;
    }
}
