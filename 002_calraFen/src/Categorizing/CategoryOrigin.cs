using System.Data;
using System.Runtime.CompilerServices;
using System.Xml;

namespace calraFen.Categorizing;

/// <summary>
/// Where a category decision came from. Saved data files carry no such column, so the origin lives
/// on the row: loaded from the element's <c>auto</c> attribute by <see
/// cref="CategoryXml.ReadBefore"/>, written there again by <see
/// cref="CategoryXml.Write(System.Xml.XmlTextWriter)"/>. The decision that is made gets stamped by
/// <see cref="Set"/>, so nothing calls every rule once more just to know which one decided.
/// </summary>
public static class CategoryOrigin
{
    public const string ColumnName = "CategoryOrigin";

    /// <summary>
    /// The data file attribute that carries the origin. One per element rather than a data column,
    /// because a column change is not expected from a plain file without categories; this one
    /// accepts an attribute on the element that is there anyway.
    /// </summary>
    public const string AttributeName = "auto";

    /// <summary>
    /// Suggested, and rejected.
    /// </summary>
    public const string None = "none";

    /// <summary>
    /// A categorization rule chose the category.
    /// </summary>
    public const string Rule = "rule";

    /// <summary>
    /// A refund was matched to the order it belongs to.
    /// </summary>
    public const string Amazon = "amazon";

    /// <summary>
    /// Repeated from the entries with the same counterparty and purpose.
    /// </summary>
    public const string Refund = "refund";

    /// <summary>
    /// Taken over from an entry that is there already, without a rule behind it.
    /// </summary>
    public const string History = "history";

    /// <summary>
    /// The category's word list matched. A guess from a word, so below everything but the fallback.
    /// </summary>
    public const string Keyword = "keyword";

    /// <summary>
    /// Held between the two legs of a transfer between the accounts that exist here, linked in a
    /// second pass when both legs are read and the partner resolved. Shown as transfer, never as
    /// income or expenditure; when nothing resolves it, <see cref="MarkUnrecognizedTransfers"/>
    /// marks it so instead.
    /// </summary>
    public const string Transfer = "transfer";

    private const string CategoryColumnName = "CategoryID";

    /// <summary>
    /// Our own writes do not count as the caller having chosen anything.
    /// </summary>
    [ThreadStatic]
    private static bool _isWriting;

    /// <summary>
    /// The recorded origin, or <c>null</c> for a row read from a file that did not name one. A
    /// deleted row reports <c>null</c>: reading its still-present manual column then would answer
    /// why the now-vanished row had been categorized this way.
    /// </summary>
    public static string? Of(DataRow row)
    {
        // A deleted row's current values cannot be read, hence the early null.
        if (row.RowState == DataRowState.Deleted)
            return null;
        return row[ColumnName] as string;
    }

    /// <summary>
    /// A rule, or the word-list fallback. Such a category gives way to a confirmed choice, unlike
    /// a rejection (<see cref="None"/>), which his manual column keeps being the only case.
    /// </summary>
    public static bool IsAutomatic(DataRow row)
    {
        var origin = Of(row);
        // A null origin and None are not automatic. Every other value counts as automatic,
        // Transfer included.
        return origin != null && origin != None;
    }

    /// <summary>
    /// Still waiting for the pass that matches the transfer's two legs: marked as transfer and
    /// without a category yet.
    /// </summary>
    public static bool IsRecognizedTransfer(DataRow row)
    {
        return Of(row) == Transfer
               && row[CategoryColumnName] is DBNull;
    }

    /// <summary>
    /// Nothing has decided this row yet. The writers below never touch a row once a human
    /// categorized it or a rule gave it a category, so this is why any of them can be asked again
    /// after every change it is involved in.
    /// </summary>
    public static bool IsFree(DataRow row)
    {
        // Without a category, a row is free unless its origin is None. With a category, it is free
        // only while an automatic origin set it.
        return row[CategoryColumnName] is DBNull ? Of(row) != None : IsAutomatic(row);
    }

    /// <summary>
    /// Whether <paramref name="origin"/> may give the row its category, considering both that
    /// nothing has decided it yet and the usual order: a rule before the refund suggestion. The
    /// caller still names the category itself, and still has to check
    /// <see cref="ElementAccount.IsUsableCategory"/>.
    /// </summary>
    public static bool MayWrite(DataRow row, string origin)
    {
        if (!IsFree(row))
            return false;
        var owner = Of(row);
        // A lower rank wins, and an equal rank may overwrite. Example: a Keyword row (4) may take
        // Rule (0), but a Rule row refuses Keyword. Unlisted origins, Transfer among them, rank 5.
        return owner == null || Rank(owner) >= Rank(origin);
    }

    private static int Rank(string origin) => origin switch
    {
        Rule => 0,
        Amazon => 1,
        Refund => 2,
        History => 3,
        Keyword => 4,
        _ => 5
    };

