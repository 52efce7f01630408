/*
 * Represents one downloaded booking line. DownloadImport fills it and reads Pending and
 * IsKnownEntry to decide what gets imported. Duplicate looks up a stored entry with the same
 * booking date, value date and amount on first access and caches the result, so later changes to
 * those values are not seen.
 */
using System;

namespace calraFen.Download;

public class DownloadedTransaction
{
    /// <summary>
    /// The counter is shared by all instances, so the first instance created in the process gets Id
    /// 1.
    /// </summary>
    private static int statId;
    private bool? m_knownEntry;
    private Data.EntriesRow m_duplicate;

    public DownloadedTransaction()
    {
        Id = ++statId;
    }

    public decimal Amount { get; set; }

    public string BankCode { get; set; }

    /// <summary>
    /// Ende-zu-Ende-Referenz der SEPA-Buchung.
    /// </summary>
    public string EndToEndId { get; set; }

    public string Description { get; set; }

    public System.DateTime InputDate { get; set; }

    public string Text { get; set; }

    public string Typecode { get; set; }

    public System.DateTime ValueDate { get; set; }

    public string AccountCode { get; set; }

    /// <summary>
    /// Vormerkung statt Buchung.
    /// </summary>
    public bool Pending { get; set; }

    public string PartnerName { get; set; } = string.Empty;

    public int Id { get; }

    public string SwiftTransactionText { get; set; }

    public string SwiftTransactionTypeCode { get; set; }

    public string SwiftTransactionBankCode { get; set; }

    public string SwiftTransactionAccountCode { get; set; }

    public string SwiftTransactionEREF { get; set; }

    public Data.EntriesRow Duplicate
    {
        get
        {
            // m_knownEntry marks whether the lookup has run, so a null result is cached too and
            // not looked up again.
            if (!m_knownEntry.HasValue)
            {
                m_duplicate = Global.dataStorage.Entries.GetDuplicate(InputDate, ValueDate, Amount);
                m_knownEntry = m_duplicate != null;
            }

            return m_duplicate;
        }
    }

    public bool IsKnownEntry
    {
        get
        {
            return Duplicate != null;
        }
    }
}
