// Stands in for BinaryComponents.Utility.Collections.EventingList<T> of the BinaryComponents SuperList library, which no package registry here serves.
using System.Collections.ObjectModel;

namespace BinaryComponents.Utility.Collections;

/// <summary>A list that tells its listeners whenever an item is added, replaced or removed.</summary>
public class EventingList<T> : Collection<T>
{
    private int _suspended;
    private bool _changedWhileSuspended;

    /// <summary>Raised after every change of the list's content.</summary>
    public event EventHandler? DataChanged;

    /// <summary>Adds several items and tells the listeners once.</summary>
    protected void AddMany(IEnumerable<T> items)
    {
        _suspended++;
        try
        {
            foreach (T item in items)
            {
                Add(item);
            }
        }
        finally
        {
            _suspended--;
        }
        if (_suspended == 0 && _changedWhileSuspended)
        {
            _changedWhileSuspended = false;
            OnDataChanged();
        }
    }

    protected override void InsertItem(int index, T item)
    {
        base.InsertItem(index, item);
        Changed();
    }

    protected override void SetItem(int index, T item)
    {
        base.SetItem(index, item);
        Changed();
    }

    protected override void RemoveItem(int index)
    {
        base.RemoveItem(index);
        Changed();
    }

    protected override void ClearItems()
    {
        bool hadItems = Count > 0;
        base.ClearItems();
        if (hadItems)
        {
            Changed();
        }
    }

    protected virtual void OnDataChanged()
    {
        DataChanged?.Invoke(this, EventArgs.Empty);
    }

    private void Changed()
    {
        if (_suspended > 0)
        {
            _changedWhileSuspended = true;
        }
        else
        {
            OnDataChanged();
        }
    }
}
