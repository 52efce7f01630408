/*
 * Builds one-series comparison charts that split the amounts in the selected date range by a
 * grouping key: category, entry colour, the text of a chosen column, or tag.
 * GraphCompareBase.Create builds the shared date, type and account filter. It then asks the
 * subclass's GetValues for totals per key plus an uncategorised sum, sorts them and keeps the
 * largest. Each subclass only sets the title text in its constructor and supplies GetValues. The
 * view model's flags are read only in the constructors.
 */
namespace calraFen.Statistics
{
    using System;
    using System.Collections.Generic;
    using static calraFen.Data;

    public abstract class GraphCompareBase : Graph
    {
        /// <summary>
        /// In every GetValues, mCredit admits positive amounts and mDebit admits negative ones.
        /// This field is set from the view model's Expense flag.
        /// </summary>
        protected readonly bool mCredit;

        /// <summary>
        /// Set from the Income flag. When it is set alone, Create flips signs so that negative
        /// amounts plot as positive bars.
        /// </summary>
        protected readonly bool mDebit;

        /// <summary>
        /// Counts all bars, including the closing remainder bar; see the cut-off in Create.
        /// </summary>
        protected readonly int mMaxCount;

        public readonly DiagramType mType;

        protected ComparisonViewModel ComparisonViewModel;

        /// <summary>
        /// Chart title, set by each subclass constructor before Create runs.
        /// </summary>
        protected string mText;

        /// <summary>
        /// Returns summed amounts per display name for the rows matched by p_query. Amounts that
        /// belong to no group may be added to SumNoKat, which Create shows as its own bar.
        /// </summary>
        protected abstract Dictionary<string, decimal> GetValues(string p_query, ref decimal SumNoKat);

        public GraphCompareBase(BaseGraphViewModel BaseGraphViewModel, ComparisonViewModel ComparisonViewModel) : base(BaseGraphViewModel)
        {
            this.ComparisonViewModel = ComparisonViewModel;
            mCredit = ComparisonViewModel.Expense;
            mDebit = ComparisonViewModel.Income;
            mMaxCount = ComparisonViewModel.ItemCount;
            mType = ComparisonViewModel.IsPie? DiagramType.Pie : DiagramType.Bar;
        }

        /// <summary>
        /// Sorts in descending order, by absolute value when p_abs is set so large negative amounts
        /// come first. It then clears and refills the given dictionary in that order and returns
        /// the same instance. For example, {a: -5, b: 3} sorts as b, a without p_abs and as a, b
        /// with it.
        /// </summary>
        public static Dictionary<string, decimal> SortDictionary(Dictionary<string, decimal> data, bool p_abs)
        {
            var sortedData = new List<KeyValuePair<string, decimal>>(data);
            sortedData.Sort(delegate (KeyValuePair<string, decimal> first, KeyValuePair<string, decimal> second)
            {
                if (p_abs)
                {
                    return Math.Abs(second.Value).CompareTo(Math.Abs(first.Value));
                }

                return second.Value.CompareTo(first.Value);
            });

            data.Clear();
            foreach (var pair in sortedData)
            {
                data.Add(pair.Key, pair.Value);
            }

            return data;
        }

        public override bralevoStatistics Create()
        {
            var bralevoStatistics = new bralevoStatistics { ChartTitle = mText };

            var betrag = new Series(SeriesType.Bar) { Name = Properties.Resources.Amount, Color = Red };

            // Matches rows not of type 'u' from the first of mFrom's month up to, but excluding,
            // the first of the month mIntervall months after mTo, so the last interval is included
            // whole.
            var query = string.Format("{1} <> 'u' AND {0} >= #" + mFrom.ToString("yyyy/MM/01") + "# AND {0} < #" + mTo.AddMonths(mIntervall).ToString("yyyy/MM/01") + "#", Global.dataStorage.Entries.DateColumn.ColumnName, Global.dataStorage.Entries.TypeColumn.ColumnName);

            if (mAccountSelect != null)
            {
                query += " AND (" + mAccountSelect + ")";
            }

            var SumWert = 0M;
            var SumNoKat = 0M;

            var data = GetValues(query, ref SumNoKat);

            // With only mDebit set, the gathered amounts are negative. Flipping the remainder here
            // and each value below makes every bar positive.
            if (mDebit && (mCredit == false))
                SumNoKat *= -1;

            var index = 0;
            // Sorting by absolute value whenever mDebit is set keeps the largest negative amounts
            // at the front.
            data = SortDictionary(data, mDebit);
            foreach (var set in data)
            {
                var value = set.Value;
                if (mDebit && (mCredit == false))
                    value *= -1;

                // The first mMaxCount - 1 keys get their own bar and every later value joins the
                // remainder bar, so at most mMaxCount bars appear. With mMaxCount 5 and eight
                // keys, four bars show and the last four values join the remainder.
                if (index < mMaxCount - 1)
                {
                    bralevoStatistics.Labels.Add(set.Key);
                    betrag.Add(value);
                    index++;
                }
                else
                {
                    SumNoKat += value;
                }

                SumWert += value;
            }

            // The remainder bar appears only when it is nonzero, so a remainder whose amounts
            // cancel out is dropped.
            if (SumNoKat != 0)
            {
                bralevoStatistics.Labels.Add(Properties.Resources.NoCategory);
                betrag.Add(SumNoKat);
            }

            if (mType == DiagramType.Pie)
                bralevoStatistics.IsPie = true;

            bralevoStatistics.Series.Add(betrag);

            return bralevoStatistics;
        }
    }
    /// <summary>
    /// Groups by category. Without mListSubCategories, a child's amount is credited to its parent
    /// category.
    /// </summary>
    public class GraphCompareCategory : GraphCompareBase
    {
        private readonly bool mListSubCategories;

