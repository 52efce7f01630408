using System.Collections.Generic;
using System.Windows.Forms;
using static calraFen.Data;

namespace calraFen
{
    /// <summary>
    /// Asks whether to save the accounts changed since they were last saved: Yes saves them, No
    /// leaves them, Cancel goes back.
    /// </summary>
    public class SaveFilesDialog : Form
    {
        private readonly ListBox lbAccounts;

        /// <summary>The changed accounts, as found by <see cref="RequestSave"/>.</summary>
        public List<AccountsRow> modifiedRows = new List<AccountsRow>();

        public SaveFilesDialog()
        {
            TableLayoutPanel table = DialogLayout.Fields(this, "Änderungen speichern");
            DialogLayout.AddWide(table, new Label { Text = "Diese Konten wurden geändert. Sollen sie gespeichert werden?", AutoSize = true });
            lbAccounts = DialogLayout.AddWide(table, new ListBox { Width = Global.ScaleX(320), Height = Global.ScaleY(140), SelectionMode = SelectionMode.None });
            DialogLayout.Buttons(this, table, ("Speichern", DialogResult.Yes), ("Nicht speichern", DialogResult.No), ("Abbrechen", DialogResult.Cancel));
        }

        /// <summary>Finds the changed accounts; true when there is one to save.</summary>
        public bool RequestSave()
        {
            modifiedRows.Clear();
            lbAccounts.Items.Clear();
            foreach (var id in Global.ModifiedAccounts)
            {
                AccountsRow? account = Global.dataStorage.Accounts.FindByID(id);
                if (account != null)
                {
                    modifiedRows.Add(account);
                    lbAccounts.Items.Add(DialogLayout.Text(account, Global.dataStorage.Accounts.AccountnameColumn));
                }
            }
            return modifiedRows.Count > 0;
        }
    }
}
