using System.Data;

namespace calraFen.Analytics;

public sealed class EntriesCreatedEventArgs(EntrySource source, IReadOnlyDictionary<CategoryState, int> counts) : EventArgs
{
    public EntrySource Source { get; } = source;
    public IReadOnlyDictionary<CategoryState, int> Counts { get; } = counts;
    public int Total => Counts.Values.Sum();
}

/// <remarks>
/// Reports end of batch rather than each new row, because a transaction passes through
/// intermediate values while a balance is computed, and the user should not see how they started.
/// </remarks>
public sealed class EntryActivity
{
    private readonly RecordChanges _changes;
    private readonly DataColumn _category;
    private readonly HashSet<Data.EntriesRow> _added = [];
    private readonly Dictionary<Data.EntriesRow, bool> _hadCategory = [];
    private EntrySource _source;
    private int _creatingDepth;
    private int _restoringDepth;
    private CategoryWay _way;
    private int _categorizingDepth;

    public EntryActivity(Data data, RecordChanges changes)
    {
        _changes = changes;
        _category = data.Entries.CategoryIDColumn;
        data.Entries.RowChanged += Entries_RowChanged;
        data.Entries.ColumnChanging += Entries_ColumnChanging;
    }

    /// <summary>
    /// A batch of new rows, once its creation ends (see <see cref="Creating"/>).
    /// </summary>
    public event EventHandler<EntriesCreatedEventArgs>? Created;

    /// <summary>
    /// Existing rows whose category was set, after a batch (see <see cref="Categorizing"/>) or,
    /// outside any batch, by a single change such as the category form's own.
    /// </summary>
    public event Action<CategoryWay, int>? Categorized;

    public static CategoryState StateOf(Data.EntriesRow entry) =>
        entry.Type != ""
            ? CategoryState.NotNeeded
            : entry.IsCategoryIDNull() ? CategoryState.Missing : CategoryState.Set;

    /// <summary>
    /// Wraps a batch of new entries. Nested batches count their own work on their own end; work
    /// from none is reported outside any batch.
    /// </summary>
    public IDisposable Creating(EntrySource source)
    {
        // Only the outermost call sets the source and clears the set. A nested batch's source is
        // ignored, its rows join the outer batch, and the report comes only when the outermost
        // batch ends.
        if (_creatingDepth++ == 0)
        {
            _source = source;
            _added.Clear();
        }
        return new End(() =>
        {
            if (--_creatingDepth == 0)
                ReportCreated();
        });
    }

    /// <summary>
    /// Infrastructure creating entries the user did not ask for. <see cref="DataCleaning"/> holds
    /// two jobs (see its remarks), and they must not be confused with each other: a repair found
    /// in a saved file counts like any other import, while an adjustment made at start-up is
    /// entries booked on their own behalf, which must neither be toasted (suppressed like every
    /// batch, by <see cref="MainForm.lastAction"/>) nor be counted as the user's own work, which
    /// would stop a forgotten-categories notice from appearing for entries it did create.
    /// A batch started meanwhile is counted all the same; only rows of this one batch are hidden.
    /// </summary>
    public IDisposable Restoring()
    {
        // Only a counter: while it is above zero, Entries_RowChanged skips every added row,
        // whether or not a creating batch is open.
        _restoringDepth++;
        return new End(() => _restoringDepth--);
    }

    /// <summary>
    /// Wraps a batch of categorizations: counts the changes this makes to rows that already
    /// existed. New rows are counted by <see cref="Creating"/>, and a change kept while the batch
    /// only prepares rows for saving, the way <see cref="TransactionChecker"/> carries a tentative
    /// id, counts nothing: it stands only once the batch commits, and the count is taken against
    /// the original value then. Nested batches count their own work on their own end; work from
    /// none is either user editing anyway (silent replication aside) or the replication itself.
    /// </summary>
    public IDisposable Categorizing(CategoryWay way)
    {
        if (_categorizingDepth++ == 0)
        {
            _way = way;
            _hadCategory.Clear();
        }
        return new End(() =>
        {
            if (--_categorizingDepth == 0)
                ReportCategorized();
        });
    }

    private static bool IsLive(DataRow row) =>
        row.RowState is not (DataRowState.Detached or DataRowState.Deleted);

    private void ReportCreated()
    {
        // Rows deleted or detached before the batch ended are not counted. If no rows are counted,
        // Created is not raised.
        var counts = _added.Where(IsLive).GroupBy(StateOf)
            .ToDictionary(g => g.Key, g => g.Count());
        _added.Clear();
        if (counts.Count > 0)
            Created?.Invoke(this, new EntriesCreatedEventArgs(_source, counts));
    }

    private void ReportCategorized()
    {
        // Counts only rows that had no category before their first change in the batch, are still
        // live, and have one now. A row whose category was merely changed is not counted.
        var count = _hadCategory.Count(pair =>
            !pair.Value && IsLive(pair.Key) && !pair.Key.IsCategoryIDNull());
        _hadCategory.Clear();
        if (count > 0)
            Categorized?.Invoke(_way, count);
    }

    private void Entries_RowChanged(object sender, DataRowChangeEventArgs e)
    {
        // Only additions made while changes are recorded count. Loading and restoring add rows
        // silently.
        if (e.Action != DataRowAction.Add || !_changes.IsRecording || _restoringDepth > 0)
            return;
        var entry = (Data.EntriesRow)e.Row;
        if (_creatingDepth > 0)
            _added.Add(entry);
        else
            Created?.Invoke(this, new EntriesCreatedEventArgs(
                EntrySource.Other, new Dictionary<CategoryState, int> { [StateOf(entry)] = 1 }));
    }

    /// <summary>
    /// Only a row loaded from a file counts: a new row is reported by its own addition, and a
    /// detached row's categorizing is restoring, the way <see cref="DataCleaning"/> runs at
    /// start-up (which hides behind suppressed changes already, detached or not).
    /// </summary>
    private bool IsExisting(DataRow row) =>
        _changes.IsRecording && row.RowState != DataRowState.Detached && !_added.Contains(row);

    private void Entries_ColumnChanging(object sender, DataColumnChangeEventArgs e)
    {
        if (e.Column != _category || !IsExisting(e.Row))
            return;
        // During an edit a row's default version is Proposed, so the Current version is read to
        // get the value from before the edit.
        var hadCategory = e.Row.HasVersion(DataRowVersion.Current)
            ? e.Row[e.Column, DataRowVersion.Current] is not DBNull
            : e.Row[e.Column] is not DBNull;
        var entry = (Data.EntriesRow)e.Row;
        if (_categorizingDepth > 0)
        {
            // Only the value a row had before the first change of the batch counts, however many
            // rules a row passes through.
            _hadCategory.TryAdd(entry, hadCategory);
            return;
        }
        // Outside any batch: the category form's plain assignments. A deliberate change leaving
        // none (Categorizer.Remove) is not categorizing work.
        if (!hadCategory && e.ProposedValue is Guid)
            Categorized?.Invoke(CategoryWay.Other, 1);
    }

    /// <summary>
    /// Ends its batch on dispose, and makes repeated disposing harmless.
    /// </summary>
    private sealed class End(Action onEnd) : IDisposable
    {
        private Action? _onEnd = onEnd;

        public void Dispose()
        {
            // Cleared before the call, so a second Dispose, even one made from inside onEnd, does
            // nothing.
            var onEnd = _onEnd;
            _onEnd = null;
            onEnd?.Invoke();
        }
    }
}
