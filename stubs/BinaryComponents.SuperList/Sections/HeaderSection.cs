// Stands in for BinaryComponents.SuperList.Sections.HeaderSection of the BinaryComponents SuperList library, which no package registry here serves.
using System.Drawing;
using BinaryComponents.Utility.Collections;

namespace BinaryComponents.SuperList.Sections;

/// <summary>The header of a list: one header column section for each shown column.</summary>
public class HeaderSection : Section
{
    private readonly EventingList<Column> _columns;

    public HeaderSection(ISectionHost hostControl, EventingList<Column> columns)
        : base(hostControl)
    {
        _columns = columns;
    }

    internal List<HeaderColumnSection> ColumnSections { get; } = new();

    /// <summary>Paints the header's background across the whole width.</summary>
    public virtual void PaintBackground(GraphicsSettings gs, Rectangle clipRect)
    {
        Rectangle r = Rectangle;
        using (SolidBrush brush = new(SystemColors.Control))
        {
            gs.Graphics.FillRectangle(brush, r);
        }
        using (Pen pen = new(SystemColors.ControlDark))
        {
            gs.Graphics.DrawLine(pen, r.Left, r.Bottom - 1, r.Right, r.Bottom - 1);
        }
    }

    public override void Paint(GraphicsSettings gs, Rectangle clipRect)
    {
        PaintBackground(gs, clipRect);
        foreach (HeaderColumnSection section in ColumnSections)
        {
            if (section.HostBasedRectangle.IntersectsWith(clipRect))
            {
                section.Paint(gs, clipRect);
            }
        }
    }

    /// <summary>Lays the header columns out side by side from <paramref name="left"/> on; the header spans <paramref name="width"/>.</summary>
    internal void Layout(int left, int width, ListSection listSection)
    {
        ColumnSections.Clear();
        int height = Math.Max(MinimumHeight, Host.Font.Height + 8);
        foreach (Column column in _columns)
        {
            HeaderColumnSection section = Host.SectionFactory.CreateHeaderColumnSection(Host, HeaderColumnSection.DisplayMode.BoundToRowControl, column);
            section.Parent = this;
            section.Scroller = listSection;
            ColumnSections.Add(section);
            height = Math.Max(height, section.MinimumHeight);
        }
        int x = left;
        foreach (HeaderColumnSection section in ColumnSections)
        {
            section.Rectangle = new Rectangle(x, 0, section.Column.Width, height);
            x += section.Column.Width;
        }
        Rectangle = new Rectangle(0, 0, width, height);
    }
}
