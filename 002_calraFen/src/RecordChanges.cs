using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using static calraFen.Global;

namespace calraFen
{
    /// <summary>
    /// Stamps every row change with when it was made and by whom (FR-082, FR-084).
    /// Attached at the two places every edit in the program passes through — the
    /// records' and their parts' data tables — so the grid editor, rule actions,
    /// categorisation and the imports are stamped with no widget or dialogue code involved.
    /// A deletion plus the remembered statement of what is in each file are what
    /// tell a device to delete (FR-083).
    /// </summary>
    public sealed class RecordChanges
    {
        public const string ModifiedAtColumn = "ModifiedAt";
        public const string ModifiedByColumn = "ModifiedBy";
        public const string DeletedRecordsTable = "DeletedRecords";

        /// <summary>The names deletions and fingerprints use to say what they refer to.</summary>
        public const string AccountRecord = "Account";
        public const string OrderRecord = "Order";
        public const string EntryRecord = "Entry";
        public const string CategoryRecord = "Category";
        public const string ObjectRecord = "Object";
        public const string RuleRecord = "Rule";

        readonly Data _data;

        /// <summary>
        /// Every account file's Data is read while the merger's is the one being
        /// stamped, so each file's Data carries its own recorder while it is otherwise
        /// in flight (SyncAccounts.Bring); a Data whose events are suspended stamps nothing.
        /// </summary>
        int _suspended;

        /// <summary>Stamping the rows marking writes, and the marking's own change events then pass by.</summary>
        bool _marking;

        /// <summary>Which record each of the data's own tables is.</summary>
        readonly Dictionary<DataTable, string> _records = new();

        /// <summary>The rows whose change is in progress and came to differ from the file.</summary>
        readonly HashSet<DataRow> _changing = new();

        /// <summary>
        /// The records each account's file is known to hold (those found in it, or
        /// written by it): all that stands between a never-synced file and everything
        /// being resolved as deleted. Session-only; a fresh start reads them again.
        /// </summary>
        readonly Dictionary<Guid, HashSet<Guid>> _inFile = new();

        /// <summary>
        /// Only these five tables are registered, and the record handlers look each table up in
        /// _records, so those handlers must be attached only to tables listed here.
        /// </summary>
        public RecordChanges(Data data)
        {
            _data = data;
            _records[data.Accounts] = AccountRecord;
            _records[data.Orders] = OrderRecord;
            _records[data.Entries] = EntryRecord;
            _records[data.Categories] = CategoryRecord;
            _records[data.Objects] = ObjectRecord;

            foreach (DataTable records in _records.Keys)
            {
                records.ColumnChanging += Record_ColumnChanging;
                records.RowChanged += Record_RowChanged;
                records.RowDeleting += Record_RowDeleting;
            }

            // A part's change is its entry's change.
            foreach (DataTable part in new DataTable[] { data.SplitEntries, data.Tags })
            {
                // Parts have no entry in _records; their handlers stamp the owning entry instead.
                part.ColumnChanging += Part_ColumnChanging;
                part.RowChanged += Part_RowChanged;
                part.RowDeleting += Part_RowDeleting;
            }
        }

        /// <summary>The device's identity, recorded with every change (FR-084). Empty until the client takes part.</summary>
        public Guid DeviceId { get; set; }

        public Data.DeletedRecordsDataTable Deletions => _data.DeletedRecords;

        /// <summary>Stops recording until disposed — the means by which one file's reading touches no other file's Data.</summary>
        public IDisposable Suspend()
        {
            // Suspensions nest: recording resumes only once every Resumer handed out has been
            // disposed.
            _suspended++;
            return new Resumer(this);
        }
        sealed class Resumer : IDisposable
        {
            RecordChanges? _owner;
            public Resumer(RecordChanges owner) => _owner = owner;
            public void Dispose()
            {
                // _owner is cleared so that disposing the same Resumer twice decrements only once.
                if (_owner != null) _owner._suspended--;
                _owner = null;
            }
        }
        /// <summary>
        /// False while MarkChanged writes its stamps, so those writes are not recorded as changes
        /// in their turn.
        /// </summary>
        bool Active => _suspended == 0 && !_marking;

        /// <summary>Whether this Data's own changes are being recorded — the questioned path must not snapshot a Data a recording is settling onto, which is how a switch overlaps rather than queues.</summary>
        public bool IsRecording => _suspended == 0;

