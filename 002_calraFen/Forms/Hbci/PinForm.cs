using System.Windows.Forms;

namespace calraFen.Hbci
{
    /// <summary>
    /// Asks for the PIN of the online banking access before the statement is fetched.
    /// </summary>
    public class PinForm : Form
    {
        private readonly TextBox tbPin;

        public PinForm()
        {
            TableLayoutPanel table = DialogLayout.Fields(this, "PIN");
            tbPin = DialogLayout.Add(table, "PIN", new TextBox { UseSystemPasswordChar = true });
            DialogLayout.Buttons(this, table, ("OK", DialogResult.OK), ("Abbrechen", DialogResult.Cancel));
        }

        /// <summary>The PIN entered.</summary>
        public string Pin => tbPin.Text;
    }
}
