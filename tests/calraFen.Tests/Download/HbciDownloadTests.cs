/*
 * Imports an MT940 statement twice, through Hbci.LoadTransactions and DownloadImport.Import. The
 * second download finds both transactions already stored and adds nothing. The account's HbciUrl
 * is set to the path of a file in the fixture folder that holds the statement text, and the TAN
 * dialog answers every request with a fixed code.
 */
using calraFen.Analytics;
using calraFen.Download;
using libfintx;

namespace calraFen.Tests.Download;

[Collection("Global")]
public class HbciDownloadTests
{
    // The statement a bank sends for the account: a debit with SEPA purpose and a credit.
    private const string Statement = """
        :20:STARTUMS
        :25:10020030/1234567
        :28C:00001/001
        :60F:C250301EUR1000,00
        :61:2503020302DR42,50NMSCNONREF
        :86:105?00Lastschrift?20EREF+E2E-1 SVWZ+Abschlag?21 März?30DEMODEB1XXX?31DE02120300000000202051?32Stromwerk GmbH
        :61:2503280328CR2500,00NMSCNONREF
        :86:166?00Gutschrift?20SVWZ+Gehalt März?32Arbeitgeber AG
        :62F:C250331EUR3457,50
        -
        """;

    [Fact]
    public async Task DownloadedStatementIsImportedOnce()
    {
        using var fixture = new GlobalFixture();
        var account = Global.CurrentAccount;
        account.Accountnumber = "1234567";
        account.BankCode = "10020030";
        account.Bic = "DEMODEB1XXX";
        account.Iban = "DE12100200300001234567";
        account.HbciUrl = Path.Combine(fixture.Root, "statement.sta");
        account.HbciVersion = "300";
        account.HbciUserId = "max";
        File.WriteAllText(account.HbciUrl, Statement);

        Task<List<DownloadedTransaction>> Download() => new Hbci.Hbci().LoadTransactions(
            new TANDialog(_ => Task.FromResult("123456")), account.Accountnumber, account.BankCode, account.Bic,
            account.Iban, account.HbciUrl, account.HbciVersion, account.HbciUserId, "1234", new DateTime(2025, 3, 1), null);

        var first = await Download();
        // Import returns the number of entries it added, one for each :61: line.
        Assert.Equal(2, DownloadImport.Import(account.ID, first, false, false, EntrySource.Hbci));

        var debit = Global.dataStorage.Entries.Single(e => e.AccountID == account.ID && e.Value == -42.50m);
        Assert.Equal("Stromwerk GmbH", debit.Recipient);
        Assert.Equal("Abschlag März", debit.Purpose);
        Assert.Equal("E2E-1", debit.EndToEndId);

        var second = await Download();
        // On the second download every transaction is flagged as known, so the import adds none
        // and the account still holds two entries.
        Assert.All(second, t => Assert.True(t.IsKnownEntry));
        Assert.Equal(0, DownloadImport.Import(account.ID, second, false, false, EntrySource.Hbci));
        Assert.Equal(2, Global.dataStorage.Entries.Count(e => e.AccountID == account.ID));
    }
}
