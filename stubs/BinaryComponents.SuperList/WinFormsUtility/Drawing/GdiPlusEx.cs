// Stands in for BinaryComponents.WinFormsUtility.Drawing.GdiPlusEx of the BinaryComponents SuperList library, which no package registry here serves.
using System.Drawing;
using System.Windows.Forms;

namespace BinaryComponents.WinFormsUtility.Drawing;

/// <summary>Text drawing helpers of the list control.</summary>
public static class GdiPlusEx
{
    /// <summary>Where a text sits from top to bottom in its rectangle.</summary>
    public enum VAlignment
    {
        Top,
        Center,
        Bottom
    }

    /// <summary>
    /// Draws a one-line text into <paramref name="bounds"/>, cut off with an ellipsis where it is too
    /// long, placed sideways by <paramref name="horizontal"/> and from top to bottom by <paramref name="vertical"/>.
    /// </summary>
    public static void DrawString(Graphics graphics, string? text, Font font, Color color, Rectangle bounds, TextFormatFlags horizontal, VAlignment vertical)
    {
        if (string.IsNullOrEmpty(text) || bounds.Width <= 0 || bounds.Height <= 0)
        {
            return;
        }
        TextFormatFlags flags = horizontal | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix;
        flags |= vertical switch
        {
            VAlignment.Top => TextFormatFlags.Top,
            VAlignment.Bottom => TextFormatFlags.Bottom,
            _ => TextFormatFlags.VerticalCenter
        };
        TextRenderer.DrawText(graphics, text, font, bounds, color, flags);
    }
}
