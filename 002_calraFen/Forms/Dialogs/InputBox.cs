using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace calraFen
{
    /// <summary>
    /// Asks for one value: a date when <see cref="Value"/> is given a date, a text otherwise.
    /// </summary>
    public class InputBox : Form
    {
        private readonly Label lblDescription;
        private readonly DateTimePicker dtpValue;
        private readonly TextBox tbValue;

        public InputBox()
        {
            TableLayoutPanel table = DialogLayout.Fields(this, string.Empty);
            lblDescription = DialogLayout.AddWide(table, new Label { AutoSize = true, MaximumSize = new System.Drawing.Size(Global.ScaleX(400), 0) });
            dtpValue = DialogLayout.AddWide(table, new DateTimePicker { Format = DateTimePickerFormat.Short, Visible = false });
            tbValue = DialogLayout.AddWide(table, new TextBox { Width = Global.ScaleX(240) });
            DialogLayout.Buttons(this, table, ("OK", DialogResult.OK), ("Abbrechen", DialogResult.Cancel));
        }

        /// <summary>The title of the dialog.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Title
        {
            get => Text;
            set => Text = value;
        }

        /// <summary>What is asked for, shown above the field.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Description
        {
            get => lblDescription.Text;
            set => lblDescription.Text = value;
        }

        /// <summary>The value: a <see cref="DateTime"/> when a date was given, else the text entered.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object Value
        {
            get => dtpValue.Visible ? dtpValue.Value.Date : tbValue.Text;
            set
            {
                bool isDate = value is DateTime;
                dtpValue.Visible = isDate;
                tbValue.Visible = !isDate;
                if (value is DateTime date)
                {
                    dtpValue.Value = date;
                }
                else
                {
                    tbValue.Text = Convert.ToString(value) ?? string.Empty;
                }
            }
        }
    }
}
