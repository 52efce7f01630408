// Stands in for BinaryComponents.SuperList.ListControl of the BinaryComponents SuperList library, which no package registry here serves.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BinaryComponents.SuperList.Sections;
using BinaryComponents.WinFormsUtility.Drawing;

namespace BinaryComponents.SuperList;

/// <summary>
/// A list of items in columns, sorted by a click on a column header and grouped by the grouped
/// columns, painted by the sections that its <see cref="SectionFactory"/> makes.
/// </summary>
public class ListControl : ScrollableControl, ISectionHost
{
    private const int WS_BORDER = 0x00800000;
    private const int WS_EX_CLIENTEDGE = 0x00000200;
    private const int ResizeGrip = 4;

    private SectionFactory _sectionFactory = new();
    private ListSection? _listSection;
    private bool _layoutPending = true;
    private BorderStyle _borderStyle = BorderStyle.None;
    private RowIdentifier? _focusedItem;
    private bool _showHeaderSection = true;

    private HeaderColumnSection? _pressedColumn;
    private Column? _resizedColumn;
    private int _resizeStartX;
    private int _resizeStartWidth;
    private Point? _rowDragStart;

    public ListControl()
    {
        SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
            | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
        AutoScroll = true;
        Items = new ItemList(this);
        Items.DataChanged += (sender, e) => RequestLayout();
        Columns.DataChanged += (sender, e) => RequestLayout();
        Columns.VisibleItems.DataChanged += (sender, e) => RequestLayout();
        Columns.GroupedItems.DataChanged += (sender, e) => RequestLayout();
        Columns.ColumnDataChanged += (sender, e) => RequestLayout();
        SelectedItems.DataChanged += (sender, e) => Invalidate();
    }

    /// <summary>Raised when a row of an item is double-clicked; the sender is its RowSection.</summary>
    public event EventHandler? RowDoubleClicked;

    public ColumnList Columns { get; } = new();

    public ItemList Items { get; }

    public SelectedItemsCollection SelectedItems { get; } = new();

