// Stands in for the value comparison of BinaryComponents.Utility in the BinaryComponents SuperList library, which no package registry here serves.
using System.Collections;

namespace BinaryComponents.Utility;

/// <summary>Orders the cell values of a list column (numbers, dates, texts) for sorting.</summary>
public static class ValueComparer
{
    /// <summary>
    /// Compares two cell values: missing values (null, DBNull) come first, values of one type compare
    /// as that type does, and everything else compares by its text in the current culture.
    /// </summary>
    public static int Compare(object? x, object? y)
    {
        bool xMissing = x == null || x is DBNull;
        bool yMissing = y == null || y is DBNull;
        if (xMissing || yMissing)
        {
            return xMissing == yMissing ? 0 : (xMissing ? -1 : 1);
        }
        if (x!.GetType() == y!.GetType() && x is IComparable)
        {
            return Comparer.Default.Compare(x, y);
        }
        return string.Compare(x.ToString(), y.ToString(), StringComparison.CurrentCulture);
    }
}
