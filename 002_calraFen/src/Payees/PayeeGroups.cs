using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;

namespace calraFen.Payees;

/// <summary>
/// Which payee a transaction has and which transactions make up a payee.
///
/// Every transaction has a payee, and all the transactions sharing one are
/// its rows. At any time a payee has a name, and renaming it renames all of
/// its transactions.
/// </summary>
public sealed class PayeeGroups
{
    public const string ColumnName = "Payee";

    /// <summary>
    /// The name the user has given the payee of the row.
    /// </summary>
    public const string ChosenColumnName = "PayeeChosen";

    /// <summary>
    /// The attribute name of the payee.
    /// </summary>
    public const string AttributeName = "payee";

    private readonly Data.EntriesDataTable _entries;
    private readonly DataColumn _payeeColumn;
    private readonly DataColumn _chosenColumn;

    private bool _writing;
    private bool _deferred;
    private bool _placingAll;

    private readonly Dictionary<string, Group> _groups = new(StringComparer.Ordinal);
    private readonly Dictionary<Data.EntriesRow, Placement> _placed = [];
    private readonly Dictionary<string, HashSet<Data.EntriesRow>> _rowsOfBankKey = new(StringComparer.Ordinal);
    private readonly Dictionary<string, Dictionary<string, int>> _chosenOfBankKey = new(StringComparer.Ordinal);
    private readonly Dictionary<string, string> _followedOfBankKey = new(StringComparer.Ordinal);

    public PayeeGroups(Data data)
    {
        _entries = data.Entries;

        // The columns are added only when missing, so a table that already has them is reused as
        // it is.
        if (!_entries.Columns.Contains(ColumnName))
        {
            _entries.Columns.Add(new DataColumn(ColumnName, typeof(string)) { ColumnMapping = MappingType.Hidden });
        }

        if (!_entries.Columns.Contains(ChosenColumnName))
        {
            _entries.Columns.Add(new DataColumn(ChosenColumnName, typeof(string)) { ColumnMapping = MappingType.Hidden });
        }

        _payeeColumn = _entries.Columns[ColumnName];
        _chosenColumn = _entries.Columns[ChosenColumnName];

        _entries.RowChanged += Entries_RowChanged;
        // The row leaves its payee as its deletion starts.
        _entries.RowDeleting += (_, e) => Remove((Data.EntriesRow)e.Row);
        _entries.TableClearing += (_, _) => Clear();
    }

    /// <summary>
    /// The name of the payee of a transaction, <see cref="string.Empty"/>
    /// when it has none.
    /// </summary>
    public string NameOf(Data.EntriesRow row)
    {
        // A row whose payee column is empty falls back to its recipient.
        if (row.RowState != DataRowState.Deleted &&
            row.RowState != DataRowState.Detached &&
            row[_payeeColumn] is string placed)
        {
            return placed;
        }

        return row.RowState != DataRowState.Deleted && !row.IsRecipientNull()
            ? row.Recipient
            : "";
    }

    /// <summary>
    /// The key of the payee of a transaction, <c>null</c> when it has none.
    /// </summary>
    public string? KeyOf(Data.EntriesRow row)
    {
        return _placed.TryGetValue(row, out Placement? placement)
            ? placement.Candidate?.Key
            : null;
    }

    /// <summary>
    /// The <see cref="PayeeResolver"/> key of the transaction, <c>null</c>
    /// when there is none.
    /// </summary>
    public string? BankKeyOf(Data.EntriesRow row)
    {
        // An empty bank key is reported as null.
        return _placed.TryGetValue(row, out Placement? placement) && placement.BankKey.Length > 0
            ? placement.BankKey
            : null;
    }

