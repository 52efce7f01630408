/*
 * Rewrites a PayPal activity report table in place before import, but only for accounts whose
 * download method is PayPal and only when the name, type, net, code and reference columns exist.
 * Columns are found by normalized caption, and rows are indexed by transaction code so that
 * conversion legs, fees and releases can reach their parent transaction. Conversion legs are
 * folded into their parent, authorization holds and their releases are dropped, and an end balance
 * is taken from the latest home-currency row. Then the purpose column is appended, and names and
 * purposes are filled row by row. Map relies on that appended column, so it only finds a purpose
 * source after Prepare has run.
 */
using System.Data;
using System.Globalization;
using calraFen.Properties;

namespace calraFen.Import;

/// <summary>
/// Bereitet einen PayPal-Aktivitätsbericht für den Import auf: fasst Währungsumrechnungen
/// zusammen, streicht Autorisierungseinbehaltungen, ermittelt das Guthaben und füllt
/// eine eigene Verwendungszweck-Spalte.
/// </summary>
public static class PayPalReport
{
    public const string PayPalName = "PayPal";

    // Die Spalte, die der Bericht ergänzt; besteht sie schon, wird die Datei nicht aufbereitet.
    public const string PurposeColumnName = "Verwendungszweck";

    /// <summary>
    /// Captions are compared after ImportColumnNames.Normalize, both here and in Map.
    /// </summary>
    private const string Name = "Name", Kind = "Typ", Net = "Netto", Code = "Transaktionscode",
        Reference = "Zugehöriger Transaktionscode", Note = "Hinweis", Item = "Artikelbezeichnung",
        Subject = "Betreff", Currency = "Währung";

    private const string Date = "Datum", Time = "Uhrzeit";

    private const string BalanceColumn = "Guthaben";

    private const string ConversionKind = "Währungsumrechnung";

    private const string WithdrawalKind = "Abbuchung";

    private const string TopUpKind = "Bankgutschrift", CardTopUpKind = "Gutschrift auf Kreditkarte",
        FeeKind = "Gebühr";

    private const string AuthorizationHoldKind = "offene Autorisierung";
    private const string ReleaseKind = "Rückbuchung allgemeiner Einbehaltung";

    /// <summary>
    /// Die aufbereitete Datei, sofern das Konto über PayPal abgerufen wird.
    /// </summary>
    public static PayPalReportResult? PrepareFor(Data.AccountsRow? account, DataTable? source)
    {
        if (Download.AccountDownloadSettings.GetMethod(account) != Download.DownloadMethod.PayPal)
            return null;
        // A missing account or an account without a currency passes null, and Prepare then falls
        // back to the machine's regional currency.
        return Prepare(source, account == null || account.IsCurrencyNull() ? null : account.Currency);
    }

