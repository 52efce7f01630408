using System.Collections.Generic;
using System.Linq;

namespace calraFen.Download;

/// <summary>
/// Geraeteunabhaengige Logik des Abrufs — bleibt frei von Oberflaechentypen, damit
/// die Regel "was wird importiert" nicht an einen Dialog gekettet ist.
/// </summary>
public static class DownloadImport
{
    /// <summary>
    /// Uebersetzt eine PSD2-Buchung in den Abrufschritt.
    /// </summary>
    public static DownloadedTransaction FromAlnerel(calraFen.Alnerel.AlnerelTransaction t) => new()
    {
        Amount = t.Amount,
        AccountCode = t.PartnerIban ?? string.Empty,
        BankCode = t.PartnerBic ?? string.Empty,
        Description = t.Purpose ?? string.Empty,
        EndToEndId = t.EndToEndId ?? string.Empty,
        InputDate = t.BookingDate,
        PartnerName = t.PartnerName ?? string.Empty,
        Text = t.BookingText ?? string.Empty,
        Typecode = t.TypeCode ?? string.Empty,
        ValueDate = t.ValueDate,
        Pending = t.Pending,
        SwiftTransactionText = t.BookingText,
        SwiftTransactionTypeCode = t.TypeCode,
        SwiftTransactionBankCode = t.PartnerBic,
        SwiftTransactionAccountCode = t.PartnerIban,
        SwiftTransactionEREF = t.EndToEndId ?? string.Empty
    };

    /// <summary>
    /// Eine Zeile wird importiert, wenn sie neu ist oder bekannte erlaubt sind,
    /// und wenn sie keine Vormerkung ist oder Vormerkungen erlaubt sind.
    /// </summary>
    public static bool WillImport(DownloadedTransaction transaction, bool importKnown, bool importPending)
        => (!transaction.IsKnownEntry || importKnown) && (!transaction.Pending || importPending);

    /// <summary>
    /// Saldo nach der Erfassung.
    /// </summary>
    public static decimal ProjectedBalance(decimal balance,
                                           IEnumerable<DownloadedTransaction> transactions,
                                           bool importKnown, bool importPending)
        => balance + transactions.Where(t => WillImport(t, importKnown, importPending)).Sum(t => t.Amount);

    /// <summary>
    /// Uebernimmt die gewaehlten Zeilen als Buchungen und kategorisiert die neuen
    /// Zeilen automatisch.
    /// </summary>
    public static int Import(System.Guid accountId, IEnumerable<DownloadedTransaction> transactions,
                             bool importKnown, bool importPending, calraFen.Analytics.EntrySource source)
    {
        int imported = 0;
        var added = new List<Data.EntriesRow>();

        // Rows are built and added inside the scope for source. That scope is disposed before
        // auto-categorization and AcceptChanges run.
        using (Global.CreatingEntries(source))
        {
            foreach (var t in transactions)
            {
                // ProjectedBalance uses the same filter, so its preview matches the import.
                // Balance 100 with a new 20 and a pending -30 gives 120 with pending off and 90
                // with it on.
                if (!WillImport(t, importKnown, importPending))
                    continue;

                var row = Global.dataStorage.Entries.NewEntriesRow();
                row.AccountID = accountId;
                // Local time, not UTC.
                row.CreatedAt = System.DateTime.Now;
                // Date takes the value date, while BookedAt takes the booking date.
                row.Date = t.ValueDate; // Wert ist massgeblich
                row.BookedAt = t.InputDate;
                row.PayeePayerAcctNo = t.AccountCode;
                row.PayeePayerBankCode = t.BankCode;
                row.EndToEndId = t.EndToEndId;
                row.Purpose = t.Description;
                row.Recipient = t.PartnerName;
                row.Value = t.Amount;
                // Swift columns are written only when non-null, so otherwise the row keeps its
                // default. FromAlnerel maps a null EREF to "", so PSD2 rows always get one.
                if (t.SwiftTransactionText != null) row.SwiftTransactionText = t.SwiftTransactionText;
                if (t.SwiftTransactionTypeCode != null) row.SwiftTransactionTypeCode = t.SwiftTransactionTypeCode;
                if (t.SwiftTransactionBankCode != null) row.SwiftTransactionBankCode = t.SwiftTransactionBankCode;
                if (t.SwiftTransactionAccountCode != null) row.SwiftTransactionAccountCode = t.SwiftTransactionAccountCode;
                if (t.SwiftTransactionEREF != null) row.SwiftTransactionEREF = t.SwiftTransactionEREF;

                // Rules run before the row is added to the table, so they can change it while it
                // is still detached.
                Global.ExecuteRules(row, calraFen.Rules.RuleOrigin.Download);

                Global.dataStorage.Entries.AddEntriesRow(row);
                added.Add(row);
                imported++;
            }
        }

        // When nothing was imported, there is no categorization, no AcceptChanges and no modified
        // mark.
        if (imported > 0)
        {
            // Only rows added by this call are categorized, never existing entries.
            Categorizing.AutoCategorizer.RunOnNew(added);
            Global.AcceptChanges();
            Global.MarkAsModified(accountId);
        }

        return imported;
    }
}
