/*
 * Shows the steps of a folder check, each with a ✓ or ✗ heading, optional text and one button per
 * available action, together with a details text that ends in the environment line. Ask shows the
 * dialog modally, logs the outcome's type name with the failed step, and returns _outcome. An
 * action button or Recheck sets _outcome through Choose. Setting DialogResult closes the modal
 * window, with false for Exit and true for any other outcome.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using valbeZa.Properties;
using valbeZa.Storage;

namespace valbeZa.Dialogs;

/// <summary>
/// Shows the result of a storage folder check as a list of <see cref="CheckStep"/>s, each with
/// its state, its explanation and the <see cref="CheckAction"/>s that can resolve it.
/// </summary>
public partial class StartupCheckWindow : Window
{
    /// <summary>
    /// Starts as Exit, so closing the window without choosing anything reports Exit.
    /// </summary>
    CheckOutcome _outcome = new CheckOutcome.Exit();

    /// <summary>
    /// Private constructor, so the window is only created through Ask.
    /// </summary>
    StartupCheckWindow(FolderCheck check)
    {
        InitializeComponent();
        foreach (var step in check.Steps)
            StepsPanel.Children.Add(Render(step));
        // Details are separated by blank lines, with the environment line appended last.
        DetailsText.Text = string.Join(Environment.NewLine + Environment.NewLine,
            check.Details.Append(StorageProblem.EnvironmentLine()));
    }

    /// <summary>
    /// Shows the dialog modally, logs the chosen outcome and returns it.
    /// </summary>
    internal static CheckOutcome Ask(FolderCheck check)
    {
        var window = new StartupCheckWindow(check);
        window.ShowDialog();
        // A missing failed step is logged as an empty string.
        AnalyticsHelper.Current.LogStorage("FolderCheck", window._outcome.GetType().Name,
            new Dictionary<string, string> { ["FailedStep"] = check.FailedStep ?? "" }, check.Error);
        return window._outcome;
    }

    UIElement Render(CheckStep step)
    {
        var node = new StackPanel { Margin = new Thickness(0, 0, 0, 14) };
        var heading = new TextBlock { FontWeight = FontWeights.SemiBold, TextWrapping = TextWrapping.Wrap };
        string mark;
        Brush foreground;
        // Every state other than Ok is shown as a failure.
        if (step.State != CheckState.Ok) { mark = "✗"; foreground = Brushes.Firebrick; }
        else { mark = "✓"; foreground = Brushes.ForestGreen; }
        heading.Inlines.Add(new Run(mark + "  ") { Foreground = foreground });
        heading.Inlines.Add(new Run(step.Title));
        node.Children.Add(heading);
        if (!string.IsNullOrEmpty(step.Text))
            node.Children.Add(new TextBlock { Text = step.Text, TextWrapping = TextWrapping.Wrap,
                Margin = new Thickness(22, 2, 0, 0) });

        if (step.Actions.Count > 0)
        {
            var row = new WrapPanel { Margin = new Thickness(22, 6, 0, 0) };
            foreach (var action in step.Actions)
            {
                var button = new Button
                {
                    Content = action.Label, Padding = new Thickness(10, 4, 10, 4),
                    Margin = new Thickness(0, 0, 8, 4),
                };
                // Gives UI automation the action's Id for finding this button.
                AutomationProperties.SetAutomationId(button, action.Id);
                button.Click += (_, _) =>
                {
                    // Any answer other than Yes cancels the action, including closing the box,
                    // since No is the default.
                    if (action.Confirmation != null
                        && MessageBox.Show(this, action.Confirmation,
                                Properties.Resources.CheckTitle, MessageBoxButton.YesNo,
                                MessageBoxImage.Question, MessageBoxResult.No) != MessageBoxResult.Yes)
                        return;
                    // A null result from Run leaves the dialog open, with no outcome chosen.
                    var outcome = action.Run();
                    if (outcome != null)
                        Choose(outcome);
                };
                row.Children.Add(button);
            }
            node.Children.Add(row);
        }

        return node;
    }

    void Choose(CheckOutcome outcome)
    {
        _outcome = outcome;
        DialogResult = outcome is not CheckOutcome.Exit;
    }

    void Recheck_Click(object sender, RoutedEventArgs e) => Choose(new CheckOutcome.Recheck());

    void CopyDetails_Click(object sender, RoutedEventArgs e) =>
        StorageUnavailableWindow.CopyDetails(DetailsText, CopyDetailsButton);
}
