/*
 * Builds a bar chart that compares each budgeted category's spending with its budget over the
 * selected date range. The constructor takes a map from category id to a filter expression from
 * the budget view model. Create walks that map and, for each category with a positive budget, sums
 * the matching entries and split amounts. It adds one label and one value to each series per
 * category, and adds a total column when more than one category qualifies.
 */
namespace calraFen.Statistics
{
    using System;
    using System.Collections.Generic;
    using static calraFen.Data;

    public class GraphBudget : Graph
    {
        /// <summary>
        /// Keys are category ids looked up in the category table. Values are filter clauses pasted
        /// straight into the entry query and also passed to GetSplitKatSum.
        /// </summary>
        private readonly Dictionary<Guid, string> mCategories;

        public GraphBudget(BaseGraphViewModel BaseGraphViewModel, BudgetViewModel BudgetViewModel) : base(BaseGraphViewModel)
        {
            mCategories = BudgetViewModel.GetCategoriesWithQuery();
        }

        public override bralevoStatistics Create()
        {
            var bralevoStatistics = new bralevoStatistics();
            var ausgaben = new Series(SeriesType.Bar) {Name = "Ist", Color = Red};
            var soll = new Series(SeriesType.Bar) {Name = "Budget", Color = Green};

            decimal sumAusgaben = 0;
            decimal sumSoll = 0;
            var to = mFrom;

            var mountCount = 0;
            if (mCategories != null && mCategories.Count > 0)
            {

                {
                    var anzahlMonate = 0;
                    // Steps from mFrom by mIntervall months until past mTo, so anzahlMonate counts
                    // the months covered and `to` becomes the exclusive end. For example, January
                    // to March with interval 1 gives to = April and 3 months; interval 3 also
                    // gives April and 3 months.
                    while (to <= mTo)
                    {
                        anzahlMonate += mIntervall;
                        to = to.AddMonths(mIntervall);
                    }

                    foreach (var cat in mCategories)
                    {
                        var category = Global.dataStorage.Categories.FindByID(cat.Key);
                        // Categories missing from the table, without a budget, or with a budget of
                        // zero or less get no column.
                        if (category != null && !category.IsBudgetNull() && category.Budget > 0)
                        {
                            var qSelect = string.Format("AND ( " + cat.Value + ") AND {0} <> 'u'", Global.dataStorage.Entries.TypeColumn.ColumnName);
                            if (mAccountSelect != null)
                            {
                                qSelect += " AND (" + mAccountSelect + ")";
                            }

                            decimal ausgabe = 0;
                            // The budget is treated as a per-month amount, so 200 over 3 months
                            // gives 600.
                            var soll2 = category.Budget * anzahlMonate;

                            // Both bounds use the first of their month, so a range starting
                            // mid-January still starts on January 1.
                            var dateSelect = string.Format("{0} >= #" + mFrom.ToString("yyyy/MM/01") + "# AND {0} < #" + to.ToString("yyyy/MM/01") + "#", Global.dataStorage.Entries.DateColumn.ColumnName);

                            {
                                var value = Global.dataStorage.Entries.ComputeSum(dateSelect + qSelect, mIgnoreTags);
                                value += GetSplitKatSum(dateSelect, cat.Value, mAccountSelect);
                                // Only a negative net counts as spending and is made positive; a
                                // positive net leaves the actual value at 0.
                                if (value < 0)
                                {
                                    ausgabe += value * -1;
                                }
                            }

                            bralevoStatistics.Labels.Add(category.Name);
                            ausgaben.Add(ausgabe);
                            soll.Add(soll2);

                            sumAusgaben += ausgabe;
                            sumSoll += soll2;
                            mountCount++;
                        }
                    }

                    // The total needs at least two categories and sums exactly the values already
                    // shown.
                    if (bralevoStatistics.Labels.Count > 1)
                    {
                        bralevoStatistics.Labels.Add(Properties.Resources.ReportTotal);
                        ausgaben.Add(sumAusgaben);
                        soll.Add(sumSoll);
                    }
                }
            }

            if (bralevoStatistics.Labels.Count > 0)
            {
                bralevoStatistics.ChartTitle = string.Format(Properties.Resources.ReportBudget, mFrom.ToString("y"), mTo.ToString("y"));
            }
            else
            {
                bralevoStatistics.ChartTitle = Properties.Resources.NoCategoryBudget;
            }

            // The budget series is added first, ahead of the actual values.
            bralevoStatistics.Series.Add(soll);
            bralevoStatistics.Series.Add(ausgaben);

            return bralevoStatistics;
        }
    }
}
