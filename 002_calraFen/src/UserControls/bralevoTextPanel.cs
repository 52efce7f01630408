/*
 * Panel that, while ShowText is on and InfoText is not empty, draws a band at the top with a
 * gradient, bevel lines and centered text.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using bralevoLib;

namespace calraFen
{
	class bralevoTextPanel : Panel
	{
		private int m_leftPadding = 20;
		private string m_InfoText = "";
		private bool m_showText;
		public string InfoText
		{
			get { return m_InfoText; }
			// Does not call Invalidate, so new text shows only on the next repaint.
			set { m_InfoText = value; }
		}

		public bool ShowText
		{
			get { return m_showText; }
			set
			{
				// Repaints only when the value actually changes.
				if (m_showText == value)
					return;

				m_showText = value;
				Invalidate();
			}
		}

		public bralevoTextPanel()
		{

		}

		protected override void OnResize(EventArgs eventargs)
		{
			base.OnResize(eventargs);
			// Repaints on every resize so that the band's width follows the panel.
			Invalidate();
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			base.OnPaintBackground(e);
			if (m_showText && !String.IsNullOrEmpty(this.InfoText))
			{
				e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
				StringFormat sf = new StringFormat(StringFormatFlags.NoWrap);
				sf.LineAlignment = StringAlignment.Center;
				sf.Alignment = StringAlignment.Center;
				// The band starts at x = 10, reaches the right edge and is m_leftPadding (20 px)
				// tall, despite the field's name.
				Rectangle rec = new Rectangle(10, 0, this.Width - 10, m_leftPadding);

				// отрисовка
				e.Graphics.FillRectangle(new LinearGradientBrush(rec, base.BackColor, bralevoLib.bralevoLib.colorTable.kortoolStripEnd, LinearGradientMode.ForwardDiagonal), rec);

				Pen pn = new Pen(new SolidBrush(Color.FromArgb(254, 254, 254)));
				Pen pn1 = new Pen(bralevoLib.bralevoLib.colorTable.OverflowButtonGradientEnd);
				// The dark lines form the bottom and outer sides, and the near-white lines just
				// inside them form a bevel.
				e.Graphics.DrawLine(pn1, rec.Left, rec.Bottom, rec.Right, rec.Bottom);

				e.Graphics.DrawLine(pn, rec.Left, rec.Bottom - 1, rec.Right, rec.Bottom - 1);
				e.Graphics.DrawLine(pn, rec.Left + 1, rec.Top, rec.Left + 1, rec.Bottom - 1);
				e.Graphics.DrawLine(pn, rec.Right - 2, rec.Top, rec.Right - 2, rec.Bottom - 1);

				e.Graphics.DrawLine(pn1, rec.Left, rec.Top, rec.Left, rec.Bottom - 1);
				e.Graphics.DrawLine(pn1, rec.Right - 1, rec.Top, rec.Right - 1, rec.Bottom - 1);


				// Text is centered both ways and never wraps, so long text is cut at the band's
				// edges.
				e.Graphics.DrawString(InfoText, this.Font, new SolidBrush(bralevoLib.bralevoLib.colorTable.LinkLabelTextColor), rec, sf);

				e.Graphics.ResetTransform();
			}
		}
	}
}
