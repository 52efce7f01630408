#nullable disable
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using calraFen.Categorizing;

namespace calraFen;

/// <summary>
/// The hand-written part of the typed DataSet: transfers and their contra entries, deferred
/// computed columns while loading, and the lookups the program asks of the tables.
/// </summary>
public partial class Data
{
    /// <summary>
    /// The number of days around a transfer's date in which <see cref="FindContraEntry(EntriesRow)"/>
    /// looks for its other half.
    /// </summary>
    private const int ContraEntrySearchDays = 4;

    /// <summary>
    /// Creates the contra entry of a transfer in its transfer account, booked on <paramref name="date"/>.
    /// </summary>
    /// <returns>The new contra entry, or null when the transfer account does not exist.</returns>
    public EntriesRow CreateContraEntry(EntriesRow entry, DateTime date)
    {
        if (entry.IsTransferAccountIDNull() || Accounts.FindByID(entry.TransferAccountID) == null)
            return null;

        EntriesRow contra = Entries.NewEntriesRow();
        contra.ID = Guid.NewGuid();
        contra.Sorter = Entries.NextSorter();
        contra.CreatedAt = DateTime.Now;
        contra.Date = date;
        if (!UpdateContraEntry(entry, contra, false))
            return null;
        Entries.AddEntriesRow(contra);
        return contra;
    }

    /// <summary>
    /// Links a transfer and its contra entry to each other. With <paramref name="relink"/> the contra entry
    /// is a booking that exists already in the other account and keeps its own values; without, the contra
    /// entry is written from the transfer (amount negated, recipient and purpose) and moved to the transfer
    /// account - its date stays, as the other account books on a day of its own.
    /// </summary>
    /// <returns>false when the two cannot be each other's halves; nothing is changed then.</returns>
    public bool UpdateContraEntry(EntriesRow entry, EntriesRow contra, bool relink)
    {
        if (entry == null || contra == null || ReferenceEquals(entry, contra)
            || contra.RowState == DataRowState.Deleted || entry.RowState == DataRowState.Deleted)
            return false;

        // A booking that already is the half of another transfer is not taken away from it.
        EntriesRow linked = contra.GetContraEntry();
        if (linked != null && !ReferenceEquals(linked, entry))
            return false;

        if (relink)
        {
            if (contra.IsAccountIDNull() || contra.AccountID == entry.AccountID)
                return false;
            entry.TransferAccountID = contra.AccountID;
        }
        else
        {
            if (entry.IsTransferAccountIDNull() || entry.TransferAccountID == entry.AccountID)
                return false;
            contra.AccountID = entry.TransferAccountID;
            contra.Value = entry.IsValueNull() ? 0m : -entry.Value;
            if (entry.IsRecipientNull()) contra.SetRecipientNull(); else contra.Recipient = entry.Recipient;
            if (entry.IsPurposeNull()) contra.SetPurposeNull(); else contra.Purpose = entry.Purpose;
        }

        entry.Type = "u";
        contra.Type = "u";
        CategoryOrigin.Set(contra, null, null);
        contra.TransferAccountID = entry.AccountID;
        contra.ContraEntryID = entry.ID;
        entry.ContraEntryID = contra.ID;
        return true;
    }

    /// <summary>
    /// The bookings of other accounts that may be the other half of <paramref name="row"/>.
    /// </summary>
    public EntriesRow[] FindContraEntry(EntriesRow row)
    {
        return FindContraEntry(TransferLookup.FromRow(row), ContraEntrySearchDays)
            .Where(candidate => !ReferenceEquals(candidate, row)).ToArray();
    }

