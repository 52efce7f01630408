/*
 * Builds chart data that compares income with spending over a date range, bucketed into month,
 * quarter, half-year or year intervals. GetDataAsync filters entries from Global.dataStorage and
 * floors each entry's date to its interval start with GetIntervalStart. It then sums positive,
 * negative and net values per bucket and fills empty buckets with zero. Depending on the breakup
 * mode it emits plain income and spending bars, splits them into recurring and non-recurring
 * stacks, or stacks them per category with small categories folded into one remainder series. Each
 * point carries an EntrySelection for its bucket, and optional balance and running-average lines
 * plus a localized title complete the result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace calraFen.Statistics
{
    /// <summary>
    /// Service for fetching and processing debit/credit data efficiently
    /// </summary>
    public class DebitCreditDataService
    {
        /// <summary>
        /// Get interval boundaries for a date
        /// </summary>
        private DateTime GetIntervalStart(DateTime date, int interval)
        {
            // Floors a date to the first day of its bucket with integer division on the zero-based
            // month. For month 8 with interval 3, (7 / 3) * 3 + 1 = 7 gives the first of July;
            // with interval 6, (7 / 6) * 6 + 1 = 7 also gives July. Any interval other than 1, 3,
            // 6 or 12 throws, so GetDataAsync fails for such input.
            return interval switch
            {
                1 => new DateTime(date.Year, date.Month, 1), // Monthly
                3 => new DateTime(date.Year, ((date.Month - 1) / 3) * 3 + 1, 1), // Quarterly
                6 => new DateTime(date.Year, ((date.Month - 1) / 6) * 6 + 1, 1), // Semi-annual
                12 => new DateTime(date.Year, 1, 1), // Yearly
                _ => throw new ArgumentException("Invalid interval")
            };
        }

        /// <summary>
        /// Main data aggregation method using LINQ
        /// </summary>
        public async Task<bralevoStatistics> GetDataAsync(
            bool _includeTransfer, DebitCreditBreakup _breakup, bool _showPlusMinus, int _categoryMinumumAmout,
            bool _showAvg, int _intervall, string _accountsSelect, DateTime fromDate,
            DateTime toDate, List<string> ignoredTags, List<Guid> _selectedAccounts)
        {
            // Series are built up front and only some are added to the result at the end,
            // depending on breakup, _showPlusMinus and _showAvg.
            var _result = new bralevoStatistics();

            // Initialize series collections
            Dictionary<Guid, Series> seriesCostCategories = new();
            // Both category dictionaries are keyed by category id and filled only in the category
            // breakup; each id gets one positive and one negative series.
            Dictionary<Guid, Series> seriesCostCategoriesNegative = new();
            // Fresh random id used as the grouping key for split entries (type "s"), so it cannot
            // collide with a stored category id or Guid.Empty.
            Guid splitGuID = Guid.NewGuid();

            // Create series
            Series seriesIncome = new(SeriesType.Bar)
            {
                Name = Properties.Resources.Income,
                Color = Graph.Income
            };
            Series seriesCost = new(SeriesType.Bar)
            {
                Name = Properties.Resources.Spending,
                Color = Graph.Expense
            };
            Series seriesAsset = new(SeriesType.Line)
            {
                Name = Properties.Resources.ReportsSaldo,
                Color = Graph.Balance
            };
            Series seriesAssetAvgIn = new(SeriesType.Line)
            {
                Name = Properties.Resources.ReportsAvgIncome,
                Color = Graph.IncomeLine
            };
            Series seriesAssetAvgOut = new(SeriesType.Line)
            {
                Name = Properties.Resources.ReportsAvgSpending,
                Color = Graph.ExpenseLine
            };

            // Running totals for the cumulative averages; divided by the number of buckets seen so
            // far, not by the number of entries.
            decimal dTotalIncomeAVG = 0;
            decimal dTotalCostAVG = 0;

            // Track total time
            var totalStart = System.Diagnostics.Stopwatch.StartNew();

            // Generate all interval dates from start to end
            List<DateTime> allIntervals = new();
            // Starts at the bucket containing fromDate, not at fromDate itself, so the first
            // bucket can begin before the range. From month 2, day 15 to month 7, day 10 with
            // interval 3, the buckets start in months 1, 4 and 7, because the month 7 start is
            // still not after toDate.
            DateTime currentInterval = GetIntervalStart(fromDate, _intervall);
            while (currentInterval <= toDate)
            {
                allIntervals.Add(currentInterval);
                // AddMonths with the interval as month count keeps each step aligned with the
                // starts GetIntervalStart produces.
                currentInterval = currentInterval.AddMonths(_intervall);
            }

            // When every account is selected, account filtering is skipped in the query below and
            // the selection gets null Accounts. The query keeps non-deleted rows from fromDate up
            // to before toDate plus one day, so the whole last day counts even when toDate is
            // midnight. It drops type "u" rows unless transfers are included and drops rows
            // carrying an ignored tag.
            bool allAccounts = _selectedAccounts != null && _selectedAccounts.Count == Global.dataStorage.Accounts.Count;

            // Query with LINQ
            var entries = Global.dataStorage.Entries.Where(row =>
                row.RowState != DataRowState.Deleted &&
                row.Date >= fromDate &&
                row.Date < toDate.AddDays(1) &&
                (_includeTransfer || (row.Type != "u")) &&
                (_selectedAccounts == null || allAccounts || _selectedAccounts.Contains(row.AccountID)) &&
                !row.ContainsIgnoredTag(ignoredTags));

            // Mirrors the query filter so that a selection attached to a chart point describes the
            // same entries; a null ignoredTags becomes an empty collection.
            var selection = new EntrySelection
            {
                From = fromDate,
                To = toDate,
                Accounts = _selectedAccounts == null || allAccounts ? null : _selectedAccounts,
                IgnoredTags = ignoredTags ?? [],
                IncludeTransfers = _includeTransfer,
            };
            // Per bucket start, the distinct special comments of entries that have one; buckets
            // without any get no key.
            var specialComments = new SpecialComments(entries.Where(row => !row.IsSpecialCommentNull())
                .GroupBy(row => GetIntervalStart(row.Date, _intervall))
                .ToDictionary(g => g.Key, g => g.Select(row => row.SpecialComment).Distinct().ToList()));

            _result.SpecialComments = specialComments;

            // Single-pass aggregation with client-side evaluation
            var aggregateData = entries
                .GroupBy(row => GetIntervalStart(row.Date, _intervall))
                .Select(g => new
                {
                    Interval = g.Key,
                    PositiveSum = g.Where(row => row.Value > 0).Sum(row => row.Value),
                    NegativeSum = g.Where(row => row.Value < 0).Sum(row => row.Value),
                    TotalSum = g.Sum(row => row.Value)
                })
                .ToList();

            // Fill missing intervals with zero values
            var filledAggregateData = allIntervals
                .GroupJoin(aggregateData,
                    interval => interval,
                    data => data.Interval,
                    (interval, dataGroup) => new
                    {
                        Interval = interval,
                        PositiveSum = dataGroup.Any() ? dataGroup.First().PositiveSum : 0m,
                        NegativeSum = dataGroup.Any() ? dataGroup.First().NegativeSum : 0m,
                        TotalSum = dataGroup.Any() ? dataGroup.First().TotalSum : 0m
                    })
                .OrderBy(data => data.Interval)
                .ToList();

            // Counts processed buckets, including zero-filled ones, for the running averages.
            int count = 0;

            foreach (var data in filledAggregateData)
            {
                count++;
                // Every point of the three main series shares this per-bucket selection, with Sign
                // narrowing it to income or expense where the value comes from one side only.
                var myselection = selection.ForInterval(data.Interval, _intervall);
                seriesIncome.Add(data.Interval, data.PositiveSum, myselection with { Sign = EntrySign.Income });
                // Spending is shown as a positive bar unless _showPlusMinus is set, in which case
                // the negative sum is kept so bars point downward.
                seriesCost.Add(data.Interval, _showPlusMinus ? data.NegativeSum : Math.Abs(data.NegativeSum), myselection with { Sign = EntrySign.Expense });
                // The net sum per bucket, positive plus negative, forms the balance line.
                seriesAsset.Add(data.Interval, data.TotalSum, myselection);

                // Calculate averages with filled data
                dTotalIncomeAVG += data.PositiveSum;
                // Cumulative mean, not a moving window: incomes of 100 and 300 in the first two
                // buckets give points 100 and 200.
                seriesAssetAvgIn.Add(data.Interval, dTotalIncomeAVG / count, null);
                // Uses the same sign rule as the spending bars so the average line lies on the
                // same side of the axis.
                dTotalCostAVG += _showPlusMinus ? data.NegativeSum : Math.Abs(data.NegativeSum);
                seriesAssetAvgOut.Add(data.Interval, dTotalCostAVG / count, null);
            }
            // Groups entries by bucket and a recurring flag, then crosses every bucket with both
            // flag values so each bucket gets a recurring and a non-recurring point, zero where no
            // entries exist.
            if (_breakup == DebitCreditBreakup.NonRecurring)
            {
                // Create series for recurring and non-recurring income/expenses
                var aggregateDataByRecurring = entries
                    .GroupBy(row => new { Interval = GetIntervalStart(row.Date, _intervall), Recurring = !row.NonRecurring })
                    .Select(g => new
                    {
                        Interval = g.Key.Interval,
                        Recurring = g.Key.Recurring,
                        PositiveSum = g.Where(row => row.Value > 0).Sum(row => row.Value),
                        NegativeSum = g.Where(row => row.Value < 0).Sum(row => row.Value)
                    })
                    .ToList();

            // Fill missing intervals with zero values
            var filledAggregateDataByRecurring = allIntervals
                .SelectMany(interval => new[] { false, true }, (interval, recurring) => new { Interval = interval, Recurring = recurring })
                .GroupJoin(aggregateDataByRecurring,
                    ic => new { ic.Interval, ic.Recurring },
                    data => new { data.Interval, data.Recurring },
                    (ic, dataGroup) => new
                    {
                        Interval = ic.Interval,
                        Recurring = ic.Recurring,
                        PositiveSum = dataGroup.Any() ? dataGroup.First().PositiveSum : 0m,
                        NegativeSum = dataGroup.Any() ? dataGroup.First().NegativeSum : 0m
                    })
                .OrderBy(data => data.Interval)
                .ToList();

                // Income series pass 0 and cost series pass 1 as the second constructor argument;
                // recurring and non-recurring of the same side share that value.
                Series seriesIncomeRecurring = new Series(SeriesType.StackedColumn, 0)
                {
                    Name = "Einnahmen Wiederkehrend",
                };
                Series seriesCostRecurring = new Series(SeriesType.StackedColumn, 1)
                {
                    Name = "Ausgaben Wiederkehrend",
                };
                Series seriesIncomeNonRecurring = new Series(SeriesType.StackedColumn, 0)
                {
                    Name = "Einnahmen Außergewöhnlich",
                };
                Series seriesCostNonRecurring = new Series(SeriesType.StackedColumn, 1)
                {
                    Name = "Ausgaben Außergewöhnlich",
                };

                foreach (var data in filledAggregateDataByRecurring)
                {
                    // NonRecurring is the inverse of the grouping flag, matching how the flag was
                    // derived from row.NonRecurring.
                    var selection2 = selection.ForInterval(data.Interval, _intervall) with { NonRecurring = !data.Recurring };

                    if (data.Recurring)
                    {
                        seriesIncomeRecurring.Add(data.Interval, data.PositiveSum, selection2 with { Sign = EntrySign.Income });
                        seriesCostRecurring.Add(data.Interval, _showPlusMinus ? data.NegativeSum : Math.Abs(data.NegativeSum), selection2 with { Sign = EntrySign.Expense });
                    }
                    else
                    {
                        seriesIncomeNonRecurring.Add(data.Interval, data.PositiveSum, selection2 with { Sign = EntrySign.Income });
                        seriesCostNonRecurring.Add(data.Interval, _showPlusMinus ? data.NegativeSum : Math.Abs(data.NegativeSum), selection2 with { Sign = EntrySign.Expense });
                    }
                }
                // Only these four stacks are added in this mode; the plain income and spending
                // bars are skipped further down.
                _result.Series.Add(seriesIncomeRecurring);
                _result.Series.Add(seriesIncomeNonRecurring);
                _result.Series.Add(seriesCostRecurring);
                _result.Series.Add(seriesCostNonRecurring);
            }
            else if (_breakup == DebitCreditBreakup.Category)
            {
                // Create series for main category compositions
                var aggregateCatData = entries
                    .GroupBy(row => new { Interval = GetIntervalStart(row.Date, _intervall), CategoryID = row.Type == "s" ? splitGuID : row.IsCategoryIDNull() ? Guid.Empty : row.CategoryID })
                    .Select(g => new
                    {
                        Interval = g.Key.Interval,
                        CategoryID = g.Key.CategoryID,
                        PositiveSum = g.Where(row => row.Value > 0).Sum(row => row.Value),
                        NegativeSum = g.Where(row => row.Value < 0).Sum(row => row.Value)
                    })
                    .ToList();

                // Aggregate top categories to reduce number of series
                var topCategories = aggregateCatData
                    .GroupBy(data => data.CategoryID)
                    .Select(group => new
                    {
                        CategoryID = group.Key,
                        PositiveSum = group.Sum(g => g.PositiveSum),
                        NegativeSum = group.Sum(g => g.NegativeSum)
                    })
                    .Where(cat => cat.PositiveSum > _categoryMinumumAmout || Math.Abs(cat.NegativeSum) > _categoryMinumumAmout)
                    .OrderByDescending(cat => cat.PositiveSum + Math.Abs(cat.NegativeSum))
                    .Select(cat => cat.CategoryID)
                    .ToHashSet();

                // Category grouping puts split entries under splitGuID and entries without a
                // category under Guid.Empty. A category counts as top when its total income or
                // absolute spending over the whole range is strictly above _categoryMinumumAmout:
                // with a minimum of 50, income 30 and spending -80 qualify. Crossing all buckets
                // with all categories that occur in the data yields a point for each top category
                // in each bucket.
                var uniqueCategories = aggregateCatData.Select(cd => cd.CategoryID).Distinct().ToList();
                // Create cartesian product of intervals and categories
                var intervalCategoryCombinations = allIntervals
                    .SelectMany(interval => uniqueCategories, (interval, categoryId) => new { Interval = interval, CategoryID = categoryId });

                // Fill missing category-interval combinations with zero values, join with existing data
                var filledCatData = intervalCategoryCombinations
                    .GroupJoin(aggregateCatData,
                        ic => new { ic.Interval, ic.CategoryID },
                        data => new { data.Interval, data.CategoryID },
                        (ic, dataGroup) => new
                        {
                            Interval = ic.Interval,
                            CategoryID = ic.CategoryID,
                            PositiveSum = dataGroup.Any() ? dataGroup.First().PositiveSum : 0m,
                            NegativeSum = dataGroup.Any() ? dataGroup.First().NegativeSum : 0m
                        })
                    .Where(data => topCategories.Contains(data.CategoryID))
                    .OrderBy(data => data.Interval)
                    .ThenByDescending(data => data.PositiveSum + Math.Abs(data.NegativeSum))
                    .ToList();

                // Assign the remainder into a separate "other" category
                Guid otherGuid = Guid.NewGuid();
                // Non-top categories are summed per bucket into one remainder row under otherGuid.
                // When every category is top this list is empty and no remainder series is
                // created.
                var otherData = intervalCategoryCombinations
                    .GroupJoin(aggregateCatData,
                        ic => new { ic.Interval, ic.CategoryID },
                        data => new { data.Interval, data.CategoryID },
                        (ic, dataGroup) => new
                        {
                            Interval = ic.Interval,
                            CategoryID = ic.CategoryID,
                            PositiveSum = dataGroup.Any() ? dataGroup.First().PositiveSum : 0m,
                            NegativeSum = dataGroup.Any() ? dataGroup.First().NegativeSum : 0m
                        })
                    .Where(data => !topCategories.Contains(data.CategoryID))
                    .GroupBy(data => data.Interval)
                    .Select(group =>
                        new
                        {
                            Interval = group.Key,
                            CategoryID = otherGuid,
                            PositiveSum = group.Sum(data => data.PositiveSum),
                            NegativeSum = group.Sum(data => data.NegativeSum)
                        }
                    )
                    .ToList();

                // Within each bucket rows are ordered by size, with the remainder forced to -1 so
                // it sorts after every real category, whose sum is never negative.
                var combinedCatData = filledCatData
                    .Concat(otherData)
                    .OrderBy(data => data.Interval)
                    .ThenByDescending(data => data.CategoryID == otherGuid ? -1 
                        : data.PositiveSum + Math.Abs(data.NegativeSum))
                    .ToList();

                foreach (var data in combinedCatData)
                {
                    // A series pair is created the first time a category id is met, so creation
                    // follows the ordering above.
                    if (!seriesCostCategories.ContainsKey(data.CategoryID))
                    {
                        // Categories missing from Global.dataStorage.Categories get a null name
                        // through the ?. lookup.
                        var myCategory = data.CategoryID == splitGuID ? "Splitbuchung" 
                            : data.CategoryID == Guid.Empty ? "Keine Kategorie"
                            : data.CategoryID == otherGuid ? "Andere Kategorie"
                            : Global.dataStorage.Categories.FindByID(data.CategoryID)?.Name;
                        seriesCostCategories[data.CategoryID] = new Series(SeriesType.StackedColumn, 0)
                        {
                            Name = myCategory
                        };
                        // The negative counterpart uses 1 as the second argument and the same name
                        // with " (-)" appended.
                        seriesCostCategoriesNegative[data.CategoryID] = new Series(SeriesType.StackedColumn, 1)
                        {
                            Name = $"{myCategory} (-)"
                        };
                    }
                    // The remainder rows keep add null, so their points carry no selection.
                    EntrySelection? add = null;
                    if (data.CategoryID == splitGuID)
                    {
                        add = selection.ForInterval(data.Interval, _intervall) with { Kind = EntrySelectionKind.Split };
                    }
                    else if (data.CategoryID != otherGuid)
                    {
                        // A real category selects exactly its own id with SplitLines set to false.
                        add = selection.ForInterval(data.Interval, _intervall) with { Kind = EntrySelectionKind.Category, CategoryIds = [data.CategoryID], SplitLines = false };
                    }
                    seriesCostCategories[data.CategoryID].Add(data.Interval, data.PositiveSum, add == null ? null : add with { Sign = EntrySign.Income });
                    // Applies the same sign rule as the plain spending bars.
                    seriesCostCategoriesNegative[data.CategoryID].Add(data.Interval, _showPlusMinus ? data.NegativeSum : Math.Abs(data.NegativeSum), add == null ? null : add with { Sign = EntrySign.Expense });
                }
            }
            // Add series to result
            if (_showPlusMinus) _result.Series.Add(seriesAsset);
            // Series whose Is0() returns true are left out; positive and negative series are
            // checked separately, so a category can show only one side.
            if (_breakup == DebitCreditBreakup.Category)
            {
                foreach (var pair in seriesCostCategories)
                {
                    if (!pair.Value.Is0())
                        _result.Series.Add(pair.Value);
                    if (!seriesCostCategoriesNegative[pair.Key].Is0())
                        _result.Series.Add(seriesCostCategoriesNegative[pair.Key]);
                }
            }
            else if (_breakup != DebitCreditBreakup.NonRecurring)
            {
                // Plain income and spending bars appear only in the ungrouped breakup.
                _result.Series.Add(seriesIncome);
                _result.Series.Add(seriesCost);
            }

            if (_showAvg)
            {
                // The average lines are added in every breakup mode, always based on the ungrouped
                // totals.
                _result.Series.Add(seriesAssetAvgIn);
                _result.Series.Add(seriesAssetAvgOut);
            }
            string breakup = "";
            // Casts the raw interval number to Intervall; a value not matched here leaves the
            // label empty.
            switch ((Intervall)_intervall)
            {
                case Intervall.Monthly:
                    breakup = Properties.Resources.Montly;
                    break;
                case Intervall.Quater:
                    breakup = Properties.Resources.Quaterly;
                    break;
                case Intervall.Half:
                    breakup = Properties.Resources.Halfyearly;
                    break;
                case Intervall.Yearly:
                    breakup = Properties.Resources.Anual;
                    break;
            }
            // The "y" format prints each bound as year and month in the current culture.
            _result.ChartTitle = $"{String.Format(Properties.Resources.ReportGegenueberstellung, breakup)} {fromDate.ToString("y")} - {toDate.ToString("y")}";

            totalStart.Stop();
            return _result;
        }
    }
}
