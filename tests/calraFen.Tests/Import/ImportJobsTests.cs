/*
 * Takes ";"-separated files through the import in the wizard's order: read into a string table,
 * map source columns onto the target table, fill it, report problems, then apply the rows to an
 * account. Other tests match Amazon order data to existing debits. ReadFile switches the current
 * culture to de-DE, which the German dates and amounts need, and Dispose restores the culture
 * captured at construction. The mapping tests also cover saving and loading a mapping per account
 * and PayPal report preparation. The Amazon tests cover matching an order's charge to a debit and
 * reading the JSON that the order scripts return.
 */
using System.Data;
using System.Globalization;
using calraFen.Amazon;
using calraFen.Categorizing;
using calraFen.Download;
using calraFen.Import;
using static calraFen.Data;

namespace calraFen.Tests.Import;

/// <summary>
/// Files taken over the way the import wizard does it, and Amazon orders matched to the bank's debits,
/// on a fresh data folder with a giro account. The files are German, as the banks write them.
/// </summary>
[Collection("Global")]
public sealed class ImportJobsTests : IDisposable
{
    private readonly GlobalFixture _fixture = new();
    /// <summary>
    /// Captured before any test changes the culture, so Dispose can put it back.
    /// </summary>
    private readonly CultureInfo _culture = CultureInfo.CurrentCulture;
    private readonly AccountsRow _giro;

    public ImportJobsTests()
    {
        _giro = Global.CreateAccount("Giro");
        _giro.Currency = "EUR";
        Global.CurrentAccount = _giro;
    }

    public void Dispose()
    {
        CultureInfo.CurrentCulture = _culture;
        _fixture.Dispose();
    }

    /// <summary>A ";"-separated file with a header written and read into text columns, as the wizard's file reader hands it to the import.</summary>
    private DataTable ReadFile(string name, params string[] lines)
    {
        // Set before the table is filled so that values such as "2.500,00" are read as 2500.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        string path = Path.Combine(_fixture.Root, name);
        File.WriteAllLines(path, lines);
        DataTable table = new();
        string[] all = File.ReadAllLines(path);
        // The first line gives one string column per header, and each later line is split on ";"
        // into one row. A field therefore cannot hold a ";".
        foreach (string header in all[0].Split(';'))
            table.Columns.Add(header, typeof(string));
        foreach (string line in all.Skip(1))
            table.Rows.Add(line.Split(';'));
        return table;
    }

    /// <summary>
    /// AutoMap fills a dictionary keyed by target column name, compared case-insensitively. Only
    /// the mappings are returned.
    /// </summary>
    private static List<ImportMapping> AutoMap(DataTable source, DataTable target)
    {
        Dictionary<string, ImportMapping> byTarget = new(StringComparer.OrdinalIgnoreCase);
        ImportColumnNames.AutoMap(byTarget, source, target);
        return [.. byTarget.Values];
    }

    [Fact]
    public void CsvFileIsImportedWithItsMappingAndABadLineIsReported()
    {
        DataTable source = ReadFile("umsaetze.csv",
            "Buchungstag;Beguenstigter/Zahlungspflichtiger;Verwendungszweck;Betrag",
            "03.03.2025;Stadtwerke;Abschlag März;-80,00",
            "31.02.2025;Bäckerei;Brötchen;-3,20",
            "05.03.2025;Firma GmbH;Gehalt;2.500,00");
        DataTable target = ImportEngine.CreateTargetTable(false);
        List<ImportMapping> mappings = AutoMap(source, target);

        ImportProblem problem = Assert.Single(ImportEngine.FillTarget(source, target, mappings));
        Assert.Equal((2, true), (problem.Line, problem.Dropped));
        // Apply adds the two remaining rows to the giro account and returns how many it added.
        Assert.Equal(2, ImportEngine.Apply(target, _giro.ID, false, false, false));

        EntriesRow[] entries = _giro.GetEntriesRowsByAccount().OrderBy(e => e.Date).ToArray();
        Assert.Equal([("Stadtwerke", "Abschlag März", -80m), ("Firma GmbH", "Gehalt", 2500m)], entries.Select(e => (e.Recipient, e.Purpose, e.Value)));

        // The wizard remembers the mapping; read again, the file's lines are known already.
        ImportMappingsStore.Save(Global.formSettings!, _giro.ID, mappings);
        // The file's column headers, against which the saved mapping is loaded back.
        HashSet<string> headers = source.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToHashSet();
        Assert.Equal(mappings.Select(m => (m.TargetColumnName, m.Sources.Single())).OrderBy(m => m),
            ImportMappingsStore.Load(Global.formSettings!, _giro.ID, target, headers).Select(m => (m.TargetColumnName, m.Sources.Single())).OrderBy(m => m));
        // Filled again, every row matches an entry that is already stored, so none is left to
        // import.
        ImportEngine.FillTarget(source, target, mappings);
        Assert.Empty(ImportEngine.RowsToImport(target, false));
    }

