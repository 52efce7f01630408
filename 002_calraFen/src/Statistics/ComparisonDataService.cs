/*
 * Builds one bar series for the comparison chart by filtering entries with a DataTable filter
 * string and grouping their amounts by category, tag, purpose or recipient column, or colour
 * caption. GetDataAsync composes the filter and picks one of the GetValues methods. That method
 * fills a dictionary and can add unassigned amounts to SumNoKat through a ref parameter. The
 * groups are then sorted; the first mMaxCount minus one become their own bars, and the rest plus
 * SumNoKat fold into one remainder bar. Category grouping also records each bucket's category id
 * in categoryKeys, so SelectionFor can attach a drill-down selection to each bar; the remainder
 * bar gets none.
 */
using calraFen.Properties;
using calraFen.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace calraFen.Statistics
{
    /// <summary>
    /// Aggregates the entries for the comparison chart and returns the resulting series as a
    /// <see cref="bralevoStatistics"/>. Each clickable slice carries an <see cref="EntrySelection"/>
    /// describing the entries behind it.
    /// </summary>
    public class ComparisonDataService
    {
        /// <summary>
        /// Only the start of the range is widened to a whole month: fromDate is floored to the 1st
        /// of its month, while toDate is kept to the day. When neither mCredit nor mDebit is set,
        /// category grouping still creates buckets of 0, the other groupings return nothing, and
        /// the selection sign falls back to Expense.
        /// </summary>
        public async Task<bralevoStatistics> GetDataAsync(SubChartTypeEnum SubChartType, bool mListSubCategories, bool mCredit, bool mDebit,
            int mMaxCount, DiagramType mType, int _intervall, string _accountsSelect, DateTime fromDate, DateTime toDate,
            List<string> ignoredTags, IReadOnlyCollection<Guid> accounts = null)
        {
            var data = new bralevoStatistics();
            var series = new Series(SeriesType.Bar) { Name = Resources.Amount, Color = Graph.Expense };

            // The filter uses DataTable.Select expression syntax, with # around date literals; {0}
            // is the date column and {1} the type column, and entries of type 'u' are excluded.
            // Adding one day to toDate and comparing with < keeps every time of day on toDate
            // itself.
            var dbQuery = string.Format("{1} <> 'u' AND {0} >= #" + fromDate.ToString("yyyy/MM/01") + "# AND {0} < #" +
                                toDate.AddDays(1).ToString("yyyy/MM/dd") + "#",
                    Global.dataStorage.Entries.DateColumn.ColumnName, Global.dataStorage.Entries.TypeColumn.ColumnName);

            // _accountsSelect is a ready-made filter expression, wrapped in parentheses so that
            // any OR inside it stays bound to this clause.
            if (_accountsSelect != null)
                dbQuery += " AND (" + _accountsSelect + ")";

            decimal Max = 0;
            // Collects amounts that belong to no bar: uncategorised entries in category mode, and
            // later every group beyond the first mMaxCount minus one.
            decimal SumNoKat = 0;
            Dictionary<string, decimal> ex = null;

            // Maps each category bucket key written by GetValuesCategory to the category id it stands for.
            Dictionary<string, Guid> categoryKeys = new Dictionary<string, Guid>();

            // The selection shared by every slice; SelectionFor narrows it down per slice.
            var selection = new EntrySelection
            {
                From = new DateTime(fromDate.Year, fromDate.Month, 1),
                To = toDate,
                Accounts = accounts,
                IgnoredTags = ignoredTags ?? new List<string>(),
                Sign = mCredit && mDebit ? EntrySign.Any
                    : mCredit ? EntrySign.Income
                    : EntrySign.Expense,
            };

            // Only the category branch fills categoryKeys; for the other chart types it stays
            // empty, and SelectionFor does not consult it for them.
            if (SubChartType == SubChartTypeEnum.Category)
            {
                ex = GetValuesCategory(dbQuery, ref SumNoKat, mListSubCategories, mCredit, mDebit, ignoredTags, categoryKeys);
                // The title word follows the flags: both give SpendingIncome, credit alone gives
                // Income, and anything else gives Spending.
                data.ChartTitle = string.Format(Resources.ReportSplitCategory, mCredit && mDebit ? Resources.SpendingIncome : (mCredit ? Resources.Income : Resources.Spending));
            }
            else if (SubChartType == SubChartTypeEnum.Tags)
            {
                ex = GetValuesTags(dbQuery, ref SumNoKat, mCredit, mDebit, ignoredTags);
                data.ChartTitle = string.Format(Resources.ReportSplitTags, mCredit && mDebit ? Resources.SpendingIncome : (mCredit ? Resources.Income : Resources.Spending));
            }
            else if (SubChartType == SubChartTypeEnum.Purpose)
            {
                var columnPurpose = Global.dataStorage.Entries.PurposeColumn.ColumnName;
                ex = GetValuesMeta(dbQuery, ref SumNoKat, columnPurpose, mCredit, mDebit, ignoredTags);
                data.ChartTitle = string.Format(Resources.ReportSplit, mCredit && mDebit ? Resources.SpendingIncome : (mCredit ? Resources.Income : Resources.Spending), Global.dataStorage.Columns.FindByName(columnPurpose).Text);
            }
            else if (SubChartType == SubChartTypeEnum.Recipient)
            {
                var columnRecipient = Global.dataStorage.Entries.RecipientColumn.ColumnName;
                ex = GetValuesMeta(dbQuery, ref SumNoKat, "Payee", mCredit, mDebit, ignoredTags);
                data.ChartTitle = string.Format(Resources.ReportSplit, mCredit && mDebit ? Resources.SpendingIncome : (mCredit ? Resources.Income : Resources.Spending), Global.dataStorage.Columns.FindByName(columnRecipient).Text);
            }
            else if (SubChartType == SubChartTypeEnum.Color)
            {
                ex = GetValuesColor(dbQuery, ref SumNoKat, mCredit, mDebit, ignoredTags);
                data.ChartTitle = string.Format(Resources.ReportSplit, mCredit && mDebit ? Resources.SpendingIncome : (mCredit ? Resources.Income : Resources.Spending), Resources.Colors);
            }

            // The "y" format is the culture's year-month pattern, so the title names months rather
            // than days.
            data.ChartTitle += " " + fromDate.ToString("y") + " - " + toDate.ToString("y");

            // With debit only, every collected value is negative, and flipping the sign charts
            // positive bars. For example, uncategorised -30 and -20 give a SumNoKat of -50, which
            // is charted as 50.
            if (mDebit && !mCredit)
                SumNoKat *= -1;

            int i = 0;
            // For debit, sorting by magnitude puts the largest expenses first even though their
            // raw values are negative, giving -40, -12, -5 in that order.
            ex = SortDictionary(ex, mDebit);
            foreach (KeyValuePair<String, Decimal> kvp in ex.AsEnumerable())
            {
                decimal value = kvp.Value;

                if (mDebit && !mCredit)
                    value *= -1;

                // With mMaxCount 8, indices 0 to 6 become seven bars of their own and every later
                // group is added to SumNoKat. An mMaxCount of 1 or less sends all groups to the
                // remainder.
                if (i < (mMaxCount - 1))
                {
                    series.Add(kvp.Key, value, SelectionFor(selection, SubChartType, kvp.Key, categoryKeys, mListSubCategories));
                    ++i;
                }
                else
                {
                    SumNoKat += value;
                }

                Max += value;
            }

            if (SumNoKat != 0)
            {
                // The remainder bar carries a null selection, so it cannot be drilled into. It is
                // added only when its total is non-zero, so a remainder whose parts cancel out is
                // left out.
                series.Add("Keine / Sonstige Kategorien", SumNoKat, null);
            }

            // Pie only changes which control shows the data; the series built above is of bar type
            // either way.
            if (mType == DiagramType.Pie)
                data.VisibleChart = DiagramControlType.Pie;

            data.Series.Add(series);

            return data;
        }

        /// <summary>
        /// The drill-down selection for the slice with chart key <paramref name="key"/>. A category slice
        /// selects the category itself when subcategories are listed individually, otherwise all
        /// categories gathered by it; the other chart types select by the key's text.
        /// </summary>
        private static EntrySelection SelectionFor(EntrySelection selection, SubChartTypeEnum subChartType, string key,
            Dictionary<string, Guid> categoryKeys, bool listSubCategories)
        {
            // Each case copies the shared selection with a record with-expression, so every slice
            // gets its own copy and the shared one stays unchanged.
            switch (subChartType)
            {
                case SubChartTypeEnum.Category:
                    if (!categoryKeys.TryGetValue(key, out Guid categoryId))
                        return null; // unmatched row — keep the slice non-clickable
                    return selection with
                    {
                        Kind = EntrySelectionKind.Category,
                        CategoryIds = listSubCategories
                            ? [categoryId]
                            : EntrySelection.GatheredBy(categoryId),
                    };
                // Tag, recipient, purpose and colour slices select by the bar's text, which is the
                // raw tag, column value or caption the bucket was keyed by.
                case SubChartTypeEnum.Tags:
                    return selection with { Kind = EntrySelectionKind.Tag, Text = key };
                case SubChartTypeEnum.Recipient:
                    return selection with { Kind = EntrySelectionKind.Recipient, Text = key };
                case SubChartTypeEnum.Purpose:
                    return selection with { Kind = EntrySelectionKind.Purpose, Text = key };
                case SubChartTypeEnum.Color:
                    return selection with { Kind = EntrySelectionKind.Color, Text = key };
                default:
                    return null;
            }
        }

        /// <summary>
        /// The chart category buckets — one per category (or per subcategory when
        /// <paramref name="mListSubCategories"/> is on), keyed by its full path — for the entries matching
        /// <paramref name="p_query"/>/<paramref name="mCredit"/>/<paramref name="mDebit"/>, while recording
        /// in <paramref name="categoryKeys"/> which category id each bucket key denotes.
        /// </summary>
        protected Dictionary<String, Decimal> GetValuesCategory(string p_query, ref decimal SumNoKat, bool mListSubCategories, bool mCredit, bool mDebit, List<string> mIgnoreTags, Dictionary<string, Guid> categoryKeys)
        {
            var valueById = new Dictionary<Guid, decimal>();
            decimal value;

            // Ignored tags are checked per entry, so a split entry carrying an ignored tag drops
            // all of its parts.
            foreach (Data.EntriesRow row in Global.dataStorage.Entries.Select(p_query))
            {
                if (row.ContainsIgnoredTag(mIgnoreTags))
                    continue;

                // A row whose sign is not selected contributes 0, yet its bucket is still created.
                // With debit only, a +100 entry in a category that has no expenses yields a bucket
                // of 0.
                value = 0;
                // Entries of type "s" are split: their own value is not counted, and each split
                // part is counted under its own category instead.
                if (row.Type != "s")
                {
                    if (mCredit && row.Value > 0)
                        value = row.Value;
                    if (mDebit && row.Value < 0)
                        value = row.Value;

                    // An id that has no matching category row counts as uncategorised, the same as
                    // a null id.
                    if (!row.IsCategoryIDNull() && row.KategorienRow != null)
                    {
                        // Without subcategory listing, a child's amount moves exactly one level up
                        // to its ParentID, so a deeper category lands on its direct parent rather
                        // than the top one.
                        if (mListSubCategories || row.KategorienRow.IsParentIDNull())
                            AddValue(valueById, row.CategoryID, value);
                        else
                            AddValue(valueById, row.KategorienRow.ParentID, value);
                    }
                    else
                        SumNoKat += value;
                }
                else
                {
                    foreach (Data.SplitEntriesRow subRow in row.GetSplitEntriesRows())
                    {
                        value = 0;
                        if (mCredit && subRow.Value > 0)
                            value = subRow.Value;
                        if (mDebit && subRow.Value < 0)
                            value = subRow.Value;

                        if (!subRow.IsCategoryIDNull() && subRow.KategorienRow != null)
                        {
                            if (mListSubCategories || subRow.KategorienRow.IsParentIDNull())
                                AddValue(valueById, subRow.CategoryID, value);
                            else
                                AddValue(valueById, subRow.KategorienRow.ParentID, value);
                        }
                        else
                            SumNoKat += value;
                    }
                }
            }

            // Turns ids into display keys. Full names can repeat, but dictionary keys cannot.
            var byName = new Dictionary<String, Decimal>();
            int nameOccurrence = 0;
            foreach (Guid categoryId in valueById.Keys)
            {
                // An id that no longer resolves gets a fixed fallback label, which is then
                // deduplicated like any other name.
                string name = Global.dataStorage.Categories.FindByID(categoryId)?.FullName;
                if (string.IsNullOrWhiteSpace(name))
                    name = "Kategorie nicht gefunden";
                // A full path that is already taken gets the enumeration index appended.
                string bucketKey;
                // The suffix is the running position among all ids, not a count per name. Ids
                // named Food, Car and Food give the keys Food, Car and Food (2).
                if (byName.ContainsKey(name))
                    bucketKey = $"{name} ({nameOccurrence})";
                else
                    bucketKey = name;
                byName.Add(bucketKey, valueById[categoryId]);
                // The map is keyed by the final bucketKey, so SelectionFor can recover the id from
                // the chart key, suffix included.
                categoryKeys[bucketKey] = categoryId;
                ++nameOccurrence;
            }

            return byName;
        }

        /// <summary>
        /// The aggregated values per entry colour caption, for the entries matching
        /// <paramref name="p_query"/>/<paramref name="mCredit"/>/<paramref name="mDebit"/> —
        /// entries with an empty caption are skipped entirely (left out of <paramref name="SumNoKat"/> too).
        /// </summary>
        protected Dictionary<String, Decimal> GetValuesColor(string p_query, ref decimal SumNoKat, bool mCredit, bool mDebit, System.Collections.Generic.List<string> mIgnoreTags)
        {
            var ex = new Dictionary<String, Decimal>();

            foreach (Data.EntriesRow row in Global.dataStorage.Entries.Select(p_query))
            {
                // With both flags set, income and expenses under the same caption net against each
                // other; for example, +50 and -30 give 20.
                if (!(mCredit && row.Value > 0 || mDebit && row.Value < 0))
                    continue;
                if (row.ContainsIgnoredTag(mIgnoreTags))
                    continue;

                // The caption is reached through the row's colour name; a split entry counts here
                // with its whole value, not per part.
                string caption = Global.entryColors.FindByName(EntryColors.NameOf(row)).caption;
                if (string.IsNullOrEmpty(caption))
                    continue;

                if (ex.ContainsKey(caption))
                    ex[caption] += row.Value;
                else
                    ex.Add(caption, row.Value);
            }

            return ex;
        }

        /// <summary>
        /// The aggregated values per distinct value of the column <paramref name="mMetaFieldID"/>, for the
        /// entries matching <paramref name="p_query"/>/<paramref name="mCredit"/>/<paramref name="mDebit"/> —
        /// empty values are skipped entirely (left out of <paramref name="SumNoKat"/> too).
        /// </summary>
        protected Dictionary<String, Decimal> GetValuesMeta(string p_query, ref decimal SumNoKat, string mMetaFieldID, bool mCredit, bool mDebit, System.Collections.Generic.List<string> mIgnoreTags)
        {
            var ex = new Dictionary<String, Decimal>();

            foreach (Data.EntriesRow row in Global.dataStorage.Entries.Select(p_query))
            {
                if (!(mCredit && row.Value > 0 || mDebit && row.Value < 0))
                    continue;
                if (row.ContainsIgnoredTag(mIgnoreTags))
                    continue;

                // A DBNull column value turns into an empty string here and is skipped just below.
                string raw = row[mMetaFieldID].ToString();
                if (string.IsNullOrEmpty(raw))
                    continue;

                // Grouping uses the exact text, so values that differ only in case or spacing form
                // separate bars.
                if (ex.ContainsKey(raw))
                    ex[raw] += row.Value;
                else
                    ex.Add(raw, row.Value);
            }

            return ex;
        }

        /// <summary>
        /// The aggregated values per tag — an entry carrying several tags contributes its value to each
        /// of them (so the buckets don't sum to the overall total), for the entries matching
        /// <paramref name="p_query"/>/<paramref name="mCredit"/>/<paramref name="mDebit"/>.
        /// </summary>
        protected Dictionary<String, Decimal> GetValuesTags(string p_query, ref decimal SumNoKat, bool mCredit, bool mDebit, System.Collections.Generic.List<string> mIgnoreTags)
        {
            var ex = new Dictionary<String, Decimal>();

            foreach (Data.EntriesRow row in Global.dataStorage.Entries.Select(p_query))
            {
                if (!(mCredit && row.Value > 0 || mDebit && row.Value < 0))
                    continue;
                if (row.ContainsIgnoredTag(mIgnoreTags))
                    continue;

                // An entry without tags adds nothing to any bucket and nothing to SumNoKat. Split
                // entries count with their whole value here.
                foreach (Data.TagsRow tag in row.GetTagsRows())
                {
                    if (ex.ContainsKey(tag.TagName))
                        ex[tag.TagName] += row.Value;
                    else
                        ex.Add(tag.TagName, row.Value);
                }
            }

            return ex;
        }

        /// <summary>
        /// Starts a missing id at value or adds to an existing one; a value of 0 still creates the
        /// key.
        /// </summary>
        private void AddValue(Dictionary<Guid, decimal> dict, Guid id, decimal value)
        {
            if (dict.ContainsKey(id))
                dict[id] += value;
            else
                dict[id] = value;
        }

        /// <summary>
        /// Clears and refills the passed dictionary in sorted order and returns that same instance.
        /// It sorts descending by value (30, 10, -5), or by magnitude when p_abs is set (-40, -12,
        /// -5). Ties can come out in either order because List.Sort is not stable.
        /// </summary>
        private Dictionary<String, Decimal> SortDictionary(Dictionary<String, Decimal> data, bool p_abs)
        {
            List<KeyValuePair<String, Decimal>> entries = new List<KeyValuePair<string, decimal>>(data);
            entries.Sort((first, second) => { return p_abs ? Math.Abs(second.Value).CompareTo(Math.Abs(first.Value)) : second.Value.CompareTo(first.Value); });

            data.Clear();
            foreach (KeyValuePair<String, Decimal> kvp in entries)
                data.Add(kvp.Key, kvp.Value);

            return data;
        }
    }
}
