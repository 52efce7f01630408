/*
 * Turns bank export headers into comparable keys and builds the first guess of which source
 * columns feed which target columns. Normalize lower-cases a header and removes a byte order mark
 * and surrounding quote characters. It also spells out umlauts and ß, collapses whitespace,
 * tightens slashes and strips a trailing bracketed currency. AutoMap fills a caller-owned
 * dictionary keyed by target column in three passes that share a set of consumed source columns:
 * the date and amount targets first, then whatever each source column resolves to by name or
 * caption, then the bank name lists. Add is the only place that creates or extends a mapping
 * entry.
 */
using System.Data;
using System.Text;
using System.Text.RegularExpressions;

namespace calraFen.Import
{
    /// <summary>
    /// Normalises column names coming from different banks and proposes
    /// an initial source-to-target mapping for them.
    /// </summary>
    public static class ImportColumnNames
    {
        // The required target columns, claimed before all others.
        private const string DateColumn = "Date";
        private const string ValueColumn = "Value";
        private const string DebitColumn = "Debit";
        private const string CreditColumn = "Credit";

        /// <summary>
        /// The names the banks use for the columns calraFen knows, in
        /// the order they are claimed: a column present in a bank's
        /// export is mapped to this target column.
        /// </summary>
        internal static readonly IReadOnlyList<(string Target, string[] Sources)> BankNames =
        [
            (DateColumn, ["Buchungstag", "Buchungsdatum", "Buchung", "Booking Date", "Datum", "Date"]),
            (ValueColumn, ["Betrag", "Umsatz in EUR", "Betrag in EUR", "Amount", "Netto"]),
            (DebitColumn, ["Soll"]),
            (CreditColumn, ["Haben"]),
            ("Recipient",
            [
                "Beguenstigter/Zahlungspflichtiger", "Name Zahlungsbeteiligter",
                "Auftraggeber/Empfaenger", "Beguenstigter/Auftraggeber", "Auftraggeber/Beguenstigter", "Empfaenger/Zahlungspflichtiger", "Zahlungsempfaenger*in", "Sender/Empfaenger", "Empfaenger 1", "Partner Name",
                "Payee", "Zahlungsempfaenger", "Empfaenger", "Auftraggeber",
                "Name", "Beschreibung",
            ]),
            ("Purpose",
            [
                "Verwendungszweck", "Vorgang/Verwendungszweck", "Payment Reference", "Buchungstext", "Erscheint auf Ihrer Abrechnung als",
            ]),
            ("PayeePayerAcctNo", ["Kontonummer/IBAN", "IBAN Zahlungsbeteiligter", "IBAN/Kontonummer", "IBAN/Konto-Nr.", "Partner Iban", "IBAN", "Konto-Nr.", "Account number"]),
            ("PayeePayerBankCode", ["BIC (SWIFT-Code)", "BIC (SWIFT-Code) Zahlungsbeteiligter", "BIC/BLZ", "BIC", "BLZ"]),
            ("EndToEndId", ["Kundenreferenz (End-to-End)", "Kundenreferenz"]),
        ];

        /// <summary>
        /// Collapses any run of whitespace, including tabs and line breaks, into one space.
        /// </summary>
        private static readonly Regex Whitespace = new("\\s+", RegexOptions.Compiled);
        private static readonly Regex SpaceAroundSlash = new("\\s*/\\s*", RegexOptions.Compiled);
        /// <summary>
        /// Matches a bracketed currency at the very end, such as "betrag (eur)" or "amount ( € )",
        /// so both reduce to the bare name; only lower-case codes are listed because Normalize
        /// lower-cases before applying it.
        /// </summary>
        private static readonly Regex CurrencySuffix = new("\\s*\\(\\s*(?:eur|usd|chf|gbp|\\p{Sc})\\s*\\)$", RegexOptions.Compiled);
        /// <summary>
        /// Order matters: Value claims before Debit and Credit, so when a bank offers a net amount
        /// and debit/credit columns, the net amount wins and ExcludedByAmount keeps Debit and
        /// Credit out of bank-name matching.
        /// </summary>
        private static readonly string[] RequiredFirst = [DateColumn, ValueColumn, DebitColumn, CreditColumn];

        public static string Normalize(string? name)
        {
            // Null and empty headers yield an empty key; every bank name normalizes to a non-empty
            // key, so such a header never matches one.
            if (string.IsNullOrEmpty(name))
            {
                return string.Empty;
            }
            // The byte order mark goes first so it cannot stick to a header read from a UTF-8
            // file; then whitespace, quote characters at both ends and whitespace inside them are
            // trimmed, and lower-casing uses the invariant culture so the result does not depend
            // on the user's locale.
            string normalized = name.Replace("\uFEFF", "").Trim().Trim('"', '\'').Trim().ToLowerInvariant();
            // Room for a few extra characters, since each umlaut or ß grows by one.
            StringBuilder sb = new(normalized.Length + 4);
            foreach (char ch in normalized)
            {
                // Only lower-case forms are needed because the text is already lower-cased;
                // "Empfänger" becomes "empfaenger", matching the spelled-out forms in BankNames.
                switch (ch)
                {
                    case 'ä': sb.Append("ae"); break;
                    case 'ö': sb.Append("oe"); break;
                    case 'ü': sb.Append("ue"); break;
                    case 'ß': sb.Append("ss"); break;
                    default: sb.Append(ch); break;
                }
            }
            // Example: " Zahlungsempfänger / Auftraggeber (EUR)" is "zahlungsempfaenger /
            // auftraggeber (eur)" by here, then "zahlungsempfaenger/auftraggeber (eur)" after the
            // slash step and "zahlungsempfaenger/auftraggeber" once the currency suffix is
            // removed.
            normalized = Whitespace.Replace(sb.ToString(), " ");
            normalized = SpaceAroundSlash.Replace(normalized, "/");
            return CurrencySuffix.Replace(normalized, "").Trim();
        }