    /// <summary>
    /// The bookings that may be the other half of the transfer described by <paramref name="lookup"/>: in another
    /// account (the transfer account when it is known), of the opposite amount, at most <paramref name="numberOfDays"/>
    /// days apart and not the half of another transfer. The closest in date comes first.
    /// </summary>
    public EntriesRow[] FindContraEntry(TransferLookup lookup, int numberOfDays)
    {
        return Entries.Rows.Cast<EntriesRow>()
            .Where(row => row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached
                && !row.IsAccountIDNull() && row.AccountID != lookup.AccountID
                && (lookup.TransferAccountID == null || row.AccountID == lookup.TransferAccountID.Value)
                && !row.IsValueNull() && row.Value == -lookup.Value
                && !row.IsDateNull() && Math.Abs((row.Date.Date - lookup.Date.Date).Days) <= numberOfDays
                && row.Type != "s"
                && !row.HasContraEntry())
            .OrderBy(row => Math.Abs((row.Date.Date - lookup.Date.Date).Days))
            .ThenBy(row => row.Sorter)
            .ToArray();
    }

    /// <summary>
    /// Switches the computed (expression) columns off until the returned object is disposed, and holds back
    /// the tags display - loading many rows is much faster then. Disposing computes every column again.
    /// </summary>
    public IDisposable DeferComputedColumns()
    {
        return new ComputedColumnsDeferral(this);
    }

    private sealed class ComputedColumnsDeferral : IDisposable
    {
        private readonly List<List<(DataColumn Column, string Expression)>> _expressions = [];
        private readonly EntriesDataTable _entries;
        private readonly bool _deferredTags;
        private bool _disposed;

        internal ComputedColumnsDeferral(Data data)
        {
            _entries = data.Entries;
            _deferredTags = _entries.DeferTagsDisplay;
            _entries.DeferTagsDisplay = true;

            // Entries read the computed full name of Categories, and a later column of a table reads an
            // earlier one: so they are switched off back to front and on again front to back.
            foreach (DataTable table in data.Tables)
            {
                var computed = table.Columns.Cast<DataColumn>()
                    .Where(column => !string.IsNullOrEmpty(column.Expression))
                    .Select(column => (column, column.Expression)).ToList();
                if (computed.Count > 0)
                    _expressions.Add(computed);
            }
            foreach (var table in _expressions)
                for (int i = table.Count - 1; i >= 0; i--)
                    table[i].Column.Expression = "";
        }

        public void Dispose()
        {
            if (_disposed)
                return;
            _disposed = true;
            for (int t = _expressions.Count - 1; t >= 0; t--)
                foreach (var (column, expression) in _expressions[t])
                    column.Expression = expression;
            _entries.DeferTagsDisplay = _deferredTags;
        }
    }

    /// <summary>
    /// Escapes a text for a LIKE comparison of a row filter: quotes are doubled, the wildcard and bracket
    /// characters are put in brackets.
    /// </summary>
    public static string EscapeLikeValue(string value)
    {
        StringBuilder escaped = new StringBuilder(value.Length);
        foreach (char c in value)
        {
            switch (c)
            {
                case ']':
                case '[':
                case '%':
                case '*':
                    escaped.Append('[').Append(c).Append(']');
                    break;
                case '\'':
                    escaped.Append("''");
                    break;
                default:
                    escaped.Append(c);
                    break;
            }
        }
        return escaped.ToString();
    }

    public partial class AccountsDataTable
    {
        /// <summary>
        /// The accounts as the account list shows them: by position, then by name.
        /// </summary>
        public List<AccountsRow> InDisplayOrder()
        {
            return Rows.Cast<AccountsRow>()
                .Where(row => row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                .OrderBy(row => row.Position)
                .ThenBy(row => row.IsAccountnameNull() ? "" : row.Accountname, StringComparer.CurrentCultureIgnoreCase)
                .ToList();
        }

        /// <summary>
        /// The highest position of an account, -1 without accounts.
        /// </summary>
        public int MaxPosition
        {
            get
            {
                int max = -1;
                foreach (AccountsRow row in Rows)
                    if (row.RowState != DataRowState.Deleted && row.Position > max)
                        max = row.Position;
                return max;
            }
        }

        /// <summary>
        /// Computes the balance of every account anew.
        /// </summary>
        public void InitializeAccountBalances()
        {
            foreach (AccountsRow row in Rows)
                if (row.RowState != DataRowState.Deleted)
                    row.RecalculateAccountBalance();
        }
    }

    public partial class AccountsRow
    {
        private decimal? _accountBalance;

