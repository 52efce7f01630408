// Stands in for the item list of BinaryComponents.SuperList.ListControl in the BinaryComponents SuperList library, which no package registry here serves.
using System.Collections;
using BinaryComponents.Utility.Collections;

namespace BinaryComponents.SuperList;

/// <summary>
/// The items that a list shows. Changes reach the screen at the list's next paint, or at once
/// through <see cref="SynchroniseWithUINow"/>.
/// </summary>
public class ItemList : EventingList<object>
{
    private readonly ListControl _listControl;

    internal ItemList(ListControl listControl)
    {
        _listControl = listControl;
    }

    /// <summary>Orders items whose values in the sorted and grouped columns are equal.</summary>
    public IComparer? ObjectComparer { get; set; }

    public void AddRange(IEnumerable items)
    {
        AddMany(items.Cast<object>());
    }

    /// <summary>Sorts, groups and lays out the rows again now, also after the items' own values have changed.</summary>
    public void SynchroniseWithUINow()
    {
        _listControl.LayoutSections();
    }
}
