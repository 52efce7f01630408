/*
 * Builds every dashboard figure for a date range from the global data store: income and expense
 * totals, spending per parent category, account balances, short trend series per interval, stat
 * cards, a spending heatmap, potential savings and one insight sentence. GetDataAsync works
 * through these sections in order, and most of them query Global.dataStorage.Entries with the same
 * filter: not deleted, type not "u", inside the range, on a selected account and carrying no
 * ignored tag. The local GetAggBucket function is the one key used both when rows are summed into
 * interval buckets and when those buckets are read back, so writers and readers stay in step.
 * BuildInsightText runs last and reads the finished categories and totals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using LiveChartsCore.Defaults;

namespace calraFen.Statistics
{
    public class DashboardDataService
    {
        /// <summary>
        /// Computes the figures for the days from `from` through `to`. A null or empty
        /// selectedAccounts means every account. ignoredTags drops any entry that carries one of
        /// them. savingsTarget is a fraction, so 0.20 means 20 %.
        /// </summary>
        public async Task<DashboardData> GetDataAsync(
            DateTime from,
            DateTime to,
            Intervall interval,
            List<Guid> selectedAccounts,
            List<string> ignoredTags,
            decimal savingsTarget = 0.20m)
        {
            var data = new DashboardData { FromDate = from, ToDate = to, Interval = interval, SavingsTarget = savingsTarget };

            // The same flag is reused in every entry filter below, so an empty selection never
            // excludes all rows.
            bool allAccounts = selectedAccounts == null || selectedAccounts.Count == 0;
            var filteredAccounts = allAccounts
                ? Global.dataStorage.Accounts.Cast<Data.AccountsRow>()
                : Global.dataStorage.Accounts.Cast<Data.AccountsRow>().Where(a => selectedAccounts.Contains(a.ID));
            // With several accounts selected, only the first one's currency is shown. With no
            // matching account the symbol is an empty string.
            var firstAccount = filteredAccounts.FirstOrDefault();
            data.CurrencySymbol = firstAccount?.Currency ?? "";

            // The exclusive upper bound lies one day after `to`, so entries dated on `to` count
            // when `to` is a midnight date. Every range check below uses `< toExclusive`.
            var toExclusive = to.AddDays(1);

            // Monthly trends get six buckets (five back plus the current one), other intervals get
            // four. The integer value of interval serves as the number of months per step, so the
            // trend window starts sixMonthBase steps before `from`.
            int sixMonthBase = interval == Intervall.Monthly ? 5 : 3;
            int numBuckets = sixMonthBase + 1;
            var sparklineStart = from.AddMonths(-(sixMonthBase * (int)interval));

            (int, int) GetAggBucket(DateTime date)
            {
                // Maps a date to a (year, index) key. The index is the month 1–12 for monthly, the
                // quarter 0–3, the half 0–1, or 0 for yearly. For example, 15 Aug 2024 gives
                // (2024, 2) by quarter and (2024, 1) by half.
                switch (interval)
                {
                    case Intervall.Quater:
                        return (date.Year, (date.Month - 1) / 3);
                    case Intervall.Half:
                        return (date.Year, date.Month > 6 ? 1 : 0);
                    case Intervall.Yearly:
                        return (date.Year, 0);
                    default:
                        return (date.Year, date.Month);
                }
            }

            // Labels the bucket that contains date, in step with GetAggBucket: August 2024 gives
            // "Q3 2024" or "H2 2024". The monthly label uses the current culture's short month
            // name.
            string GetIntervalLabel(DateTime date)
            {
                switch (interval)
                {
                    case Intervall.Quater:
                        return $"Q{(date.Month - 1) / 3 + 1} {date.Year}";
                    case Intervall.Half:
                        return $"H{(date.Month <= 6 ? 1 : 2)} {date.Year}";
                    case Intervall.Yearly:
                        return date.Year.ToString();
                    default:
                        return date.ToString("MMM yy");
                }
            }

            decimal totalIncome = 0;
            decimal totalExpenses = 0;
            var categoryAmounts = new Dictionary<Guid, decimal>();
            decimal uncategorized = 0;

            // --- Pass 1: period totals + per-category amounts ---
            var inRange = Global.dataStorage.Entries
                .Where(r => r.RowState != System.Data.DataRowState.Deleted
                    && r.Value > 0 && r.Type != "u"
                    && r.Date >= from && r.Date < toExclusive
                    && (allAccounts
                        || selectedAccounts.Contains(r.AccountID))
                    && !r.ContainsIgnoredTag(ignoredTags));

            // Income is the sum of all positive entries that pass the filter; split entries count
            // here with their full value.
            foreach (var r in inRange)
                totalIncome += r.Value;

            // Expenses are the negative entries under the same filter as income. They are stored
            // negative and summed as absolute values.
            var expenseRows = Global.dataStorage.Entries
                .Where(r => r.RowState != System.Data.DataRowState.Deleted
                    && r.Value < 0 && r.Type != "u"
                    && r.Date >= from && r.Date < toExclusive
                    && (allAccounts
                        || selectedAccounts.Contains(r.AccountID))
                    && !r.ContainsIgnoredTag(ignoredTags));

            foreach (var r in expenseRows)
            {
                // A non-split entry (type other than "s") is booked to the parent of its category.
                // A split entry is booked part by part, counting only negative parts, each to the
                // parent of its own category. Anything without a resolvable category goes to
                // uncategorized.
                if (r.Type != "s")
                {
                    Guid? parentId = GetParentCategoryId(r);
                    if (parentId != null)
                        AddValue(categoryAmounts, parentId.Value, Math.Abs(r.Value));
                    else
                        uncategorized += Math.Abs(r.Value);
                }
                else
                {
                    foreach (var sr in r.GetSplitEntriesRows())
                    {
                        if (sr.Value >= 0) continue;
                        var splitParent = GetParentCategoryIdSplit(sr);
                        if (splitParent != null)
                            AddValue(categoryAmounts, splitParent.Value, Math.Abs(sr.Value));
                        else
                            uncategorized += Math.Abs(sr.Value);
                    }
                }
                // The total uses the entry's own value, not the sum of its parts, so with positive
                // or zero split parts the category amounts plus uncategorized can differ from
                // totalExpenses.
                totalExpenses += Math.Abs(r.Value);
            }

            data.TotalIncome = totalIncome;
            data.TotalExpenses = totalExpenses;
            // Divides by the inclusive day count, floored at 1 so a zero or reversed range cannot
            // divide by zero; 1 to 31 January gives 30 + 1 = 31 days.
            data.AverageDailyExpenses = totalExpenses / Math.Max(1, (decimal)(to - from).TotalDays + 1);
            // Only set when there is income, and clamped to 0..1: income 3000 and expenses 2400
            // give 0.2, while expenses above income give 0.
            if (totalIncome > 0)
                data.SavingsRate = Math.Max(0, Math.Min(1, (totalIncome - totalExpenses) / totalIncome));

            // --- Balances: initial value plus every entry up to the end of the period ---
            var balances = filteredAccounts
                .Select(a => (a.IsInitialValueNull() ? 0 : a.InitialValue)
                    + a.GetEntriesRowsByAccount().Where(r => !r.IsValueNull() && r.Date < toExclusive).Sum(r => r.Value))
                .ToList();
            // Each balance is the account's initial value plus all its entries dated before
            // toExclusive, without the deleted, type or tag filters used elsewhere. Balances 500,
            // -200 and -100 give NetWorth 200 and Obligations 300 (the negative balances summed
            // and negated).
            data.NetWorth = balances.Sum();
            data.Obligations = -balances.Where(b => b < 0).Sum();
            // Global.GetBalance is passed only the account ID, not the chosen period.
            data.NetWorthToday = filteredAccounts.Sum(a => Global.GetBalance(a.ID));

            // --- Pass 2: single fetch for sparklines ---
            var bucketExpenses = new Dictionary<(int, int), decimal>();
            // bucketCategory holds, per parent category, a map from bucket key to spent amount.
            var bucketIncome = new Dictionary<(int, int), decimal>();
            var bucketCategory = new Dictionary<Guid, Dictionary<(int, int), decimal>>();

            // Uses the pass 1 filter without the sign test, over the wider window starting at
            // sparklineStart. Each row is keyed by GetAggBucket.
            var sparklineRows = Global.dataStorage.Entries
                .Where(r => r.RowState != System.Data.DataRowState.Deleted
                    && r.Type != "u"
                    && r.Date >= sparklineStart && r.Date < toExclusive
                    && (allAccounts
                        || selectedAccounts.Contains(r.AccountID))
                    && !r.ContainsIgnoredTag(ignoredTags));

            foreach (var r in sparklineRows)
            {
                var agg = GetAggBucket(r.Date);
                // Positive values go to income. Zero and negative values fall through to expenses,
                // where a zero adds nothing.
                if (r.Value > 0)
                {
                    if (!bucketIncome.ContainsKey(agg)) bucketIncome[agg] = 0;
                    bucketIncome[agg] += r.Value;
                    continue;
                }

                if (!bucketExpenses.ContainsKey(agg)) bucketExpenses[agg] = 0;
                bucketExpenses[agg] += Math.Abs(r.Value);

                // Uses the same parent rollup as pass 1, but uncategorized amounts are not
                // bucketed here, so the uncategorized entry below gets a flat series of zeros.
                if (r.Type != "s")
                {
                    Guid? parentId = GetParentCategoryId(r);
                    if (parentId != null)
                    {
                        if (!bucketCategory.ContainsKey(parentId.Value)) bucketCategory[parentId.Value] = new Dictionary<(int, int), decimal>();
                        if (!bucketCategory[parentId.Value].ContainsKey(agg)) bucketCategory[parentId.Value][agg] = 0;
                        bucketCategory[parentId.Value][agg] += Math.Abs(r.Value);
                    }
                }
                else
                {
                    foreach (var sr in r.GetSplitEntriesRows())
                    {
                        if (sr.Value >= 0) continue;
                        var splitParent = GetParentCategoryIdSplit(sr);
                        if (splitParent != null)
                        {
                            if (!bucketCategory.ContainsKey(splitParent.Value)) bucketCategory[splitParent.Value] = new Dictionary<(int, int), decimal>();
                            if (!bucketCategory[splitParent.Value].ContainsKey(agg)) bucketCategory[splitParent.Value][agg] = 0;
                            bucketCategory[splitParent.Value][agg] += Math.Abs(sr.Value);
                        }
                    }
                }
            }

            // Build interval buckets using the same formula as GetAggBucket
            for (int i = numBuckets - 1; i >= 0; i--)
            {
                // Steps back i intervals from `from`, oldest first, so the last of the numBuckets
                // values is the bucket that contains `from`. Reading keys through GetAggBucket
                // keeps them equal to the ones written above.
                var dt = from.AddMonths(-(i * (int)interval));
                var bucket = GetAggBucket(dt);
                data.MonthLabels.Add(GetIntervalLabel(dt));
                data.MonthlyExpenses.Add(bucketExpenses.ContainsKey(bucket) ? bucketExpenses[bucket] : 0);
                data.MonthlyIncome.Add(bucketIncome.ContainsKey(bucket) ? bucketIncome[bucket] : 0);
            }

            // --- Build category list sorted by amount desc ---
            int colorIndex = 0;
            var categories = new List<DashboardCategory>();

            // Categories come out sorted by amount, largest first. Colors are handed out in that
            // order, so the largest category always gets color 0.
            foreach (var kvp in categoryAmounts.OrderByDescending(x => x.Value))
            {
                var cat = Global.dataStorage.Categories.FindByID(kvp.Key);
                // Falls back to FullName when Name is null, and to a fixed placeholder when the
                // category row is missing.
                string name = cat?.Name ?? cat?.FullName ?? "Unbekannt";

                // Sparkline
                var sparkline = new List<decimal>();
                // Follows the same bucket order as the income and expense series; a bucket with no
                // rows for this category gets 0.
                for (int i = numBuckets - 1; i >= 0; i--)
                {
                    var dt = from.AddMonths(-(i * (int)interval));
                    var bucket = GetAggBucket(dt);
                    sparkline.Add(bucketCategory.ContainsKey(kvp.Key) && bucketCategory[kvp.Key].ContainsKey(bucket)
                        ? bucketCategory[kvp.Key][bucket] : 0);
                }

                // Share is the category's fraction of totalExpenses, or 0 when there are no
                // expenses.
                categories.Add(new DashboardCategory
                {
                    Id = kvp.Key,
                    Name = name,
                    Amount = kvp.Value,
                    Share = totalExpenses > 0 ? kvp.Value / totalExpenses : 0,
                    Color = Graph.GetColor(colorIndex++),
                    SparklineValues = sparkline
                });
            }

            // Add uncategorized if present
            if (uncategorized > 0)
            {
                // Uncategorized spending is appended after the sorted categories, whatever its
                // size, with Guid.Empty as its marker.
                categories.Add(new DashboardCategory
                {
                    Id = Guid.Empty,
                    Name = "Keine Kategorie",
                    Amount = uncategorized,
                    Share = totalExpenses > 0 ? uncategorized / totalExpenses : 0,
                    Color = Graph.GetColor(colorIndex++),
                    SparklineValues = Enumerable.Repeat(0m, numBuckets).ToList()
                });
            }

            data.Categories = categories;

            // --- Stat cards ---
            var all = categories.Where(c => c.Id != Guid.Empty).ToList();
            // The stat cards skip the uncategorized entry. Since the list is still sorted largest
            // first, the first item is the largest and the last the smallest; with one category
            // both cards show it.
            if (all.Count > 0)
            {
                var first = all[0];
                data.Largest = new DashboardStatCard
                {
                    Amount = first.Amount,
                    CategoryName = first.Name,
                    SubText = first.Share.ToString("P1"),
                    AmountColor = Graph.ExpenseLine
                };

                var last = all[all.Count - 1];
                data.Smallest = new DashboardStatCard
                {
                    Amount = last.Amount,
                    CategoryName = last.Name,
                    SubText = last.Share.ToString("P1"),
                    AmountColor = Graph.Income
                };

                // Most Volatile / Most Stable
                var withSpark = all.Where(c => c.SparklineValues.Any(v => v > 0)).ToList();
                // Volatility is the spread between a category's highest and lowest bucket, counted
                // only for categories with some positive bucket. The strict comparison keeps the
                // earlier, larger category on ties.
                DashboardCategory mostVolatile = null;
                decimal maxRange = -1;
                foreach (var c in withSpark)
                {
                    var range = c.SparklineValues.Max() - c.SparklineValues.Min();
                    if (range > maxRange)
                    {
                        maxRange = range;
                        mostVolatile = c;
                    }
                }
                if (mostVolatile != null)
                {
                    // The sub text is the change between the last two buckets: 120 then 90 gives
                    // "-30" plus the currency symbol. A "+" is prefixed for zero or growth.
                    var lastVal = mostVolatile.SparklineValues.Count >= 2
                        ? mostVolatile.SparklineValues[mostVolatile.SparklineValues.Count - 1] - mostVolatile.SparklineValues[mostVolatile.SparklineValues.Count - 2]
                        : 0m;
                    data.MostVolatile = new DashboardStatCard
                    {
                        Amount = mostVolatile.Amount,
                        CategoryName = mostVolatile.Name,
                        SubText = (lastVal >= 0 ? "+" : "") + lastVal.ToString("N0") + " " + data.CurrencySymbol,
                        AmountColor = Graph.Balance
                    };
                }

                DashboardCategory stable = null;
                // Since max ≥ min, the range is never negative. The strict < keeps the earlier
                // category on ties.
                decimal minRange = decimal.MaxValue;
                foreach (var c in withSpark)
                {
                    var range = c.SparklineValues.Max() - c.SparklineValues.Min();
                    if (range < minRange && range >= 0)
                    {
                        minRange = range;
                        stable = c;
                    }
                }
                if (stable != null)
                {
                    var lastVal = stable.SparklineValues.Count >= 2
                        ? stable.SparklineValues[stable.SparklineValues.Count - 1] - stable.SparklineValues[stable.SparklineValues.Count - 2]
                        : 0m;
                    data.MostStable = new DashboardStatCard
                    {
                        Amount = stable.Amount,
                        CategoryName = stable.Name,
                        SubText = (lastVal >= 0 ? "+" : "") + lastVal.ToString("N0") + " " + data.CurrencySymbol,
                        AmountColor = Graph.IncomeLine
                    };
                }
            }

            // --- Heatmap ---
            var dayAmounts = new Dictionary<DateTime, decimal>();
            // Sums expenses per calendar day over the period, using the same filter as the expense
            // pass.
            foreach (var r in Global.dataStorage.Entries
                .Where(r => r.RowState != System.Data.DataRowState.Deleted
                    && r.Value < 0 && r.Type != "u"
                    && r.Date >= from && r.Date < toExclusive
                    && (allAccounts
                        || selectedAccounts.Contains(r.AccountID))
                    && !r.ContainsIgnoredTag(ignoredTags)))
            {
                var d = r.Date.Date;
                if (!dayAmounts.ContainsKey(d)) dayAmounts[d] = 0;
                dayAmounts[d] += Math.Abs(r.Value);
            }

            if (interval == Intervall.Monthly)
            {
                // The monthly heatmap covers only the calendar month that contains `from`,
                // whatever `to` is, and sums its own per-day amounts for that month.
                var monthStart = new DateTime(from.Year, from.Month, 1);
                var monthEnd = new DateTime(from.Year, from.Month, DateTime.DaysInMonth(from.Year, from.Month));
                var dayAmountsForMonth = new Dictionary<DateTime, decimal>();
                foreach (var r2 in Global.dataStorage.Entries
                    .Where(r2 => r2.RowState != System.Data.DataRowState.Deleted
                        && r2.Value < 0 && r2.Type != "u"
                        && r2.Date >= monthStart && r2.Date <= monthEnd
                        && (allAccounts
                            || selectedAccounts.Contains(r2.AccountID))
                        && !r2.ContainsIgnoredTag(ignoredTags)))
                {
                    var d = r2.Date.Date;
                    if (!dayAmountsForMonth.ContainsKey(d)) dayAmountsForMonth[d] = 0;
                    dayAmountsForMonth[d] += Math.Abs(r2.Value);
                }

                // Converts DayOfWeek to a Monday-first index, Monday 0 through Sunday 6. A month
                // starting on a Wednesday gives 2, so the grid starts two days earlier, on Monday.
                int firstDow = ((int)monthStart.DayOfWeek + 6) % 7;
                var calStart = monthStart.AddDays(-firstDow);

                int lastDow = ((int)monthEnd.DayOfWeek + 6) % 7;
                // Extends the grid to the Sunday after the month's last day, so every row is a
                // full week.
                var calEnd = monthEnd.AddDays(6 - lastDow);

                for (var day = calStart; day <= calEnd; day = day.AddDays(1))
                {
                    int weekRow = (int)(day - calStart).TotalDays / 7;
                    int dayOfWeek = ((int)day.DayOfWeek + 6) % 7;
                    // Padding days outside the month get DateTime.MinValue as Date and DateEnd and
                    // an amount of 0.
                    bool tooltip = day >= monthStart && day <= monthEnd;
                    dayAmountsForMonth.TryGetValue(day.Date, out decimal amount);
                    data.HeatmapCells.Add(new DashboardDayCell
                    {
                        Date = tooltip ? day : DateTime.MinValue,
                        DateEnd = tooltip ? day : DateTime.MinValue,
                        Amount = tooltip ? amount : 0,
                        WeekRow = weekRow,
                        DayColumn = dayOfWeek
                    });
                }
            }
            else
            {
                // Week-level cells: one row per month, weeks are 7-day chunks from month start
                var dayToWeek = new Dictionary<DateTime, (int weekRow, int dow)>();
                // Builds one row per month, counted from the month of `from`, and one column per
                // 7-day chunk from the first of the month. Days 1–7 fall in column 0, day 23 in
                // column 3, and days 29–31 in a short column 4.
                for (var day = from.Date; day < toExclusive; day = day.AddDays(1))
                {
                    int mc = (day.Year - from.Year) * 12 + day.Month - from.Month;
                    int dayOfWeek = (day.Day - 1) / 7;
                    dayToWeek[day.Date] = (mc, dayOfWeek);
                }

                var dayAmountsByWeek = new Dictionary<(int, int), decimal>();
                foreach (var d in dayAmounts.Keys)
                {
                    // Re-keys each day's sum to its (month row, chunk) cell.
                    var (weekRow, dow) = dayToWeek[d.Date];
                    var key = (weekRow, dow);
                    if (!dayAmountsByWeek.ContainsKey(key)) dayAmountsByWeek[key] = 0;
                    dayAmountsByWeek[key] += dayAmounts[d];
                }

                var seen = new HashSet<(int, int)>();
                for (var day = from.Date; day < toExclusive; day = day.AddDays(1))
                {
                    int mc = (day.Year - from.Year) * 12 + day.Month - from.Month;
                    int dayOfWeek = (day.Day - 1) / 7;
                    var key = (mc, dayOfWeek);
                    // seen keeps one cell per (month, chunk), in date order. A cell spans its
                    // whole chunk even when `from` falls inside it, so `from` on 10 March gives a
                    // first cell starting 8 March.
                    if (!seen.Add(key)) continue;

                    var start = new DateTime(day.Year, day.Month, dayOfWeek * 7 + 1);
                    var monthEnd = new DateTime(day.Year, day.Month, DateTime.DaysInMonth(day.Year, day.Month));
                    var weekEnd = start.AddDays(6);
                    // The last chunk of a month is clipped to that month's end.
                    if (weekEnd > monthEnd) weekEnd = monthEnd;

                    dayAmountsByWeek.TryGetValue(key, out decimal amount);
                    data.HeatmapCells.Add(new DashboardDayCell
                    {
                        Date = start,
                        DateEnd = weekEnd,
                        Amount = amount,
                        WeekRow = mc,
                        DayColumn = dayOfWeek
                    });
                }
            }

            // --- Potential savings ---
            bool hasBudgets = Global.dataStorage.Categories.Any(c => !c.IsBudgetNull() && c.Budget > 0);
            // If any category in the store has a positive budget, potential savings is the sum of
            // the amounts by which each budgeted category in this result exceeds its budget. The
            // period's amount is compared with the budget as is, and the uncategorized entry is
            // skipped.
            if (hasBudgets)
            {
                decimal savingsSum = 0;
                foreach (var kvp in categories)
                {
                    if (kvp.Id == Guid.Empty) continue;
                    var cat = Global.dataStorage.Categories.FindByID(kvp.Id);
                    if (cat == null || cat.IsBudgetNull() || cat.Budget <= 0) continue;
                    decimal budget = cat.Budget;
                    if (kvp.Amount > budget)
                        savingsSum += kvp.Amount - budget;
                }
                data.PotentialSavings = savingsSum;
            }
            else
            {
                // Without budgets, it is the amount by which expenses exceed income times (1 −
                // target): income 3000, expenses 2700 and target 0.2 give 2700 − 2400 = 300,
                // floored at 0.
                data.PotentialSavings = Math.Max(0, totalExpenses - totalIncome * (1 - savingsTarget));
            }

            // --- Insight text ---
            data.InsightText = BuildInsightText(data, categories, savingsTarget);

            return data;
        }

        /// <summary>
        /// Returns the first message that applies, in a fixed priority: a category more than 30 %
        /// over budget, then a category whose last bucket is more than 30 % above the one before,
        /// then a savings rate below target, then the largest category's share, otherwise an empty
        /// string. Categories are checked largest first.
        /// </summary>
        private string BuildInsightText(DashboardData data, List<DashboardCategory> categories, decimal savingsTarget)
        {
            foreach (var c in categories)
            {
                if (c.Id == Guid.Empty) continue;
                var cat = Global.dataStorage.Categories.FindByID(c.Id);
                if (cat == null || cat.IsBudgetNull() || cat.Budget <= 0) continue;
                decimal budget = cat.Budget;
                // A budget of 200 and an amount of 300 give a ratio of 1.5 and a difference of
                // 100.
                if (c.Amount / budget > 1.3m)
                {
                    decimal diff = c.Amount - budget;
                    return $"Ausgaben für {c.Name} übersteigen das Budget um {diff:N0} {data.CurrencySymbol}";
                }
            }

            foreach (var c in categories)
            {
                int lastIdx = c.SparklineValues.Count - 1;
                // A zero previous bucket is skipped, which also rules out the all-zero
                // uncategorized series; 100 then 150 gives a ratio of 1.5, shown as 50 %.
                if (c.SparklineValues.Count >= 2 && c.SparklineValues[lastIdx - 1] > 0)
                {
                    decimal ratio = c.SparklineValues[lastIdx] / c.SparklineValues[lastIdx - 1];
                    if (ratio > 1.3m)
                    {
                        decimal percent = (ratio - 1) * 100;
                        return $"{c.Name} stieg um {percent:N0} % gegenüber dem Vormonat";
                    }
                }
            }

            if (data.TotalIncome > 0 && data.SavingsRate < savingsTarget)
                return $"Sparquote {data.SavingsRate:P0} liegt unter dem Ziel von {savingsTarget:P0}";

            // categories[0] is the uncategorized entry only when no named category exists.
            if (categories.Count > 0)
                return $"{categories[0].Name} macht {categories[0].Share:P0} der Ausgaben aus";

            return string.Empty;
        }

        // --- Data parsing helpers ---

        private static Guid? GetParentCategoryId(Data.EntriesRow r)
        {
            // Returns null when the entry has no category ID or its category row is missing. A
            // top-level category returns its own ID and a subcategory returns its direct parent's
            // ID, so only one level is rolled up.
            if (r.IsCategoryIDNull() || r.KategorienRow == null)
                return null;
            if (r.KategorienRow.IsParentIDNull())
                return r.CategoryID;
            return r.KategorienRow.ParentID;
        }

        /// <summary>
        /// Applies the same rule to a single split part.
        /// </summary>
        private static Guid? GetParentCategoryIdSplit(Data.SplitEntriesRow sr)
        {
            if (sr.IsCategoryIDNull() || sr.KategorienRow == null)
                return null;
            if (sr.KategorienRow.IsParentIDNull())
                return sr.CategoryID;
            return sr.KategorienRow.ParentID;
        }

        /// <summary>
        /// Adds value to the running total for id, starting a new total on first use.
        /// </summary>
        private static void AddValue(Dictionary<Guid, decimal> dict, Guid id, decimal value)
        {
            if (dict.ContainsKey(id))
                dict[id] += value;
            else
                dict[id] = value;
        }
    }
}