        public GraphCompareCategory(BaseGraphViewModel BaseGraphViewModel, ComparisonViewModel ComparisonViewModel)
            : base(BaseGraphViewModel, ComparisonViewModel)
        {
            mListSubCategories = ComparisonViewModel.ListSubCategories;
            mText = string.Format(Properties.Resources.ReportSplitCategory, mCredit && mDebit ? Properties.Resources.SpendingIncome : mCredit ? Properties.Resources.Income : Properties.Resources.Spending);
        }

        /// <summary>
        /// Adds to an existing total or starts a new one, since += through the indexer needs the
        /// key to exist.
        /// </summary>
        private void AddValue(Dictionary<Guid, decimal> dict, Guid id, decimal value)
        {
            if (dict.ContainsKey(id))
            {
                dict[id] += value;
            }
            else
            {
                dict[id] = value;
            }
        }

        protected override Dictionary<string, decimal> GetValues(string p_query, ref decimal SumNoKat)
        {
            var data = new Dictionary<Guid, decimal>();

            foreach (EntriesRow row in Global.dataStorage.Entries.Select(p_query))
            {
                if (row.ContainsIgnoredTag(mIgnoreTags))
                    continue;
                var value = 0M;

                // Rows of type "s" carry their amounts in split rows, each with its own category.
                // Every other row uses its own category and value.
                if (row.Type != "s")
                {
                    // Value stays 0 when the row's sign is not selected, yet the category key is
                    // still added below, so a category can appear with a total of 0.
                    if (mCredit && row.Value > 0)
                    {
                        value = row.Value;
                    }

                    if (mDebit && row.Value < 0)
                    {
                        value = row.Value;
                    }

                    if (!row.IsCategoryIDNull() && row.KategorienRow != null)
                    {
                        // Only one level is folded: a sub-category's amount goes to its direct
                        // parent, whatever that parent's own parent is.
                        if (mListSubCategories || row.KategorienRow.IsParentIDNull()) // include categories with no parent
                            AddValue(data, row.CategoryID, value);
                        else
                            AddValue(data, row.KategorienRow.ParentID, value);
                    }
                    else
                    {
                        // Rows without a category, or whose category row is missing, go into the
                        // remainder passed back to Create.
                        SumNoKat += value;
                    }
                }
                else
                {
                    foreach (SplitEntriesRow kategorie in row.GetSplitEntriesRows())
                    {
                        value = 0M;

                        if (mCredit && kategorie.Value > 0)
                        {
                            value = kategorie.Value;
                        }

                        if (mDebit && kategorie.Value < 0)
                        {
                            value = kategorie.Value;
                        }

                        if (!kategorie.IsCategoryIDNull() && kategorie.KategorienRow != null)
                        {
                            if (mListSubCategories || kategorie.KategorienRow.IsParentIDNull()) // include categories with no parent
                                AddValue(data, kategorie.CategoryID, value);
                            else
                                AddValue(data, kategorie.KategorienRow.ParentID, value);
                        }
                        else
                        {
                            SumNoKat += value;
                        }
                    }
                }
            }

            // Ids are turned into full category names. A name already taken by another id gets "
            // (2)" appended, so both stay separate.
            var data2 = new Dictionary<string, decimal>();
            foreach (var id in data.Keys)
            {
                var name = Global.dataStorage.Categories.FindByID(id).FullName;
                if (data2.ContainsKey(name))
                {
                    data2.Add(name + " (2)", data[id]);
                }
                else
                {
                    data2.Add(name, data[id]);
                }
            }
            return data2;
        }
    }
    /// <summary>
    /// Groups by the caption of the colour assigned to each entry.
    /// </summary>
    class GraphCompareColor : GraphCompareBase
    {
        public GraphCompareColor(BaseGraphViewModel BaseGraphViewModel, ComparisonViewModel ComparisonViewModel)
            : base(BaseGraphViewModel, ComparisonViewModel)
        {
            mText = string.Format(Properties.Resources.ReportSplit, mCredit && mDebit ? Properties.Resources.SpendingIncome : mCredit ? Properties.Resources.Income : Properties.Resources.Spending, Properties.Resources.Colors);
        }

