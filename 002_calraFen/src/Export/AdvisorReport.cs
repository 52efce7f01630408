/*
 * Turns the stored entries of a month range into per-category monthly figures. Build filters the
 * entries once and splits them into partitions: a split-booking group, one group per known
 * category, and uncategorised expenses and income. It passes each partition to BuildGroup, which
 * totals it per month via MonthIndex, rates it with Classify and breaks it down by recipient.
 * Groups are sorted with expenses first, and large single bookings are listed apart.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace calraFen.Export;

/// <summary>
/// Berechnet einen regelmäßigkeitsbasierten Kategorie-Monatsdurchschnitt über einen
/// Zeitraum — die Auswertung, die eine Finanzberaterin als Rückgrat braucht: nicht
/// "wo ist Geld verschwunden", sondern quantifizierte Monatslast pro Kategorie mit
/// Aufteilung in regelmäßige Posten und Ausreißer im Zeitverlauf.
/// </summary>
public static class AdvisorReport
{
    public static AdvisorReportData Build(AdvisorReportOptions options)
    {
        var periodStart = options.PeriodStart;
        var periodEndExclusive = options.PeriodEndExclusive;
        var totalMonths = options.TotalMonths;

        var data = new AdvisorReportData
        {
            PeriodStart = periodStart,
            PeriodEnd = periodEndExclusive.AddDays(-1),
            TotalMonths = totalMonths
        };

        // Drops undated rows, rows of type "u" and rows outside AccountIds, where a null
        // AccountIds keeps all accounts. When ExcludeNonRecurring is set it also drops rows
        // flagged NonRecurring; a null flag counts as recurring.
        var filtered = Global.dataStorage.Entries
            .Where(e => !e.IsDateNull()
                && e.Date >= periodStart && e.Date < periodEndExclusive
                && e.Type != "u"
                && (!options.ExcludeNonRecurring || e.IsNonRecurringNull() || !e.NonRecurring)
                && (options.AccountIds == null || options.AccountIds.Contains(e.AccountID)))
            .ToList();

        var categoryLookup = Global.dataStorage.Categories.ToDictionary(c => c.ID);
        var accountLookup = Global.dataStorage.Accounts.ToDictionary(a => a.ID, a => a.Accountname);

        data.AccountNames = Global.dataStorage.Accounts
            .Where(a => options.AccountIds == null || options.AccountIds.Contains(a.ID))
            .OrderBy(a => a.Accountname)
            .Select(a => a.Accountname)
            .ToList();

        // Split bookings form one group of their own, labelled as expenses, whatever their
        // categories.
        var splits = filtered.Where(e => e.Type == "s").ToList();
        if (splits.Count > 0)
            data.CategoryGroups.Add(BuildGroup("Splitbuchungen", false, splits, periodStart, totalMonths, options, accountLookup));

        var byCategory = filtered
            .Where(e => e.Type != "s" && !e.IsCategoryIDNull())
            .GroupBy(e => e.CategoryID);

        foreach (var group in byCategory)
        {
            // Entries whose category ID has no category row join no group, though they can still
            // appear among the notable transactions.
            if (!categoryLookup.TryGetValue(group.Key, out var category)) continue;
            data.CategoryGroups.Add(BuildGroup(category.FullName, !category.IsIncomeNull() && category.Income, group.ToList(),
                periodStart, totalMonths, options, accountLookup));
        }

        // Uncategorised rows are split by sign so expenses and income never net out in one group;
        // a value of zero counts as income.
        var uncategorized = filtered.Where(e => e.Type != "s" && e.IsCategoryIDNull()).ToList();
        var uncatExpenses = uncategorized.Where(e => e.Value < 0).ToList();
        var uncatIncome = uncategorized.Where(e => e.Value >= 0).ToList();
        if (uncatExpenses.Count > 0)
            data.CategoryGroups.Add(BuildGroup("Nicht kategorisiert", false, uncatExpenses, periodStart, totalMonths, options, accountLookup));
        if (uncatIncome.Count > 0)
            data.CategoryGroups.Add(BuildGroup("Nicht kategorisiert", true, uncatIncome, periodStart, totalMonths, options, accountLookup));

        // Expense groups come first, then income groups, each block by descending period total.
        data.CategoryGroups = data.CategoryGroups
            .OrderBy(g => g.IsIncome ? 1 : 0)
            .ThenByDescending(g => g.PeriodTotal)
            .ToList();

        // Uses the whole filtered set, splits included, compared by absolute value: with the
        // default threshold of 200, both -250 and 300 qualify.
        data.NotableTransactions = filtered
            .Where(e => Math.Abs(e.Value) >= options.LargeTransactionThreshold)
            .OrderByDescending(e => Math.Abs(e.Value))
            .Select(e => new NotableTransaction
            {
                MonthDate = new DateTime(e.Date.Year, e.Date.Month, 1),
                CategoryName = e.IsCategoryIDNull() ? "Nicht kategorisiert"
                    : (categoryLookup.TryGetValue(e.CategoryID, out var cat) ? cat.FullName : ""),
                Recipient = Global.Payees.NameOf(e),
                Amount = e.Value
            })
            .ToList();

        return data;
    }

    private static CategoryGroup BuildGroup(string name, bool isIncome, List<Data.EntriesRow> entries,
        DateTime periodStart, int totalMonths, AdvisorReportOptions options,
        Dictionary<Guid, string> accountLookup)
    {
        var monthlyTotals = new decimal[totalMonths];
        var activeMonthIndices = new HashSet<int>();
        foreach (var e in entries)
        {
            var index = MonthIndex(periodStart, e.Date);
            if (index < 0 || index >= totalMonths) continue;
            monthlyTotals[index] += e.Value;
            activeMonthIndices.Add(index);
        }
        // Signs are removed only after a month is summed, so a month with -80 and +50 counts as
        // 30. Months without entries stay 0, which then becomes MonthlyMin.
        for (var i = 0; i < totalMonths; i++)
            monthlyTotals[i] = Math.Abs(monthlyTotals[i]);

        // Averages over every month of the period, active or not: three bookings of -100 in 12
        // months give a total of 300, an average of 25, a maximum of 100 and a SpikeFactor of 4.
        var periodTotal = Math.Abs(entries.Sum(e => e.Value));
        var monthlyAvg = periodTotal / totalMonths;
        var monthlyMin = monthlyTotals.Min();
        var monthlyMax = monthlyTotals.Max();

        var group = new CategoryGroup
        {
            CategoryName = name,
            IsIncome = isIncome,
            MonthlyAvg = monthlyAvg,
            MonthlyMin = monthlyMin,
            MonthlyMax = monthlyMax,
            ActiveMonths = activeMonthIndices.Count,
            Regularity = Classify(activeMonthIndices.Count, totalMonths, monthlyAvg, monthlyMax),
            SpikeFactor = monthlyAvg > 0 ? monthlyMax / monthlyAvg : 0m,
            TxnCount = entries.Count,
            PeriodTotal = periodTotal
        };

        // Top recipients by absolute value
        var byRecipient = entries
            .GroupBy(e => string.IsNullOrWhiteSpace(Global.Payees.NameOf(e))
                ? "a:" + e.AccountID
                : "p:" + (Global.Payees.KeyOf(e) ?? Global.Payees.NameOf(e)))
            .Select(g => new
            {
                Recipient = string.IsNullOrWhiteSpace(Global.Payees.NameOf(g.First()))
                    ? "Konto: " + accountLookup.GetValueOrDefault(g.First().AccountID, "(unbekannt)")
                    : Global.Payees.NameOf(g.First()),
                MonthlyAvg = Math.Abs(g.Sum(e => e.Value)) / totalMonths,
                Total = Math.Abs(g.Sum(e => e.Value)),
                TxnCount = g.Count(),
                Months = g.Select(e => MonthIndex(periodStart, e.Date)).ToHashSet()
            })
            .OrderByDescending(r => r.Total)
            .ToList();

        // Recipients below both the percentage share and the monthly minimum count as "Sonstiges"
        var small = byRecipient
            .Where(r => (periodTotal > 0 ? r.Total / periodTotal * 100 : 0) < options.SonstigesPercent && r.MonthlyAvg < options.SonstigesMinEuro)
            .ToList();
        // byRecipient keys rows by payee key or name, or by account when the payee name is blank;
        // the "p:" and "a:" prefixes keep those two key spaces apart. touching keeps the
        // recipients not in small, in descending-total order.
        var touching = byRecipient.Except(small);
        foreach (var r in touching)
        {
            group.Recipients.Add(new RecipientRow
            {
                Recipient = r.Recipient,
                MonthlyAvg = r.MonthlyAvg,
                TxnCount = r.TxnCount,
                ActiveMonths = r.Months.Count
            });
        }

        // With a period total of 1000 over 12 months, a recipient totalling 40 has a 4 % share and
        // an average near 3.33, under both defaults, so it is merged here. This row sums the
        // members' averages and unions their month sets.
        if (small.Count > 0)
        {
            var smallMonths = new HashSet<int>();
            foreach (var r in small) smallMonths.UnionWith(r.Months);
            group.Recipients.Add(new RecipientRow
            {
                IsSonstiges = true,
                SonstigesCount = small.Count,
                MonthlyAvg = small.Sum(r => r.MonthlyAvg),
                TxnCount = small.Sum(r => r.TxnCount),
                ActiveMonths = smallMonths.Count
            });
        }

        return group;
    }

    /// <summary>
    /// Counts whole calendar months and ignores days: a start in November and a date in February of
    /// the next year give 12 + (2 - 11) = 3.
    /// </summary>
    private static int MonthIndex(DateTime periodStart, DateTime date) =>
        (date.Year - periodStart.Year) * 12 + (date.Month - periodStart.Month);

    /// <summary>
    /// Checked in order: a one-month period is Regular, one active month or none is OneOff, and any
    /// gap is Irregular. Only groups active in every month are tested for spikes, so an average of
    /// 100 with a maximum of 250 gives Fluctuating.
    /// </summary>
    private static Regularity Classify(int activeMonths, int totalMonths, decimal monthlyAvg, decimal monthlyMax)
    {
        if (totalMonths <= 1) return Regularity.Regular;
        if (activeMonths <= 1) return Regularity.OneOff;
        if (activeMonths < totalMonths) return Regularity.Irregular;
        if (monthlyAvg > 0 && monthlyMax >= monthlyAvg * 2) return Regularity.Fluctuating;
        return Regularity.Regular;
    }
}
