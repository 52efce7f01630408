/*
 * Builds trend chart data by walking a date range in steps of a given number of months and summing
 * entry amounts for each step. This is done once for each selected category, or once for each
 * selected tag, color, purpose or recipient value. Each selected item yields a bar series of
 * per-interval sums, whose points carry an EntrySelection narrowed to that interval and item. A
 * line series of the running average is added only when exactly one item is selected. Items whose
 * running total is zero after every interval are dropped unless they are the only selection, and
 * the result also carries the chart title.
 */
using System.Collections.Specialized;

namespace calraFen.Statistics;

public class TrendDataService
{
    /// <summary>
    /// mCategories maps a category ID to a filter expression on the entry table; a null or empty
    /// map yields no series. _accountsSelect, when not null, is appended as an extra filter.
    /// ignoredTags goes to the sum call and, like accounts, into the EntrySelection attached to
    /// each point.
    /// </summary>
    public async Task<bralevoStatistics> GetDataByCategoryAsync(Dictionary<Guid, string> mCategories, int _intervall, string _accountsSelect, DateTime fromDate, DateTime toDate, List<string> ignoredTags, IReadOnlyCollection<Guid>? accounts = null)
    {
        // statistics data
        var statistic = new bralevoStatistics();
        // Color slot counter, advanced only when a bar series is actually added, so the kept
        // series get consecutive colors from Graph.GetColor.
        int mColorIndex = 0;

        // Abfrage erstellen
        var selection = new EntrySelection
        {
            From = fromDate,
            To = toDate,
            Accounts = accounts,
            IgnoredTags = ignoredTags ?? [],
            Kind = EntrySelectionKind.Category
        };

        // Kategorien orderdnen
        if (mCategories != null && mCategories.Count > 0)
        {
            // Counts processed categories so that only the first one sets the chart title.
            int index = 0; // initalization of series gr

            // Itterate throught selected categories
            foreach (var select in mCategories)
            {
                // Becomes true once the running total is non-zero after any interval; in
                // multi-category mode it decides whether the category is kept.
                bool hasValue = false;
                Series valuesKat = new Series(SeriesType.Bar);

                Series valuesAvg = new Series(SeriesType.Line)
                {
                    Name = Properties.Resources.Avg,
                    Color = Graph.Balance
                };

                // Filter string where statement zusammen zubauen
                string sSelect = $"AND ({select.Value}) AND {Global.dataStorage.Entries.TypeColumn.ColumnName} <> 'u'";

                // The account filter is wrapped in parentheses so its own OR terms cannot bind
                // with the category and type terms before it.
                if (_accountsSelect != null)
                {
                    sSelect += " AND (" + _accountsSelect + ")";
                }

                // Die Daten für eine Kategorie ermitteln
                DateTime dt = fromDate;

                // Running total over all intervals so far, divided by count for the cumulative
                // average: interval sums 100, 50, 0 give average points 100, 75, 50.
                decimal Summe;
                Summe = 0;
                int count = 0;

                // dt keeps the day of fromDate, but each window is cut at the first of the month,
                // so fromDate 15 Jan with _intervall 3 gives windows 1 Jan to 1 Apr, then 1 Apr to
                // 1 Jul, and so on. _intervall must be positive, or dt never passes toDate.
                while (dt <= toDate)
                {
                    count++;
                    // Date window on the entry date column, with the lower bound inclusive and the
                    // upper bound exclusive.
                    string sDate = string.Format("{0} >= #" + dt.ToString("yyyy/MM/01") + "# AND {0} < #" + dt.AddMonths(_intervall).ToString("yyyy/MM/01") + "#", Global.dataStorage.Entries.DateColumn.ColumnName);
                    // Sum of the entries matching window, category filter and accounts, with
                    // ignoredTags passed along; the amount from Graph.GetSplitKatSumAsync for the
                    // same window, category filter and accounts is added next.
                    decimal Betrag = await Global.dataStorage.Entries.ComputeSumAsync(sDate + sSelect, ignoredTags);
                    Betrag += await Graph.GetSplitKatSumAsync(sDate, select.Value, _accountsSelect);

                    Summe += Betrag;

                    hasValue |= Summe != 0;

                    // A record copy of the base selection, limited to this interval and to the
                    // category IDs that EntrySelection.CategoriesIn reads from the filter string,
                    // so the point can describe what it sums.
                    valuesKat.Add(dt, Betrag, selection.ForInterval(dt, _intervall) with { CategoryIds = EntrySelection.CategoriesIn(select.Value) });
                    valuesAvg.Add(dt, Summe / count);

                    // iteriere Intervall
                    dt = dt.AddMonths(_intervall);
                }

                // CHART Title
                if (index++ == 0)
                {
                    // With a single category the title names that category's row; otherwise a
                    // generic comparison title is used.
                    if (mCategories.Count == 1)
                    {
                        var category = Global.dataStorage.Categories.FindByID(select.Key);
                        statistic.ChartTitle = string.Format(Properties.Resources.ReportsCategoryTrend, category.Name);
                    }
                    else
                    {
                        statistic.ChartTitle = Properties.Resources.ReportsCategoryCompare;
                    }
                }

                // Liniendiagramm für den verlauf (nur im Einzelkategrorie Mode)
                if (mCategories.Count == 1)
                {
                    statistic.Series.Add(valuesAvg);
                }

                // Nur Kategorien hinzufügen bei denen es ein Ergebnis gab
                if (mCategories.Count == 1 | hasValue)
                {
                    // The non-short-circuit | evaluates both sides; a lone category is kept even
                    // when all of its sums are zero.
                    var category_row = Global.dataStorage.Categories.FindByID(select.Key);
                    valuesKat.Name = category_row.Name;
                    valuesKat.Color = Graph.GetColor(mColorIndex++);
                    statistic.Series.Add(valuesKat);
                }
            }

        }
        else
        {
            // Null or empty map: no series and only the fallback title, which still gets the date
            // range appended below.
            statistic.ChartTitle = Properties.Resources.ReportNoCategory;
        }



        // Automatisch Charttitel mit zeitraum für z.B. Bilder erweitern

        statistic.ChartTitle += " " + fromDate.ToString("y") + " - " + toDate.ToString("y");


        // By this point the title on every path has " from - to" appended in the current culture's
        // year-month pattern.
        return statistic;

    }

