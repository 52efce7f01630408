// Stands in for BinaryComponents.SuperList.Sections.CellSection of the BinaryComponents SuperList library, which no package registry here serves.
using System.Drawing;
using System.Windows.Forms;
using BinaryComponents.WinFormsUtility.Drawing;

namespace BinaryComponents.SuperList.Sections;

/// <summary>The cell of one item under one column: the column's text for the item.</summary>
public class CellSection : Section
{
    public CellSection(ISectionHost host, HeaderColumnSection hcs, object item)
        : base(host)
    {
        HeaderColumnSection = hcs;
        Item = item;
    }

    public HeaderColumnSection HeaderColumnSection { get; }

    public object Item { get; }

    public RowSection RowSection => (RowSection)Parent!;

    /// <summary>Writes the column's text for the item, in the column's text colour and alignment.</summary>
    public override void Paint(GraphicsSettings gs, Rectangle clipRect)
    {
        Column column = HeaderColumnSection.Column;
        Color color = Host.TextColor;
        if (RowSection.IsSelected)
        {
            color = SystemColors.HighlightText;
        }
        else if (column.ColumnItemFontColorAccessor != null)
        {
            Color own = column.ColumnItemFontColorAccessor(Item);
            if (own != Color.Empty)
            {
                color = own;
            }
        }
        Rectangle r = HostBasedRectangle;
        r.Inflate(-3, 0);
        TextFormatFlags horizontal = column.Alignment == Alignment.Right ? TextFormatFlags.Right : TextFormatFlags.Left;
        GdiPlusEx.DrawString(gs.Graphics, column.FormattedValue(Item), Host.Font, color, r, horizontal, GdiPlusEx.VAlignment.Center);
    }
}
