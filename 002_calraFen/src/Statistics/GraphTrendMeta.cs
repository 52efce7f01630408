/*
 * Charts, for each selected value of one entry attribute (tags, colour, or a plain column such as
 * purpose or recipient), how much the matching entries add up to in each period, drawn as bars,
 * with a running average line when only one value is chosen. The constructor reads the selected
 * values for the column from the trend view model. Create then selects, for every value and every
 * period window, the entries in that window and account filter, and tests each entry against the
 * value. The entry table is therefore queried once per value and period. Labels and the title come
 * from the first value's pass.
 */
using calraFen.Properties;
using System.Collections.Specialized;

namespace calraFen.Statistics
{
    internal class GraphTrendMeta : GraphTrendBase
    {
        /// <summary>
        /// The values to chart, one bar series each; null or empty gives the no-selection title.
        /// </summary>
        private readonly StringCollection mSelection;
        /// <summary>
        /// Either the literal "tags", the colour column's name, or the name of an entry column that
        /// is compared as text.
        /// </summary>
        private readonly string mColumn;

        #region prepare data

        public GraphTrendMeta(BaseGraphViewModel BaseGraphViewModel, TrendViewModel TrendViewModel, string column) : base(BaseGraphViewModel, TrendViewModel)
        {
            mSelection = TrendViewModel.GetValues(column);
            mColumn = column;
        }

        public override bralevoStatistics Create()
        {
            var result = new bralevoStatistics();

            if (mSelection != null && mSelection.Count > 0)
            {
                var ixStatistik = 0;
                foreach (var sSelection in mSelection)
                {
                    var hasvalues = false;
                    var line = new Series(SeriesType.Bar);
                    var lineavg = new Series(SeriesType.Line)
                    {
                        Name = Resources.Avg,
                        Color = Graph.LineYellow
                    };
                    // Unlike the category trend, no type condition is added here; the filter holds
                    // only the optional account clause.
                    var filterExp = "";
                    // consider account filter
                    if (mAccountSelect != null)
                    {
                        filterExp += " AND (" + mAccountSelect + ")";
                    }

                    string filterDate;
                    System.DateTime dTmp = mFrom;
                    decimal nSum;
                    decimal nTotalSum = 0;
                    var avgCounter = 0;
                    while (dTmp <= mTo)
                    {
                        avgCounter++;
                        // Reset for each period, because matching entries are added into it one at
                        // a time.
                        nSum = 0;
                        // The window runs from the first of dTmp's month up to the first of the
                        // month mIntervall months later; a positive mIntervall is needed for the
                        // loop to end.
                        filterDate = string.Format("{0} >= #" + dTmp.ToString("yyyy/MM/01") + "# AND {0} < #" + dTmp.AddMonths(mIntervall).ToString("yyyy/MM/01") + "#",
                            Global.dataStorage.Entries.DateColumn.ColumnName);

                        foreach (var entriesRow in Global.dataStorage.Entries.Select(filterDate + filterExp))
                        {
                            // Entries carrying any ignored tag add nothing to any value.
                            if (!entriesRow.ContainsIgnoredTag(mIgnoreTags))
                            {
                                if (mColumn == "tags")
                                {
                                    foreach (var tagsRow in entriesRow.GetTagsRows())
                                    {
                                        // The entry's value is added once for each of its tag rows
                                        // whose name equals the selection.
                                        if (tagsRow.TagName == sSelection) nSum += entriesRow.Value;
                                    }
                                }
                                else if (mColumn == Global.dataStorage.Entries.ColorColumn.ColumnName)
                                {
                                    // Colour is matched by the caption of the entry's colour
                                    // definition rather than by the stored column value, and an
                                    // empty caption never matches.
                                    var color = Global.entryColors.FindByName(EntryColors.NameOf(entriesRow)).caption;
                                    if (!string.IsNullOrEmpty(color) && color == sSelection)
                                        nSum += entriesRow.Value;
                                }
                                else if (entriesRow[mColumn].ToString() == sSelection)
                                    nSum += entriesRow.Value;
                            }
                        }

                        nTotalSum += nSum;
                        hasvalues |= nTotalSum != 0;
                        line.Add(dTmp, nSum);
                        // Running mean over the periods so far: sums of 4, 0 and 8 give averages
                        // of 4, 2 and 4.
                        lineavg.Add(dTmp, nTotalSum / avgCounter);
                        // Labels are taken only while charting the first value, since every value
                        // walks the same periods.
                        if (ixStatistik == 0) result.Labels.Add(this.GetDateString(dTmp));
                        dTmp = dTmp.AddMonths(mIntervall);
                    }

                    // The title is set once: one selection puts that value in the title, and
                    // several get the general trend title.
                    if (ixStatistik++ == 0)
                    {
                        // first iteration
                        if (mSelection.Count == 1)
                        {
                            result.ChartTitle = string.Format(Resources.ReportsTrendOf, sSelection);
                        }
                        else
                        {
                            result.ChartTitle = Resources.ReportsTrend;
                        }
                    }

                    // for one category: add avg, add for more categories: be sure to have values
                    if (mSelection.Count == 1)
                    {
                        result.Series.Add(lineavg);
                    }

                    // With several values, a value whose running total stayed zero after every
                    // period is left out and takes no colour. A single value is always shown,
                    // after its average line.
                    if ((mSelection.Count == 1) || hasvalues)
                    {
                        line.Color = GetNextColor();
                        line.Name = sSelection;
                        result.Series.Add(line);
                    }
                }
            }
            else
            {
                result.ChartTitle = Resources.NoSelection;
            }

            return result;
        }

        #endregion
    }
}