        /// <summary>
        /// Fills <paramref name="byTarget"/> with the initial
        /// source-to-target mapping: required target columns first, then
        /// the target columns the source columns resolve to, then the
        /// columns the banks name.
        /// </summary>
        public static void AutoMap(IDictionary<string, ImportMapping> byTarget, DataTable? source, DataTable? targetTable)
        {
            // Any missing argument leaves the dictionary untouched.
            if (byTarget == null || source == null || targetTable == null)
            {
                return;
            }
            // The line-number column is never offered as a source.
            List<DataColumn> columns = source.Columns.Cast<DataColumn>().Where(c => c.ColumnName != ImportEngine.LineColumnName).ToList();
            // A target column claims at most one source column: first one
            // whose name or caption resolves to it, else one of the names
            // the bank writes for it.
            HashSet<string> consumed = new(byTarget.Values.SelectMany(m => m.Sources), StringComparer.OrdinalIgnoreCase);
            // Tries the column name first and falls back to the caption; a null result means
            // neither resolved to a target column.
            string? resolve(DataColumn c) =>
                ImportMappingsStore.ResolveTargetColumn(c.ColumnName, targetTable) ?? ImportMappingsStore.ResolveTargetColumn(c.Caption, targetTable);
            // claim returns early for a target that cannot be mapped, is absent from the target
            // table or already has a mapping, including one present before AutoMap was called, so
            // the passes below may call it for the same target repeatedly.
            void claim(string target)
            {
                if (!IsMappable(target) || !targetTable.Columns.Contains(target) || byTarget.ContainsKey(target))
                {
                    return;
                }
                // Direct resolution wins over bank names; of several resolving columns, the
                // leftmost unconsumed one is taken.
                DataColumn? column = columns.FirstOrDefault(c => !consumed.Contains(c.ColumnName) && resolve(c) == target);
                // Bank names are not tried for an amount column which would
                // clash with the amount columns already mapped.
                if (column == null && !ExcludedByAmount(target, byTarget))
                {
                    // A target absent from BankNames yields a default tuple whose Sources is null,
                    // hence the fallback to an empty array.
                    string[] names = BankNames.FirstOrDefault(b => b.Target == target).Sources ?? [];
                    // Priority follows the order of the names, not of the columns: for Date, a
                    // "Buchungstag" column is chosen over an earlier "Datum" column; caption and
                    // name are both compared normalized, and consumed columns are skipped.
                    column = names.Select(n => Normalize(n)).Select(n => columns.FirstOrDefault(c => !consumed.Contains(c.ColumnName) && (Normalize(c.Caption) == n || Normalize(c.ColumnName) == n))).FirstOrDefault(c => c != null);
                }
                if (column == null)
                {
                    return;
                }
                // Marking the column consumed keeps later claims from giving it a second target.
                Add(byTarget, target, column.ColumnName, targetTable);
                consumed.Add(column.ColumnName);
            }
            // Pass one: date and amount targets get first pick, before any other target can take
            // their source column.
            foreach (string column in RequiredFirst)
            {
                claim(column);
            }
            // Pass two: each unconsumed column that names a target claims it, so exact names beat
            // bank-name guesses; claim itself picks the leftmost resolving column, which need not
            // be sourceColumn.
            foreach (DataColumn sourceColumn in columns)
            {
                string? target = consumed.Contains(sourceColumn.ColumnName) ? null : resolve(sourceColumn);
                if (target != null)
                {
                    claim(target);
                }
            }
            // Pass three: remaining targets fall back to bank names in BankNames order; targets
            // mapped earlier return at once inside claim.
            foreach ((string target, _) in BankNames)
            {
                claim(target);
            }
        }

        /// <summary>
        /// The duplicate flag and the line number are written by FillTarget, so no source column
        /// may feed them.
        /// </summary>
        private static bool IsMappable(string targetColumn) => targetColumn != ImportEngine.IsKnownColumnName && targetColumn != ImportEngine.LineColumnName;

        // A net amount column and debit/credit columns exclude each other.
        private static bool ExcludedByAmount(string target, IDictionary<string, ImportMapping> byTarget) => target switch
        {
            ValueColumn => byTarget.ContainsKey(DebitColumn) || byTarget.ContainsKey(CreditColumn),
            DebitColumn or CreditColumn => byTarget.ContainsKey(ValueColumn),
            _ => false,
        };

        /// <summary>
        /// A new mapping starts with Fallback combining and a space separator, so a second source
        /// only fills in where the first is blank unless the mapping is switched to concatenation;
        /// a source already listed is not added twice.
        /// </summary>
        internal static void Add(IDictionary<string, ImportMapping> byTarget, string targetColumn, string source, DataTable targetTable)
        {
            if (!byTarget.TryGetValue(targetColumn, out ImportMapping? item))
            {
                item = new ImportMapping
                {
                    TargetColumnName = targetColumn,
                    Target = ImportMappingsStore.GetTargetCaption(targetColumn, targetTable),
                    CanConcat = ImportMappingsStore.IsTextColumn(targetColumn, targetTable),
                    Separator = " ",
                    Combine = CombineMode.Fallback,
                };
                byTarget[targetColumn] = item;
            }
            if (!item.Sources.Contains(source))
            {
                item.Sources.Add(source);
            }
        }
    }
}
