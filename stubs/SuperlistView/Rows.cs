// Stands in for SuperlistView: the rows of the list control (item rows and group rows), its selection and its cells.
using System.Collections;

namespace SuperlistView;

/// <summary>
/// A row of the list: an item row has the item as its only entry in <see cref="Items"/>; a group row
/// has the items of its group and the column it groups by as <see cref="LastColumn"/>.
/// </summary>
public class RowIdentifier
{
    internal RowIdentifier(object[] items, Column? lastColumn)
    {
        Items = items;
        LastColumn = lastColumn;
    }

    public object[] Items { get; }

    /// <summary>The column a group row groups by; null for an item row.</summary>
    public Column? LastColumn { get; }
}

public class SelectedItemsChangedEventArgs : EventArgs
{
}

/// <summary>The selected rows of a list.</summary>
public class SelectedItemsCollection : IEnumerable<RowIdentifier>
{
    readonly ListControl list;

    internal SelectedItemsCollection(ListControl list)
    {
        this.list = list;
    }

    /// <summary>Raised when the selection changes.</summary>
    public event EventHandler<SelectedItemsChangedEventArgs>? DataChanged;

    public int Count => list.SelectedRows().Count();

    /// <summary>Selects the row of an item.</summary>
    public void Add(object item) => list.SelectItem(item);

    public void Clear() => list.ClearSelection();

    public IEnumerator<RowIdentifier> GetEnumerator() => list.SelectedRows().ToList().GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    internal void OnDataChanged() => DataChanged?.Invoke(this, new SelectedItemsChangedEventArgs());
}

/// <summary>A cell of the list: an item in a column.</summary>
public class Cell
{
    internal Cell(Column column, object item)
    {
        Column = column;
        Item = item;
    }

    public Column Column { get; }

    public object Item { get; }
}

/// <summary>A row as the list shows it.</summary>
abstract class Row
{
    protected Row(RowIdentifier id)
    {
        Id = id;
    }

    public RowIdentifier Id { get; }
}

sealed class ItemRow : Row
{
    public ItemRow(object item)
        : base(new RowIdentifier(new[] { item }, null))
    {
        Item = item;
    }

    public object Item { get; }
}

sealed class GroupRow : Row
{
    public GroupRow(object[] items, Column column, string text)
        : base(new RowIdentifier(items, column))
    {
        Text = text;
    }

    public string Text { get; }
}
