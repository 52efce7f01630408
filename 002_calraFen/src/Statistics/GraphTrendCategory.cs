/*
 * Charts, for each category, how much the stored entries add up to in each period between the
 * trend's start and end, drawn as bars, with a running average line when only one category is
 * chosen. The constructor takes the category filters from the trend view model. Create walks the
 * same periods once per category and adds, for each window, the ledger sum and the split-entry
 * sum. The results go into one bralevoStatistics object that holds the title, the x labels and the
 * series.
 */
using calraFen.Properties;
using System;
using System.Collections.Generic;

namespace calraFen.Statistics
{
    internal class GraphTrendCategory : GraphTrendBase
    {
        /// <summary>
        /// Maps each category ID to a filter clause that is pasted into the row filter; a null or
        /// empty map yields the no-category title.
        /// </summary>
        private readonly Dictionary<Guid, string> mCategories;

        #region prepare data

        public GraphTrendCategory(BaseGraphViewModel BaseGraphViewModel, TrendViewModel TrendViewModel) : base(BaseGraphViewModel, TrendViewModel)
        {
            mCategories = TrendViewModel.GetCategoriesWithQuery();
        }

        public override bralevoStatistics Create()
        {
            var result = new bralevoStatistics();

            if ((mCategories != null) && (mCategories.Count > 0))
            {
                var ixStatistik = 0;
                foreach (var kvPair in mCategories)
                {
                    var hasvalues = false;
                    var line = new Series(SeriesType.Bar);
                    var lineavg = new Series(SeriesType.Line)
                    {
                        Name = Resources.Avg,
                        Color = Graph.LineYellow
                    };
                    // The category clause is joined with a condition that leaves out entries whose
                    // type column is 'u', and this text is appended after the date window.
                    var filterExp = string.Format("AND (" + kvPair.Value + ") AND {0} <> 'u'",
                        Global.dataStorage.Entries.TypeColumn.ColumnName);

                    // consider account filter
                    if (mAccountSelect != null)
                    {
                        filterExp += " AND (" + mAccountSelect + ")";
                    }

                    string filterDate;

                    // Each period starts on the first day of dTmp's month, so a mid-month start
                    // date still covers that whole month. The loop needs mIntervall to be positive
                    // to move forward. When mFrom is after mTo, no periods, labels or points are
                    // produced.
                    var dTmp = mFrom;
                    decimal nSum;
                    decimal nTotalSum = 0;
                    var avgCounter = 0;
                    while (dTmp <= mTo)
                    {
                        avgCounter++;
                        filterDate = string.Format("{0} >= #" + dTmp.ToString("yyyy/MM/01") + "# AND {0} < #" + dTmp.AddMonths(mIntervall).ToString("yyyy/MM/01") + "#",
                            Global.dataStorage.Entries.DateColumn.ColumnName);
                        // Sums the ledger rows that match the window and the filters, skipping the
                        // ignore tags, then adds the split parts booked to this category in the
                        // same window.
                        nSum = Global.dataStorage.Entries.ComputeSum(filterDate + filterExp, mIgnoreTags);

                        // consider split entries
                        nSum += GetSplitKatSum(filterDate, kvPair.Value, mAccountSelect);

                        nTotalSum += nSum;
                        // hasvalues stays true once the running total has been nonzero after any
                        // period, even if later periods bring the total back to zero.
                        hasvalues |= nTotalSum != 0;
                        line.Add(dTmp, nSum);
                        // Running mean over the periods so far: sums of 10, 20 and 0 give averages
                        // of 10, 15 and 10.
                        lineavg.Add(dTmp, nTotalSum / avgCounter);
                        // Only the first category's loop adds labels, since every category walks
                        // the same periods.
                        if (ixStatistik == 0) result.Labels.Add(this.GetDateString(dTmp));
                        dTmp = dTmp.AddMonths(mIntervall);
                    }

                    // The title is set once: a single category puts its own name in the title, and
                    // several categories get the comparison title.
                    if (ixStatistik++ == 0)
                    {
                        // first iteration

                        if (mCategories.Count == 1)
                        {
                            var row = Global.dataStorage.Categories.FindByID(kvPair.Key);
                            result.ChartTitle = string.Format(Resources.ReportsCategoryTrend, row.Name);
                        }
                        else
                        {
                            result.ChartTitle = Resources.ReportsCategoryCompare;
                        }
                    }

                    // for one category: add avg, add for more categories: be sure to have values
                    if (mCategories.Count == 1)
                    {
                        result.Series.Add(lineavg);
                    }

                    // With several categories, a category whose running total never left zero gets
                    // no bar series and takes no colour. A single category is always shown, after
                    // its average line.
                    if ((mCategories.Count == 1) || hasvalues)
                    {
                        var row = Global.dataStorage.Categories.FindByID(kvPair.Key);
                        line.Name = row.Name;
                        line.Color = GetNextColor();
                        result.Series.Add(line);
                    }
                }
            }
            else
            {
                result.ChartTitle = Resources.ReportNoCategory;
            }

            return result;
        }

        #endregion
    }
}
