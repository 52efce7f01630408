/*
 * Panel that fills its background with a forward-diagonal gradient: a fixed green pair while
 * Active, and two bralevoLib color table colors otherwise. Setting Active repaints it.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using bralevoLib;


namespace calraFen
{
    class GradientPanel : Panel
    {
        private Color mGradientTop = Color.FromArgb(193, 231, 187);
        private Color mGradientBottom = Color.FromArgb(132, 209, 123);
        private bool active = false;

        //the property through we change the panel from inactive->active paint
        public bool Active
        {
            get { return active; }
            set
            {
                active = value;
                // Invalidate makes the new color pair show on the next paint instead of waiting
                // for some other repaint.
                Invalidate();
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // LinearGradientBrush throws on a rectangle with zero width or height, so painting is
            // skipped while the panel is collapsed.
            if (ClientRectangle.Width * ClientRectangle.Height > 0)
            {
                LinearGradientBrush b = null;
                if (Active)
                {
                    b = new LinearGradientBrush(ClientRectangle,
                        mGradientTop,
                        mGradientBottom,
                        LinearGradientMode.ForwardDiagonal);
                }
                else
                    b = new LinearGradientBrush(ClientRectangle,
                        bralevoLib.bralevoLib.colorTable.ToolStripGradientBegin,
                        bralevoLib.bralevoLib.colorTable.kortoolStripEnd,
                        LinearGradientMode.ForwardDiagonal);
                e.Graphics.FillRectangle(b, ClientRectangle);
            }
        }

    }
}
