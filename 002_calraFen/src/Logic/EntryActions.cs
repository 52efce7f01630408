using System.Data;
using static calraFen.Data;
using calraFen.Analytics;
using calraFen.Categorizing;

namespace calraFen.Logic;

/// The operations on transactions behind the Start/All tables and the Duplicates dialog.
///
/// Each performs the work the UI offers for a set of rows and returns how many of them it changed -
/// none returns zero without touching anything or raising the data-change event. The dialogs pick the
/// rows, confirm the destructive ones and report the result.
public static class EntryActions {

	public static int SetCategory(IEnumerable<EntriesRow> rows, Guid categoryId)
		=> SetCategories(rows.Select(row => (row, categoryId)), CategoryWay.Manual);

	/// Sets each row its own category, skipping deleted rows and rows of another type than a plain
	/// transaction.
	///
	/// Afterwards the categorizer follows up on the changed rows: rows of the same recipients and the
	/// offer of the same change.
	public static int SetCategories(IEnumerable<(EntriesRow Row, Guid CategoryId)> assignments, CategoryWay way) {
		var changed = 0;
		var done = new List<EntriesRow>();
		using (Global.CategorizingEntries(way)) {
			foreach (var (row, categoryId) in assignments) {
				// Type "" marks a plain transaction; transfers and other types keep their
				// category.
				if (row is null || row.RowState is DataRowState.Detached or DataRowState.Deleted || row.Type != "") {
					continue;
				}

				row.CategoryID = categoryId;
				Global.MarkAsModified(row.AccountID);
				done.Add(row);
				changed++;
			}
		}
		AutoCategorizer.RunForSameRecipients(done);
		AutoCategorizer.OfferSameChange(done);

		if (changed > 0) {
			Global.OnDataWritten("entriesInPlace");
		}
		return changed;
	}

	/// Accepts the automatic guesses for the rows while leaving the rows' category as it is. Returns how
	/// many were accepted.
	public static int ConfirmCategories(IEnumerable<EntriesRow> rows) {
		var changed = 0;
		foreach (var row in rows) {
			if (row is null || row.RowState is DataRowState.Detached or DataRowState.Deleted ||
				row.IsCategoryIDNull() || !CategoryOrigin.IsAutomatic(row)) {
				continue;
			}

			CategoryOrigin.Set(row, row.CategoryID, null);
			Global.MarkAsModified(row.AccountID);
			changed++;
		}
		if (changed > 0) {
			Global.OnDataWritten("entriesInPlace");
		}
		return changed;
	}

	/// True when the row's category is automatic - what ConfirmCategories acts on.
	public static bool CanConfirmCategory(EntriesRow row)
		=> row.RowState is not (DataRowState.Detached or DataRowState.Deleted) &&
			!row.IsCategoryIDNull() && CategoryOrigin.IsAutomatic(row);

	/// True for a live row of a plain transaction - what RemoveCategories acts on.
	public static bool CanRemoveCategory(EntriesRow row)
		=> row.RowState is not (DataRowState.Detached or DataRowState.Deleted) && row.Type == "";

	/// Whether the row is kept empty - deliberately left without a category.
	private static bool IsKeptEmpty(EntriesRow row) => row.IsCategoryIDNull() && CategoryOrigin.Of(row) == "none";

	/// Removes the rows' category.
	///
	/// A row kept empty or categorized by hand loses its category and origin and is offered to the
	/// categorizer again. Any other row is marked as kept empty.
	public static int RemoveCategories(IEnumerable<EntriesRow> rows) {
		var changed = 0;
		var done = new List<EntriesRow>();
		foreach (var row in rows) {
			if (row is null || !CanRemoveCategory(row)) {
				continue;
			}

			// Removing twice clears a row fully. An automatic category first becomes kept empty
			// with origin "none". The next call clears the origin and hands the row back to the
			// categorizer.
			if (IsKeptEmpty(row) || (!row.IsCategoryIDNull() && !CategoryOrigin.IsAutomatic(row))) {
				CategoryOrigin.Set(row, null, null);
				done.Add(row);
			} else {
				CategoryOrigin.Set(row, null, "none");
			}
			Global.MarkAsModified(row.AccountID);
			changed++;
		}
		if (done.Count > 0) {
			AutoCategorizer.Run(done);
		}
		if (changed > 0) {
			Global.OnDataWritten("entriesInPlace");
		}
		return changed;
	}

