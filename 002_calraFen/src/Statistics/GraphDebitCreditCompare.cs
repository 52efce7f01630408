/*
 * Builds the income-versus-spending chart over the selected range, one step of mIntervall months
 * at a time. For each step, Create sums positive and negative entries, keeps running averages and
 * a net balance, and, when categories are requested, sums each category into stacked columns.
 * Which series are returned depends on the plus/minus, categories and average flags copied from
 * the view model in the constructor.
 */
namespace calraFen.Statistics
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    class GraphDebitCreditCompare : Graph
    {
        private readonly bool mIncludeTransfer;

        private readonly bool mShowPlusMinus;

        private readonly bool mShowAvg;

        private readonly bool mShowCategories;

        private readonly int mItemCount;

        public GraphDebitCreditCompare(BaseGraphViewModel BaseGraphViewModel, DebitCreditViewModel dcv)
            : base(BaseGraphViewModel)
        {
            mIncludeTransfer = dcv.Transfers;
            mShowPlusMinus = dcv.PlusMinus;
            mShowAvg = dcv.Average;
            mShowCategories = dcv.ShowCategories;
            mItemCount = dcv.ItemCount;
        }

        public override bralevoStatistics Create()
        {
            var bralevoStatistics = new bralevoStatistics();

            var dict = new Dictionary<Guid, Series>();

            var einnahmen = new Series(SeriesType.Bar) { Name = Properties.Resources.Income, Color = Green };
            var ausgaben = new Series(SeriesType.Bar) { Name = Properties.Resources.Spending, Color = Red };
            var saldo = new Series(SeriesType.Line) { Name = Properties.Resources.ReportsSaldo, Color = LineYellow };

            var avgEinnahmen = new Series(SeriesType.Line) { Name = Properties.Resources.ReportsAvgIncome, Color = LineGreen };
            var avgAusgaben = new Series(SeriesType.Line) { Name = Properties.Resources.ReportsAvgSpending, Color = LineRed };

            decimal avgE = 0;
            decimal avgA = 0;
            // Unless transfers are included, rows of type 'u' are left out of every sum below.
            var selectString =
                mIncludeTransfer ? " " :
                string.Format(" AND {0} <> 'u'", Global.dataStorage.Entries.TypeColumn.ColumnName);

            if (mAccountSelect != null)
                selectString += " AND (" + mAccountSelect + ")";

            var stepCount = 0;
            // Each step covers mIntervall months starting on the first of iStep's month. stepCount
            // is the divisor for the running averages; January to March with interval 1 gives
            // three steps.
            for (var iStep = mFrom; iStep <= mTo; iStep = iStep.AddMonths(mIntervall))
            {
                stepCount++;
                var dateSelectString = string.Format("{0} >= #" + iStep.ToString("yyyy/MM/01") + "# AND {0} < #" + iStep.AddMonths(mIntervall).ToString("yyyy/MM/01") + "#", Global.dataStorage.Entries.DateColumn.ColumnName);

                if (mShowCategories)
                {
                    string catSelect;
                    // Each category's series is created on first use and gets a value every step,
                    // including steps where the category sums to 0.
                    foreach (Data.CategoriesRow cat in Global.dataStorage.Categories)
                    {
                        // Matches the entry's own category column only; sub-category amounts are
                        // not folded into their parent.
                        catSelect = string.Format(" AND {0}='{1}'", Global.dataStorage.Entries.CategoryIDColumn.ColumnName, cat.ID);
                        decimal wert = Global.dataStorage.Entries.ComputeSum(dateSelectString + selectString + catSelect, mIgnoreTags);
                        if (!dict.ContainsKey(cat.ID))
                        {
                            dict.Add(cat.ID, new Series(SeriesType.StackedColumn) { Name = cat.Name });
                        }
                        dict[cat.ID].Add(wert);
                    }

                    // "No category"
                    catSelect = string.Format(" AND {0} is NULL", Global.dataStorage.Entries.CategoryIDColumn.ColumnName);
                    // Guid.Empty keys the series for entries whose category column is null.
                    decimal noCatWert = Global.dataStorage.Entries.ComputeSum(
                        dateSelectString + selectString + catSelect, mIgnoreTags);
                    if (!dict.ContainsKey(Guid.Empty))
                    {
                        dict.Add(Guid.Empty, new Series(SeriesType.StackedColumn) { Name = "Keine Kategorie" });
                    }
                    dict[Guid.Empty].Add(noCatWert);
                }

                var eWert = Global.dataStorage.Entries.ComputeSum(dateSelectString + selectString + string.Format(" AND {0} > 0", Global.dataStorage.Entries.ValueColumn.ColumnName), mIgnoreTags);
                einnahmen.Add(iStep, eWert);
                avgE += eWert;
                // Running mean over all steps so far: incomes of 100 and then 300 give averages of
                // 100 and 200.
                avgEinnahmen.Add(iStep, avgE / stepCount);

                var aWert = Global.dataStorage.Entries.ComputeSum(dateSelectString + selectString + string.Format(" AND {0} < 0", Global.dataStorage.Entries.ValueColumn.ColumnName), mIgnoreTags);

                // In plus/minus mode, spending and its average stay negative; otherwise both are
                // plotted as positive values.
                if (mShowPlusMinus)
                {
                    ausgaben.Add(iStep, aWert);
                    avgA -= Math.Abs(aWert);
                }
                else
                {
                    ausgaben.Add(iStep, Math.Abs(aWert));
                    avgA += Math.Abs(aWert);
                }
                avgAusgaben.Add(iStep, avgA / stepCount);

                // aWert is the raw negative sum, so the balance is income minus spending in both
                // modes.
                var s = eWert + aWert;
                saldo.Add(iStep, s);

                bralevoStatistics.Labels.Add(GetDateString(iStep));
            }

            var strinterval = "";
            // An interval outside these four cases leaves the interval text in the title empty.
            switch ((Intervall)mIntervall)
            {
                case Intervall.Monthly:
                    strinterval = Properties.Resources.Montly;
                    break;
                case Intervall.Quater:
                    strinterval = Properties.Resources.Quaterly;
                    break;
                case Intervall.Half:
                    strinterval = Properties.Resources.Halfyearly;
                    break;
                case Intervall.Yearly:
                    strinterval = Properties.Resources.Anual;
                    break;
            }
            bralevoStatistics.ChartTitle =
                string.Format(Properties.Resources.ReportGegenueberstellung, strinterval);

            if (mShowPlusMinus)
            {
                bralevoStatistics.Series.Add(saldo);
            }

            if (mShowCategories)
            {
                var sortedCategories = dict.ToList();
                // Orders categories by largest absolute total first, so the cap below keeps the
                // biggest ones.
                sortedCategories.Sort((pair1, pair2) => Math.Abs(pair2.Value.PointSum()).CompareTo(Math.Abs(pair1.Value.PointSum())));

                foreach (var pair in sortedCategories)
                {
                    // All-zero series are dropped. The cap counts series already in the chart,
                    // including the balance line, and still admits one while the count equals
                    // mItemCount; for example, mItemCount 3 without the balance line yields four
                    // category series.
                    if (pair.Value.Is0() || bralevoStatistics.Series.Count > mItemCount)
                        continue;
                    bralevoStatistics.Series.Add(pair.Value);
                }
            }
            else
            {
                // Income and spending bars appear only without the category view, though their
                // sums still feed the balance and averages.
                bralevoStatistics.Series.Add(einnahmen);
                bralevoStatistics.Series.Add(ausgaben);
            }

            if (mShowAvg)
            {
                bralevoStatistics.Series.Add(avgEinnahmen);
                bralevoStatistics.Series.Add(avgAusgaben);
            }

            return bralevoStatistics;
        }
    }
}
