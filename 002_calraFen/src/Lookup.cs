/*
 * Builds a value-equality key from an entry row and formats it as multiline text.
 */
using System;

namespace calraFen;

/// <summary>
/// Lookup key for a transfer entry.
/// </summary>
public readonly record struct TransferLookup(DateTime Date, string Recipient, string Purpose, decimal Value,
    Guid AccountID, Guid? TransferAccountID, string CategoryName)
{
    public static TransferLookup FromRow(Data.EntriesRow row)
    {
        // Null recipient and purpose become empty strings, so rows both lacking them yield equal
        // keys.
        return new TransferLookup(
            row.Date,
            row.IsRecipientNull() ? "" : row.Recipient,
            row.IsPurposeNull() ? "" : row.Purpose,
            row.Value,
            row.AccountID,
            row.IsTransferAccountIDNull() ? null : row.TransferAccountID,
            row.GetCategoryName());
    }

    /// <summary>
    /// Value prints with two decimals (12.5 gives 12.50); the category line appears only when
    /// non-empty.
    /// </summary>
    public string ToShortString()
        => Date.ToShortDateString()+Environment.NewLine+
                  Recipient+Environment.NewLine+
                  Purpose+Environment.NewLine+
                  Value.ToString("F2")+
                  (String.IsNullOrEmpty(CategoryName) ? "" : Environment.NewLine+CategoryName);
}
