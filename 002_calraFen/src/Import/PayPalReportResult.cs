using calraFen.Properties;
using System.Data;
using System.Globalization;
using static calraFen.Global;

namespace calraFen.Import;

/// <summary>Whether any lines had to be dropped when importing a PayPal report</summary>
/// <param name="HoldsLeftOut">Number of lines about held amounts that were dropped</param>
/// <param name="Conversions">Number of lines about currency conversions that were dropped</param>
/// <param name="BankTransfers">Number of lines about payouts to a bank that were dropped</param>
/// <param name="ForeignLines">Technical names of the lines that could not be brought to 
/// the account currency</param>
public sealed record PayPalReportResult(int HoldsLeftOut, int Conversions,
    int BankTransfers, string ForeignLines = "")
{
    /// <summary>Human readable notice about possibly skipped hold, conversion or bank 
    /// transfer lines and ledger lines that could not be brought to the account 
    /// currency</summary>
    public string Notice
    {
        get
        {
            string res = string.Format(Properties.Resources.PayPalReportNotice, 
                HoldsLeftOut, Conversions, BankTransfers);
            return ForeignLines.Length == 0 ? res :
                $"{res} {string.Format(Properties.Resources.PayPalReportForeignRows, 
                    ForeignLines)}";
        }
    }

    /// <summary>Official balance the ledger should end up with, read from the report's 
    /// balance lines</summary>
    public PayPalBalance Balance { get; init; }

    /// <summary>Compares the ledger state with the balance of the report</summary>
    /// <param name="accountId">ID of the account the report was imported into</param>
    /// <param name="rowsToImport">Rows parsed from the report, which will be inserted 
    /// into the ledger</param>
    /// <returns>Human readable notice whether the ledger matched the balance of the 
    /// report, or <see langword="null"/> when the report has no balance or the account 
    /// is unknown</returns>
    public string BalanceCheck(Guid accountId, IEnumerable<DataRow> rowsToImport)
    {
        if (Balance is not PayPalBalance balance)
            return null;
        if (dataStorage.Accounts.FindByID(accountId) is not Data.AccountsRow account)
            return null;
        
        DateTime day = balance.Date.Date;
        string dayText = string.Format(CultureInfo.CurrentCulture, "{0:d}", day);
        Func<decimal, string> amountText = amount => string.Format(
            CultureInfo.CurrentCulture, "{0:N2} {1}", amount, balance.Currency);

        Data.EntriesDataTable entries = dataStorage.Entries;
        decimal inStorage = (account.IsInitialValueNull() ? 0M : account.InitialValue) + 
            account.GetEntriesRowsByAccount().Where(e => !e.IsValueNull() && 
                e.Date.Date <= day).Sum(e => e.Value);
        decimal toImport = rowsToImport.Where(row => 
            row[entries.DateColumn.ColumnName] is DateTime date && date.Date <= day &&
            row[entries.ValueColumn.ColumnName] is decimal).Sum(row => 
                (decimal)row[entries.ValueColumn.ColumnName]);
        decimal expected = inStorage + toImport;
        decimal fromReport = balance.Amount - balance.OpenHolds;

        string res;
        if (expected != fromReport)
        {
            res = string.Format(Properties.Resources.PayPalBalanceDiffers, 
                dayText, amountText(balance.Amount), amountText(expected), 
                amountText(expected - fromReport));
        }
        else
        {
            res = string.Format(Properties.Resources.PayPalBalanceMatches, dayText,
                amountText(balance.Amount));
        }
        if (balance.OpenHolds != 0)
        {
            res += $" {string.Format(Properties.Resources.PayPalBalanceOpenHolds, 
                amountText(balance.OpenHolds))}";
        }
        return res;
    }
}

/// <summary>Official balance of a PayPal report as stated by its balance lines</summary>
/// <param name="Date">When the balance was stated</param>
/// <param name="Amount">Balance at the given moment</param>
/// <param name="OpenHolds">Amount held and not yet available</param>
/// <param name="Currency">Currency the amounts are in</param>
public sealed record PayPalBalance(DateTime Date, decimal Amount, decimal OpenHolds, 
    string Currency);
