using System;
using System.Data;
using System.Windows.Forms;
using static calraFen.Data;

namespace calraFen
{
    /// <summary>
    /// The properties of an account: its name and owner and the bank contact that the HBCI download
    /// needs. Makes a new account, or edits one, which can also be closed from here.
    /// </summary>
    public class KontoInfo : Form
    {
        private readonly AccountsRow? account;
        private readonly (DataColumn Column, TextBox Box)[] fields;

        /// <summary>The id of the account made or edited, empty until the dialog is confirmed.</summary>
        public Guid newItemID = Guid.Empty;

        /// <summary>Set when the user chose to close the account; the dialog then ends with Cancel.</summary>
        public bool closeAccount = false;

        /// <param name="newAccount">Makes a new account (the fields start empty).</param>
        public KontoInfo(bool newAccount)
            : this(newAccount ? null : Global.CurrentAccount)
        {
        }

        /// <param name="accountId">The account to edit.</param>
        public KontoInfo(Guid accountId)
            : this(Global.dataStorage.Accounts.FindByID(accountId))
        {
        }

        private KontoInfo(AccountsRow? row)
        {
            account = row;
            var accounts = Global.dataStorage.Accounts;
            TableLayoutPanel table = DialogLayout.Fields(this,
                row == null ? "Neues Konto" : string.Format(Properties.Resources.PropertiesFor, DialogLayout.Text(row, accounts.AccountnameColumn)));
            fields = new[]
            {
                (accounts.AccountnameColumn, DialogLayout.Add(table, "Kontoname", new TextBox())),
                (accounts.OwnerColumn, DialogLayout.Add(table, "Inhaber", new TextBox())),
                (accounts.BankColumn, DialogLayout.Add(table, "Bank", new TextBox())),
                (accounts.AccountnumberColumn, DialogLayout.Add(table, "Kontonummer", new TextBox())),
                (accounts.BankCodeColumn, DialogLayout.Add(table, "Bankleitzahl", new TextBox())),
                (accounts.IbanColumn, DialogLayout.Add(table, "IBAN", new TextBox())),
                (accounts.BicColumn, DialogLayout.Add(table, "BIC", new TextBox())),
                (accounts.HbciUrlColumn, DialogLayout.Add(table, "HBCI-Adresse", new TextBox())),
                (accounts.HbciVersionColumn, DialogLayout.Add(table, "HBCI-Version", new TextBox())),
                (accounts.HbciUserIdColumn, DialogLayout.Add(table, "HBCI-Benutzerkennung", new TextBox())),
            };
            if (row != null)
            {
                foreach (var (column, box) in fields)
                {
                    box.Text = DialogLayout.Text(row, column);
                }
            }

            Button[] buttons = row == null
                ? DialogLayout.Buttons(this, table, ("OK", DialogResult.OK), ("Abbrechen", DialogResult.Cancel))
                : DialogLayout.Buttons(this, table, ("OK", DialogResult.OK), ("Abbrechen", DialogResult.Cancel), ("Konto schließen", DialogResult.Cancel));
            buttons[0].Click += (sender, e) => Apply();
            if (row != null)
            {
                buttons[2].Click += (sender, e) => closeAccount = true;
            }
        }

        private void Apply()
        {
            string name = fields[0].Box.Text.Trim();
            if (name.Length == 0)
            {
                MessageBox.Show("Bitte geben Sie einen Kontonamen ein.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                DialogResult = DialogResult.None;
                return;
            }

            AccountsRow row = account ?? Global.CreateAccount(name);
            foreach (var (column, box) in fields)
            {
                DialogLayout.SetText(row, column, box.Text);
            }
            Global.MarkAsModified(row.ID);
            newItemID = row.ID;
        }
    }
}