    private static PayPalReportResult? Prepare(DataTable? source, string? accountCurrency)
    {
        if (source == null) return null;

        // TryAdd keeps the first column when two captions normalize to the same key.
        var columns = new Dictionary<string, DataColumn>(StringComparer.Ordinal);
        foreach (DataColumn column in source.Columns)
            columns.TryAdd(ImportColumnNames.Normalize(column.Caption), column);

        DataColumn? Column(string caption) =>
            columns.GetValueOrDefault(ImportColumnNames.Normalize(caption));

        var name = Column(Name);
        var kind = Column(Kind);
        var net = Column(Net);
        var code = Column(Code);
        var reference = Column(Reference);
        if (name == null || kind == null || net == null || code == null || reference == null
            || source.Columns.Contains(PurposeColumnName))
            return null;

        var descriptionColumns = new[] { Column(Note), Column(Item), Column(Subject) };
        var currency = Column(Currency);
        var prepared = source.Rows.Cast<DataRow>().ToList();

        // When codes repeat, the first row with that code wins; rows with an empty code are never
        // indexed.
        var byCode = new Dictionary<string, DataRow>(StringComparer.Ordinal);
        foreach (var row in prepared)
        {
            var value = Text(row, code);
            if (value is { Length: > 0 })
                byCode.TryAdd(value, row);
        }

        // Verglichen wird gegen die Währung des Kontos; ohne sie gilt die des Rechners.
        var home = !string.IsNullOrWhiteSpace(accountCurrency) && accountCurrency.Trim().Length == 3
            ? accountCurrency.Trim()
            : RegionInfo.CurrentRegion.ISOCurrencySymbol;

        var dateColumn = Column(Date);
        var timeColumn = Column(Time);
        var balanceColumn = Column(BalanceColumn);

        // Yields null for an unparsable net value, so the comparisons below with > 0 and < 0 are
        // false for such rows.
        decimal? Amount(DataRow row) =>
            ImportEngine.TryParseAmount(Text(row, net), out var amount) ? amount : null;

        bool IsHome(DataRow row) =>
            string.Equals(Text(row, currency), home, StringComparison.OrdinalIgnoreCase);

        // Tag und Uhrzeit zusammen; ohne gültigen Zeitpunkt bleibt die Buchung aus dem Guthaben.
        DateTime? Stamp(DataRow row) =>
            DateTime.TryParseExact((Text(row, dateColumn) + " " + Text(row, timeColumn)).Trim(),
                ["dd.MM.yyyy HH:mm:ss", "dd.MM.yyyy"], CultureInfo.InvariantCulture, DateTimeStyles.None, out var stamp)
                ? stamp : null;

        // Holds and releases count only when the name is exactly PayPal, ignoring case.
        bool IsHold(DataRow row) =>
            IsPayPal(Text(row, name)) && Contains(Text(row, kind), AuthorizationHoldKind);

        bool IsRelease(DataRow row) =>
            IsPayPal(Text(row, name)) && Contains(Text(row, kind), ReleaseKind);

        // Die späteste Buchung in Kontowährung mit lesbarem Guthaben; bei gleichem
        // Zeitpunkt gilt die spätere in der Datei.
        DataRow? last = balanceColumn == null || currency == null || home.Length == 0 ? null
            : prepared
                .Select((row, index) => (row, index, stamp: Stamp(row)))
                .Where(x => x.stamp != null && IsHome(x.row)
                            && ImportEngine.TryParseAmount(Text(x.row, balanceColumn), out _))
                .OrderBy(x => x.stamp).ThenBy(x => x.index)
                .Select(x => x.row)
                .LastOrDefault();

        // exchanges keeps each converted parent's original amount text, claimed rows are deleted
        // later, and pending home legs become top-ups with their card flag and parent.
        var exchanges = new Dictionary<DataRow, string>();
        var claimed = new HashSet<DataRow>();
        var pending = new Dictionary<DataRow, (bool Card, DataRow Into)>();
        var merged = 0;

        // Währungsumrechnungen ohne Namen, gruppiert nach dem zugehörigen Vorgang.
        if (currency != null && home.Length > 0)
            foreach (var group in prepared.Where(row => Text(row, name).Length == 0 && Contains(Text(row, kind), ConversionKind)).GroupBy(row => Text(row, reference)))
            {
                // Groups whose reference matches no known code are skipped, including the group of
                // conversions with an empty reference.
                if (!byCode.TryGetValue(group.Key, out var parent))
                    continue;

                if (IsHome(parent))
                {
                    // Der Vorgang läuft in Kontowährung: die fremden Umrechnungsbeine und die
                    // dazugehörige Gutschrift heben sich auf und entfallen; die Beine in
                    // Kontowährung werden zur Aufladung.
                    var foreign = group.Where(row => !IsHome(row)).ToList();
                    var homeLegs = group.Where(IsHome).ToList();
                    var transfers = prepared.Where(row => Text(row, name).Length == 0 && !IsHome(row)
                        && Text(row, reference) == group.Key && TopUpOf(Text(row, kind)) != null).ToList();
                    // All three kinds must be present; otherwise the rows stay and are handled as
                    // ordinary unnamed rows.
                    if (foreign.Count == 0 || homeLegs.Count == 0 || transfers.Count == 0)
                        continue;

                    var legs = foreign.Concat(transfers).ToList();
                    // Foreign legs plus transfers must cancel exactly. For example, a -50.00 USD
                    // conversion leg and a +50.00 USD bank credit sum to 0. Any unparsable amount
                    // leaves the group untouched.
                    if (legs.Any(row => Amount(row) == null) || legs.Sum(row => Amount(row)!.Value) != 0)
                        continue;

                    claimed.UnionWith(foreign);
                    claimed.UnionWith(transfers);

                    // The card flag comes from the first transfer only.
                    var toCard = TopUpOf(Text(transfers[0], kind)) == true;
                    foreach (var row in homeLegs)
                        pending[row] = (toCard, parent);
                    merged++;
                }
                else
                {
                    // Der Vorgang läuft in Fremdwährung: er übernimmt den Betrag in Kontowährung,
                    // der ursprüngliche Betrag kommt in den Verwendungszweck.
                    var homeAmounts = group.Where(IsHome).Select(Amount).ToList();
                    if (homeAmounts.Count == 0 || homeAmounts.Any(a => a == null))
                        continue;

                    // The original amount is captured before the net cell is overwritten.
                    exchanges[parent] = Text(parent, net) + " " + Text(parent, currency);
                    // A single leg is copied as text. Several legs are summed and formatted with
                    // the table locale; for example, -40,00 and -2,50 become -42,50 in a German
                    // locale.
                    parent[net] = homeAmounts.Count == 1
                        ? Text(group.First(IsHome), net)
                        : homeAmounts.Sum()!.Value.ToString("N2", source.Locale);
                    parent[currency] = home;
                    claimed.UnionWith(group);
                    merged++;
                }
            }

        // Offene Autorisierungen und die Rückbuchungen dazu werden nicht importiert.
        var held = prepared.Where(row => IsHold(row)
            || IsRelease(row) && (!byCode.TryGetValue(Text(row, reference), out var owner) || IsHold(owner))
        ).ToHashSet();

        PayPalBalance? balance = null;
        if (last != null && ImportEngine.TryParseAmount(Text(last, balanceColumn), out var endBalance))
        {
            // Noch nicht zurückgebuchte Einbehaltungen in Kontowährung.
            var released = prepared.Where(IsRelease)
                .Select(row => Text(row, reference))
                .ToHashSet(StringComparer.Ordinal);
            var openHolds = prepared.Where(row => IsHold(row) && IsHome(row) && !released.Contains(Text(row, code)))
                .Sum(row => Amount(row) ?? 0);
            // last was chosen only among rows with a parsable stamp, so Stamp yields a value here.
            balance = new PayPalBalance(Stamp(last)!.Value, endBalance, openHolds, home);
        }

        // The column is added only after all checks that can return null, so a rejected table
        // keeps its shape.
        var purposeColumn = new DataColumn(PurposeColumnName, typeof(string)) { Caption = PurposeColumnName };
        source.Columns.Add(purposeColumn);

        var suppressed = 0;
        var card = 0;
        var numbers = new List<string>();
        // The loop runs over the prepared copy, so removing rows from source does not disturb the
        // iteration.
        foreach (var row in prepared)
        {
            if (claimed.Contains(row))
            {
                source.Rows.Remove(row);
                continue;
            }
            if (held.Contains(row))
            {
                source.Rows.Remove(row);
                suppressed++;
                continue;
            }
            if (currency != null && home.Length > 0 && Text(row, currency).Length > 0 && !IsHome(row))
                numbers.Add((row.Table.Columns.Contains("#") && row["#"] is int number ? number : source.Rows.IndexOf(row) + 1).ToString(CultureInfo.CurrentCulture));

            var own = Text(row, name);
            var type = Text(row, kind);
            // Pending home legs use their stored card flag. Any other unnamed row with a positive
            // amount is classified by its type text.
            var topUp = pending.TryGetValue(row, out var closing) ? (bool?)closing.Card
                : own.Length == 0 && Amount(row) > 0 ? TopUpOf(type) : null;

            if (topUp != null)
            {
                row[name] = PayPalName;
                card++;
                // When the row was not pending, closing is the default tuple with a null Into, so
                // the parent is looked up through the reference instead.
                var into = closing.Into ?? (byCode.TryGetValue(Text(row, reference), out var referenced) ? referenced : null);
                var who = into != null ? Text(into, name) : string.Empty;
                row[purposeColumn] = topUp.Value
                    ? (who.Length > 0 ? string.Format(Resources.PayPalCardTopUpPurpose, who)
                        : Resources.PayPalCardTopUp)
                    : (who.Length > 0 ? string.Format(Resources.PayPalTopUpPurpose, who)
                        : Resources.PayPalTopUp);
                continue;
            }

            // An unnamed negative withdrawal is counted together with the top-ups in card.
            if (own.Length == 0 && Contains(type, WithdrawalKind) && Amount(row) < 0)
            {
                row[name] = PayPalName;
                card++;
                row[purposeColumn] = Resources.PayPalWithdrawal;
                continue;
            }

            // Any other unnamed row gets PayPal as its name. A fee whose referenced parent has a
            // name gets the fee purpose; otherwise the type text becomes the purpose.
            if (own.Length == 0)
            {
                row[name] = PayPalName;
                var fee = Contains(type, FeeKind) && byCode.TryGetValue(Text(row, reference), out var feeParent) ? Text(feeParent, name) : string.Empty;
                row[purposeColumn] = fee.Length > 0 ? string.Format(Resources.PayPalFeePurpose, fee) : type;
                continue;
            }

            // Verwendungszweck ist die erste beschreibende Angabe, die nicht den Namen wiederholt.
            row[name] = own;
            // Missing description columns are null and yield empty text, so they are skipped.
            var description = descriptionColumns
                .Select(c => Text(row, c))
                .FirstOrDefault(t => t.Length > 0 && !string.Equals(t, own, StringComparison.OrdinalIgnoreCase)) ?? string.Empty;
            // A converted parent gets its original amount appended, for example "Order 17 (12,00
            // USD)", or that text alone when no description exists.
            if (exchanges.TryGetValue(row, out var original))
                description = description.Length > 0 ? description + " (" + original + ")" : original;

            row[purposeColumn] = description;
        }

        return new PayPalReportResult(suppressed, merged, card, string.Join(", ", numbers)) { Balance = balance };
    }

