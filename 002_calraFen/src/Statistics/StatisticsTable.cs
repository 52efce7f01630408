namespace calraFen.Statistics
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// The exact data a diagram shows. Built from the chart itself (never for Sankey).
    /// </summary>
    public sealed class StatisticsTable
    {
        public IReadOnlyList<string> Columns { get; }
        public IReadOnlyList<IReadOnlyList<object>> Rows { get; }

        private StatisticsTable(IReadOnlyList<string> columns, IReadOnlyList<IReadOnlyList<object>> rows)
        {
            Columns = columns;
            Rows = rows;
        }

        /// Categorical charts label their points with a name rather than a date.
        public static bool HasTextLabels(ChartType chart) =>
            chart is ChartType.Vergleich or ChartType.Budget or ChartType.Waterfall;

        /// <summary>
        /// Null when there is no diagram data to show.
        /// </summary>
        public static StatisticsTable Create(bralevoStatistics statistic, ChartType chart, Intervall interval)
        {
            // Sankey is judged by the statistic's visible chart, not by the chart argument.
            if (statistic == null || statistic.Series.Count == 0 || statistic.VisibleChart == DiagramControlType.Sankey)
                return null;

            // The first column always exists, whatever the chart calls it
            var columns = new List<string> { HasTextLabels(chart)
                ? Properties.Resources.Category
                : Properties.Resources.Date };

            // Column order matches series order, which keeps each row's cells under the right
            // header.
            foreach (var series in statistic.Series)
                columns.Add(series.Name);

            var rows = new List<IReadOnlyList<object>>();

            // The first series carries the point labels - stacked bars and sliced pies draw further
            // series on top with values only, never rows of their own
            var points = statistic.Series[0].ValuePairs;

            for (var i = 0; i < points.Count; i++)
            {
                var row = new List<object> { points[i].GetLabel(interval) };

                // A series shorter than the first gets 0 in its missing cells, so every row has
                // one cell per column. Points beyond the first series' count never get a row.
                foreach (var series in statistic.Series)
                    row.Add(i < series.ValuePairs.Count ? series.ValuePairs[i].Y : 0M);

                rows.Add(row);
            }

            // A header without rows is never returned: a first series with no points gives null,
            // like the checks at the top.
            return rows.Count == 0 ? null : new StatisticsTable(columns, rows);
        }
    }
}
