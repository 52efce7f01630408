// Stands in for bralevoTabControl of the product maker's bralevoLib library, which no package registry serves.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace bralevoLib;

/// <summary>
/// A tab control whose tabs share its width and are drawn in the colours of <see cref="bralevoLib.colorTable"/>.
/// </summary>
public class bralevoTabControl : TabControl
{
    /// <summary>Switches to tabs of equal width drawn by the control itself.</summary>
    public void Init()
    {
        SizeMode = TabSizeMode.Fixed;
        DrawMode = TabDrawMode.OwnerDrawFixed;
        Resize();
    }

    /// <summary>Gives every tab the same share of the control's width.</summary>
    public new void Resize()
    {
        if (TabCount == 0 || Width <= 0)
        {
            return;
        }
        int rows = Multiline ? Math.Max(1, RowCount) : 1;
        int perRow = (TabCount + rows - 1) / rows;
        int width = Math.Max(20, (Width - 6) / perRow - 1);
        if (ItemSize.Width != width)
        {
            ItemSize = new Size(width, ItemSize.Height);
        }
    }

    protected override void OnDrawItem(DrawItemEventArgs e)
    {
        base.OnDrawItem(e);
        Rectangle bounds = GetTabRect(e.Index);
        bool selected = e.Index == SelectedIndex;
        using (var brush = new SolidBrush(selected ? bralevoLib.colorTable.ToolStripGradientBegin : bralevoLib.colorTable.kortoolStripEnd))
        {
            e.Graphics.FillRectangle(brush, bounds);
        }
        TextRenderer.DrawText(e.Graphics, TabPages[e.Index].Text, Font, bounds,
            selected ? bralevoLib.colorTable.LinkLabelTextColor : ForeColor,
            TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
    }
}
