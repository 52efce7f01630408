/*
 * Builds a staging table from the entry table's columns, fills it from a parsed source through the
 * mappings, and writes the chosen rows into the entry store. The usual order is CreateTargetTable,
 * then FillTarget, which evaluates each mapping with ResolveValue and TryParseAmount per row, then
 * Apply or RowsToImport over the filled table. The staging table carries two extra columns, the
 * line number and the duplicate flag, which FillTarget writes and Apply does not copy.
 * PreviewColumns and MissingRequiredColumn look only at mappings. All methods reach the entry
 * table through Global.dataStorage, and FillTarget checks duplicates against
 * Global.CurrentAccount.
 */
using calraFen.Categorizing;
using calraFen.Rules;
using System.Data;
using System.Text.RegularExpressions;

namespace calraFen.Import
{
    /// <summary>
    /// Fills the de-duplicating target table from the parsed source
    /// and takes its rows over into an account.
    /// </summary>
    public static class ImportEngine
    {
        /// <summary>
        /// The target column flagging entries which are already known.
        /// </summary>
        public const string IsKnownColumnName = "isKnown";
        /// <summary>
        /// The line in the source the entry came from, used when
        /// reporting problems.
        /// </summary>
        public const string LineColumnName = "#";

        /// <summary>
        /// Read on every access, so each method sees the entry table Global.dataStorage holds at
        /// that moment.
        /// </summary>
        private static Data.EntriesDataTable Entries => Global.dataStorage.Entries;

        /// <summary>The columns an import is taking over.</summary>
        public static string[] TargetColumnNames(bool withObjects)
        {
            // This order does not set the staging column order; CreateTargetTable walks the entry
            // table's columns and uses this list only as a filter.
            List<string> names =
            [
                Entries.DateColumn.ColumnName,
                Entries.RecipientColumn.ColumnName,
                Entries.PurposeColumn.ColumnName,
                Entries.ValueColumn.ColumnName,
                Entries.BookedAtColumn.ColumnName,
            ];
            // The object columns are only offered when the caller asks for them.
            if (withObjects)
            {
                names.AddRange([
                    Entries.ObjectAmountColumn.ColumnName,
                    Entries.ObjectCostColumn.ColumnName,
                    Entries.ObjectNameColumn.ColumnName,
                    Entries.ObjectValueColumn.ColumnName]);
            }
            names.AddRange([
                Entries.CategoryNameColumn.ColumnName,
                Entries.DebitColumn.ColumnName,
                Entries.CreditColumn.ColumnName,
                Entries.NotesColumn.ColumnName,
                Entries.RecordColumn.ColumnName,
                Entries.SecurityISINColumn.ColumnName,
                Entries.SecurityNameColumn.ColumnName,
                Entries.SecurityPricePerUnitColumn.ColumnName,
                Entries.SecurityQuantityColumn.ColumnName,
                Entries.SecurityTotalAmountColumn.ColumnName,
                Entries.SecurityTransactionIDColumn.ColumnName,
                Entries.SecurityTransactionTypeColumn.ColumnName,
                Entries.SecurityWKNColumn.ColumnName,
                Entries.PayeePayerAcctNoColumn.ColumnName,
                Entries.PayeePayerBankCodeColumn.ColumnName,
                Entries.EndToEndIdColumn.ColumnName,
            ]);
            return [.. names];
        }

