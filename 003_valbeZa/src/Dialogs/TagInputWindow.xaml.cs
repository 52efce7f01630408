/*
 * Edits tag values with a single combo box, or one tag per line in a multi-line text box when
 * isMultiValue is set. The combo box lists the global tags, and Values is assigned only when OK is
 * clicked.
 */
using System.Windows;
using calraFen;
using valbeZa.Properties;

namespace valbeZa.Dialogs;

/// <summary>
/// Setzt Tag
/// </summary>
public partial class TagInputWindow : Window
{
    #region Fields (2)

    private readonly bool _isMultiValue;

    public string[] Values { get; private set; }

    #endregion Fields

    #region Constructors (1)

    public TagInputWindow(string[] currentValues, bool isMultiValue)
    {
        _isMultiValue = isMultiValue;
        InitializeComponent();

        // Casts each global tag to string; a null tag collection gives an empty list.
        var list = Global.tags?.Cast<string>().ToList() ?? [];
        comboTag.ItemsSource = list;

        if (isMultiValue)
        {
            comboTag.Visibility = Visibility.Collapsed;
            textMultiTag.Visibility = Visibility.Visible;
            textMultiTag.Text = string.Join(Environment.NewLine, currentValues);
            lblMultiValueHint.Visibility = Visibility.Visible;
            Loaded += (_, _) => { textMultiTag.SelectAll(); textMultiTag.Focus(); };
        }
        else
        {
            // In single mode only the first current value is shown.
            comboTag.Text = currentValues.Length > 0 ? currentValues[0] : "";
            Loaded += (_, _) => comboTag.Focus();
        }
    }

    #endregion Constructors

    #region Methods (1)

    private void BtnOK_Click(object sender, RoutedEventArgs e)
    {
        if (_isMultiValue)
            Values = textMultiTag.Text.Trim().Split(['\r', '\n'], StringSplitOptions.RemoveEmptyEntries);
        else
            Values = [comboTag.Text];
        DialogResult = true;
    }

    #endregion Methods
}
