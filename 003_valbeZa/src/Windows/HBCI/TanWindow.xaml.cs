/*
 * Modal TAN prompt that shows an optional challenge text and an optional image decoded from raw
 * bytes. It focuses the input once shown and stores the typed TAN only when OK is pressed.
 */
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;

namespace valbeZa.Hbci;

public partial class TanWindow : Window
{
    public string Tan { get; private set; }

    public TanWindow(byte[] imageData, string challenge)
    {
        InitializeComponent();

        if (!string.IsNullOrWhiteSpace(challenge))
        {
            tbChallenge.Text = challenge;
            tbChallenge.Visibility = Visibility.Visible;
        }

        if (imageData != null && imageData.Length > 0)
        {
            try
            {
                var bitmap = new BitmapImage();
                bitmap.BeginInit();
                bitmap.StreamSource = new MemoryStream(imageData);
                // OnLoad decodes the image during EndInit, so the bitmap no longer needs the
                // memory stream afterwards.
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                bitmap.EndInit();
                imgQrCode.Source = bitmap;
                imgQrCode.Visibility = Visibility.Visible;
            }
            catch { } // Bild nicht lesbar → einfach ohne Bild anzeigen
        }

        Loaded += (s, e) => tbTan.Focus();
    }

    private void btnOK_Click(object sender, RoutedEventArgs e)
    {
        // Tan stays null when the dialog is closed any other way.
        Tan = tbTan.Text;
        DialogResult = true;
    }
}
