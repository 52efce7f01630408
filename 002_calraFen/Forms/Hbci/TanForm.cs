using System.Windows.Forms;

namespace calraFen.Hbci
{
    /// <summary>
    /// Asks for the TAN the bank wants to release the statement.
    /// </summary>
    public class TanForm : Form
    {
        private readonly TextBox tbTan;

        public TanForm()
        {
            TableLayoutPanel table = DialogLayout.Fields(this, "TAN");
            tbTan = DialogLayout.Add(table, "TAN", new TextBox());
            DialogLayout.Buttons(this, table, ("OK", DialogResult.OK), ("Abbrechen", DialogResult.Cancel));
        }

        /// <summary>The TAN entered.</summary>
        public string Pin => tbTan.Text.Trim();
    }
}