	/// The phrase for what making a transfer of the rows would mean.
	///
	/// Null when none of the rows is a recognized transfer. For a single recognized row whose transfer
	/// half is found, the account of that half is named.
	public static string? TransferLine(IReadOnlyList<EntriesRow> rows) {
		var recognized = Live(rows).Where(CategoryOrigin.IsRecognizedTransfer).ToList();
		if (recognized.Count == 0) {
			return null;
		}

		// rows.Count counts dead rows too, so one live row among deleted ones gets the general
		// phrase.
		if (rows.Count == 1 && recognized.Count == 1) {
			var contra = AutoCategorizer.TransferHalf(recognized[0]);
			if (contra is not null) {
				var account = Global.dataStorage.Accounts.FindByID(contra.AccountID);
				if (account is not null) {
					return string.Format(Properties.Resources.TransferWith, account.Accountname);
				}
			}
		}

		return Properties.Resources.MakeTransfers;
	}

	/// Runs the transfer recognition again for the live, uncategorized plain rows and returns those whose
	/// recognition changed.
	public static IReadOnlyList<EntriesRow> RecheckTransfers(IReadOnlyList<EntriesRow> rows) {
		if (!AutoCategorizer.IsEnabled) {
			return [];
		}

		var rechecked = Live(rows).Where(r => r.Type == "" && r.IsCategoryIDNull()).ToList();
		if (rechecked.Count == 0) {
			return [];
		}

		// Taken before MarkTransfers so the result holds both the rows that gained recognition and
		// the rows that lost it.
		var before = rechecked.Where(CategoryOrigin.IsRecognizedTransfer).ToHashSet();
		AutoCategorizer.MarkTransfers(rechecked);
		return rechecked.Where(r => CategoryOrigin.IsRecognizedTransfer(r) != before.Contains(r)).ToList();
	}

	/// Makes the given transactions transfers to their other halves. A row without a half is forgotten
	/// by the categorizer. Returns how many were changed.
	public static int MakeTransfers(IEnumerable<EntriesRow> rows) {
		var changed = 0;
		var targets = Live(rows).ToList();
		// The halves are looked up once for all targets, before any row is turned into a transfer.
		var halves = AutoCategorizer.TransferHalves(targets);
		foreach (var row in targets) {
			var contra = halves(row);
			if (contra is null) {
				AutoCategorizer.Forget(row);
				continue;
			}

			row.Type = "u";
			row.TransferAccountID = contra.AccountID;
			CategoryOrigin.Set(row, null, null);
			// Type and transfer account are set before the contra entry is updated. When that
			// update fails, the row goes back to a plain transaction.
			if (Global.dataStorage.UpdateContraEntry(row, contra, true)) {
				Global.MarkAsModified(row.AccountID);
				changed++;
			} else {
				row.Type = "";
				row.SetTransferAccountIDNull();
			}
		}
		if (changed > 0) {
			Global.OnDataWritten("entriesInPlace");
		}
		return changed;
	}

	/// Moves the rows to another account, sorted last there, pointing a contra entry's transfer account
	/// at the target. A row whose contra entry already lies in the target account stays. Returns how
	/// many rows were moved.
	public static int Move(IEnumerable<EntriesRow> rows, Guid targetAccountId) {
		var moved = 0;
		foreach (var row in Live(rows)) {
			if (row.AccountID == targetAccountId) {
				continue;
			}

			var contra = row.HasContraEntry() ? row.GetContraEntry() : null;
			if (contra is not null) {
				// Moving it would place both halves of the transfer in one account.
				if (contra.AccountID == targetAccountId) {
					continue;
				}

				contra.TransferAccountID = targetAccountId;
				Global.MarkAsModified(contra.AccountID);
			}
			// The source account is marked before AccountID changes; the target is marked once,
			// after the loop.
			Global.MarkAsModified(row.AccountID);
			row.AccountID = targetAccountId;
			row.Sorter = Global.dataStorage.Entries.NextSorter();
			moved++;
		}
		if (moved > 0) {
			Global.MarkAsModified(targetAccountId);
			Global.OnDataWritten("entriesInPlace");
		}
		return moved;
	}