    /// <summary>
    /// Feste Zuordnung der PayPal-Spalten auf Datum, Empfänger, Betrag und Verwendungszweck.
    /// </summary>
    private static readonly (string Target, string Source)[] FixedMappings =
    {
        ("Date", Date), ("Recipient", Name), ("Value", Net), ("Purpose", PurposeColumnName),
    };

    /// <summary>
    /// Ersetzt Soll und Haben durch die festen PayPal-Zuordnungen, soweit Quell- und
    /// Zielspalte vorhanden sind.
    /// </summary>
    public static void Map(IDictionary<string, ImportMapping> byTarget, DataTable source,
        DataTable targetTable)
    {
        // Debit and Credit go away because the signed net column carries the amount.
        byTarget.Remove("Debit");
        byTarget.Remove("Credit");
        foreach (var (target, caption) in FixedMappings)
        {
            var column = source.Columns.Cast<DataColumn>().FirstOrDefault(c => ImportColumnNames.Normalize(c.Caption) == ImportColumnNames.Normalize(caption));
            if (column == null || !targetTable.Columns.Contains(target))
                continue;

            // Die Quellspalte aus allen anderen Zuordnungen lösen; leer gewordene entfallen.
            foreach (var mapping in byTarget.Values.ToList())
            {
                // Iterating over a ToList copy lets mappings be removed from byTarget during the
                // loop.
                mapping.Sources.Remove(column.ColumnName);
                if (mapping.Sources.Count == 0)
                    byTarget.Remove(mapping.TargetColumnName);
            }
            // Any existing mapping for the target is dropped so that the fixed source replaces it
            // instead of being merged.
            byTarget.Remove(target);
            ImportColumnNames.Add(byTarget, target, column.ColumnName, targetTable);
        }
    }

    /// <summary>
    /// false für eine Bankgutschrift, true für eine Gutschrift auf die Kreditkarte, sonst null.
    /// </summary>
    private static bool? TopUpOf(string kind)
    {
        // A bank credit must start with its type text, while a card credit may appear anywhere in
        // the type.
        if (kind.StartsWith(TopUpKind, StringComparison.OrdinalIgnoreCase))
            return false;

        return kind.Contains(CardTopUpKind, StringComparison.OrdinalIgnoreCase) ? true : null;
    }

    private static bool IsPayPal(string name) => string.Equals(name, PayPalName, StringComparison.OrdinalIgnoreCase);

    // Der getrimmte Zellinhalt; ohne Spalte oder Text leer.
    internal static string Text(DataRow row, DataColumn? column) =>
        column == null ? string.Empty : (row[column] as string)?.Trim() ?? string.Empty;

    internal static bool Contains(string text, string part) =>
        text.Contains(part, StringComparison.OrdinalIgnoreCase);
}
