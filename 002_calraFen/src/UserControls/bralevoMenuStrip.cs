/*
 * ToolStrip with a fixed 35 px height, 2 px padding, no grip and black text. Its OnPaint only
 * calls the base, and the text box subclass adds nothing.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using bralevoLib;

namespace calraFen
{
	class bralevoMenuStrip:ToolStrip
	{
		public bralevoMenuStrip()
		{
			this.Padding = new Padding(2);
			// AutoSize is turned off so that the fixed Height is kept.
			this.AutoSize = false;
			this.Height = 35;
			this.GripStyle = ToolStripGripStyle.Hidden;
			this.ForeColor = Color.Black;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
		}

	}

	class bralevoToolStripTextBox : ToolStripTextBox
	{
		public bralevoToolStripTextBox()
		{
			
		}
	}
}
