using System.Windows;
using calraFen;
using valbeZa.Properties;
using valbeZa.Storage;

namespace valbeZa.Dialogs;

/// <summary>
/// Shown when the configured storage cannot be opened. The dialog explains the concrete
/// reason and the location, offers retrying after the cause has been addressed and, where
/// available, an alternative storage location.
/// </summary>
public partial class StorageUnavailableWindow : Window
{
    readonly StorageProblem _problem;

    internal StorageUnavailableWindow(StorageProblem problem)
    {
        InitializeComponent();
        _problem = problem;

        HeadingText.Text = problem.Heading;
        MessageText.Text = problem.Message;
        LocationText.Text = problem.Location;
        HintsText.Text = problem.Hints;
        // The copyable details repeat the message and location ahead of the technical details.
        DetailsText.Text = problem.Message + Environment.NewLine + problem.Location
            + Environment.NewLine + Environment.NewLine + problem.Details;

        // Without RetryText the button keeps its label from the XAML.
        if (problem.RetryText != null)
            RetryButton.Content = problem.RetryText;
        // The alternative button stays hidden unless the problem offers one, so Alternative_Click
        // only runs when Alternative is set.
        if (problem.Alternative != null)
        {
            AlternativeButton.Content = problem.Alternative.ButtonText;
            AlternativeButton.Visibility = Visibility.Visible;
        }
    }

    /// <summary>What the user asked to do; read after the dialog closed.</summary>
    public StorageUnavailableChoice Choice { get; private set; }

    /// <summary>
    /// Shows the dialog, logs the user's decision together with the kind of problem and
    /// returns what the user asked to do.
    /// </summary>
    internal static StorageUnavailableChoice Ask(StorageProblem problem)
    {
        var window = new StorageUnavailableWindow(problem);
        window.ShowDialog();
        // Logs the choice together with the kind of problem, and the error where there is one.
        AnalyticsHelper.Current.LogStorage("Problem", window.Choice.ToString(),
            new Dictionary<string, string> { ["Problem"] = problem.Kind }, problem.Error);
        return window.Choice;
    }

    void Retry_Click(object sender, RoutedEventArgs e)
    {
        Choice = StorageUnavailableChoice.Retry;
        DialogResult = true;
    }

    void Alternative_Click(object sender, RoutedEventArgs e)
    {
        // No is the default button; refusing leaves the dialog open.
        var confirmation = MessageBox.Show(this, _problem.Alternative.Warning,
            Properties.Resources.StorageUnavailableTitle, MessageBoxButton.YesNo,
            MessageBoxImage.Warning, MessageBoxResult.No);
        if (confirmation != MessageBoxResult.Yes)
            return;

        Choice = StorageUnavailableChoice.Alternative;
        DialogResult = true;
    }

    void CopyDetails_Click(object sender, RoutedEventArgs e) =>
        CopyDetails(DetailsText, CopyDetailsButton);

    /// <summary>
    /// Shared with StartupCheckWindow. The button's new label confirms the copy.
    /// </summary>
    internal static void CopyDetails(System.Windows.Controls.TextBox details, System.Windows.Controls.Button button)
    {
        try
        {
            Clipboard.SetText(details.Text);
            button.Content = Properties.Resources.StorageDetailsCopied;
        }
        catch (System.Runtime.InteropServices.ExternalException)
        {
            // Another process holds the clipboard. The text is selectable, so a manual
            // copy still works
            details.Focus();
            details.SelectAll();
        }
    }

    void Help_Click(object sender, RoutedEventArgs e) =>
        bralevoURLBuilder.OpenURL(bralevoURLBuilder.URLTarget.StorageError, "StorageUnavailable");
}
