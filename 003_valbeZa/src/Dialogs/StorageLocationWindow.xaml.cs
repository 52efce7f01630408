using System.Windows;
using calraFen.Storage;
using valbeZa.Properties;

namespace valbeZa.Dialogs;

/// <summary>
/// Lets the user choose another complete storage location after the configured one failed.
/// </summary>
public partial class StorageLocationWindow : Window
{
    public StorageLocationWindow(StorageLocationConfig current)
    {
        InitializeComponent();
        HeadingText.Text = Properties.Resources.StorageLocationChooseOtherHeading;
        IntroText.Text = Properties.Resources.StorageLocationChooseOtherIntro;
        OkButton.Content = Properties.Resources.StorageLocationApply;

        StorageChooser.OwnerWindow = this;
        StorageChooser.SelectionChanged += () => OkButton.IsEnabled = StorageChooser.IsReady;
        StorageChooser.Initialize(current);
        // Also set after Initialize, so the button starts in the right state even if no
        // SelectionChanged is raised.
        OkButton.IsEnabled = StorageChooser.IsReady;
    }

    /// <summary>
    /// A value only after a dialog result of <see langword="true"/>.
    /// </summary>
    public StorageLocationConfig SelectedLocation { get; private set; }

    void Ok_Click(object sender, RoutedEventArgs e)
    {
        // Read before DialogResult is set, because setting it closes the dialog.
        SelectedLocation = StorageChooser.SelectedLocation;
        DialogResult = true;
    }
}
