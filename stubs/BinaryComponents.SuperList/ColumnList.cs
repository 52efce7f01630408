// Stands in for the column list of BinaryComponents.SuperList.ListControl in the BinaryComponents SuperList library, which no package registry here serves.
using BinaryComponents.Utility.Collections;

namespace BinaryComponents.SuperList;

/// <summary>
/// The columns of a list. <see cref="VisibleItems"/> holds the shown ones in the order shown and
/// <see cref="GroupedItems"/> the grouped ones, outermost group first.
/// </summary>
public class ColumnList : EventingList<Column>
{
    /// <summary>The columns that the list shows, left to right.</summary>
    public EventingList<Column> VisibleItems { get; } = new();

    /// <summary>The columns that the list groups its items by, outermost first.</summary>
    public EventingList<Column> GroupedItems { get; } = new();

    /// <summary>Raised after the width, sort order or grouping of a column has changed.</summary>
    public event EventHandler<Column.ColumnDataChangedEventArgs>? ColumnDataChanged;

    internal void OnColumnChanged(Column column, Column.WhatPropertyChanged whatChanged)
    {
        if (whatChanged == Column.WhatPropertyChanged.ColumnGroupingChanged)
        {
            if (column.IsGrouped && !GroupedItems.Contains(column))
            {
                GroupedItems.Add(column);
            }
            else if (!column.IsGrouped)
            {
                GroupedItems.Remove(column);
            }
        }
        ColumnDataChanged?.Invoke(this, new Column.ColumnDataChangedEventArgs(column, whatChanged));
    }

    protected override void InsertItem(int index, Column item)
    {
        item.Owner = this;
        if (!VisibleItems.Contains(item))
        {
            VisibleItems.Add(item);
        }
        if (item.IsGrouped && !GroupedItems.Contains(item))
        {
            GroupedItems.Add(item);
        }
        base.InsertItem(index, item);
    }

    protected override void RemoveItem(int index)
    {
        Column column = this[index];
        column.Owner = null;
        VisibleItems.Remove(column);
        GroupedItems.Remove(column);
        base.RemoveItem(index);
    }

    protected override void ClearItems()
    {
        foreach (Column column in this)
        {
            column.Owner = null;
        }
        VisibleItems.Clear();
        GroupedItems.Clear();
        base.ClearItems();
    }
}
