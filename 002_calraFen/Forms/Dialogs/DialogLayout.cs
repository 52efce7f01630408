using System;
using System.Windows.Forms;

namespace calraFen
{
    /// <summary>
    /// The layout of the small dialogs of the old screens: a column of labelled fields above a row of
    /// buttons, sized to its content.
    /// </summary>
    internal static class DialogLayout
    {
        /// <summary>
        /// Makes the form a fixed dialog with the given title that holds a grid of two columns
        /// (label, field) and returns the grid.
        /// </summary>
        public static TableLayoutPanel Fields(Form form, string title)
        {
            form.Text = title;
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.MinimizeBox = false;
            form.MaximizeBox = false;
            form.ShowInTaskbar = false;
            form.StartPosition = FormStartPosition.CenterParent;
            form.AutoSize = true;
            form.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            var table = new TableLayoutPanel
            {
                ColumnCount = 2,
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                Padding = new Padding(8),
            };
            form.Controls.Add(table);
            return table;
        }

        /// <summary>Adds a row of a label and a field at least 240 pixels wide.</summary>
        public static T Add<T>(TableLayoutPanel table, string label, T field) where T : Control
        {
            table.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
            field.Width = Math.Max(field.Width, Global.ScaleX(240));
            table.Controls.Add(field);
            return field;
        }

        /// <summary>Adds a control over both columns.</summary>
        public static T AddWide<T>(TableLayoutPanel table, T control) where T : Control
        {
            table.Controls.Add(control);
            table.SetColumnSpan(control, 2);
            return control;
        }

        /// <summary>
        /// Adds a row of buttons at the bottom, each closing the form with its result; the first is the
        /// accept button and the one closing with Cancel the cancel button.
        /// </summary>
        public static Button[] Buttons(Form form, TableLayoutPanel table, params (string Text, DialogResult Result)[] buttons)
        {
            var row = new FlowLayoutPanel
            {
                FlowDirection = FlowDirection.RightToLeft,
                AutoSize = true,
                Dock = DockStyle.Fill,
                Margin = new Padding(0, Global.ScaleY(8), 0, 0),
            };
            var created = new Button[buttons.Length];
            for (int i = buttons.Length - 1; i >= 0; i--)
            {
                created[i] = new Button { Text = buttons[i].Text, DialogResult = buttons[i].Result, AutoSize = true };
                row.Controls.Add(created[i]);
                if (buttons[i].Result == DialogResult.Cancel)
                {
                    form.CancelButton = created[i];
                }
            }
            if (created.Length > 0)
            {
                form.AcceptButton = created[0];
            }
            AddWide(table, row);
            return created;
        }

        /// <summary>The text of a row's column, empty when it holds none.</summary>
        public static string Text(System.Data.DataRow row, System.Data.DataColumn column)
            => row.IsNull(column) ? string.Empty : Convert.ToString(row[column]) ?? string.Empty;

        /// <summary>Sets a row's column to the text, or to none when the text is empty.</summary>
        public static void SetText(System.Data.DataRow row, System.Data.DataColumn column, string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                row[column] = DBNull.Value;
            }
            else
            {
                row[column] = text.Trim();
            }
        }
    }
}