        /// <summary>
        /// Now, in the form the file keeps: invariant, round-trip, always UTC
        /// (NFR-030). It is strictly later than the time already given, so two rows
        /// stamped in one step keep the order they happened in (FR-081).
        /// </summary>
        public static string Now(string? previous = null)
        {
            // UtcNow can stand still between two reads; them falling back to a
            // smaller timestamp is the one thing a change wins cannot tell apart.
            var time = DateTime.UtcNow;
            // Example: if previous reads "…:00.0000000Z" and UtcNow is equal to it or earlier, the
            // result is "…:00.0000001Z". A previous that cannot be read is ignored.
            if (TryParse(previous, out var last) && last >= time)
                time = last.AddTicks(1);
            // On a UTC DateTime, "o" gives a fixed-width string ending in Z, so ordinal string
            // order matches time order. DeletionsOf sorts by that order.
            return time.ToString("o", CultureInfo.InvariantCulture);
        }

        public static bool TryParse([NotNullWhen(true)] string? value, out DateTime time)
        {
            // AssumeUniversal reads a string with no offset as UTC. AdjustToUniversal converts a
            // string with an offset to UTC.
            bool result = DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out time);
            // Kind is set to UTC on failure as well, where time is DateTime.MinValue.
            time = DateTime.SpecifyKind(time, DateTimeKind.Utc);
            return result;
        }

        /// <summary>A column whose value is written to the file — the differences that matter rather than every value passed through.</summary>
        private bool IsTracked(DataColumn column)
        {
            // The stamp columns are excluded so that writing a stamp never counts as a change.
            // Expression columns are computed, not written.
            return Global.IsWrittenToFile(column)
                && string.IsNullOrEmpty(column.Expression)
                && column != _data.Entries.SorterColumn
                && column.ColumnName != ModifiedAtColumn
                && column.ColumnName != ModifiedByColumn;
        }

        /// <summary>Whether the proposed value is one the file would keep — decimals at the scale it is kept at, so a requotation does not count.</summary>
        private static bool Differs(DataColumnChangeEventArgs e)
        {
            // Compared with the committed value where the row has one, not with a value proposed
            // earlier in the same edit.
            object current = e.Row.HasVersion(DataRowVersion.Current) ? e.Row[e.Column, DataRowVersion.Current] : e.Row[e.Column];
            // A null proposal is compared as DBNull, so setting null on an empty cell is not a
            // change.
            return !object.Equals(FileValue(e.Column, current), FileValue(e.Column, e.ProposedValue ?? DBNull.Value));
        }

        /// <summary>
        /// Marks the row as changed now. The device remains unstamped until it has been
        /// recorded with a client identity, which is how a Pull-only session leaves
        /// receipt state untouched (FR-104).
        /// </summary>
        public void Touch(DataRow row)
        {
            if (Active) MarkChanged(row);
        }

        /// <summary>
        /// Moves <paramref name="row"/>'s change instant forward onto the current
        /// device; an unstamped row cannot win against a timestamped record (FR-081).
        /// </summary>
        private void MarkChanged(DataRow row)
        {
            // A deleted row's values cannot be read. Null comes from EntryOf when a part's entry
            // is not found.
            if (row is null || row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached) return;

            // Keeps Active false, so the stamp writes below neither re-run LeftItsAccount nor
            // record themselves.
            _marking = true;
            try
            {
                // One edit, so both columns change together and RowChanged fires once, at EndEdit.
                row.BeginEdit();
                row[ModifiedAtColumn] = Now(row[ModifiedAtColumn] as string);
                // An empty DeviceId leaves ModifiedBy null rather than storing the empty Guid.
                row[ModifiedByColumn] = DeviceId == Guid.Empty ? (object)DBNull.Value : DeviceId;
                row.EndEdit();
            }
            finally
            {
                _marking = false;
            }
        }

        private void Record_ColumnChanging(object? sender, DataColumnChangeEventArgs e)
        {
            // A detached row has not been added yet; it is stamped when RowChanged reports the
            // Add.
            if (Active && e.Row.RowState != DataRowState.Detached && IsTracked(e.Column) && Differs(e))
                // Remembered rather than stamped now: this is inside the change, and
                // the timestamp has to be read afterwards.
                _changing.Add(e.Row);
        }

