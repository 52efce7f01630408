/*
 * Builds one waterfall series: income bars, then expense bars, each totalled per category over the
 * date range. The source rows are Entries rows that aren't deleted, aren't of type "u", match the
 * optional account set and carry no ignored tag. Category totals below the minimum merge into one
 * "Kleiner" bar. Bars that stand for a single category carry an EntrySelection for drilling into
 * their rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

using static calraFen.Data;
using calraFen.Properties;

namespace calraFen.Statistics
{
    public class WaterfallDataService
    {
        /// <summary>
        /// Returns a selection only for bars built from exactly one category group; "Kleiner" and
        /// any merged bar get null. The "Keine Kategorie" label is mapped back to empty text so it
        /// matches rows without a category.
        /// </summary>
        private static EntrySelection CategorySelection(EntrySelection selection, string category, int groups)
        {
            if (groups != 1 || category == "Kleiner") return null;
            return selection with { Text = category == "Keine Kategorie" ? "" : category };
        }

        public async Task<bralevoStatistics> GetDataAsync(int _minimumAmount, DateTime fromDate, DateTime toDate, Dictionary<Guid, string> accounts, List<string> ignoredTags)
        {
            bralevoStatistics mReturn = new bralevoStatistics
            {
                ChartTitle = string.Format(Resources.ReportWasserfall,
                    fromDate.ToString("y"), toDate.ToString("y")),
                VisibleChart = DiagramControlType.Cartesian
            };

            // Einnahmen

            var einnahmen = Global.dataStorage.Entries
                .Where(row => row.RowState != DataRowState.Deleted
                              && row.Value > 0
                              && row.Type != "u"
                              && row.Date >= fromDate && row.Date < toDate.AddDays(1)
                              && (accounts == null || accounts.ContainsKey(row.AccountID))
                              && !row.ContainsIgnoredTag(ignoredTags))
                .GroupBy(row => row.CategoryFullName)
                .Select(g => new { Category = string.IsNullOrEmpty(g.Key) ? "Keine Kategorie" : g.Key, Amount = g.Sum(r => r.Value) });

            // Second grouping: with a minimum of 1000, categories totalling 5000, 800 and 300
            // become a 5000 bar and a "Kleiner" bar of 1100 with Count 2. Bars are sorted by
            // total, largest first.
            var _list = einnahmen
                .GroupBy(g => g.Amount < _minimumAmount ? "Kleiner" : g.Category)
                .Select(g => new { g.Key, TotalAmount = g.Sum(x => x.Amount), Count = g.Count() })
                .OrderByDescending(x => x.TotalAmount)
                .ToList();

            Series _waterfall = new Series(SeriesType.Waterfall);
            // This is the shared base selection; each bar's `with` copy adds the sign and text and
            // leaves the base unchanged. Null accounts means no account limit.
            var _currentMonthDataElements = new EntrySelection
            {
                From = fromDate,
                To = toDate,
                Accounts = accounts?.Keys.ToList(),
                IgnoredTags = ignoredTags ?? [],
                Kind = EntrySelectionKind.CategoryName
            };
            foreach(var item in _list)
            {
                _waterfall.Add(item.Key, item.TotalAmount,
                    CategorySelection(_currentMonthDataElements with { Sign = EntrySign.Income },
                        item.Key, item.Count));
            }

            // Ausgaben

            var ausgaben = Global.dataStorage.Entries
                .Where(row => row.RowState != DataRowState.Deleted
                              && row.Value < 0
                              && row.Type != "u"
                              && row.Date >= fromDate && row.Date < toDate.AddDays(1)
                              && (accounts == null || accounts.ContainsKey(row.AccountID))
                              && !row.ContainsIgnoredTag(ignoredTags))
                .GroupBy(row => row.CategoryFullName)
                .Select(g => new { Category = string.IsNullOrEmpty(g.Key) ? "Keine Kategorie" : g.Key, Amount = g.Sum(r => r.Value) });

            // Expense totals are negative, so they are negated before the minimum check. Bars are
            // sorted by absolute size, so the largest expense comes first.
            _list = ausgaben
                .GroupBy(g => (g.Amount * -1) < _minimumAmount ? "Kleiner" : g.Category)
                .Select(g => new { g.Key, TotalAmount = g.Sum(x => x.Amount), Count = g.Count() })
                .OrderByDescending(x => Math.Abs(x.TotalAmount))
                .ToList();

            foreach (var item in _list)
            {
                _waterfall.Add(item.Key, item.TotalAmount,
                    CategorySelection(_currentMonthDataElements with { Sign = EntrySign.Expense },
                        item.Key, item.Count));
            }

            _waterfall.Name = "Betrag";
            _waterfall.Color = Graph.Highlight;
            mReturn.Series.Add(_waterfall);
            return mReturn;
        }
    }
}