    /// <summary>
    /// Same interval walk as the category variant, but the sums are computed in memory by scanning
    /// entries. columnName "tags" matches by tag name, the color column by the caption of the
    /// entry's color, and any other column by the column value's string form. No entry type filter
    /// is applied, and the title gets no date range.
    /// </summary>
    public async Task<bralevoStatistics> GetDataByColumnAsync(string columnName, StringCollection mSelection, int _intervall, string _accountsSelect, DateTime fromDate, DateTime toDate, List<string> ignoredTags, IReadOnlyCollection<Guid>? accounts = null)
    {
        // statistics data
        var statistic = new bralevoStatistics();

        // zur Farbgebung der Kurven
        int count = 0;

        // Abfrage erstellen
        var kind = columnName == "tags"
            ? EntrySelectionKind.Tag
            : columnName == Global.dataStorage.Entries.ColorColumn.ColumnName
                ? EntrySelectionKind.Color
                : columnName == Global.dataStorage.Entries.PurposeColumn.ColumnName
                    ? EntrySelectionKind.Purpose
                    : EntrySelectionKind.Recipient;
        // The kind is Tag, Color or Purpose by column name and falls back to Recipient for any
        // other column; it only labels the selection attached to points.
        var selection = new EntrySelection
        {
            From = fromDate,
            To = toDate,
            Accounts = accounts,
            IgnoredTags = ignoredTags ?? [],
            IncludeTransfers = true,
            Kind = kind
        };

        // Kategorien orderdnen
        if (mSelection != null && mSelection.Count > 0)
        {
            // Only the first selected value sets the chart title.
            var index = 0; // initalization of series gr

            // Itterate throught selected categories
            foreach (string select in mSelection)
            {
                var hasValue = false;
                var valuesSelection = new Series(SeriesType.Bar);

                var valuesAvg = new Series(SeriesType.Line)
                {
                    Name = Properties.Resources.Avg,
                    Color = Graph.Balance
                };

                // Filter string where statement zusammen zubauen
                var sSelect = "";

                // The account filter is parenthesised so that it combines with the date window as
                // a single term.
                if (_accountsSelect != null)
                {
                    sSelect += " AND (" + _accountsSelect + ")";
                }


                // Die Daten für eine Kategorie ermitteln
                DateTime dt = fromDate;

                decimal Summe;
                Summe = 0;
                // Interval counter used as the divisor of the running average.
                int index2 = 0;

                while (dt <= toDate)
                {
                    index2++;
                    decimal sum = 0;

                    string sDate = string.Format("{0} >= #" + dt.ToString("yyyy/MM/01") + "# AND {0} < #" + dt.AddMonths(_intervall).ToString("yyyy/MM/01") + "#", Global.dataStorage.Entries.DateColumn.ColumnName);

                    // Rows matching the date window and account filter; entries carrying any
                    // ignored tag are skipped before matching.
                    foreach (var entry in Global.dataStorage.Entries.Select(sDate + sSelect))
                    {
                        if (entry.ContainsIgnoredTag(ignoredTags))
                        {
                            continue;
                        }

                        if (columnName == "tags")
                        {
                            // An entry adds its value once for each tag row whose name equals the
                            // selected value.
                            foreach (var r_tag in entry.GetTagsRows())
                            {
                                if (r_tag.TagName == select)
                                {
                                    sum +=  entry.Value;
                                }
                            }
                        }
                        else if (columnName == Global.dataStorage.Entries.ColorColumn.ColumnName)
                        {
                            // Looks up the entry's color by name and compares its caption; entries
                            // whose caption is null or empty never match.
                            var s_color = Global.entryColors.FindByName(EntryColors.NameOf(entry)).caption;

                            if (!string.IsNullOrEmpty(s_color))
                            {
                                if (s_color == select)
                                {
                                    sum += entry.Value;
                                }
                            }
                        }
                        else
                        {
                            // Exact string comparison, case included, between the column value and
                            // the selected text.
                            if (entry[columnName].ToString() == select)
                            {
                                sum += entry.Value;
                            }
                        }
                    }

                    Summe += sum;

                    hasValue |= Summe != decimal.Zero;

                    // Each point's selection keeps the selected text, so the point identifies its
                    // value.
                    valuesSelection.Add(dt, sum, selection.ForInterval(dt, _intervall) with { Text = select });
                    valuesAvg.Add(dt, Summe / index2);

                    // iteriere Intervall
                    dt = dt.AddMonths(_intervall);
                }

                // Title from the first value: single selection names it, several use the generic
                // trend title.
                if (index++ == 0)
                {
                    // CHART Title

                    if (mSelection.Count == 1)
                    {
                        statistic.ChartTitle = string.Format(Properties.Resources.ReportsTrendOf, select);
                    }
                    else
                    {
                        statistic.ChartTitle = Properties.Resources.ReportsTrend;
                    }
                }

                if (mSelection.Count == 1)
                {
                    statistic.Series.Add(valuesAvg);
                }

                // Nur Kategorien hinzufügen bei denen es ein Ergebnis gab
                if (mSelection.Count == 1 | hasValue)
                {
                    // The color counter advances only for series that are actually added.
                    valuesSelection.Color = Graph.GetColor(count++);
                    valuesSelection.Name = select;
                    statistic.Series.Add(valuesSelection);
                }
            }

        }
        else
        {
            // No selected values: no series, the no-selection title, and no date range appended.
            statistic.ChartTitle = Properties.Resources.NoSelection;
        }

        return statistic;
    }
}