    /// <summary>
    /// Sets the category <i>and</i> records who chose it, as one thing: a writer setting the
    /// column on its own would make the origin lie about it.
    /// </summary>
    public static void Set(DataRow row, Guid? categoryId, string? origin)
    {
        // Restores the earlier flag rather than clearing it, so a nested Set does not end the
        // outer one's protection.
        var before = _isWriting;
        _isWriting = true;
        try
        {
            // With _isWriting set, OnColumnChanging skips the category change below, so the origin
            // just written is not reset to manual.
            WriteOrigin(row, origin);
            row[CategoryColumnName] = categoryId.HasValue ? categoryId.Value : DBNull.Value;
        }
        finally { _isWriting = before; }
    }

    /// <summary>Loading from a data file does not count as a manual change either.</summary>
    internal static void Read(DataRow row, string? origin)
    {
        // A null or empty origin leaves the column as it was.
        if (!string.IsNullOrEmpty(origin))
            row[ColumnName] = origin;
    }

    /// <summary>
    /// Called by <see cref="CategoryXml.Write(System.Xml.XmlTextWriter)"/> instead of letting the
    /// generated writer put the category element out itself. The element is written even when the
    /// row has no category, so an origin of none can be saved as well.
    /// </summary>
    internal static void WriteElement(XmlWriter writer, DataRow row, string? categoryValue)
    {
        var origin = Of(row);
        // With no category and any origin but None, no element is written. A category with a null
        // origin is written without the attribute.
        if (categoryValue == null && origin != None)
            return;
        writer.WriteStartElement(CategoryColumnName);
        if (origin != null)
            writer.WriteAttributeString(AttributeName, origin);
        if (categoryValue != null)
            writer.WriteString(categoryValue);
        writer.WriteEndElement();
    }

    internal static bool IsCategoryColumn(DataColumn column) => column.ColumnName == CategoryColumnName;

    private static void WriteOrigin(DataRow row, string? origin)
    {
        row[ColumnName] = origin ?? (object)DBNull.Value;
    }

    /// <summary>
    /// Replacing a rule's category by hand, which is allowed, leaves none, as does an incoming
    /// change (silent replication) that would otherwise erase the choice just recorded.
    ///
    /// What it replaced is kept apart, because the quick filter bar and its columns are created
    /// and filled off the rows that are loaded right then (see their tests) and neither hears of
    /// this: its column is checked off for every row that has none. Dropping a rule's category
    /// made the row untagged; taking it back restored none, which is the same state as a row that
    /// never had one, so the filter filtered the row as plainly wrong. The path that gets here is
    /// the category form, which must handle a rule's category without disappearing itself, so
    /// the set is touched only when the replaced choice is put back.
    /// </summary>
    internal static void OnColumnChanging(DataColumnChangeEventArgs e)
    {
        if (_isWriting || e.Column?.ColumnName != CategoryColumnName || e.Row.RowState == DataRowState.Deleted)
            return;
        var current = e.Row[e.Column];
        var proposed = e.ProposedValue ?? DBNull.Value;
        // Assigning the value the row already has keeps the origin, so it does not turn an
        // automatic category into a manual one.
        if (Equals(current, proposed))
            return;
        if (IsAutomatic(e.Row))
        {
            // Only the latest replaced category is kept per row. Clearing an automatic category
            // records the rejection as None; putting another category in sets no origin.
            _replaced.AddOrUpdate(e.Row, new Replaced(current is Guid ? (Guid?)(Guid)current : null));
            WriteOrigin(e.Row, proposed is DBNull ? None : null);
        }
        else
        {
            // A rejected row (None) keeps its recorded replacement. A manual row drops it. Both
            // then get no origin.
            if (Of(e.Row) != None)
                _replaced.Remove(e.Row);
            WriteOrigin(e.Row, null);
        }
    }

    /// <summary>
    /// The category a deliberate change replaced, if it was put back: <c>null</c> when the
    /// change set none (which reads the same way, so either has to be told apart before calling).
    /// </summary>
    public static Guid? TakeReplaced(DataRow row)
    {
        // Taking removes the entry, so a second call returns null.
        if (!_replaced.TryGetValue(row, out var replaced))
            return null;
        _replaced.Remove(row);
        return replaced.CategoryId;
    }

    /// <summary>
    /// The category a row had, wrapped so that no category at all can still be told apart from
    /// no change having been made.
    /// </summary>
    private sealed record Replaced(Guid? CategoryId);

    /// <summary>
    /// Weak, so a row (and a set since replaced) that the program lets go of does not get kept
    /// alive just for having had a rule's category.
    /// </summary>
    private static readonly ConditionalWeakTable<DataRow, Replaced> _replaced = new();
}
