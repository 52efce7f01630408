/*
 * Builds a line chart of running capital. The opening balance is the account initial values plus
 * all filtered entries before the range, and each point then adds one interval's entries. With
 * _diffAccounts, the same running total is kept per account in initValue and series, keyed by
 * account ID. Only accounts present in _selectedAccounts are added, after the overall line.
 */
namespace calraFen.Statistics;

public class CapitalDataService
{
    public async Task<bralevoStatistics> GetDataAsync(bool _includeTransfer, bool _diffAccounts, int _intervall, string? _accountsSelect, Dictionary<Guid, string> _selectedAccounts, DateTime fromDate, DateTime toDate, List<string>? ignoredTags)
    {
        int i = 0;
        var capital = new Series(SeriesType.Line)
            { Name = Properties.Resources.ReportCapital, Color = Graph.Primary };
        var statistic = new bralevoStatistics
        {
            ChartTitle = string.Format(Properties.Resources.ReportCapitalTrend, fromDate.ToString("y"), toDate.ToString("y")),
        };

        // With transfers included the type filter is a single space; otherwise rows whose type
        // column is 'u' are excluded.
        string _selectType = _includeTransfer ? " " : string.Format($" AND {Global.dataStorage.Entries.TypeColumn.ColumnName} <> 'u'");
        if (_accountsSelect != null)
            _selectType += " AND (" + _accountsSelect + ")";
        Dictionary<Guid, decimal> initValue = new Dictionary<Guid, decimal>();
        // The account filter is written against the entries table, so its account-ID column name
        // is swapped for the Accounts table's ID column. This sums the initial values of the same
        // accounts. A null or DBNull sum becomes zero.
        object oAccountInitial = Global.dataStorage.Accounts.Compute(string.Format($"SUM({Global.dataStorage.Accounts.InitialValueColumn.ColumnName})"), (_accountsSelect == null ? "" : _accountsSelect).Replace(Global.dataStorage.Entries.AccountIDColumn.ColumnName, Global.dataStorage.Accounts.IDColumn.ColumnName));
        decimal sumAccountInitial = (oAccountInitial == DBNull.Value || oAccountInitial == null) ? decimal.Zero : (decimal)oAccountInitial;
        // Entries dated before the first of fromDate's month make up the opening balance.
        var rangeFilter = $"{Global.dataStorage.Entries.DateColumn.ColumnName} < #" + fromDate.ToString("yyyy/MM/01") + "#";
        var sumValue = $"Sum({Global.dataStorage.Entries.ValueColumn.ColumnName})";

        var series = new Dictionary<Guid, Series>();
        if (_diffAccounts)
        {
            foreach (Data.AccountsRow account in Global.dataStorage.Accounts)
            {
                // Each account starts from its initial value, null counting as zero, plus its own
                // filtered entries before the range. Colours follow account order through i.
                if (!initValue.ContainsKey(account.ID))
                    initValue.Add(account.ID, account.IsInitialValueNull() ? decimal.Zero : account.InitialValue);
                if (!series.ContainsKey(account.ID))
                    series.Add(account.ID, new Series(SeriesType.Line)
                        { Name = account.Accountname, Color = Graph.GetColor(i++) });
                initValue[account.ID] += Graph.GetDecimalValue(Global.dataStorage.Entries.Compute(sumValue,
                    rangeFilter + _selectType + $" AND {Global.dataStorage.Entries.AccountIDColumn.ColumnName}='{account.ID}'"));
            }
        }

        decimal bal = Graph.GetDecimalValue(Global.dataStorage.Entries.Compute(sumValue, rangeFilter + _selectType));
        bal += sumAccountInitial;

        DateTime dt = fromDate;
        // Each point is dated dt but holds the balance after the interval starting there. From Jan
        // 1 with stride 1, the Jan point is the opening balance plus January's entries. Bounds
        // snap to month starts, so a fromDate of Jan 15 still sums from Jan 1.
        while (dt <= toDate)
        {
            var dtNext = dt.AddMonths(_intervall);
            string expr = $"{Global.dataStorage.Entries.DateColumn.ColumnName} >= #" + dt.ToString("yyyy/MM/01") + $"# AND {Global.dataStorage.Entries.DateColumn.ColumnName} < #"
                + dtNext.ToString("yyyy/MM/01") + "#";

            if (_diffAccounts)
            {
                foreach (Data.AccountsRow account in Global.dataStorage.Accounts)
                {
                    initValue[account.ID] += Graph.GetDecimalValue(Global.dataStorage.Entries.Compute(sumValue,
                        expr + _selectType + $" AND {Global.dataStorage.Entries.AccountIDColumn.ColumnName}='{account.ID}'"));
                    series[account.ID].Add(dt, initValue[account.ID], null);
                }
            }

            bal += Graph.GetDecimalValue(Global.dataStorage.Entries.Compute(sumValue, expr + _selectType));

            capital.Add(dt, bal, null);
            dt = dtNext;
        }
        statistic.Series.Add(capital);
        if (_diffAccounts)
        {
            foreach (var account in series)
            {
                if (_selectedAccounts.ContainsKey(account.Key))
                    statistic.Series.Add(account.Value);
            }
        }
        return statistic;
    }
}
