using System;
using System.Windows.Forms;

namespace calraFen
{
    /// <summary>
    /// The Save and Cancel buttons under the entry fields of the entry list.
    /// </summary>
    public class SaveCancelControl : UserControl
    {
        private readonly Button btnSave;
        private readonly Button btnCancel;

        public SaveCancelControl()
        {
            btnSave = new Button { Text = "Speichern", AutoSize = true };
            btnCancel = new Button { Text = "Abbrechen", AutoSize = true, Enabled = false };
            var row = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.RightToLeft };
            row.Controls.Add(btnCancel);
            row.Controls.Add(btnSave);
            Controls.Add(row);
            btnSave.Click += (sender, e) => Save?.Invoke(this, EventArgs.Empty);
            btnCancel.Click += (sender, e) => Cancel?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Raised when Save is clicked.</summary>
        public event EventHandler? Save;

        /// <summary>Raised when Cancel is clicked.</summary>
        public event EventHandler? Cancel;

        /// <summary>Allows Cancel, which is offered only while an entry is edited.</summary>
        public void EnableCancel(bool allow)
        {
            btnCancel.Enabled = allow;
        }
    }
}
