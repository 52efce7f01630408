using System.Windows.Forms;

namespace calraFen
{
    /// <summary>
    /// Asks what to do with a due standing order: book it now or skip it this time, and whether to
    /// book it automatically from now on.
    /// </summary>
    public class OrderApplyForm : Form
    {
        private readonly RadioButton rbAdd;
        private readonly CheckBox cbAutoAdd;

        public OrderApplyForm()
        {
            TableLayoutPanel table = DialogLayout.Fields(this, "Dauerauftrag ausführen");
            rbAdd = DialogLayout.AddWide(table, new RadioButton { Text = "Buchung jetzt anlegen", Checked = true, AutoSize = true });
            var rbSkip = DialogLayout.AddWide(table, new RadioButton { Text = "Diesmal überspringen", AutoSize = true });
            cbAutoAdd = DialogLayout.AddWide(table, new CheckBox { Text = "Künftig automatisch anlegen", AutoSize = true });
            rbSkip.CheckedChanged += (sender, e) => cbAutoAdd.Enabled = rbAdd.Checked;
            DialogLayout.Buttons(this, table, ("OK", DialogResult.OK), ("Abbrechen", DialogResult.Cancel));
        }

        /// <summary>Whether the booking is made now; otherwise the order is skipped once.</summary>
        public bool AddOrder => rbAdd.Checked;

        /// <summary>Whether the order is booked automatically from now on.</summary>
        public bool AutoAdd => rbAdd.Checked && cbAutoAdd.Checked;
    }
}
