/*
 * Shows the version from the assembly's informational version attribute, a link to the home page,
 * and an update check on one button. The button's first role runs the check on a worker thread and
 * reports the answer in a label. Once a newer version with a usable download link is found,
 * downloadLink is set, and from then on the same button opens that link instead.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace calraFen
{
    /// <summary>
    /// The about box: the program's name and version, and a check whether a newer version is out.
    /// </summary>
    public class info : Form
    {
        private readonly bralevoLib.bralevoUpdate update = new bralevoLib.bralevoUpdate();
        private readonly Label lblUpdate;
        private readonly Button btnCheck;
        private string? downloadLink;

        public info()
        {
            Assembly assembly = typeof(Global).Assembly;
            // Falls back to the assembly version, and to an empty string when neither is present.
            string version = assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion
                ?? assembly.GetName().Version?.ToString() ?? string.Empty;
            // Cuts any build suffix after a plus sign: 2.0.1+build7 becomes 2.0.1.
            int plus = version.IndexOf('+');
            if (plus >= 0)
            {
                version = version.Substring(0, plus);
            }

            TableLayoutPanel table = DialogLayout.Fields(this, "Info");
            DialogLayout.AddWide(table, new Label { Text = "calraFen", AutoSize = true, Font = new System.Drawing.Font(Font.FontFamily, Font.Size * 1.5f) });
            DialogLayout.AddWide(table, new Label { Text = "Version " + version, AutoSize = true });
            var home = DialogLayout.AddWide(table, new LinkLabel { Text = bralevoURLBuilder.GetURL(bralevoURLBuilder.URLTarget.Home, "About"), AutoSize = true });
            home.LinkClicked += (sender, e) => bralevoURLBuilder.OpenURL(bralevoURLBuilder.URLTarget.Home, "About");
            lblUpdate = DialogLayout.AddWide(table, new Label { AutoSize = true });
            btnCheck = DialogLayout.AddWide(table, new Button { Text = "Nach Updates suchen", AutoSize = true });
            btnCheck.Click += async (sender, e) => await CheckForUpdate();
            DialogLayout.Buttons(this, table, ("Schließen", DialogResult.Cancel));
        }

        private async Task CheckForUpdate()
        {
            // A set link means the check has already found a download, so the click only opens it.
            if (downloadLink != null)
            {
                Process.Start(new ProcessStartInfo(downloadLink) { UseShellExecute = true });
                return;
            }

            // The button stays disabled after a failed check, after an up-to-date answer, and
            // after a new version without a link; only a found link enables it again.
            btnCheck.Enabled = false;
            lblUpdate.Text = "Suche nach Updates ...";
            // The request blocks until the answer is in.
            await Task.Run(() => update.RequestCurrentAppVersion());
            // The await resumes on the UI thread, so the labels can be set directly.
            if (!update.isValidResponse)
            {
                // The response text is appended only when the update object reports an error.
                lblUpdate.Text = "Die Suche nach Updates ist fehlgeschlagen. " + (update.HasError ? update.ResponseText : string.Empty);
            }
            else if (update.ResponseHasNewVersion)
            {
                lblUpdate.Text = "Version " + update.ResponseAppVersion + " ist verfügbar.";
                downloadLink = UpdateNotice.DownloadLink(update.ResponseLink);
                if (downloadLink != null)
                {
                    btnCheck.Text = "Jetzt herunterladen";
                    btnCheck.Enabled = true;
                }
            }
            else
            {
                lblUpdate.Text = "Sie verwenden die aktuelle Version.";
            }
        }
    }
}