        private void Record_RowChanged(object? sender, DataRowChangeEventArgs e)
        {
            // Checked before Active, so an accepted or rejected edit drops its pending row even
            // while suspended. Otherwise a later, unrelated change would stamp that row.
            if (e.Action == DataRowAction.Commit || e.Action == DataRowAction.Rollback)
            {
                _changing.Remove(e.Row);
                return;
            }
            if (!Active) return;

            if (e.Action == DataRowAction.Add)
            {
                MarkChanged(e.Row);
                // Re-adding a record clears any recorded deletion of the same ID for the same
                // file. ID must hold a Guid.
                ForgetDeletion(_records[e.Row.Table], (Guid)e.Row["ID"], FileOf(e.Row));
            }
            else if (e.Action == DataRowAction.Change)
            {
                // Runs on every change, whether or not a tracked column differed.
                LeftItsAccount(e.Row);
                if (_changing.Remove(e.Row)) MarkChanged(e.Row);
            }
        }

        /// <summary>
        /// Records left one account's file for another, once the move is complete:
        /// in the file it is known to hold, nothing of it may be written on its file
        /// any more, so the receiving file's deletion, once synchronized, removes it
        /// there; a file it was integrated from still writes it, and synchronizing
        /// twice is what subclause 12.2.3 settles.
        /// </summary>
        private void LeftItsAccount(DataRow row)
        {
            string record = _records[row.Table];
            // The accounts locate an account's files themselves (Global.OwnFile), so
            // neither an account's own row nor a part that never says where it sits
            // needs a statement of its own.
            if (record != EntryRecord && record != OrderRecord || !row.HasVersion(DataRowVersion.Original)) return;
            var origin = (Guid)row["AccountID", DataRowVersion.Original];
            // The deletion is filed under the account the row left. AddDeletion keeps it only if
            // that file is known to hold the record.
            if (origin != (Guid)row["AccountID"])
                AddDeletion(record, (Guid)row["ID"], origin);
        }

        private void Record_RowDeleting(object? sender, DataRowChangeEventArgs e)
        {
            string record = _records[e.Row.Table];
            // The account's own deletion is settled by its absence from the register
            // rather than named in it (FR-083), and a detached row matters to no file.
            if (!Active || record == AccountRecord || e.Row.RowState == DataRowState.Detached) return;
            // Tables without an AccountID column pass null, which AddDeletion keys as Guid.Empty.
            AddDeletion(record, (Guid)e.Row["ID"], FileOf(e.Row));
        }

        /// <summary>The account whose file a row appears in, where the table says.</summary>
        private static Guid? FileOf(DataRow row)
            => row.Table.Columns.Contains("AccountID") ? AccountOf(row) : null;

        // A part's change reads as its entry's.
        private void Part_ColumnChanging(object? sender, DataColumnChangeEventArgs e)
        {
            // Unlike a record, the entry is stamped at once, because the edit in progress belongs
            // to the part, not to the entry.
            if (Active && e.Row.RowState != DataRowState.Detached && IsTracked(e.Column) && Differs(e))
                MarkChanged(EntryOf(e.Row));
        }

        private void Part_RowChanged(object? sender, DataRowChangeEventArgs e)
        {
            // A part's later edits are caught column by column in Part_ColumnChanging.
            if (Active && e.Action == DataRowAction.Add)
                MarkChanged(EntryOf(e.Row));
        }

        private void Part_RowDeleting(object? sender, DataRowChangeEventArgs e)
        {
            // Deleting an entry removes its parts with it; a part removed on its
            // own still changes its entry.
            if (Active && e.Row.RowState != DataRowState.Detached)
                MarkChanged(EntryOf(e.Row));
        }

        /// <summary>
        /// Null when EntryID is empty or names no entry; MarkChanged ignores null.
        /// </summary>
        private DataRow? EntryOf(DataRow part) =>
            part["EntryID"] is Guid entry
                ? _data.Entries.FindByID(entry) : null;

        private static Guid? AccountOf(DataRow row) =>
            row["AccountID"] is Guid id ? id : null;

        /// <summary>
        /// A row that ForgetDeletion deleted can stay marked Deleted until changes are accepted, so
        /// such rows are filtered out here.
        /// </summary>
        private IEnumerable<Data.DeletedRecordsRow> LiveDeletions
            => Deletions.Rows.Cast<Data.DeletedRecordsRow>().Where(row => row.RowState != DataRowState.Deleted);

        /// <summary>
        /// A null account matches only rows whose AccountID is empty.
        /// </summary>
        private Data.DeletedRecordsRow? FindDeletion(string record, Guid id, Guid? account)
            => LiveDeletions.FirstOrDefault(row => row.Record == record && row.RecordID == id
                && AccountOf(row) == account);