        protected override Dictionary<string, decimal> GetValues(string p_query, ref decimal SumNoKat)
        {
            var data = new Dictionary<string, decimal>();

            foreach (EntriesRow row in Global.dataStorage.Entries.Select(p_query))
            {
                // Skips rows whose sign is not selected; unlike the category grouping, skipped
                // rows never create a key.
                if (!((mCredit && row.Value > 0) || (mDebit && row.Value < 0)))
                    continue;
                if (row.ContainsIgnoredTag(mIgnoreTags))
                    continue;
                var name = Global.entryColors.FindByName(EntryColors.NameOf(row)).caption;

                // Rows with no colour caption are dropped rather than added to the remainder, so
                // SumNoKat is left unchanged.
                if (string.IsNullOrEmpty(name))
                    continue;
                if (data.ContainsKey(name))
                {
                    data[name] += row.Value;
                }
                else
                {
                    data.Add(name, row.Value);
                }
            }

            return data;
        }
    }

    /// <summary>
    /// Groups by the text of one entry column. Its id, p_field, also picks the column caption used
    /// in the title.
    /// </summary>
    class GraphCompareMeta : GraphCompareBase
    {
        protected readonly string mMetaFieldID;

        public GraphCompareMeta(BaseGraphViewModel BaseGraphViewModel,ComparisonViewModel ComparisonViewModel, string p_field)
            : base(BaseGraphViewModel, ComparisonViewModel)
        {
            mMetaFieldID = p_field;
            mText = string.Format(Properties.Resources.ReportSplit, mCredit && mDebit ? Properties.Resources.SpendingIncome : mCredit ? Properties.Resources.Income : Properties.Resources.Spending, Global.dataStorage.Columns.FindByName(mMetaFieldID).Text);
        }

        protected override Dictionary<string, decimal> GetValues(string p_query, ref decimal SumNoKat)
        {
            var data = new Dictionary<string, decimal>();

            foreach (EntriesRow row in Global.dataStorage.Entries.Select(p_query))
            {
                if (!((mCredit && row.Value > 0) || (mDebit && row.Value < 0)))
                    continue;
                if (row.ContainsIgnoredTag(mIgnoreTags))
                    continue;
                // Values are compared by their string form, so values with the same text share a
                // bar.
                var name = row[mMetaFieldID].ToString();

                // DBNull values turn into an empty string and are skipped along with empty text.
                if (string.IsNullOrEmpty(name))
                    continue;
                if (data.ContainsKey(name))
                {
                    data[name] += row.Value;
                }
                else
                {
                    data.Add(name, row.Value);
                }
            }

            return data;
        }
    }

    /// <summary>
    /// Groups by tag name.
    /// </summary>
    class GraphCompareTag : GraphCompareBase
    {

        public GraphCompareTag(BaseGraphViewModel BaseGraphViewModel, ComparisonViewModel ComparisonViewModel)
            : base(BaseGraphViewModel, ComparisonViewModel)
        {
            mText = string.Format(Properties.Resources.ReportSplitTags, mCredit && mDebit ? Properties.Resources.SpendingIncome : mCredit ? Properties.Resources.Income : Properties.Resources.Spending);
        }

        protected override Dictionary<string, decimal> GetValues(string p_query, ref decimal SumNoKat)
        {
            var data = new Dictionary<string, decimal>();

            foreach (EntriesRow row in Global.dataStorage.Entries.Select(p_query))
            {
                if (!((mCredit && row.Value > 0) || (mDebit && row.Value < 0)))
                    continue;
                if (row.ContainsIgnoredTag(mIgnoreTags))
                    continue;

                // A row is added once to each of its tags, so a row with two tags counts in both
                // bars and the bars can add up to more than the matched total. Untagged rows add
                // nothing.
                foreach (var tag in row.GetTagsRows())
                {
                    if (data.ContainsKey(tag.TagName))
                    {
                        data[tag.TagName] += row.Value;
                    }
                    else
                    {
                        data.Add(tag.TagName, row.Value);
                    }
                }
            }

            return data;
        }
    }
}
