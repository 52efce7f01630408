// Stands in for SuperlistView: the columns of the list control, their accessors and the column collection.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Windows.Media;

namespace SuperlistView;

public enum SortOrder
{
    None,
    Ascending,
    Descending,
}

public enum Alignment
{
    Left,
    Right,
}

public enum VerticalAlignment
{
    Center,
    Top,
}

/// <summary>The value of a column for an item (sorting, grouping and, unformatted, the cell text).</summary>
public delegate object? ColumnItemValueAccessor(object item);

/// <summary>The text of a column's cell for an item.</summary>
public delegate string? ColumnItemFormattedValueAccessor(object item);

/// <summary>A colour of a column's cell for an item.</summary>
public delegate Color ColumnItemColorAccessor(object item);

/// <summary>The amount an item adds to the subtotal of its group.</summary>
public delegate decimal ItemAmountAccessor(object item);

/// <summary>Called when the user sorts the list by a column.</summary>
public delegate void SortChangedHandler(ListControl list, Column column, SortOrder sortOrder);

/// <summary>A column of the list: what it shows of an item, and how it sorts and groups the items.</summary>
public class Column
{
    public enum CellBackgroundColorMode
    {
        None,
        /// <summary>The cell's background is the colour <see cref="ColumnItemBackgroundColorAccessor"/> gives for the item.</summary>
        FromItem,
        /// <summary>The cell shows the item's own colour (<see cref="ColumnItemBackgroundColorAccessor"/>) as its background.</summary>
        OwnObjectColor,
    }

    public enum WhatPropertyChanged
    {
        SortOrder,
        GroupSortOrder,
        IsGrouped,
    }

    SortOrder sortOrder;
    SortOrder groupSortOrder;
    bool isGrouped;

    public Column(string name, string caption, int width)
        : this(name, caption, width, null)
    {
    }

    public Column(string name, string caption, int width, ColumnItemValueAccessor? columnItemAccessor)
    {
        Name = name;
        Caption = caption;
        Width = width;
        ColumnItemAccessor = columnItemAccessor;
    }

    public string Name { get; }

    public string Caption { get; set; }

    public int Width { get; set; }

    public Alignment Alignment { get; set; }

    public VerticalAlignment VerticalAlignment { get; set; }

    public bool WrapText { get; set; }

    /// <summary>The property of the item the column shows where it has no accessor.</summary>
    public string? BindingPath { get; set; }

    public ColumnItemValueAccessor? ColumnItemAccessor { get; set; }

    public ColumnItemFormattedValueAccessor? ColumnItemFormattedAccessor { get; set; }

    public ColumnItemColorAccessor? ColumnItemBackgroundColorAccessor { get; set; }

    public ColumnItemColorAccessor? ColumnItemFontColorAccessor { get; set; }

    /// <summary>The group an item falls in when the list is grouped by this column.</summary>
    public ColumnItemValueAccessor? GroupItemAccessor { get; set; }

    public CellBackgroundColorMode BackgroundColorMode { get; set; }

    /// <summary>Compares two items for this column, in place of their values.</summary>
    public Comparison<object>? Comparitor { get; set; }

    public SortOrder SortOrder
    {
        get => sortOrder;
        set => Set(ref sortOrder, value, WhatPropertyChanged.SortOrder);
    }

    public SortOrder GroupSortOrder
    {
        get => groupSortOrder;
        set => Set(ref groupSortOrder, value, WhatPropertyChanged.GroupSortOrder);
    }

    public bool IsGrouped
    {
        get => isGrouped;
        set => Set(ref isGrouped, value, WhatPropertyChanged.IsGrouped);
    }

    internal event Action<Column, WhatPropertyChanged>? DataChanged;

    void Set<T>(ref T field, T value, WhatPropertyChanged what)
    {
        if (EqualityComparer<T>.Default.Equals(field, value))
            return;
        field = value;
        DataChanged?.Invoke(this, what);
    }

