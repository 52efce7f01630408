using System.Collections.Generic;

namespace calraFen;

/// <summary>
/// Comparator class to order orders rows by NextInsertAt property
/// </summary>
public class OrdersRowComparer : IComparer<Data.OrdersRow>
{
    /// <summary>
    /// Comparison of two orders by NextInsertAt property
    /// </summary>
    /// <param name="x">First operand</param>
    /// <param name="y">Second operand</param>
    /// <returns>A negative value if x is before y<br/>
    /// <b>0</b> if x and y are equal<br/>
    /// A positive value if x is after y</returns>
    public int Compare(Data.OrdersRow x, Data.OrdersRow y)
    {
        // Sorts by NextInsertAtNew. Ties return 0, and List.Sort is unstable, so orders with equal
        // times keep no fixed order.
        return x.NextInsertAtNew.CompareTo(y.NextInsertAtNew);
    }
}