	/// Duplicates the rows - each a new row sorted last, with copies of its splits and tags. A copy loses
	/// a recognized transfer origin and its contra entry; without keepTransferAccount it also loses its
	/// transfer account and is no transfer any more. Returns the rows created.
	public static IReadOnlyList<EntriesRow> Copy(IEnumerable<EntriesRow> rows, bool keepTransferAccount) {
		var data = Global.dataStorage;
		var created = new List<EntriesRow>();
		using (Global.CreatingEntries(EntrySource.Copy)) {
			foreach (var source in Live(rows)) {
				var copy = data.Entries.NewEntriesRow();
				// ItemArray copies every column, ID included. The ID is replaced before
				// AddEntriesRow, because a second row with the same ID key would be rejected.
				copy.ItemArray = source.ItemArray;
				if (CategoryOrigin.Of(copy) == "transfer") {
					copy["CategoryOrigin"] = DBNull.Value;
				}
				copy.ID = Guid.NewGuid();
				copy.Sorter = data.Entries.NextSorter();
				copy.CreatedAt = DateTime.Now;
				copy.SetContraEntryIDNull();
				if (!keepTransferAccount || copy.IsTransferAccountIDNull()) {
					copy.SetTransferAccountIDNull();
					if (copy.Type == "u") {
						copy.Type = "";
					}
				}
				// The copy is added before its splits and tags, which refer to copy.ID.
				data.Entries.AddEntriesRow(copy);
				foreach (var split in source.GetSplitEntriesRows()) {
					var splitCopy = data.SplitEntries.NewSplitEntriesRow();
					splitCopy.ItemArray = split.ItemArray;
					splitCopy.EntryID = copy.ID;
					splitCopy.ID = Guid.NewGuid();
					data.SplitEntries.AddSplitEntriesRow(splitCopy);
				}
				foreach (var tag in source.GetTagsRows()) {
					var tagCopy = data.Tags.NewTagsRow();
					tagCopy.EntryID = copy.ID;
					tagCopy.TagName = tag.TagName;
					data.Tags.AddTagsRow(tagCopy);
				}
				Global.MarkAsModified(copy.AccountID);
				created.Add(copy);
			}
		}
		if (created.Count > 0) {
			Global.OnDataWritten("entriesInPlace");
		}
		return created;
	}

	/// Marks the rows for deletion, the contra entry of a deleted transfer standing alone afterwards
	/// unlinked. The returned object undoes all of it.
	public static DeletedEntries Delete(IEnumerable<EntriesRow> rows) {
		var deleted = new DeletedEntries(Global.dataStorage);
		// Filtered up front, so a row listed twice comes round again after its Delete; the state
		// check below skips it.
		foreach (var row in Live(rows).ToList()) {
			if (row.RowState == DataRowState.Deleted) {
				continue;
			}

			// The values are saved before row.Delete, since a deleted DataRow's current values can
			// no longer be read.
			deleted.Add(row);
			if (row.Type == "u" && row.HasContraEntry()) {
				var contra = row.GetContraEntry();
				if (contra.RowState != DataRowState.Deleted && contra.Type == "u") {
					// The link is recorded before it is cleared, so Restore can put back the same
					// contra entry and transfer account.
					deleted.AddUnlinkedContra(contra);
					contra.SetContraEntryIDNull();
					contra.SetTransferAccountIDNull();
					contra.Type = "";
					Global.MarkAsModified(contra.AccountID);
				}
			}
			Global.MarkAsModified(row.AccountID);
			row.Delete();
		}
		if (deleted.Count > 0) {
			Global.OnDataWritten("entriesInPlace");
		}
		return deleted;
	}

