/*
 * Builds a dialog with two options. When Drucken is clicked, it writes the list with HTMLExport to
 * a fresh HTML file in the temp folder and starts that file with the shell's print verb. If
 * writing or starting fails, the error is shown and the dialog stays open, so the user can try
 * again or cancel.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using calraFen.Export;

namespace calraFen
{
    /// <summary>
    /// Prints the entry list: writes its rows, all or the selected ones, with or without group
    /// headings, as a page and hands it to the system's printing.
    /// </summary>
    public class Print : Form
    {
        private readonly BinaryComponents.SuperList.ListControl list;
        private readonly CheckBox cbGroups;
        private readonly CheckBox cbSelectionOnly;

        public Print(BinaryComponents.SuperList.ListControl list)
        {
            this.list = list;
            TableLayoutPanel table = DialogLayout.Fields(this, "Drucken");
            // Groups can be printed only when the list has grouped columns, and in that case the
            // option is on by default.
            cbGroups = DialogLayout.AddWide(table, new CheckBox
            {
                Text = "Gruppen drucken",
                AutoSize = true,
                Checked = list.Columns.GroupedItems.Count > 0,
                Enabled = list.Columns.GroupedItems.Count > 0,
            });
            cbSelectionOnly = DialogLayout.AddWide(table, new CheckBox
            {
                Text = "Nur markierte Vorgänge",
                AutoSize = true,
                Enabled = list.SelectedItems.Any(row => row.LastColumn == null),
            });
            Button[] buttons = DialogLayout.Buttons(this, table, ("Drucken", DialogResult.OK), ("Abbrechen", DialogResult.Cancel));
            buttons[0].Click += (sender, e) => PrintList();
        }

        private void PrintList()
        {
            // A new GUID in the N format, 32 hex digits without hyphens, gives each print its own
            // file name.
            string path = Path.Combine(Path.GetTempPath(), "calraFen-" + Guid.NewGuid().ToString("N") + ".html");
            try
            {
                new HTMLExport(path).ExportList(list, cbGroups.Checked, cbSelectionOnly.Checked);
                Process.Start(new ProcessStartInfo(path) { UseShellExecute = true, Verb = "print" });
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, Properties.Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // None overrides the OK result that the Drucken button has set, which keeps the
                // dialog open.
                DialogResult = DialogResult.None;
            }
        }
    }
}