        /// <summary>An empty target with the columns to be taken over.</summary>
        public static DataTable CreateTargetTable(bool withObjects)
        {
            string[] names = TargetColumnNames(withObjects);
            DataTable table = new();
            // ReadOnly on a DataColumn only blocks changes once a row is in the table, so
            // FillTarget can still set it on the new, detached row.
            table.Columns.Add(new DataColumn(LineColumnName, typeof(int))
            {
                AllowDBNull = true,
                Caption = LineColumnName,
                ReadOnly = true,
            });
            foreach (DataColumn column in Entries.Columns)
            {
                if (Array.IndexOf(names, column.ColumnName) >= 0)
                {
                    // The expression is not copied, so a computed entry column becomes a plain
                    // column here, marked read-only so FillTarget leaves it alone except for
                    // category and object names.
                    DataColumn target = new(column.ColumnName, column.DataType)
                    {
                        AllowDBNull = column.AllowDBNull,
                        DefaultValue = column.DefaultValue,
                        ReadOnly = !string.IsNullOrEmpty(column.Expression),
                    };
                    // A display name stored in the Columns table takes precedence over the entry
                    // column's caption.
                    Data.ColumnsRow? row = Global.dataStorage.Columns.FindByName(column.ColumnName);
                    target.Caption = row == null ? column.Caption : row.Text;
                    table.Columns.Add(target);
                }
            }
            // The duplicate flag starts as DBNull, which RowsToImport and Apply both treat as not
            // known.
            table.Columns.Add(new DataColumn(IsKnownColumnName, typeof(bool))
            {
                AllowDBNull = true,
                DefaultValue = DBNull.Value,
                Caption = "Bereits vorhanden",
                ReadOnly = true,
            });
            return table;
        }

        /// <summary>
        /// The target columns which shall be shown while the mapping is
        /// edited; always including what decides whether an entry is a
        /// duplicate and what will eventually end up in it.
        /// </summary>
        public static ISet<string> PreviewColumns(IEnumerable<ImportMapping> mappings)
        {
            // Only targets with at least one source count as mapped.
            HashSet<string> visible = mappings.Where(m => m.Sources.Count > 0).Select(m => m.TargetColumnName)
                .ToHashSet(StringComparer.OrdinalIgnoreCase);
            // Debit and credit never keep their own values because FillTarget folds them into
            // Value, so Value is shown in their place even when only debit/credit sources are
            // mapped.
            visible.Add(Entries.ValueColumn.ColumnName);
            visible.Remove(Entries.DebitColumn.ColumnName);
            visible.Remove(Entries.CreditColumn.ColumnName);
            visible.Add(IsKnownColumnName);
            return visible;
        }

        /// <summary>
        /// The first required target column which no source is mapped
        /// to; null when the mapping is usable.
        /// </summary>
        public static string? MissingRequiredColumn(IEnumerable<ImportMapping> mappings)
        {
            // Example: sources for Date and Credit only give null, since any one of the three
            // amount targets suffices; without a Date source the date column is returned whatever
            // the amounts.
            List<string> mapped = mappings.Where(m => m.Sources.Count > 0).Select(m => m.TargetColumnName).ToList();
            if (!mapped.Contains(Entries.DateColumn.ColumnName))
            {
                return Entries.DateColumn.ColumnName;
            }
            if (!mapped.Contains(Entries.ValueColumn.ColumnName) && !mapped.Contains(Entries.DebitColumn.ColumnName)
                && !mapped.Contains(Entries.CreditColumn.ColumnName))
            {
                return Entries.ValueColumn.ColumnName;
            }
            return null;
        }

