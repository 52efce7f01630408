// Stands in for BinaryComponents.SuperList.Sections.GroupSection of the BinaryComponents SuperList library, which no package registry here serves.
using System.Drawing;
using System.Windows.Forms;
using BinaryComponents.WinFormsUtility.Drawing;

namespace BinaryComponents.SuperList.Sections;

/// <summary>The row above a group of items: the group's value and the number of its items.</summary>
public class GroupSection : RowSection
{
    public GroupSection(ListControl listControl, RowIdentifier ri, HeaderSection headerSecton, int position, int groupIndentWidth)
        : base(listControl, ri, headerSecton, position)
    {
        IndentWidth = groupIndentWidth;
    }

    /// <summary>The group's text, e.g. "März 2024 (12 Einträge)", with the list's GroupSectionText words.</summary>
    protected virtual string Text
    {
        get
        {
            object[] items = RowIdentifier.Items;
            string value = RowIdentifier.LastColumn!.GroupText(items[0]);
            string word = items.Length == 1 ? ListControl.GroupSectionTextSingular : ListControl.GroupSectionTextPlural;
            return string.Format("{0} ({1} {2})", value, items.Length, word);
        }
    }

    internal override void CreateCells()
    {
        Cells.Clear();
    }

    internal override int PreferredHeight()
    {
        return Math.Max(MinimumHeight, (ListControl.GroupSectionFont ?? Host.Font).Height + 6);
    }

    /// <summary>Paints the group's text in the list's group font and colour, and the separator line below it.</summary>
    public override void Paint(GraphicsSettings gs, Rectangle clipRect)
    {
        Rectangle r = HostBasedRectangle;
        Rectangle row = new(r.X + IndentWidth, r.Y, r.Width - IndentWidth, r.Height);
        bool selected = IsSelected;
        using (SolidBrush brush = new(selected ? SystemColors.Highlight : ListControl.BackColor))
        {
            gs.Graphics.FillRectangle(brush, row);
        }
        if (IndentWidth > 0)
        {
            using SolidBrush indent = new(ListControl.IndentColor);
            gs.Graphics.FillRectangle(indent, r.X, r.Y, IndentWidth, r.Height);
        }
        Rectangle textRect = new(row.X + 4, row.Y + 1, row.Width - 8, row.Height - 3);
        GdiPlusEx.DrawString(gs.Graphics, Text, ListControl.GroupSectionFont ?? Host.Font,
            selected ? SystemColors.HighlightText : ListControl.GroupSectionForeColor,
            textRect, TextFormatFlags.Left, ListControl.GroupSectionVerticalAlignment);
        using (Pen pen = new(ListControl.SeparatorColor))
        {
            gs.Graphics.DrawLine(pen, row.Left, row.Bottom - 1, row.Right, row.Bottom - 1);
        }
        if (IsFocused && ListControl.Focused)
        {
            ControlPaint.DrawFocusRectangle(gs.Graphics, row);
        }
    }
}
