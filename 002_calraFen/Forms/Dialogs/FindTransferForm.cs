/*
 * Fills a list with a placeholder text at index 0 for a new counter-booking, followed by each row
 * found by FindContraEntry wrapped in a Candidate, whose ToString gives the shown line.
 * SelectedRow casts the selection to Candidate, so both the placeholder string and an empty
 * selection yield null.
 */
using System.Linq;
using System.Windows.Forms;
using static calraFen.Data;

namespace calraFen
{
    /// <summary>
    /// Lets the user pick the other half of a transfer among the bookings that may be it, or choose to
    /// have a new one made.
    /// </summary>
    public class FindTransferForm : Form
    {
        private readonly ListBox lbCandidates;

        public FindTransferForm(EntriesRow row)
        {
            TableLayoutPanel table = DialogLayout.Fields(this, Properties.Resources.Transfer);
            DialogLayout.AddWide(table, new Label
            {
                Text = "Gegenbuchung im anderen Konto auswählen oder neu anlegen:",
                AutoSize = true,
            });
            lbCandidates = DialogLayout.AddWide(table, new ListBox { Width = Global.ScaleX(480), Height = Global.ScaleY(160) });
            lbCandidates.Items.Add("(neue Gegenbuchung anlegen)");
            foreach (EntriesRow candidate in Global.dataStorage.FindContraEntry(row))
            {
                lbCandidates.Items.Add(new Candidate(candidate));
            }
            // Preselects the first candidate when there is one: with three candidates Count is 4
            // and index 1 is chosen; with none, only the placeholder remains at index 0.
            lbCandidates.SelectedIndex = lbCandidates.Items.Count > 1 ? 1 : 0;
            // Double-clicking an item confirms it the way OK does.
            lbCandidates.DoubleClick += (sender, e) => DialogResult = DialogResult.OK;
            DialogLayout.Buttons(this, table, ("OK", DialogResult.OK), ("Abbrechen", DialogResult.Cancel));
        }

        /// <summary>The booking chosen as the other half, or null for a new one.</summary>
        public EntriesRow? SelectedRow => (lbCandidates.SelectedItem as Candidate)?.Row;

        private sealed class Candidate
        {
            public Candidate(EntriesRow row)
            {
                Row = row;
            }

            public EntriesRow Row { get; }

            public override string ToString()
            {
                var entries = Global.dataStorage.Entries;
                AccountsRow? account = Global.dataStorage.Accounts.FindByID(Row.AccountID);
                string accountName = account == null ? string.Empty : DialogLayout.Text(account, Global.dataStorage.Accounts.AccountnameColumn);
                // Joins the non-empty parts with three spaces, so a missing account, recipient or
                // purpose leaves no gap. For example, a date, an empty account name, a recipient,
                // no purpose and a value give date   recipient   value.
                return string.Join("   ", new[]
                {
                    Row.Date.ToShortDateString(),
                    accountName,
                    DialogLayout.Text(Row, entries.RecipientColumn),
                    DialogLayout.Text(Row, entries.PurposeColumn),
                    Row.Value.ToString(Global.NumberFormat),
                }.Where(part => part.Length > 0));
            }
        }
    }
}
