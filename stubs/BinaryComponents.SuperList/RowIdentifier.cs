// Stands in for BinaryComponents.SuperList.RowIdentifier of the BinaryComponents SuperList library, which no package registry here serves.
namespace BinaryComponents.SuperList;

/// <summary>
/// Names one row of a list: an item's row (<see cref="LastColumn"/> is null, <see cref="Items"/> holds the item)
/// or a group row (<see cref="LastColumn"/> is the grouped column, <see cref="Items"/> the items of the group).
/// </summary>
public class RowIdentifier
{
    private readonly object?[] _groupValues;

    internal RowIdentifier(object item)
    {
        Items = new[] { item };
        _groupValues = Array.Empty<object?>();
    }

    internal RowIdentifier(Column lastColumn, object?[] groupValues, object[] items)
    {
        LastColumn = lastColumn;
        _groupValues = groupValues;
        Items = items;
    }

    public object[] Items { get; }

    /// <summary>The column of a group row; null for an item's row.</summary>
    public Column? LastColumn { get; }

    /// <summary>Two identifiers name one row when they name the same item, or the same group of the same column.</summary>
    public override bool Equals(object? obj)
    {
        if (obj is not RowIdentifier other || !ReferenceEquals(LastColumn, other.LastColumn))
        {
            return false;
        }
        if (LastColumn == null)
        {
            return Equals(Items[0], other.Items[0]);
        }
        return _groupValues.SequenceEqual(other._groupValues);
    }

    public override int GetHashCode()
    {
        if (LastColumn == null)
        {
            return Items[0].GetHashCode();
        }
        HashCode hash = new();
        hash.Add(LastColumn);
        foreach (object? value in _groupValues)
        {
            hash.Add(value);
        }
        return hash.ToHashCode();
    }
}