	/// Undoes a Delete on the same data: puts back the rows whose account still exists with their splits
	/// and tags, links the unlinked contra entries again and rechecks the transfers among the restored
	/// rows and the rows of opposite value.
	public static void Restore(DeletedEntries? deleted) {
		var data = Global.dataStorage;
		// A DeletedEntries taken from another Data instance is ignored; its rows and accounts
		// would not match this data.
		if (deleted is null || deleted.Count == 0 || !ReferenceEquals(deleted.Source, data)) {
			return;
		}

		var restored = new List<EntriesRow>();
		using (Global.RestoringEntries()) {
			foreach (var entry in deleted.Entries) {
				var existing = data.Entries.FindByID((Guid)entry.Values[data.Entries.IDColumn.Ordinal]);
				// An entry whose ID is live again, for example after a second Restore, is left as
				// it is.
				if (existing is not null && existing.RowState != DataRowState.Deleted) {
					continue;
				}

				var account = data.Accounts.FindByID((Guid)entry.Values[data.Entries.AccountIDColumn.Ordinal]);
				if (account is null || account.RowState == DataRowState.Deleted) {
					continue;
				}

				var row = data.Entries.NewEntriesRow();
				row.ItemArray = entry.Values;
				data.Entries.AddEntriesRow(row);
				restored.Add(row);
				foreach (var split in entry.Splits) {
					var splitRow = data.SplitEntries.NewSplitEntriesRow();
					splitRow.ItemArray = split;
					data.SplitEntries.AddSplitEntriesRow(splitRow);
				}
				foreach (var tag in entry.Tags) {
					var tagRow = data.Tags.NewTagsRow();
					tagRow.ItemArray = tag;
					data.Tags.AddTagsRow(tagRow);
				}
				Global.MarkAsModified(row.AccountID);
			}
			foreach (var contra in deleted.UnlinkedContras) {
				var row = data.Entries.FindByID(contra.Id);
				// A contra that is no longer plain has changed since the delete and is left alone.
				if (row is null || row.RowState == DataRowState.Deleted || row.Type != "") {
					continue;
				}

				row.Type = "u";
				CategoryOrigin.Set(row, null, null);
				row.ContraEntryID = contra.ContraEntryId;
				row.TransferAccountID = contra.TransferAccountId;
				Global.MarkAsModified(row.AccountID);
			}
		}

		// A restored value of 25.00 puts every live row of -25.00 into the recheck, since either
		// may be the transfer half of the other.
		var opposite = restored.Where(r => !r.IsValueNull()).Select(r => -r.Value).ToHashSet();
		AutoCategorizer.MarkTransfers(restored.Concat(data.Entries.Where(r => r.RowState is not (DataRowState.Detached or DataRowState.Deleted) && !r.IsValueNull() && opposite.Contains(r.Value))));

		Global.OnDataWritten("entriesInPlace");
	}

	private static IEnumerable<EntriesRow> Live(IEnumerable<EntriesRow> rows)
		=> rows.Where(row => row is not null && row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached);
}

/// The rows a Delete removed - everything Restore needs to put them back.
public sealed class DeletedEntries {
	internal DeletedEntries(Data source) {
		Source = source;
	}

	internal readonly Data Source;
	internal readonly List<Entry> Entries = [];
	internal readonly List<Contra> UnlinkedContras = [];

	public int Count => Entries.Count;

	internal void Add(EntriesRow row) {
		var entry = new Entry { Values = row.ItemArray };
		foreach (var split in row.GetSplitEntriesRows()) {
			entry.Splits.Add(split.ItemArray);
		}
		foreach (var tag in row.GetTagsRows()) {
			entry.Tags.Add(tag.ItemArray);
		}
		Entries.Add(entry);
	}

	internal void AddUnlinkedContra(EntriesRow contra)
		=> UnlinkedContras.Add(new Contra { Id = contra.ID, ContraEntryId = contra.ContraEntryID, TransferAccountId = contra.TransferAccountID });

	internal sealed class Entry {
		/// <summary>
		/// Values, splits and tags are arrays taken at Delete time; later edits to the data do not
		/// reach them.
		/// </summary>
		public required object[] Values;
		public List<object[]> Splits = [];
		public List<object[]> Tags = [];
	}

	internal sealed class Contra {
		public Guid Id, ContraEntryId, TransferAccountId;
	}
}
