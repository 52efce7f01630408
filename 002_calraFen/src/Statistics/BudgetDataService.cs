/*
 * Compares spending with budget for each chosen category that has a positive budget, as two bar
 * series over a whole-month range. Each dictionary value is a row-filter fragment for the entries
 * table. It is combined with the date range, a type exclusion and the optional account filter,
 * then summed together with Graph's split amounts. The title shows whether any category was
 * plotted.
 */
namespace calraFen.Statistics;

public class BudgetDataService
{
    public async Task<bralevoStatistics> GetDataAsync(Dictionary<Guid, string>? mCategories, int _intervall, string? _accountsSelect, DateTime fromDate, DateTime toDate, List<string>? ignoredTags, IReadOnlyCollection<Guid>? accounts = null)
    {
        var statistic = new bralevoStatistics();
        var spend = new Series(SeriesType.Bar)
            { Name = "Ist", Color = Graph.Expense };
        var budget = new Series(SeriesType.Bar)
            { Name = "Budget", Color = Graph.Income };
        decimal sumSpend = decimal.Zero;
        decimal sumBudget = decimal.Zero;
        DateTime dt = fromDate;
        int n = 0;

        if (mCategories != null && mCategories.Count > 0)
        {
            // Steps from fromDate in _intervall-month strides until past toDate. month counts the
            // months covered, and dt ends as the exclusive upper bound shared by every category.
            // Example: Jan 1 to Mar 31 with stride 1 gives month 3 and dt Apr 1. Stride 3 to Apr
            // 30 gives month 6 and dt Jul 1.
            int month = 0;
            while (dt <= toDate)
            {
                month += _intervall;
                dt = dt.AddMonths(_intervall);
            }
            foreach (var select in mCategories)
            {
                var cat = Global.dataStorage.Categories.FindByID(select.Key);
                if (cat != null && !cat.IsBudgetNull() && cat.Budget > decimal.Zero)
                {
                    string extraSelect = string.Format("AND ( " + select.Value + ") AND {0} <> 'u'", Global.dataStorage.Entries.TypeColumn.ColumnName);
                    if (_accountsSelect != null)
                        extraSelect += " AND (" + _accountsSelect + ")";

                    decimal Summe = decimal.Zero;
                    string Expr = string.Format($"{Global.dataStorage.Entries.DateColumn.ColumnName} >= #" + fromDate.ToString("yyyy/MM/01") +
                        "# AND {0} < #" + dt.ToString("yyyy/MM/01") + "#", Global.dataStorage.Entries.DateColumn.ColumnName);
                    decimal val = await Global.dataStorage.Entries.ComputeSumAsync(Expr + extraSelect, ignoredTags);
                    val += await Graph.GetSplitKatSumAsync(Expr, select.Value, _accountsSelect);
                    // Only a net negative sum counts as spending, plotted as its magnitude: -250
                    // plots 250, while a net +40 plots 0.
                    if (val < decimal.Zero)
                        Summe += val * -1;

                    // The selection runs from the first of fromDate's month to the day before dt,
                    // the same range the sum used.
                    spend.Add(cat.Name, Summe, new EntrySelection
                    {
                        From = new System.DateTime(fromDate.Year, fromDate.Month, 1),
                        To = dt.AddDays(-1),
                        Accounts = accounts,
                        IgnoredTags = ignoredTags ?? new List<string>(),
                        Kind = EntrySelectionKind.Category,
                        CategoryIds = EntrySelection.CategoriesIn(select.Value)
                    });
                    // Budget is a per-month amount scaled by month, so 100 over 3 months plots
                    // 300.
                    budget.Add(cat.Name, cat.Budget * month, null);
                    sumSpend += Summe;
                    sumBudget += cat.Budget * month;
                    n++;
                }
            }
            // A total pair is added only when at least two categories were plotted.
            if (spend.ValuePairs.Count > 1)
            {
                spend.Add(Properties.Resources.ReportTotal, sumSpend, null);
                budget.Add(Properties.Resources.ReportTotal, sumBudget, null);
            }
        }

        if (spend.ValuePairs.Count > 0)
            statistic.ChartTitle = string.Format(Properties.Resources.ReportBudget, fromDate.ToString("y"), toDate.ToString("y"));
        else
            statistic.ChartTitle = Properties.Resources.NoCategoryBudget;

        statistic.Series.Add(budget);
        statistic.Series.Add(spend);
        return statistic;
    }
}