        /// <summary>Records — or brings forward — a deletion, stamped with the given time and device.</summary>
        private void SetDeletion(string record, Guid id, Guid? account, string at, Guid? by)
        {
            // One row per record, ID and account. A repeated deletion moves that row's time and
            // device forward instead of adding a second row.
            var row = FindDeletion(record, id, account) ?? Deletions.NewDeletedRecordsRow();
            row.Record = record;
            row.RecordID = id;
            row["AccountID"] = (object?)account ?? DBNull.Value;
            row.DeletedAt = at;
            row["DeletedBy"] = by == null || by == Guid.Empty ? (object)DBNull.Value : by;
            // A new row joins the table only once every field has been set.
            if (row.RowState == DataRowState.Detached) Deletions.AddDeletedRecordsRow(row);
        }

        // ----- Recorded deletions (FR-083)

        /// <summary>
        /// Records a deletion — but only of a record the recorder's file is known to
        /// hold: one merged into the file from elsewhere, which the file has not yet
        /// changed, must not become a deletion of its own when its master is removed.
        /// Synchronizing twice is settled at synchronization (subclause 12.2.3).
        /// </summary>
        public void AddDeletion(string record, Guid id, Guid? account)
        {
            // Nothing is recorded for a file that was never noted, or that is not known to hold
            // this ID. A null account and Guid.Empty share one key.
            if (_inFile.TryGetValue(account ?? Guid.Empty, out var known) && known.Contains(id))
                SetDeletion(record, id, account, Now(), DeviceId);
        }

        /// <summary>Remembers what an account's file is known to hold — called whenever one has been found in full, or written on in full.</summary>
        public void NoteInFile(Guid? account, IEnumerable<Guid> ids)
        {
            if (!_inFile.TryGetValue(account ?? Guid.Empty, out var known))
                _inFile[account ?? Guid.Empty] = known = new HashSet<Guid>();
            // Adds to what is already known; SetInFile replaces it instead.
            known.UnionWith(ids);
        }

        /// <summary>Sets down what an account's file holds, whatever is believed of it now.</summary>
        public void SetInFile(Guid? account, IEnumerable<Guid> ids)
            => _inFile[account ?? Guid.Empty] = new HashSet<Guid>(ids);

        /// <summary>Forgets an account — in line with forgetting its device (FR-096).</summary>
        public void ForgetFile(Guid account)
        {
            // Both the known contents and the pending deletions are dropped, so no deletion
            // outlives the account.
            _inFile.Remove(account);
            ClearDeletions(account);
        }

        /// <summary>A record brought back is a different state from its earlier deletion (FR-085).</summary>
        private void ForgetDeletion(string record, Guid id, Guid? account)
            => FindDeletion(record, id, account)?.Delete();

        /// <summary>Stores one record-deletion as read from a file, under its original request time.</summary>
        public void ReadDeletion(string record, string? id, Guid? account, string? at, string? by)
        {
            // An entry without a record name, a readable ID or a readable time is skipped without
            // error.
            if (string.IsNullOrEmpty(record) || !Guid.TryParse(id, out var recordID) || !TryParse(at, out _))
                return;

            // The file named this record, so the record counts as held by that file.
            NoteInFile(account, new[] { recordID });
            // The time is stored as read, not reformatted. A device that cannot be read becomes
            // null.
            SetDeletion(record, recordID, account, at!, Guid.TryParse(by, out var device) ? device : null);
        }

        /// <summary>
        /// The deletions belonging to an account, ordered by record, time and ID,
        /// excluding records the caller says are alive, so stale rows do not
        /// re-appear (FR-083).
        /// </summary>
        public IEnumerable<Data.DeletedRecordsRow> DeletionsOf(Guid? account, Func<string, Guid, bool> isPresent)
            => LiveDeletions.Where(row => AccountOf(row) == account
                && !isPresent(row.Record, row.RecordID))
                .OrderBy(row => row.Record, StringComparer.Ordinal)
                .ThenBy(row => row.DeletedAt, StringComparer.Ordinal)
                .ThenBy(row => row.RecordID)
                .ToList();

        /// <summary>Forgets an account's deletions once they have been synchronized.</summary>
        public void ClearDeletions(Guid? account)
        {
            // Copied to a list first, because rows are removed during the loop.
            // RemoveDeletedRecordsRow removes a row outright rather than marking it Deleted.
            foreach (var row in LiveDeletions.Where(row => AccountOf(row) == account).ToList())
                Deletions.RemoveDeletedRecordsRow(row);
        }

    }
}