    /// <summary>
    /// Is the transaction matched to a payee, as opposed to keeping the
    /// recipient it came with from the bank?
    /// </summary>
    public bool IsRecognized(Data.EntriesRow row)
    {
        // Rows whose payee equals their stored recipient, trimmed and ignoring case, count as not
        // recognized even when grouped.
        return _placed.TryGetValue(row, out Placement? placement) &&
               !string.Equals(
                   NameOf(row).Trim(),
                   placement.Recipient.Trim(),
                   StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// The transactions sharing the payee of <paramref name="row"/>, the row
    /// itself when it has none.
    /// </summary>
    public IReadOnlyCollection<Data.EntriesRow> EntriesOf(Data.EntriesRow row)
    {
        if (!_placed.TryGetValue(row, out Placement? placement) ||
            placement.Candidate == null ||
            !_groups.TryGetValue(placement.Candidate.Key, out Group? group))
        {
            // Unplaced rows and rows without a payee stand alone.
            return [row];
        }

        // Only live rows are returned.
        return group.Rows.Where(IsLive).ToList();
    }

    /// <summary>
    /// The name proposed by the bank for the transaction, else its recipient,
    /// <see cref="string.Empty"/> when there is none.
    /// </summary>
    public string BankNameOf(Data.EntriesRow row)
    {
        // For a placed row this is the recipient stored at placing time, not the current one.
        return _placed.TryGetValue(row, out Placement? placement)
            ? placement.Bank?.Name ?? placement.Recipient
            : row.IsRecipientNull() ? "" : row.Recipient;
    }

    /// <summary>
    /// Was the payee the transaction belongs to named by the user, as opposed
    /// to proposed by the bank?
    /// </summary>
    public bool IsNamedByUser(Data.EntriesRow row)
    {
        return _placed.TryGetValue(row, out Placement? placement) &&
               placement.Candidate?.Source == "user";
    }

    /// <summary>
    /// The name the user has chosen for the payee of the transactions,
    /// or <c>null</c> when there is none.
    /// </summary>
    public static string? ChosenOf(DataRow row)
    {
        // Static and given any DataRow, so the column may be absent.
        return row.RowState != DataRowState.Deleted &&
               row.Table.Columns.Contains(ChosenColumnName) &&
               row[ChosenColumnName] is string name &&
               name.Length > 0
            ? name
            : null;
    }

    /// <summary>
    /// Sets the name the user has chosen for the payee of the transactions.
    /// An empty name clears it. Returns the number of transactions changed.
    /// </summary>
    public int SetChosen(IEnumerable<Data.EntriesRow> rows, string? name)
    {
        // A blank or whitespace name clears the column. Other names are stored trimmed.
        object value = string.IsNullOrWhiteSpace(name) ? DBNull.Value : name.Trim();
        int changed = 0;

        // The rows are copied first, because each assignment raises RowChanged, which can re-place
        // rows and change the collections a caller might pass.
        foreach (Data.EntriesRow row in rows.ToList())
        {
            if (row.RowState == DataRowState.Deleted ||
                row.RowState == DataRowState.Detached ||
                Equals(row[_chosenColumn], value))
            {
                continue;
            }

            row[_chosenColumn] = value;
            Global.RecordChanges.Touch(row);
            Global.MarkAsModified(row.AccountID);
            changed++;
        }

        return changed;
    }

    /// <summary>
    /// Applies the payee read from the file to the row.
    /// </summary>
    internal static void Read(DataRow row, string name)
    {
        // A blank name leaves the column as it is rather than clearing it.
        if (!string.IsNullOrWhiteSpace(name))
        {
            row[ChosenColumnName] = name;
        }
    }

    public void Refresh()
    {
        PlaceAll();
    }

    /// <summary>
    /// Suspends placing the transactions one at a time while a whole
    /// <see cref="DataTable"/> is being matched at once.
    /// </summary>
    public IDisposable PlaceAtOnce()
    {
        // Disposing the result clears the flag and places every row in one pass.
        _deferred = true;
        return new Deferral(this);
    }

    private void PlaceAll()
    {
        // The pass rebuilds all state from scratch. Every live row's column is rewritten below, so
        // stale values do not survive.
        Clear();

        List<Data.EntriesRow> rows = [.. _entries.Rows.Cast<Data.EntriesRow>().Where(r =>
            r.RowState != DataRowState.Deleted && r.RowState != DataRowState.Detached)];

        var placements = new Placement[rows.Count];

        for (int i = 0; i < rows.Count; i++)
        {
            placements[i] = new Placement(
                Text(rows[i], _entries.RecipientColumn),
                Text(rows[i], _entries.PurposeColumn),
                IsExpense(rows[i]),
                GivenName(rows[i]));
        }

        // Resolving is the costliest part of matching and has no effect of
        // its own, so it runs in parallel.
        Parallel.For(0, placements.Length, i =>
        {
            Placement placement = placements[i];
            PayeeCandidate? bank = PayeeResolver.Resolve(
                placement.Recipient, placement.Purpose, placement.Expense ? -1 : 1);

            placements[i] = placement with { BankKey = bank?.Key ?? "", Bank = bank };
        });

        // While this is set, Join writes no names. The loops below write every live row once.
        _placingAll = true;

        try
        {
            for (int i = 0; i < rows.Count; i++)
            {
                Register(rows[i], placements[i].FollowKey, placements[i].Chosen);
            }

            // Every key is decided after all rows are registered and before any row joins, so each
            // row joins under the final followed name. Keys without chosen names have nothing to
            // follow and are skipped.
            foreach (string key in _chosenOfBankKey.Keys.ToList())
            {
                Reconsider(key);
            }

            for (int i = 0; i < rows.Count; i++)
            {
                Join(rows[i], placements[i]);
            }
        }
        finally
        {
            _placingAll = false;
        }

        foreach (Group group in _groups.Values)
        {
            // Names chosen by the user win over names proposed by the bank.
            group.Name = Top(group.Chosen) ?? Top(group.Names) ?? "";

            foreach (Data.EntriesRow row in group.Rows)
            {
                Write(row, group.Name);
            }
        }

        // Rows without a payee show their recipient. Join skipped writing it during the pass.
        foreach ((Data.EntriesRow row, Placement placement) in _placed)
        {
            if (placement.Candidate == null)
            {
                Write(row, placement.Recipient);
            }
        }
    }

    private void Entries_RowChanged(object? sender, DataRowChangeEventArgs e)
    {
        // _writing ignores this class's own writes to the payee column, and _deferred ignores rows
        // while a bulk pass is pending. Commit changes no values. Deletions are handled on
        // RowDeleting, before the row turns Deleted.
        if (_writing || _deferred || e.Action == DataRowAction.Commit || e.Action == DataRowAction.Delete)
        {
            return;
        }

        var row = (Data.EntriesRow)e.Row;

        if (!IsLive(row))
        {
            // A row that is no longer live here, for instance an added row rolled back to
            // Detached, is dropped from its payee.
            Remove(row);
            return;
        }

        if (_placed.TryGetValue(row, out Placement? placement))
        {
            // Only the inputs to placing are compared, so edits to other columns, including the
            // payee column itself, leave the row where it is.
            bool unchanged =
                placement.Recipient == Text(row, _entries.RecipientColumn) &&
                placement.Purpose == Text(row, _entries.PurposeColumn) &&
                placement.Expense == IsExpense(row) &&
                placement.Chosen == GivenName(row);

            if (unchanged)
            {
                return;
            }

            // The old placement must leave its counts before the row is placed again, or it would
            // be counted twice.
            Remove(row);
        }

        Place(row);
    }

    private void Place(Data.EntriesRow row)
    {
        string recipient = Text(row, _entries.RecipientColumn);
        string purpose = Text(row, _entries.PurposeColumn);
        bool expense = IsExpense(row);
        string? chosen = GivenName(row);
        PayeeCandidate? bank = PayeeResolver.Resolve(recipient, purpose, expense ? -1 : 1);
        var placement = new Placement(recipient, purpose, expense, chosen, bank?.Key ?? "", bank, null);

        Register(row, placement.FollowKey, chosen);
        Join(row, placement);
        // Join used the followed name from before this row counted. If the row changes the
        // majority, Reconsider moves the rows without names, this one included.
        Reconsider(placement.FollowKey);
    }

    /// <summary>
    /// Puts a transaction into its payee, under the name the user chose for
    /// it or for the transactions it shares a bank key with.
    /// </summary>
    private void Join(Data.EntriesRow row, Placement placement)
    {
        // The row's own chosen name wins over the name followed under its bank key.
        string? name = placement.Chosen ??
            (placement.FollowKey.Length == 0
                ? null
                : _followedOfBankKey.GetValueOrDefault(placement.FollowKey));

        // A chosen name takes its key from KeyOfTyped, so rows given names with the same key share
        // a payee whatever their bank key.
        PayeeCandidate? candidate = name != null ? Named(name) : placement.Bank;
        _placed[row] = placement with { Candidate = candidate };

        if (candidate == null)
        {
            if (!_placingAll)
            {
                Write(row, placement.Recipient);
            }

            return;
        }

        if (!_groups.TryGetValue(candidate.Key, out Group? group))
        {
            _groups[candidate.Key] = group = new Group();
        }

        group.Rows.Add(row);
        Increment(group.Names, candidate.Name);

        if (candidate.Source == "user")
        {
            Increment(group.Chosen, candidate.Name);
        }

        // The name of a payee is written at the end of a matching pass, writing
        // it on every added row is quadratic on the average group size.
        if (!_placingAll)
        {
            // When the name stays the same, only the added row needs writing.
            UpdateName(group, row);
        }
    }

    /// <summary>
    /// Takes a transaction out of the payee it belongs to.
    /// </summary>
    private void Leave(Placement placement, Data.EntriesRow row)
    {
        PayeeCandidate? candidate = placement.Candidate;

        if (candidate == null || !_groups.TryGetValue(candidate.Key, out Group? group))
        {
            return;
        }

        group.Rows.Remove(row);
        Decrement(group.Names, candidate.Name);

        if (candidate.Source == "user")
        {
            Decrement(group.Chosen, candidate.Name);
        }

        // Emptied payees are dropped, so every payee in _groups has rows.
        if (group.Rows.Count == 0)
        {
            _groups.Remove(candidate.Key);
        }
        else
        {
            UpdateName(group);
        }
    }

    /// <summary>
    /// The candidate for a name given by the user.
    /// </summary>
    private static PayeeCandidate Named(string name)
    {
        return new PayeeCandidate(name, PayeeResolver.KeyOfTyped(name), "user");
    }

    private void Remove(Data.EntriesRow row)
    {
        if (!_placed.Remove(row, out Placement? placement))
        {
            return;
        }

        Unregister(row, placement.FollowKey, placement.Chosen);
        Leave(placement, row);
        // Losing this row can change the majority under its key.
        Reconsider(placement.FollowKey);
    }

    private void Clear()
    {
        _groups.Clear();
        _placed.Clear();
        _rowsOfBankKey.Clear();
        _chosenOfBankKey.Clear();
        _followedOfBankKey.Clear();
    }

    private void Register(Data.EntriesRow row, string bankKey, string? chosen)
    {
        // Rows without a bank key are never tracked, so they never follow a name.
        if (bankKey.Length == 0)
        {
            return;
        }

        if (!_rowsOfBankKey.TryGetValue(bankKey, out HashSet<Data.EntriesRow>? rows))
        {
            _rowsOfBankKey[bankKey] = rows = [];
        }

        rows.Add(row);

        if (chosen == null)
        {
            return;
        }

        if (!_chosenOfBankKey.TryGetValue(bankKey, out Dictionary<string, int>? counts))
        {
            _chosenOfBankKey[bankKey] = counts = new Dictionary<string, int>(StringComparer.Ordinal);
        }

        Increment(counts, chosen);
    }

    private void Unregister(Data.EntriesRow row, string bankKey, string? chosen)
    {
        if (bankKey.Length == 0)
        {
            return;
        }

        if (_rowsOfBankKey.TryGetValue(bankKey, out HashSet<Data.EntriesRow>? rows))
        {
            rows.Remove(row);
        }

        if (chosen != null && _chosenOfBankKey.TryGetValue(bankKey, out Dictionary<string, int>? counts))
        {
            Decrement(counts, chosen);
        }
    }

    /// <summary>
    /// Decides whether most transactions under a bank key share a name the
    /// user chose, and moves the transactions without a name of their own
    /// to it, or back, when that changes.
    /// </summary>
    private void Reconsider(string bankKey)
    {
        if (bankKey.Length == 0 || !_rowsOfBankKey.TryGetValue(bankKey, out HashSet<Data.EntriesRow>? rows))
        {
            return;
        }

        string? followed = null;

        if (_chosenOfBankKey.TryGetValue(bankKey, out Dictionary<string, int>? counts) && counts.Count > 0)
        {
            // Equal counts are settled by ordinal name order, so the result does not depend on
            // dictionary order.
            var top = counts.OrderByDescending(p => p.Value).ThenBy(p => p.Key, StringComparer.Ordinal).First();

            // A name is followed only with a strict majority of the rows under the key. With 5
            // rows, 3 choosing "A" gives 6 > 5 and is followed; with 4 rows, 2 give 4 > 4 and are
            // not.
            if (top.Value * 2 > rows.Count)
            {
                followed = top.Key;
            }
        }

        // Rows are moved only when the followed name changes.
        if (_followedOfBankKey.GetValueOrDefault(bankKey) == followed)
        {
            return;
        }

        // This must be set before the rows are rejoined, because Join reads the followed name from
        // it.
        _followedOfBankKey[bankKey] = followed;

        // Rows with a name of their own never follow the key, so only the others are moved.
        foreach (Data.EntriesRow row in rows.Where(r => IsLive(r) && GivenName(r) == null).ToList())
        {
            if (_placed.TryGetValue(row, out Placement? placement))
            {
                Leave(placement, row);
                Join(row, placement);
            }
        }
    }

    private void UpdateName(Group group, Data.EntriesRow? added = null)
    {
        string name = Top(group.Chosen) ?? Top(group.Names) ?? "";

        if (name == group.Name)
        {
            if (added != null)
            {
                Write(added, name);
            }

            return;
        }

        group.Name = name;

        foreach (Data.EntriesRow row in group.Rows)
        {
            Write(row, name);
        }
    }

    private static string? Top(Dictionary<string, int> counts)
    {
        // Ties go to the longer name, then by ordinal order. {"AB":2, "ABC":2} gives "ABC"; adding
        // "X":3 gives "X".
        return counts
            .OrderByDescending(p => p.Value)
            .ThenByDescending(p => p.Key.Length)
            .ThenBy(p => p.Key, StringComparer.Ordinal)
            .Select(p => p.Key)
            .FirstOrDefault();
    }

    private void Write(Data.EntriesRow row, string name)
    {
        // An empty name is stored as DBNull. Unchanged values are not written again, which raises
        // no RowChanged.
        object value = string.IsNullOrEmpty(name) ? DBNull.Value : name;

        if (!IsLive(row) || Equals(row[_payeeColumn], value))
        {
            return;
        }

        // The previous flag is restored rather than cleared, so a write nested inside another
        // keeps ignoring events.
        bool writing = _writing;
        _writing = true;

        try
        {
            row[_payeeColumn] = value;
        }
        finally
        {
            _writing = writing;
        }
    }

    private string? GivenName(Data.EntriesRow row)
    {
        return IsLive(row) && row[_chosenColumn] is string name && name.Length > 0
            ? name
            : null;
    }

    private static bool IsLive(Data.EntriesRow row)
    {
        return row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached;
    }

    private static void Increment(Dictionary<string, int> counts, string name)
    {
        counts[name] = counts.GetValueOrDefault(name) + 1;
    }

    private static void Decrement(Dictionary<string, int> counts, string name)
    {
        // A name that was never counted is ignored.
        if (!counts.TryGetValue(name, out int count))
        {
            return;
        }

        // At zero the name is removed, so a non-empty count dictionary always holds a counted
        // name.
        if (count <= 1)
        {
            counts.Remove(name);
        }
        else
        {
            counts[name] = count - 1;
        }
    }

    private static string Text(Data.EntriesRow row, DataColumn column)
    {
        return row[column] is string text ? text : "";
    }

    private static bool IsExpense(Data.EntriesRow row)
    {
        // A null value counts as income.
        return !row.IsValueNull() && row.Value < 0;
    }

    private sealed class Group
    {
        public readonly HashSet<Data.EntriesRow> Rows = [];
        public readonly Dictionary<string, int> Names = new(StringComparer.Ordinal);
        public readonly Dictionary<string, int> Chosen = new(StringComparer.Ordinal);
        public string Name = "";
    }

    /// <summary>
    /// Everything about a transaction on which the placing depends.
    /// </summary>
    private sealed record Placement(
        string Recipient,
        string Purpose,
        bool Expense,
        string? Chosen,
        string BankKey = "",
        PayeeCandidate? Bank = null,
        PayeeCandidate? Candidate = null)
    {
        /// <summary>
        /// Separates expenses from incomes under the same bank key, like a
        /// refund from the expense it refunds.
        /// </summary>
        public string FollowKey =>
            BankKey.Length == 0 ? "" : BankKey + (Expense ? "|-" : "|+");
    }

    private sealed class Deferral : IDisposable
    {
        private PayeeGroups? _groups;

        public Deferral(PayeeGroups groups)
        {
            _groups = groups;
        }

        public void Dispose()
        {
            // A second Dispose does nothing, so the rows are placed only once.
            if (_groups == null)
            {
                return;
            }

            _groups._deferred = false;
            _groups.PlaceAll();
            _groups = null;
        }
    }
}