    /// <summary>The section that holds the header and the rows; a new SectionFactory makes a new one.</summary>
    public ListSection ListSection
    {
        get
        {
            if (_listSection == null)
            {
                _listSection = SectionFactory.CreateListSection(this);
                RequestLayout();
            }
            return _listSection;
        }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public SectionFactory SectionFactory
    {
        get => _sectionFactory;
        set
        {
            _sectionFactory = value;
            ListSection? old = _listSection;
            _listSection = null;
            if (old != null)
            {
                ListSection.GroupIndent = old.GroupIndent;
            }
            RequestLayout();
        }
    }

    /// <summary>The row with the focus frame: the row last clicked.</summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public RowIdentifier? FocusedItem
    {
        get => _focusedItem;
        set
        {
            _focusedItem = value;
            Invalidate();
        }
    }

    /// <summary>Whether the selected items can be dragged out of the list.</summary>
    [DefaultValue(false)]
    public bool AllowRowDragDrop { get; set; }

    /// <summary>Whether a click on a column header sorts by that column.</summary>
    [DefaultValue(true)]
    public bool AllowSorting { get; set; } = true;

    [DefaultValue(true)]
    public bool MultiSelect { get; set; } = true;

    /// <summary>Whether the list shows a section to pick hidden columns; this list has none and shows columns in its header only.</summary>
    [DefaultValue(false)]
    public bool ShowCustomizeSection { get; set; }

    [DefaultValue(true)]
    public bool ShowHeaderSection
    {
        get => _showHeaderSection;
        set
        {
            _showHeaderSection = value;
            RequestLayout();
        }
    }

    /// <summary>The background of every second row; Color.Empty for none.</summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public Color AlternatingRowColor { get; set; } = Color.Empty;

    /// <summary>The colour of the group indent left of the rows.</summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public Color IndentColor { get; set; } = Color.LightGoldenrodYellow;

    /// <summary>The colour of the line below each group row.</summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public Color SeparatorColor { get; set; } = SystemColors.ControlDark;

    /// <summary>The font of the group rows; null for the list's font.</summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public Font? GroupSectionFont { get; set; }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public Color GroupSectionForeColor { get; set; } = SystemColors.WindowText;

    /// <summary>The word after the number of items of a group with several items.</summary>
    [DefaultValue("Items")]
    public string GroupSectionTextPlural { get; set; } = "Items";

    /// <summary>The word after the number of items of a group with one item.</summary>
    [DefaultValue("Item")]
    public string GroupSectionTextSingular { get; set; } = "Item";

    [DefaultValue(GdiPlusEx.VAlignment.Top)]
    public GdiPlusEx.VAlignment GroupSectionVerticalAlignment { get; set; } = GdiPlusEx.VAlignment.Top;

    [DefaultValue(BorderStyle.None)]
    public BorderStyle BorderStyle
    {
        get => _borderStyle;
        set
        {
            _borderStyle = value;
            UpdateStyles();
        }
    }

    Color ISectionHost.TextColor => ForeColor;

    protected override CreateParams CreateParams
    {
        get
        {
            CreateParams cp = base.CreateParams;
            if (_borderStyle == BorderStyle.FixedSingle)
            {
                cp.Style |= WS_BORDER;
            }
            else if (_borderStyle == BorderStyle.Fixed3D)
            {
                cp.ExStyle |= WS_EX_CLIENTEDGE;
            }
            return cp;
        }
    }

    /// <summary>Sorts, groups and lays out the rows again from the columns and items.</summary>
    public void LayoutSections()
    {
        _layoutPending = false;
        ListSection.Layout();
        SelectedItems.KeepOnly(ListSection.Rows.Select(row => row.RowIdentifier).ToHashSet());
        Invalidate();
    }

    /// <summary>Scrolls the row of <paramref name="item"/> into view.</summary>
    public void EnsureVisible(object item)
    {
        if (_layoutPending)
        {
            LayoutSections();
        }
        RowIdentifier wanted = item as RowIdentifier ?? new RowIdentifier(item);
        RowSection? row = ListSection.Rows.FirstOrDefault(r => r.RowIdentifier.Equals(wanted));
        if (row == null)
        {
            return;
        }
        int top = -AutoScrollPosition.Y;
        int visibleHeight = ClientSize.Height - ListSection.HeaderHeight;
        int rowTop = row.Rectangle.Top - ListSection.HeaderHeight;
        if (rowTop < top)
        {
            top = rowTop;
        }
        else if (rowTop + row.Rectangle.Height > top + visibleHeight)
        {
            top = rowTop + row.Rectangle.Height - visibleHeight;
        }
        AutoScrollPosition = new Point(-AutoScrollPosition.X, top);
        Invalidate();
    }

    internal void SetContentSize(Size size)
    {
        if (AutoScrollMinSize != size)
        {
            AutoScrollMinSize = size;
        }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        if (_layoutPending)
        {
            LayoutSections();
        }
        ListSection.Paint(new GraphicsSettings(e.Graphics), e.ClipRectangle);
        base.OnPaint(e);
    }

    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);
        RequestLayout();
    }

    protected override void OnFontChanged(EventArgs e)
    {
        base.OnFontChanged(e);
        RequestLayout();
    }

    protected override void OnScroll(ScrollEventArgs se)
    {
        base.OnScroll(se);
        Invalidate();
    }

    protected override void OnMouseWheel(MouseEventArgs e)
    {
        base.OnMouseWheel(e);
        Invalidate();
    }

    protected override void OnGotFocus(EventArgs e)
    {
        base.OnGotFocus(e);
        Invalidate();
    }

    protected override void OnLostFocus(EventArgs e)
    {
        base.OnLostFocus(e);
        Invalidate();
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        base.OnMouseDown(e);
        Focus();
        if (_layoutPending)
        {
            LayoutSections();
        }
        if (e.Button != MouseButtons.Left)
        {
            return;
        }

        HeaderColumnSection? edge = HeaderColumnEdgeAt(e.Location);
        if (edge != null)
        {
            _resizedColumn = edge.Column;
            _resizeStartX = e.X;
            _resizeStartWidth = edge.Column.Width;
            return;
        }

        HeaderColumnSection? header = HeaderColumnAt(e.Location);
        if (header != null)
        {
            _pressedColumn = header;
            header.LeftMouseButtonPressed = true;
            header.Invalidate();
            return;
        }

        RowSection? row = RowAt(e.Location);
        if (row == null)
        {
            return;
        }
        RowIdentifier clicked = row.RowIdentifier;
        if (MultiSelect && (ModifierKeys & Keys.Control) == Keys.Control)
        {
            SelectedItems.Toggle(clicked);
        }
        else if (MultiSelect && (ModifierKeys & Keys.Shift) == Keys.Shift && FocusedItem != null)
        {
            List<RowIdentifier> shown = ListSection.Rows.Select(r => r.RowIdentifier).ToList();
            int anchor = shown.IndexOf(FocusedItem);
            int index = shown.IndexOf(clicked);
            if (anchor < 0)
            {
                anchor = index;
            }
            SelectedItems.Set(shown.GetRange(Math.Min(anchor, index), Math.Abs(anchor - index) + 1));
            return;
        }
        else
        {
            SelectedItems.Set(new[] { clicked });
        }
        FocusedItem = clicked;
        _rowDragStart = e.Location;
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);
        if (_resizedColumn != null)
        {
            _resizedColumn.Width = Math.Max(ResizeGrip * 2, _resizeStartWidth + e.X - _resizeStartX);
            return;
        }
        Cursor = _pressedColumn == null && HeaderColumnEdgeAt(e.Location) != null ? Cursors.VSplit : Cursors.Default;

        if (_rowDragStart is Point start && e.Button == MouseButtons.Left && AllowRowDragDrop)
        {
            Size drag = SystemInformation.DragSize;
            if (Math.Abs(e.X - start.X) > drag.Width / 2 || Math.Abs(e.Y - start.Y) > drag.Height / 2)
            {
                _rowDragStart = null;
                object[] items = SelectedItems.Where(r => r.LastColumn == null).Select(r => r.Items[0]).ToArray();
                DoDragDrop(items, DragDropEffects.Copy | DragDropEffects.Move);
            }
        }
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
        base.OnMouseUp(e);
        _rowDragStart = null;
        if (_resizedColumn != null)
        {
            _resizedColumn = null;
            return;
        }
        if (_pressedColumn == null)
        {
            return;
        }
        HeaderColumnSection pressed = _pressedColumn;
        _pressedColumn = null;
        pressed.LeftMouseButtonPressed = false;
        HeaderColumnSection? released = HeaderColumnAt(e.Location);
        if (released == pressed)
        {
            if (AllowSorting)
            {
                SortBy(pressed.Column);
            }
        }
        else if (released != null && pressed.CanDrag)
        {
            int target = Columns.VisibleItems.IndexOf(released.Column);
            Columns.VisibleItems.Remove(pressed.Column);
            Columns.VisibleItems.Insert(target, pressed.Column);
        }
        Invalidate();
    }

    protected override void OnMouseDoubleClick(MouseEventArgs e)
    {
        base.OnMouseDoubleClick(e);
        RowSection? row = RowAt(e.Location);
        if (row != null && row.RowIdentifier.LastColumn == null)
        {
            RowDoubleClicked?.Invoke(row, EventArgs.Empty);
        }
    }

    /// <summary>Sorts by <paramref name="column"/> alone: ascending first, a further click turns the order round.</summary>
    private void SortBy(Column column)
    {
        SortOrder order = column.SortOrder == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
        foreach (Column other in Columns.ToList())
        {
            if (other != column && other.SortOrder != SortOrder.None)
            {
                other.SortOrder = SortOrder.None;
            }
        }
        column.SortOrder = order;
    }

    private void RequestLayout()
    {
        _layoutPending = true;
        Invalidate();
    }

    private HeaderColumnSection? HeaderColumnAt(Point point)
    {
        HeaderSection? header = ListSection.HeaderSection;
        if (header == null || point.Y >= ListSection.HeaderHeight)
        {
            return null;
        }
        return header.ColumnSections.FirstOrDefault(section =>
        {
            Rectangle r = section.HostBasedRectangle;
            return point.X >= r.Left && point.X < r.Right;
        });
    }

    private HeaderColumnSection? HeaderColumnEdgeAt(Point point)
    {
        HeaderSection? header = ListSection.HeaderSection;
        if (header == null || point.Y >= ListSection.HeaderHeight)
        {
            return null;
        }
        return header.ColumnSections.FirstOrDefault(section => Math.Abs(section.HostBasedRectangle.Right - point.X) <= ResizeGrip);
    }

    private RowSection? RowAt(Point point)
    {
        if (point.Y < ListSection.HeaderHeight)
        {
            return null;
        }
        return ListSection.Rows.FirstOrDefault(row =>
        {
            Rectangle r = row.HostBasedRectangle;
            return point.Y >= r.Top && point.Y < r.Bottom;
        });
    }
}
