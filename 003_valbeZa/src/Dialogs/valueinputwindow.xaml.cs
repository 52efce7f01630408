using System;
using System.Windows;

namespace valbeZa.Dialogs
{
    /// <summary>
    /// Small modal dialog for entering one or multiple values of a Multi Value Field.
    /// </summary>
    public partial class ValueInputWindow : Window
    {
        private readonly bool _isMultiValue;

        /// <summary>
        /// The entered values.
        /// </summary>
        public string[] Values { get; private set; }

        public ValueInputWindow(string[] currentValues, bool isMultiValue)
        {
            _isMultiValue = isMultiValue;
            InitializeComponent();

            if (isMultiValue)
            {
                // Multi Value Field: several entries at once, one per line
                textValue.AcceptsReturn = true;
                textValue.MinLines = 3;
                textValue.MaxLines = 8;
                textValue.VerticalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Auto;
                textValue.Text = string.Join(Environment.NewLine, currentValues);

                lblMultiValueHint.Visibility = Visibility.Visible;
            }
            else
            {
                // An empty currentValues array gives an empty box. currentValues must not be null
                // in either mode.
                textValue.Text = currentValues.Length > 0 ? currentValues[0] : "";
            }

            // Deferred to Loaded so the box can take focus once the window is shown. SelectAll
            // lets typing replace the prefilled text.
            Loaded += (_, _) =>
            {
                textValue.SelectAll();
                textValue.Focus();
            };
        }

        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            if (_isMultiValue)
            {
                // Trim first, then split on both CR and LF with RemoveEmptyEntries, so a Windows
                // line break leaves no empty entry and blank lines are dropped. Spaces inside a
                // line are kept, e.g. "x \r\n\r\n y" gives ["x ", " y"]. All-blank text gives an
                // empty array.
                Values = textValue.Text.Trim().Split(['\r', '\n'], StringSplitOptions.RemoveEmptyEntries);
            }
            else
            {
                // Single values are taken verbatim – internal spaces and commas
                // are part of the value and must not be split
                Values = [textValue.Text];
            }

            // Setting DialogResult closes the modal window and makes ShowDialog return true.
            DialogResult = true;
        }
    }
}
