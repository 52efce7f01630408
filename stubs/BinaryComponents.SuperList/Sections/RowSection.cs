// Stands in for BinaryComponents.SuperList.Sections.RowSection of the BinaryComponents SuperList library, which no package registry here serves.
using System.Drawing;
using System.Windows.Forms;

namespace BinaryComponents.SuperList.Sections;

/// <summary>The row of one item: a cell section under each header column.</summary>
public class RowSection : Section
{
    public RowSection(ListControl listControl, RowIdentifier rowIdentifier, HeaderSection headerSection, int position)
        : base(listControl)
    {
        ListControl = listControl;
        RowIdentifier = rowIdentifier;
        HeaderSection = headerSection;
        Position = position;
    }

    public RowIdentifier RowIdentifier { get; }

    /// <summary>The item that the row shows; null for a group row.</summary>
    public object? Item => RowIdentifier.LastColumn == null ? RowIdentifier.Items[0] : null;

    /// <summary>Whether the row is the list's focused row.</summary>
    public bool IsFocused => RowIdentifier.Equals(ListControl.FocusedItem);

    internal ListControl ListControl { get; }

    internal HeaderSection HeaderSection { get; }

    /// <summary>The row's place in the list, counted from 0.</summary>
    internal int Position { get; }

    /// <summary>The width of the group indent left of the row.</summary>
    internal int IndentWidth { get; set; }

    internal List<CellSection> Cells { get; } = new();

    internal bool IsSelected => ListControl.SelectedItems.Contains(RowIdentifier);

    /// <summary>Makes the row's cells, one under each header column.</summary>
    internal virtual void CreateCells()
    {
        Cells.Clear();
        foreach (HeaderColumnSection column in HeaderSection.ColumnSections)
        {
            CellSection cell = ListControl.SectionFactory.CreateCellSection(ListControl, column, RowIdentifier.Items[0]);
            cell.Parent = this;
            cell.Scroller = Scroller;
            cell.ScrollsVertically = true;
            Cells.Add(cell);
        }
    }

    internal virtual int PreferredHeight()
    {
        int height = Math.Max(MinimumHeight, Host.Font.Height + 4);
        foreach (CellSection cell in Cells)
        {
            height = Math.Max(height, cell.MinimumHeight);
        }
        return height;
    }

    /// <summary>Puts the cells under their header columns, once the row has its rectangle.</summary>
    internal void LayoutCells()
    {
        for (int i = 0; i < Cells.Count; i++)
        {
            Rectangle column = HeaderSection.ColumnSections[i].Rectangle;
            Cells[i].Rectangle = new Rectangle(column.X, Rectangle.Y, column.Width, Rectangle.Height);
        }
    }

    /// <summary>Paints the row's background (selected, alternating, group indent), its cells and the focus frame.</summary>
    public override void Paint(GraphicsSettings gs, Rectangle clipRect)
    {
        Rectangle r = HostBasedRectangle;
        Color back = ListControl.BackColor;
        if (IsSelected)
        {
            back = SystemColors.Highlight;
        }
        else if (ListControl.AlternatingRowColor != Color.Empty && Position % 2 == 1)
        {
            back = ListControl.AlternatingRowColor;
        }
        using (SolidBrush brush = new(back))
        {
            gs.Graphics.FillRectangle(brush, r.X + IndentWidth, r.Y, r.Width - IndentWidth, r.Height);
        }
        if (IndentWidth > 0)
        {
            using SolidBrush indent = new(ListControl.IndentColor);
            gs.Graphics.FillRectangle(indent, r.X, r.Y, IndentWidth, r.Height);
        }
        foreach (CellSection cell in Cells)
        {
            if (cell.HostBasedRectangle.IntersectsWith(clipRect))
            {
                cell.Paint(gs, clipRect);
            }
        }
        if (IsFocused && ListControl.Focused)
        {
            ControlPaint.DrawFocusRectangle(gs.Graphics, new Rectangle(r.X + IndentWidth, r.Y, r.Width - IndentWidth, r.Height));
        }
    }
}
