/*
 * Shows a path box that the user can type into or fill through a folder chooser or a file chooser.
 * After OK the caller reads SelectedPath, which is the box's text trimmed, so either a folder or a
 * file may come back, and OK does not check which.
 */
using System.IO;
using System.Windows.Forms;

namespace calraFen
{
    /// <summary>
    /// Asks where the data of an older version lie: a folder or one of its account files.
    /// </summary>
    public class FindOldVersionForm : Form
    {
        private readonly TextBox tbPath;

        public FindOldVersionForm()
        {
            TableLayoutPanel table = DialogLayout.Fields(this, "Daten einer älteren Version suchen");
            DialogLayout.AddWide(table, new Label
            {
                Text = "Wählen Sie den Ordner mit den Daten der älteren Version oder eine ihrer Kontodateien.",
                AutoSize = true,
                MaximumSize = new System.Drawing.Size(Global.ScaleX(420), 0),
            });
            // The box has the same width as the label's wrap limit, so the box and the text line
            // up.
            tbPath = DialogLayout.AddWide(table, new TextBox { Width = Global.ScaleX(420) });
            var choose = DialogLayout.AddWide(table, new FlowLayoutPanel { AutoSize = true });
            var btnFolder = new Button { Text = "Ordner wählen ...", AutoSize = true };
            var btnFile = new Button { Text = "Datei wählen ...", AutoSize = true };
            choose.Controls.Add(btnFolder);
            choose.Controls.Add(btnFile);
            btnFolder.Click += (sender, e) =>
            {
                // The folder chooser starts at the typed path only when that path is an existing
                // folder; a file path or other text starts it empty.
                using var dialog = new FolderBrowserDialog { SelectedPath = Directory.Exists(tbPath.Text) ? tbPath.Text : string.Empty };
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    tbPath.Text = dialog.SelectedPath;
                }
            };
            btnFile.Click += (sender, e) =>
            {
                // The first filter shows only .xml files; CheckFileExists makes the dialog refuse
                // a name that does not exist.
                using var dialog = new OpenFileDialog { Filter = "Kontodateien (*.xml)|*.xml|Alle Dateien (*.*)|*.*", CheckFileExists = true };
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    tbPath.Text = dialog.FileName;
                }
            };
            DialogLayout.Buttons(this, table, ("OK", DialogResult.OK), ("Abbrechen", DialogResult.Cancel));
        }

        /// <summary>The folder or file chosen.</summary>
        public string SelectedPath => tbPath.Text.Trim();
    }
}