        /// <summary>
        /// The initial value plus every entry of the account. Kept until <see cref="InvalidateAccountBalance"/>.
        /// </summary>
        public decimal AccountBalance
        {
            get
            {
                if (!_accountBalance.HasValue)
                    RecalculateAccountBalance();
                return _accountBalance.Value;
            }
        }

        public void RecalculateAccountBalance()
        {
            decimal balance = IsInitialValueNull() ? 0m : InitialValue;
            foreach (EntriesRow entry in GetEntriesRowsByAccount())
                if (!entry.IsValueNull())
                    balance += entry.Value;
            _accountBalance = balance;
        }

        /// <summary>
        /// Drops the kept balance; the next read computes it.
        /// </summary>
        public void InvalidateAccountBalance()
        {
            _accountBalance = null;
        }

        /// <summary>
        /// Whether the account has entries and every one of them is verified.
        /// </summary>
        public bool IsAccountVerified()
        {
            EntriesRow[] entries = GetEntriesRowsByAccount();
            return entries.Length > 0 && entries.All(entry => !entry.IsVerifiedDateNull());
        }
    }

    public partial class CategoriesDataTable
    {
        /// <summary>
        /// The category of that name - the full name "Parent:Child" or the name itself. When there is none, a
        /// <paramref name="type"/> of 1 creates it as an income category, -1 as an expense category; 0 creates nothing.
        /// </summary>
        public Guid? FindByName(string name, int type = 0)
        {
            if (string.IsNullOrEmpty(name))
                return null;

            CategoriesRow byName = null;
            foreach (CategoriesRow row in Rows)
            {
                if (row.RowState == DataRowState.Deleted)
                    continue;
                if (!row.IsFullNameNull() && string.Equals(row.FullName, name, StringComparison.CurrentCultureIgnoreCase))
                    return row.ID;
                if (byName == null && !row.IsNameNull() && string.Equals(row.Name, name, StringComparison.CurrentCultureIgnoreCase))
                    byName = row;
            }
            if (byName != null)
                return byName.ID;
            if (type == 0)
                return null;

            CategoriesRow category = NewCategoriesRow();
            category.ID = Guid.NewGuid();
            category.Name = name;
            category.Income = type > 0;
            AddCategoriesRow(category);
            return category.ID;
        }

        /// <summary>
        /// The number of categories with a budget.
        /// </summary>
        public int BudgetCount()
        {
            return Rows.Cast<CategoriesRow>().Count(row => row.RowState != DataRowState.Deleted
                && !row.IsBudgetNull() && row.Budget != 0m);
        }
    }

    public partial class CategoriesRow
    {
        /// <summary>
        /// The categories whose parent this one is.
        /// </summary>
        public CategoriesRow[] GetSubcategories()
        {
            return GetCategoriesRows();
        }
    }

    public partial class ObjectsDataTable
    {
        /// <summary>
        /// The object of that name; when there is none and <paramref name="create"/> is set, a new object of that name.
        /// </summary>
        public Guid? FindByName(string name, bool create)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            foreach (ObjectsRow row in Rows)
                if (row.RowState != DataRowState.Deleted && !row.IsNameNull()
                    && string.Equals(row.Name, name, StringComparison.CurrentCultureIgnoreCase))
                    return row.ID;
            if (!create)
                return null;

            ObjectsRow newObject = NewObjectsRow();
            newObject.ID = Guid.NewGuid();
            newObject.Name = name;
            AddObjectsRow(newObject);
            return newObject.ID;
        }
    }

    public partial class SplitEntriesDataTable
    {
        /// <summary>
        /// The sum of the amounts of the split lines matching <paramref name="filter"/>.
        /// </summary>
        public Task<decimal> ComputeSumAsync(string filter)
        {
            return Task.Run(() =>
            {
                decimal sum = 0m;
                foreach (SplitEntriesRow row in Select(filter))
                    if (!row.IsValueNull())
                        sum += row.Value;
                return sum;
            });
        }
    }

    public partial class TagNamesDataTable
    {
        public new TagNamesRow[] Select(string filterExpression, string sort)
        {
            return (TagNamesRow[])base.Select(filterExpression, sort);
        }
    }
}
