// Stands in for BinaryComponents.SuperList.Sections.HeaderColumnSection of the BinaryComponents SuperList library, which no package registry here serves.
using System.Drawing;
using System.Windows.Forms;
using BinaryComponents.WinFormsUtility.Drawing;

namespace BinaryComponents.SuperList.Sections;

/// <summary>The header of one column: caption and sort arrow; a click sorts, its right edge sizes the column.</summary>
public class HeaderColumnSection : Section
{
    /// <summary>Where the header column is shown.</summary>
    public enum DisplayMode
    {
        /// <summary>In the list's header, above the column's cells.</summary>
        BoundToRowControl
    }

    public HeaderColumnSection(ISectionHost host, DisplayMode displayMode, Column column)
        : base(host)
    {
        Mode = displayMode;
        Column = column;
    }

    public DisplayMode Mode { get; }

    public Column Column { get; }

    /// <summary>Whether the column can be dragged onto another header column to move it there.</summary>
    public bool CanDrag { get; set; } = true;

    /// <summary>Whether the left mouse button is held down on this header column.</summary>
    public bool LeftMouseButtonPressed { get; internal set; }

    protected int ArrowWidth => 8;

    protected int ArrowSpaceXMargin => 4;

    public override void Paint(GraphicsSettings gs, Rectangle clipRect)
    {
        Rectangle r = HostBasedRectangle;
        DrawBox(gs.Graphics, r);
        r.X += 2;
        r.Width -= 2 + ArrowWidth + ArrowSpaceXMargin * 2;
        DrawCaption(gs, r);
        DrawSortArrow(gs, r);
    }

    /// <summary>Paints the header column's box, sunken while the mouse button is held on it.</summary>
    protected void DrawBox(Graphics graphics, Rectangle r)
    {
        using (SolidBrush brush = new(LeftMouseButtonPressed ? SystemColors.ControlDark : SystemColors.Control))
        {
            graphics.FillRectangle(brush, r);
        }
        using Pen pen = new(SystemColors.ControlDark);
        graphics.DrawLine(pen, r.Right - 1, r.Top + 3, r.Right - 1, r.Bottom - 4);
        graphics.DrawLine(pen, r.Left, r.Bottom - 1, r.Right, r.Bottom - 1);
    }

    /// <summary>Writes the column's caption into <paramref name="r"/>, placed as the column's texts are.</summary>
    protected void DrawCaption(GraphicsSettings gs, Rectangle r)
    {
        TextFormatFlags horizontal = Column.Alignment == Alignment.Right ? TextFormatFlags.Right : TextFormatFlags.Left;
        GdiPlusEx.DrawString(gs.Graphics, Column.Caption, Host.Font, Host.TextColor, r, horizontal, GdiPlusEx.VAlignment.Center);
    }

    /// <summary>Draws the column's sort arrow just right of <paramref name="r"/>: up when ascending, down when descending.</summary>
    protected void DrawSortArrow(GraphicsSettings gs, Rectangle r)
    {
        if (Column.SortOrder == SortOrder.None)
        {
            return;
        }
        int left = r.Right + ArrowSpaceXMargin;
        int middle = r.Top + r.Height / 2;
        int half = ArrowWidth / 2;
        Point[] arrow = Column.SortOrder == SortOrder.Ascending
            ? new[] { new Point(left, middle + half / 2), new Point(left + ArrowWidth, middle + half / 2), new Point(left + half, middle - half / 2) }
            : new[] { new Point(left, middle - half / 2), new Point(left + ArrowWidth, middle - half / 2), new Point(left + half, middle + half / 2) };
        using SolidBrush brush = new(SystemColors.ControlDarkDark);
        gs.Graphics.FillPolygon(brush, arrow);
    }
}
