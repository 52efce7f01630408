using System;
using System.Linq;
using System.Windows.Forms;
using bralevoHelper;
using static calraFen.Data;

namespace calraFen
{
    /// <summary>
    /// Lets the user pick the account to move bookings to: any account but the one they are in.
    /// </summary>
    public class SelectAccount : Form
    {
        private readonly ListBox lbAccounts;

        public SelectAccount(Guid currentAccountId)
        {
            TableLayoutPanel table = DialogLayout.Fields(this, Properties.Resources.SelectAccount);
            lbAccounts = DialogLayout.AddWide(table, new ListBox { Width = Global.ScaleX(300), Height = Global.ScaleY(200) });
            foreach (AccountsRow account in Global.dataStorage.Accounts.InDisplayOrder().Where(a => a.ID != currentAccountId))
            {
                lbAccounts.Items.Add(new bralevoItem<Guid>(DialogLayout.Text(account, Global.dataStorage.Accounts.AccountnameColumn), account.ID));
            }
            if (lbAccounts.Items.Count > 0)
            {
                lbAccounts.SelectedIndex = 0;
            }
            lbAccounts.DoubleClick += (sender, e) => DialogResult = DialogResult.OK;
            DialogLayout.Buttons(this, table, ("OK", DialogResult.OK), ("Abbrechen", DialogResult.Cancel));
        }

        /// <summary>The account chosen, null when there is none.</summary>
        public Guid? TargetAccountID => (lbAccounts.SelectedItem as bralevoItem<Guid>)?.ID;
    }
}