    /// <summary>The column's value for an item: its accessor, else the property named by <see cref="BindingPath"/>.</summary>
    internal object? ValueOf(object item)
    {
        if (ColumnItemAccessor != null)
            return ColumnItemAccessor(item);
        if (string.IsNullOrEmpty(BindingPath))
            return null;
        var value = TypeDescriptor.GetProperties(item).Find(BindingPath, false)?.GetValue(item);
        return value is DBNull ? null : value;
    }

    /// <summary>The text of the column's cell for an item.</summary>
    internal string TextOf(object item)
    {
        if (ColumnItemFormattedAccessor != null)
            return ColumnItemFormattedAccessor(item) ?? "";
        return Convert.ToString(ValueOf(item), CultureInfo.CurrentCulture) ?? "";
    }

    /// <summary>The group label of an item.</summary>
    internal string GroupOf(object item)
    {
        var group = GroupItemAccessor != null ? GroupItemAccessor(item) : null;
        return group != null ? Convert.ToString(group, CultureInfo.CurrentCulture) ?? "" : TextOf(item);
    }

    /// <summary>Compares two items by this column.</summary>
    internal int Compare(object x, object y)
    {
        if (Comparitor != null)
            return Comparitor(x, y);

        var a = ValueOf(x);
        var b = ValueOf(y);
        if (a == null || b == null)
            return a == null ? (b == null ? 0 : -1) : 1;
        if (a.GetType() == b.GetType() && a is IComparable comparable)
            return comparable.CompareTo(b);
        return string.Compare(Convert.ToString(a, CultureInfo.CurrentCulture), Convert.ToString(b, CultureInfo.CurrentCulture), StringComparison.CurrentCulture);
    }
}

public class ColumnDataChangedEventArgs : EventArgs
{
    public ColumnDataChangedEventArgs(Column column, Column.WhatPropertyChanged whatChanged)
    {
        Column = column;
        WhatChanged = whatChanged;
    }

    public Column Column { get; }

    public Column.WhatPropertyChanged WhatChanged { get; }
}

/// <summary>The columns of a list; it reports every change of a column's sorting or grouping.</summary>
public class ColumnList : ObservableCollection<Column>
{
    public event EventHandler<ColumnDataChangedEventArgs>? ColumnDataChanged;

    /// <summary>The columns the list is grouped by, outermost first.</summary>
    public IEnumerable<Column> GroupedItems => this.Where(column => column.IsGrouped);

    protected override void InsertItem(int index, Column item)
    {
        base.InsertItem(index, item);
        item.DataChanged += Column_DataChanged;
    }

    protected override void SetItem(int index, Column item)
    {
        this[index].DataChanged -= Column_DataChanged;
        base.SetItem(index, item);
        item.DataChanged += Column_DataChanged;
    }

    protected override void RemoveItem(int index)
    {
        this[index].DataChanged -= Column_DataChanged;
        base.RemoveItem(index);
    }

    protected override void ClearItems()
    {
        foreach (var column in this)
            column.DataChanged -= Column_DataChanged;
        base.ClearItems();
    }

    void Column_DataChanged(Column column, Column.WhatPropertyChanged what)
    {
        ColumnDataChanged?.Invoke(this, new ColumnDataChangedEventArgs(column, what));
    }
}

/// <summary>The items of a list.</summary>
public class ItemList : ObservableCollection<object>
{
    /// <summary>Tells whether two items are the same item (0); without it an item is only itself.</summary>
    public System.Collections.IComparer? ObjectComparer { get; set; }

    public void AddRange(System.Collections.IEnumerable items)
    {
        CheckReentrancy();
        foreach (var item in items)
            Items.Add(item);
        OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
        OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
        OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }

    internal bool Same(object x, object y)
    {
        if (ObjectComparer != null)
            return ObjectComparer.Compare(x, y) == 0;
        if (x is DataRowView a && y is DataRowView b)
            return a.Row == b.Row;
        return Equals(x, y);
    }
}
