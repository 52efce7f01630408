// Stands in for BinaryComponents.SuperList.Sections.ListSection of the BinaryComponents SuperList library, which no package registry here serves.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using BinaryComponents.Utility;

namespace BinaryComponents.SuperList.Sections;

/// <summary>
/// The whole list: the header and the rows below it. It sorts and groups the items, makes a row
/// section for each item and a group section above each group, and scrolls them.
/// </summary>
public class ListSection : Section, ILayoutController
{
    public ListSection(ListControl listControl)
        : base(listControl)
    {
        ListControl = listControl;
    }

    /// <summary>How far each group level moves its rows to the right.</summary>
    public int GroupIndent { get; set; } = 10;

    internal ListControl ListControl { get; }

    internal HeaderSection? HeaderSection { get; private set; }

    internal List<RowSection> Rows { get; } = new();

    /// <summary>The height of the header as shown (0 while the header is hidden).</summary>
    internal int HeaderHeight => ListControl.ShowHeaderSection && HeaderSection != null ? HeaderSection.Rectangle.Height : 0;

    int ILayoutController.CurrentHorizontalScrollPosition => -ListControl.AutoScrollPosition.X;

    int ILayoutController.CurrentVerticalScrollPosition => -ListControl.AutoScrollPosition.Y;

    /// <summary>Makes the header and the rows anew from the list's columns and items.</summary>
    internal void Layout()
    {
        SectionFactory factory = ListControl.SectionFactory;
        ColumnList columns = ListControl.Columns;
        int clientWidth = ListControl.ClientSize.Width;
        Rectangle = ListControl.ClientRectangle;

        int indent = columns.GroupedItems.Count * GroupIndent;
        int columnsWidth = indent + columns.VisibleItems.Sum(column => column.Width);
        int rowWidth = Math.Max(columnsWidth, clientWidth);

        HeaderSection header = factory.CreateHeaderSection(ListControl, columns.VisibleItems);
        header.Parent = this;
        header.LayoutController = this;
        header.Layout(indent, clientWidth, this);
        HeaderSection = header;

        Rows.Clear();
        int y = HeaderHeight;
        int position = 0;
        foreach ((RowIdentifier identifier, int level) in ArrangeRows())
        {
            RowSection row = identifier.LastColumn == null
                ? factory.CreateRowSection(ListControl, identifier, header, position)
                : factory.CreateGroupSection(ListControl, identifier, header, position, level * GroupIndent);
            row.Parent = this;
            row.LayoutController = this;
            row.Scroller = this;
            row.ScrollsVertically = true;
            if (identifier.LastColumn == null)
            {
                row.IndentWidth = indent;
            }
            row.CreateCells();
            int height = row.PreferredHeight();
            row.Rectangle = new Rectangle(0, y, rowWidth, height);
            row.LayoutCells();
            Rows.Add(row);
            y += height;
            position++;
        }
        ListControl.SetContentSize(new Size(columnsWidth, y));
    }

    /// <summary>Paints the list's background, the rows in view and the header above them.</summary>
    public override void Paint(GraphicsSettings gs, Rectangle clipRect)
    {
        Graphics graphics = gs.Graphics;
        using (SolidBrush brush = new(ListControl.BackColor))
        {
            graphics.FillRectangle(brush, Rectangle);
        }

        int headerHeight = HeaderHeight;
        GraphicsState state = graphics.Save();
        graphics.SetClip(new Rectangle(0, headerHeight, Rectangle.Width, Math.Max(0, Rectangle.Height - headerHeight)), CombineMode.Intersect);
        foreach (RowSection row in Rows)
        {
            Rectangle r = row.HostBasedRectangle;
            if (r.Bottom <= headerHeight)
            {
                continue;
            }
            if (r.Top >= Rectangle.Bottom)
            {
                break;
            }
            if (r.IntersectsWith(clipRect))
            {
                row.Paint(gs, clipRect);
            }
        }
        graphics.Restore(state);

        if (headerHeight > 0)
        {
            HeaderSection!.Paint(gs, clipRect);
        }
    }

    /// <summary>
    /// The rows in the order shown: the items sorted by their grouped columns (each in its group sort
    /// order), then by the sorted column, then by the list's ObjectComparer; above each run of items
    /// with one group value a group row, nested by the order of the grouped columns.
    /// </summary>
    private List<(RowIdentifier Row, int Level)> ArrangeRows()
    {
        ColumnList columns = ListControl.Columns;
        List<Column> grouped = columns.GroupedItems.ToList();
        Column? sorted = columns.VisibleItems.FirstOrDefault(column => column.SortOrder != SortOrder.None)
            ?? columns.FirstOrDefault(column => column.SortOrder != SortOrder.None);

        List<(Column Column, int Direction)> keys = grouped
            .Select(column => (column, column.GroupSortOrder == SortOrder.Descending ? -1 : 1))
            .ToList();
        if (sorted != null)
        {
            keys.Add((sorted, sorted.SortOrder == SortOrder.Descending ? -1 : 1));
        }

        System.Collections.IComparer? objectComparer = ListControl.Items.ObjectComparer;
        var entries = ListControl.Items
            .Select((item, index) => (Item: item, Index: index, Values: keys.Select(key => key.Column.ColumnItemAccessor(item)).ToArray()))
            .ToList();
        entries.Sort((a, b) =>
        {
            for (int i = 0; i < keys.Count; i++)
            {
                int result = ValueComparer.Compare(a.Values[i], b.Values[i]) * keys[i].Direction;
                if (result != 0)
                {
                    return result;
                }
            }
            int byObject = objectComparer?.Compare(a.Item, b.Item) ?? 0;
            return byObject != 0 ? byObject : a.Index.CompareTo(b.Index);
        });

        List<(RowIdentifier, int)> rows = new();
        AddRows(rows, entries.Select(entry => entry.Item).ToList(), grouped, 0, Array.Empty<object?>());
        return rows;
    }

    private static void AddRows(List<(RowIdentifier, int)> rows, List<object> items, List<Column> grouped, int level, object?[] groupValues)
    {
        if (level == grouped.Count)
        {
            rows.AddRange(items.Select(item => (new RowIdentifier(item), level)));
            return;
        }
        Column column = grouped[level];
        int start = 0;
        while (start < items.Count)
        {
            object? value = column.GroupValue(items[start]);
            int end = start + 1;
            while (end < items.Count && Equals(column.GroupValue(items[end]), value))
            {
                end++;
            }
            List<object> group = items.GetRange(start, end - start);
            object?[] values = groupValues.Append(value).ToArray();
            rows.Add((new RowIdentifier(column, values, group.ToArray()), level));
            AddRows(rows, group, grouped, level + 1, values);
            start = end;
        }
    }
}