    [Fact]
    public void PayPalReportIsPreparedAndMapped()
    {
        // PrepareFor works on an account set to the PayPal method. The ! below takes its result as
        // non-null.
        AccountDownloadSettings.SetMethod(_giro, DownloadMethod.PayPal);
        DataTable source = ReadFile("paypal.csv",
            "Datum;Uhrzeit;Name;Typ;Währung;Netto;Transaktionscode;Zugehöriger Transaktionscode;Guthaben;Artikelbezeichnung",
            "01.03.2025;10:00:00;Buchladen;Handyzahlung;EUR;-20,00;T1;;-20,00;Roman",
            "01.03.2025;10:00:01;;Bankgutschrift auf PayPal-Konto;EUR;20,00;T2;T1;0,00;",
            "02.03.2025;09:00:00;PayPal;Offene Autorisierung;EUR;-5,00;T3;;-5,00;");

        PayPalReportResult report = PayPalReport.PrepareFor(_giro, source)!;
        // Of the three rows, the open authorization T3 is left out as a hold. T2, the bank credit
        // tied to T1, counts as one bank transfer. No currency conversions occur.
        Assert.Equal((1, 0, 1), (report.HoldsLeftOut, report.Conversions, report.BankTransfers));

        DataTable target = ImportEngine.CreateTargetTable(false);
        Dictionary<string, ImportMapping> byTarget = new(StringComparer.OrdinalIgnoreCase);
        ImportColumnNames.AutoMap(byTarget, source, target);
        // The PayPal mappings are added on top of the automatic ones in the same dictionary.
        PayPalReport.Map(byTarget, source, target);
        Assert.Empty(ImportEngine.FillTarget(source, target, [.. byTarget.Values]));
        Assert.StartsWith("Der Kontostand stimmt", report.BalanceCheck(_giro.ID, ImportEngine.RowsToImport(target, false)));
        // Two entries result: the purchase, and the top-up, whose purpose names the payment it
        // funded.
        Assert.Equal(2, ImportEngine.Apply(target, _giro.ID, false, false, false));

        Assert.Equal([("Buchladen", "Roman", -20m), ("PayPal", "PayPal-Aufladung für die Zahlung an Buchladen", 20m)],
            _giro.GetEntriesRowsByAccount().OrderBy(e => e.Value).Select(e => (e.Recipient, e.Purpose, e.Value)));
    }

    [Fact]
    public void AmazonOrderIsMatchedToItsDebitAndBooksTheItemsCategory()
    {
        CategoriesRow books = Global.dataStorage.Categories.NewCategoriesRow();
        books.ID = Guid.NewGuid();
        books.Name = "Bücher";
        books.Keywords = "Bücher";
        books.Income = false;
        Global.dataStorage.Categories.AddCategoriesRow(books);
        EntriesRow debit = Global.NewEntry(_giro.ID);
        debit.Date = new DateTime(2025, 3, 4);
        debit.Recipient = "AMAZON PAYMENTS EUROPE S.C.A.";
        debit.Purpose = "Amazon.de 1234 5678";
        debit.Value = -35.98m;
        Global.dataStorage.Entries.AddEntriesRow(debit);
        // Same date and amount as the Amazon debit but another recipient, so only the recipient
        // can tell the two apart.
        EntriesRow other = Global.NewEntry(_giro.ID);
        other.Date = new DateTime(2025, 3, 4);
        other.Recipient = "Buchhandlung Müller";
        other.Value = -35.98m;
        Global.dataStorage.Entries.AddEntriesRow(other);

        IReadOnlyList<AmazonOrder> orders = AmazonOrderReader.Read("""
            { "version": 1, "orders": [ {
                "orderNumber": "302-1234567-7654321", "date": "1. März 2025", "total": "35,98 €",
                "shipments": [ { "items": [ { "title": "Der Roman", "asin": "b0abc", "price": "35,98 €",
                                              "categoryPath": [ "Bücher", "Krimis" ] } ] } ],
                "charges": [ { "date": "2. März 2025", "amount": "35,98 €" } ] } ] }
            """);

        // Exactly one match is found, the Amazon debit, although the other entry has the same date
        // and value.
        AmazonMatch match = Assert.Single(AmazonSync.Match(orders, Global.dataStorage.Entries));
        Assert.Same(debit, match.Entry);

        // Run books the item's category path, which holds "Bücher" and so leads to the Bücher
        // category. It writes the order number and the item title to the debit and sets the origin
        // to Amazon.
        Assert.Equal(1, AmazonSync.Run(orders).Categorized);
        Assert.Equal(("302-1234567-7654321", "Der Roman", books.ID, CategoryOrigin.Amazon),
            (debit.AmazonOrderNumber, debit.Notes, debit.CategoryID, CategoryOrigin.Of(debit)));
        Assert.True(other.IsCategoryIDNull());
    }

    [Fact]
    public void DetailPagesReplaceTheShipmentsOfAnOrderOnlyWhenEveryItemHasItsPrice()
    {
        // The scripts carry the reader's format version and embed the ASIN and order-number lists
        // as JSON arrays.
        Assert.Contains("version: " + AmazonOrderReader.FormatVersion, AmazonOrderScript.Text);
        Assert.Contains("([\"B0ABC\"])", AmazonOrderScript.CategoryScript(["B0ABC"]));
        Assert.Contains("([\"302-1\",\"302-2\"])", AmazonOrderScript.DetailsScript(["302-1", "302-2"]));

        // Runtime.evaluate wraps the value of the script.
        var details = AmazonOrderScript.ReadDetails("""
            { "result": { "type": "object", "value": {
                "302-1": [ [ { "title": "Roman", "asin": "b0abc", "price": "15,99 €", "quantity": 2 } ],
                           [ { "title": "Tasse", "price": "9,99 €" } ] ],
                "302-2": [ [ { "title": "Kabel", "price": "5,00 €" }, { "title": "Stecker" } ] ] } } }
            """);

        // Only order 302-1 is kept, with two shipments. Order 302-2 has an item without a price,
        // so its details are not taken.
        AmazonItem roman = Assert.Single(details).Value[0].Items[0];
        // The lower-case ASIN "b0abc" comes back upper-cased, and "15,99 €" is read as 15.99.
        Assert.Equal(("B0ABC", 15.99m, 2, 2), (roman.Asin, roman.Price, roman.Quantity, details["302-1"].Count));
    }
}
