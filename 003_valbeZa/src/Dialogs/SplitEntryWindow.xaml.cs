/*
 * Lets the user edit a list of split entries on copies of the entries passed in, which the caller
 * reads back from SplitItems after a true dialog result. The label showing the total is refreshed
 * whenever the list changes and whenever an amount box loses focus. Adding or deleting a row
 * queues focus onto that row's combo box at Render priority, after the row's container has been
 * built. OK pushes any pending text edit into its binding, keeps the dialog open if any control in
 * the visual tree has a validation error, and removes fully empty rows before closing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using calraFen;
using valbeZa.Converters;
using valbeZa.Properties;

namespace valbeZa.Dialogs;

/// <summary>
/// Setzt zugehörige Buchungen
/// </summary>
public partial class SplitEntryWindow : Window
{
    #region Fields (1)

    public SplitEntryList SplitItems { get; private set; }
    public List<bralevoComboBoxItem> Categories { get; } = calraFen.Controls.bralevoCategoryListControlHelper.Items();

    #endregion Fields

    #region Constructors (1)

    public SplitEntryWindow(SplitEntryList items, DateTime formulaDate)
    {
        InitializeComponent();
        ((AmountTextConverter)Resources["AmountTextConverter"]).Date = formulaDate;
        DataContext = this;
        Title = Properties.Resources.SplitEntryWindowTitle;

        // Every entry is cloned, and edits go to the clones rather than the caller's objects; an
        // empty input still gets one blank row, so Window_Loaded has a row 0 to focus.
        SplitItems = [];
        foreach (var entry in items)
            SplitItems.Add((SplitEntry)entry.Clone());
        if (SplitItems.Count == 0)
            SplitItems.Add(new SplitEntry("", null, 0));
        // The handler is attached only after filling the list, so the sum is computed once by the
        // explicit call below and not once per added clone.
        SplitItems.ListChanged += SplitItems_ListChanged;
        UpdateSum();
    }

    #endregion Constructors

    #region Methods (14)

    private void SplitItems_ListChanged(object? sender, System.ComponentModel.ListChangedEventArgs e) => UpdateSum();
    private void UpdateSum()
    {
        // Guards against the named label not existing yet when the sum is refreshed.
        if (lblSum != null)
            lblSum.Text = SplitItems.Sum.ToString("N2");
    }
    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
        // Render priority runs the call after layout, when the item containers for the rows exist.
        Dispatcher.BeginInvoke(() => FocusRowComboBox(0), System.Windows.Threading.DispatcherPriority.Render);
    }
    private void BetragTextBox_LostFocus(object sender, RoutedEventArgs e) => UpdateSum();
    private void TextBox_SelectAllOnFocus(object sender, KeyboardFocusChangedEventArgs e)
    {
        if (sender is TextBox textBox)
            textBox.SelectAll();
    }
    private void AddRow_Click(object sender, RoutedEventArgs e)
    {
        // Pushes a value typed into the focused box into its entry before the list changes.
        CommitPendingTextEdits();
        SplitItems.Add(new SplitEntry("", null, 0));
        // The index is captured in a local, so the deferred call focuses the row that was just
        // added.
        int newIndex = SplitItems.Count - 1;
        Dispatcher.BeginInvoke(() => FocusRowComboBox(newIndex), System.Windows.Threading.DispatcherPriority.Render);
    }
    private void DeleteRow_Click(object sender, RoutedEventArgs e)
    {
        if (sender is Button { Tag: SplitEntry entry })
        {
            int index = SplitItems.IndexOf(entry);
            if (index >= 0)
            {
                SplitItems.RemoveAt(index);
                // Focus moves to the row that took the deleted row's place, or to the new last
                // row: deleting index 2 of 3 rows gives Min(2, 1) = 1. If no rows remain, the
                // result is -1 and nothing is focused.
                int focusIndex = Math.Min(index, SplitItems.Count - 1);
                if (focusIndex >= 0)
                    Dispatcher.BeginInvoke(() => FocusRowComboBox(focusIndex), System.Windows.Threading.DispatcherPriority.Render);
            }
        }
    }
    private void FocusRowComboBox(int index)
    {
        if (index < 0 || index >= itemsRoot.Items.Count)
            return;

        // Forces layout so a freshly added row has a container before it is looked up.
        itemsRoot.UpdateLayout();

        if (itemsRoot.ItemContainerGenerator.ContainerFromIndex(index) is not FrameworkElement rowElement)
            return;

        var combo = FindVisualChild<ComboBox>(rowElement);
        combo?.Focus();
    }
    /// <summary>
    /// Depth-first search that checks each child before descending into it, and returns the first
    /// match it reaches.
    /// </summary>
    private static T? FindVisualChild<T>(DependencyObject? parent) where T : DependencyObject
    {
        if (parent == null) return null;

        int count = System.Windows.Media.VisualTreeHelper.GetChildrenCount(parent);
        for (int i = 0; i < count; i++)
        {
            var child = System.Windows.Media.VisualTreeHelper.GetChild(parent, i);
            if (child is T match)
                return match;

            var descendant = FindVisualChild<T>(child);
            if (descendant != null)
                return descendant;
        }
        return null;
    }
    private void CommitPendingTextEdits()
    {
        if (Keyboard.FocusedElement is TextBox textBox)
            textBox.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
    }
    private void btnOK_Click(object sender, RoutedEventArgs e)
    {
        // Moving focus to OK makes the edited box lose focus and update its source; the commit
        // below covers a box that still holds focus.
        btnOK.Focus();
        CommitPendingTextEdits();

        if (HasValidationError(this))
        {
            MessageBox.Show(Properties.Resources.ValidDecimalValue, Properties.Resources.WrongValue, MessageBoxButton.OK, MessageBoxImage.Warning);
            return;
        }
        // Removes rows from the end backwards so the indices still to be visited stay valid.
        for (int i = SplitItems.Count - 1; i >= 0; i--)
        {
            if (IsEmptyRow(SplitItems[i]))
                SplitItems.RemoveAt(i);
        }
        DialogResult = true;
        Close();
    }
    /// <summary>
    /// A row counts as empty only if all three are blank: a row with just a category set is kept.
    /// </summary>
    private static bool IsEmptyRow(SplitEntry entry) => string.IsNullOrWhiteSpace(entry.Purpose) && entry.CategoryID == null && entry.Value == 0;
    private void btnCancel_Click(object sender, RoutedEventArgs e)
    {
        DialogResult = false;
        Close();
    }
    /// <summary>
    /// Walks the realized visual tree recursively and stops at the first element flagged with a
    /// validation error.
    /// </summary>
    private static bool HasValidationError(DependencyObject root)
    {
        if (System.Windows.Controls.Validation.GetHasError(root))
            return true;

        int childCount = System.Windows.Media.VisualTreeHelper.GetChildrenCount(root);
        for (int i = 0; i < childCount; i++)
        {
            if (HasValidationError(System.Windows.Media.VisualTreeHelper.GetChild(root, i)))
                return true;
        }
        return false;
    }

    #endregion Methods
}
