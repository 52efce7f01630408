// Stands in for BinaryComponents.SuperList.Column of the BinaryComponents SuperList library, which no package registry here serves.
using System.Drawing;
using System.Windows.Forms;
using BinaryComponents.SuperList.ValueProvider;

namespace BinaryComponents.SuperList;

/// <summary>Gives the value that a column shows or sorts by for one item of the list.</summary>
public delegate object ColumnItemValueAccessor(object item);

/// <summary>Sideways placement of a column's texts.</summary>
public enum Alignment
{
    Left,
    Right
}

/// <summary>One column of a <see cref="ListControl"/>: caption, width, sorting, grouping and how it reads its items.</summary>
public class Column
{
    /// <summary>Which setting of a column has changed.</summary>
    public enum WhatPropertyChanged
    {
        ColumnWidthChanged,
        ColumnSortOrderChanged,
        ColumnGroupingChanged
    }

    /// <summary>Sent by <see cref="ColumnList.ColumnDataChanged"/> after a setting of a column has changed.</summary>
    public class ColumnDataChangedEventArgs : EventArgs
    {
        public ColumnDataChangedEventArgs(Column column, WhatPropertyChanged whatChanged)
        {
            Column = column;
            WhatChanged = whatChanged;
        }

        public Column Column { get; }

        public WhatPropertyChanged WhatChanged { get; }
    }

    private int _width;
    private SortOrder _sortOrder = SortOrder.None;
    private SortOrder _groupSortOrder = SortOrder.Ascending;
    private bool _isGrouped;

    public Column(string name, string caption, int width)
        : this(name, caption, width, null)
    {
    }

    /// <param name="columnItemAccessor">Reads the column's value from an item; without one the item's text is shown.</param>
    public Column(string name, string caption, int width, ColumnItemValueAccessor? columnItemAccessor)
    {
        Name = name;
        Caption = caption;
        _width = width;
        ColumnItemAccessor = columnItemAccessor ?? (item => item);
    }

    public string Name { get; }

    public string Caption { get; }

    public Alignment Alignment { get; set; } = Alignment.Left;

    /// <summary>The value of an item that the column sorts by, and shows where no formatted accessor is set.</summary>
    public ColumnItemValueAccessor ColumnItemAccessor { get; set; }

    /// <summary>The text that the column shows for an item; null shows the value of <see cref="ColumnItemAccessor"/>.</summary>
    public ColumnItemValueAccessor? ColumnItemFormattedAccessor { get; set; }

    /// <summary>The value that the items of one group share while the column is grouped; null groups by <see cref="ColumnItemAccessor"/>.</summary>
    public ColumnItemValueAccessor? GroupItemAccessor { get; set; }

    /// <summary>The text colour of an item's cell; null or Color.Empty uses the list's text colour.</summary>
    public ColumnItemColorAccessor? ColumnItemFontColorAccessor { get; set; }

    /// <summary>The background colour of an item's cell, Color.Empty where it has none.</summary>
    public ColumnItemColorAccessor ColumnItemBackgroundColorAccessor { get; set; } = item => Color.Empty;

    /// <summary>The cell section class (derived from Sections.CellSection) that shows this column's cells; null for the plain one.</summary>
    public Type? CellType { get; set; }

    public int Width
    {
        get => _width;
        set
        {
            if (_width != value)
            {
                _width = value;
                Owner?.OnColumnChanged(this, WhatPropertyChanged.ColumnWidthChanged);
            }
        }
    }

    public SortOrder SortOrder
    {
        get => _sortOrder;
        set
        {
            if (_sortOrder != value)
            {
                _sortOrder = value;
                Owner?.OnColumnChanged(this, WhatPropertyChanged.ColumnSortOrderChanged);
            }
        }
    }

    /// <summary>The order of the groups while the column is grouped.</summary>
    public SortOrder GroupSortOrder
    {
        get => _groupSortOrder;
        set
        {
            if (_groupSortOrder != value)
            {
                _groupSortOrder = value;
                Owner?.OnColumnChanged(this, WhatPropertyChanged.ColumnGroupingChanged);
            }
        }
    }

    /// <summary>Whether the list shows its items in groups of this column's values.</summary>
    public bool IsGrouped
    {
        get => _isGrouped;
        set
        {
            if (_isGrouped != value)
            {
                _isGrouped = value;
                Owner?.OnColumnChanged(this, WhatPropertyChanged.ColumnGroupingChanged);
            }
        }
    }

    internal ColumnList? Owner { get; set; }

    /// <summary>The text of the column's cell for an item.</summary>
    internal string FormattedValue(object item)
    {
        object? value = ColumnItemFormattedAccessor != null ? ColumnItemFormattedAccessor(item) : ColumnItemAccessor(item);
        return value?.ToString() ?? string.Empty;
    }

    /// <summary>The value that the items of one group of this column share.</summary>
    internal object? GroupValue(object item)
    {
        return GroupItemAccessor != null ? GroupItemAccessor(item) : ColumnItemAccessor(item);
    }

    /// <summary>The text that a group row of this column shows.</summary>
    internal string GroupText(object item)
    {
        return GroupItemAccessor != null ? GroupItemAccessor(item)?.ToString() ?? string.Empty : FormattedValue(item);
    }
}
