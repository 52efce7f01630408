// Stands in for the selection of BinaryComponents.SuperList.ListControl in the BinaryComponents SuperList library, which no package registry here serves.
using System.Collections;
using BinaryComponents.SuperList.EventArgsTypes;

namespace BinaryComponents.SuperList;

/// <summary>The selected rows of a list: item rows and group rows, in the order selected.</summary>
public class SelectedItemsCollection : IEnumerable<RowIdentifier>
{
    private readonly List<RowIdentifier> _rows = new();

    /// <summary>Raised after the selection has changed.</summary>
    public event EventHandler<SelectedItemsChangedEventArgs>? DataChanged;

    public int Count => _rows.Count;

    /// <summary>Selects the row of an item (or the row that a RowIdentifier names) besides the rows already selected.</summary>
    public void Add(object item)
    {
        RowIdentifier row = item as RowIdentifier ?? new RowIdentifier(item);
        if (!_rows.Contains(row))
        {
            _rows.Add(row);
            OnDataChanged();
        }
    }

    public void Clear()
    {
        if (_rows.Count > 0)
        {
            _rows.Clear();
            OnDataChanged();
        }
    }

    public IEnumerator<RowIdentifier> GetEnumerator() => _rows.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    internal bool Contains(RowIdentifier row) => _rows.Contains(row);

    /// <summary>Makes <paramref name="rows"/> the whole selection.</summary>
    internal void Set(IEnumerable<RowIdentifier> rows)
    {
        List<RowIdentifier> newRows = rows.Distinct().ToList();
        if (!newRows.SequenceEqual(_rows))
        {
            _rows.Clear();
            _rows.AddRange(newRows);
            OnDataChanged();
        }
    }

    internal void Toggle(RowIdentifier row)
    {
        if (!_rows.Remove(row))
        {
            _rows.Add(row);
        }
        OnDataChanged();
    }

    /// <summary>Drops the selected rows that the list no longer shows.</summary>
    internal void KeepOnly(ISet<RowIdentifier> shownRows)
    {
        if (_rows.RemoveAll(row => !shownRows.Contains(row)) > 0)
        {
            OnDataChanged();
        }
    }

    private void OnDataChanged()
    {
        DataChanged?.Invoke(this, new SelectedItemsChangedEventArgs());
    }
}