        /// <summary>The value a source row yields for one target column.</summary>
        public static string ResolveValue(DataRow r, ImportMapping item)
        {
            if (item.Sources.Count == 0)
            {
                return string.Empty;
            }
            // A single source is returned even when blank, so Combine matters only from two
            // sources on; a DBNull cell gives an empty string through ToString.
            if (item.Sources.Count == 1)
            {
                return r[item.Sources[0]]?.ToString() ?? string.Empty;
            }
            // Concatenation needs both the mapping's choice and CanConcat; otherwise several
            // sources fall back to the first non-blank one. Example: "Shop" and a blank second
            // source with separator " / " give "Shop", blank parts being left out.
            if (item.Combine == CombineMode.Concat && item.CanConcat)
            {
                string[] parts = item.Sources.Select(s => r[s]?.ToString() ?? string.Empty).Where(s => !string.IsNullOrWhiteSpace(s)).ToArray();
                return string.Join(item.Separator ?? " ", parts);
            }
            // Fallback: the first source with non-whitespace content wins; all blank gives an
            // empty string.
            foreach (string source in item.Sources)
            {
                string value = r[source]?.ToString() ?? string.Empty;
                if (!string.IsNullOrWhiteSpace(value))
                {
                    return value;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// "1.234,56 EUR" and the like; currency signs and three-letter
        /// codes are removed, the first number left is taken.
        /// </summary>
        public static bool TryParseAmount(string value, out decimal amount)
        {
            // Removes currency symbols and runs of three ASCII letters, then tries each
            // space-separated piece with the current culture. Example under a German culture:
            // "1.234,56 EUR" becomes "1.234,56" and parses as 1234.56; "-12,00 €" gives -12.
            string normalized = Regex.Replace(value, @"[\p{Sc}]|[A-Za-z]{3}", "").Trim();
            foreach (string number in normalized.Split(' '))
            {
                if (decimal.TryParse(number, out amount))
                {
                    return true;
                }
            }
            amount = default;
            return false;
        }

        /// <summary>
        /// Fills the target from the source with the given mapping.
        /// Entries where not even a date comes out aren't imported at
        /// all; the rest is imported with whatever could be read.
        /// </summary>
        public static IReadOnlyList<ImportProblem> FillTarget(DataTable source, DataTable target, IReadOnlyList<ImportMapping> mappings)
        {
            List<ImportProblem> problems = [];
            string date = Entries.DateColumn.ColumnName;
            string value = Entries.ValueColumn.ColumnName;
            string debit = Entries.DebitColumn.ColumnName;
            string credit = Entries.CreditColumn.ColumnName;
            // Line numbers from the source are used when it supplies them as ints; otherwise the
            // row's 1-based position is used.
            bool keepLines = source.Columns.Contains(LineColumnName);
            // Built once per fill and consulted per row with its date and amount.
            DuplicateLookup duplicates = Entries.DuplicatesOf(Global.CurrentAccount.ID);
            int counter = 0;
            // BeginLoadData suspends notifications, index maintenance and constraints while rows
            // are added; clearing first makes every call start from an empty table.
            target.BeginLoadData();
            target.Rows.Clear();
            foreach (DataRow r in source.Rows)
            {
                counter++;
                int line = keepLines && r[LineColumnName] is int number ? number : counter;
                DataRow row = target.NewRow();
                if (target.Columns.Contains(LineColumnName))
                {
                    row[LineColumnName] = line;
                }
                // Problems are collected per row and reported only once the row survives: a row
                // dropped for lack of a date reports just that, and amount failures are added
                // afterwards, as warnings when some amount parsed and as the no-amount message
                // otherwise.
                bool hasAmount = false;
                string? unparseableDate = null;
                string? unparseableAmount = null;
                List<ImportProblem> valueProblems = [];
                List<ImportProblem> amountProblems = [];
                for (int c = 0; c < mappings.Count; c++)
                {
                    ImportMapping item = mappings[c];
                    if (item.Sources.Count == 0)
                    {
                        continue;
                    }
                    string text = ResolveValue(r, item);
                    // Each mapped target must be a staging column; the indexer returns null for an
                    // unknown name and the next access fails.
                    DataColumn column = target.Columns[item.TargetColumnName];
                    string? problem = null;
                    if (column.ColumnName == debit || column.ColumnName == credit || column.ColumnName == value)
                    {
                        // All amounts go into the value column: debits negative,
                        // credits positive, a net amount with its own sign
                        if (string.IsNullOrEmpty(text))
                        {
                            continue;
                        }
                        if (TryParseAmount(text, out decimal amount))
                        {
                            // Example: a debit "12,50" stores -12.50 and a credit "-3" stores 3,
                            // whatever sign the bank wrote. When several amount sources parse, the
                            // last in mapping order wins because each overwrites Value.
                            row[value] = column.ColumnName == debit ? Math.Abs(amount) * -1
                                : column.ColumnName == credit ? Math.Abs(amount) : amount;
                            hasAmount = true;
                        }
                        else
                        {
                            // Only the first unreadable amount text is kept for the summary
                            // message.
                            unparseableAmount ??= text;
                            amountProblems.Add(new ImportProblem
                            {
                                Line = line,
                                Mapping = item,
                                Message = string.Format(calraFen.Properties.Resources.ValueNotNumeric, text),
                            });
                        }
                    }
                    else if (column.ReadOnly)
                    {
                        // The category and object names are stored right away,
                        // the entry then finds its category or object by its name
                        if (column.ColumnName == Entries.CategoryNameColumn.ColumnName || column.ColumnName == Entries.ObjectNameColumn.ColumnName)
                        {
                            // Setting works on the detached row despite ReadOnly; every other
                            // read-only staging column stays empty even when a source is mapped to
                            // it.
                            row[column.ColumnName] = text;
                        }
                    }
                    else if (column.DataType == typeof(string) || !string.IsNullOrEmpty(text))
                    {
                        // Strings are assigned even when empty; other types only with text, so a
                        // blank date or number stays DBNull instead of failing. The row converts
                        // the text to the column type and throws ArgumentException when it cannot,
                        // as for "abc" in a decimal column.
                        try
                        {
                            row[column.ColumnName] = text;
                        }
                        catch (ArgumentException)
                        {
                            // Only the first bad date text is remembered; it chooses the message
                            // if the row is dropped below.
                            if (column.ColumnName == date)
                            {
                                unparseableDate ??= text;
                            }
                            problem = string.Format(column.DataType == typeof(DateTime) ? calraFen.Properties.Resources.ImportValueNotADate
                                : column.DataType == typeof(decimal) ? calraFen.Properties.Resources.ValueNotNumeric
                                : calraFen.Properties.Resources.ImportValueDoesNotFit, text);
                        }
                    }
                    if (problem != null)
                    {
                        valueProblems.Add(new ImportProblem { Line = line, Mapping = item, Message = problem });
                    }
                }
                // No DateTime here means the date was unmapped, blank or unreadable; the row is
                // dropped and its other problems are discarded.
                if (row[date] is not DateTime)
                {
                    problems.Add(new ImportProblem
                    {
                        Line = line,
                        Dropped = true,
                        Message = unparseableDate != null ? string.Format(calraFen.Properties.Resources.ImportNotADate, unparseableDate)
                            : calraFen.Properties.Resources.ImportNoDate,
                    });
                    continue;
                }
                // When some amount parsed, failures of the other amount sources are still reported
                // as warnings.
                if (hasAmount)
                {
                    valueProblems.AddRange(amountProblems);
                }
                else
                {
                    // Without an amount an entry is of little use, but it is still imported
                    valueProblems.Add(new ImportProblem
                    {
                        Line = line,
                        Message = unparseableAmount != null ? string.Format(calraFen.Properties.Resources.ImportNotAnAmount, unparseableAmount)
                            : calraFen.Properties.Resources.ImportNoAmount,
                    });
                }
                // Only date and value reach the lookup, so recipient and purpose play no part in
                // the duplicate flag.
                row[IsKnownColumnName] = duplicates.Contains((DateTime)row[date], (decimal)row[value]);
                try
                {
                    // If adding fails, the row is reported as dropped and its collected warnings
                    // are left out.
                    target.Rows.Add(row);
                    problems.AddRange(valueProblems);
                }
                catch (Exception)
                {
                    problems.Add(new ImportProblem
                    {
                        Line = line,
                        Dropped = true,
                        Message = calraFen.Properties.Resources.ImportRowNotRead,
                    });
                }
            }
            // EndLoadData turns constraints back on and throws if the loaded rows violate one.
            target.EndLoadData();
            return problems;
        }

        /// <summary>The rows the user asked for.</summary>
        public static IEnumerable<DataRow> RowsToImport(DataTable target, bool importDuplicates) =>
            target.Rows.Cast<DataRow>().Where(r => importDuplicates || r[IsKnownColumnName] as bool? != true);

        /// <summary>
        /// Takes the entries over into the given account.
        /// </summary>
        public static int Apply(DataTable target, Guid accountId, bool importDuplicates, bool createCategories, bool createObjects)
        {
            // The current line, column and value are tracked outside the try so a failure can be
            // reported with its position.
            string columnName = string.Empty;
            string columnValue = string.Empty;
            int line = 0;
            int importedRows = 0;
            List<Data.EntriesRow> newEntries = [];
            // The using scope spans the whole take-over, including commit or rollback.
            using (Global.CreatingEntries(Analytics.EntrySource.Import))
            {
                // Any exception below rolls back the entry, object and category tables;
                // RejectChanges undoes every change since their last AcceptChanges, not only this
                // import's.
                try
                {
                    int counter = 0;
                    foreach (DataRow row in target.Rows)
                    {
                        counter++;
                        // Same line rule as in FillTarget.
                        line = row.Table.Columns.Contains(LineColumnName) && row[LineColumnName] is int number ? number : counter;
                        columnName = string.Empty;
                        // Same rule as RowsToImport: flagged duplicates are skipped unless
                        // importDuplicates is set; a DBNull flag counts as not known.
                        if (!((row[IsKnownColumnName] as bool? == true) && !importDuplicates))
                        {
                            Data.EntriesRow r = Entries.NewEntriesRow();
                            r.AccountID = accountId;
                            r.CreatedAt = DateTime.Now;
                            // Date is overwritten below from the staging row, which FillTarget
                            // guarantees holds a date for every row it keeps.
                            r.Date = DateTime.Now;
                            foreach (DataColumn clm in target.Columns)
                            {
                                // DBNull and empty strings both read as empty, so unset cells
                                // leave the new entry's defaults in place.
                                if (row[clm.ColumnName].ToString() == string.Empty)
                                {
                                    continue;
                                }
                                columnName = clm.ColumnName;
                                columnValue = row[columnName].ToString() ?? string.Empty;
                                if (columnName == Entries.CategoryNameColumn.ColumnName)
                                {
                                    // Example: with createCategories on, an amount of 25 looks up
                                    // type 1, -25 and 0 type -1; with it off type 0 is passed.
                                    // Without a returned Guid the entry gets no category.
                                    int type = createCategories ? (decimal)row[Entries.ValueColumn.ColumnName] > 0 ? 1 : -1 : 0;
                                    if (Global.dataStorage.Categories.FindByName(columnValue, type) is Guid categoryId)
                                    {
                                        r.CategoryID = categoryId;
                                    }
                                }
                                else if (columnName == Entries.ObjectNameColumn.ColumnName)
                                {
                                    // createObjects is passed on unchanged; the object is only set
                                    // when a Guid comes back.
                                    if (Global.dataStorage.Objects.FindByName(columnValue, createObjects) is Guid objectId)
                                    {
                                        r.ObjectID = objectId;
                                    }
                                }
                                else if (columnName != Entries.DebitColumn.ColumnName && columnName != Entries.CreditColumn.ColumnName && columnName != IsKnownColumnName && columnName != LineColumnName)
                                {
                                    // Every other column is copied by name, which works because
                                    // the staging columns were created with the entry table's
                                    // names and types.
                                    r[columnName] = row[columnName];
                                }
                            }
                            // Rules run before the row joins the table, so they see and can change
                            // the imported values.
                            Global.ExecuteRules(r, RuleOrigin.Import);
                            Entries.AddEntriesRow(r);
                            newEntries.Add(r);
                            importedRows++;
                        }
                    }
                    // Auto-categorizing runs once over all new entries, before the commit, so its
                    // changes are accepted or rolled back with them.
                    AutoCategorizer.RunOnNew(newEntries);
                    // AcceptChanges marks the new rows and any created objects and categories as
                    // unchanged.
                    Entries.AcceptChanges();
                    Global.dataStorage.Objects.AcceptChanges();
                    Global.dataStorage.Categories.AcceptChanges();
                }
                catch (Exception ex)
                {
                    Entries.RejectChanges();
                    Global.dataStorage.Objects.RejectChanges();
                    Global.dataStorage.Categories.RejectChanges();
                    // The original exception stays inner; line is the source line and columnName
                    // the last non-empty column reached.
                    throw new ImportApplyException(line, columnName, columnValue, ex);
                }
                return importedRows;
            }
        }
    }
}
