namespace calraFen.Statistics
{
    using System.Collections.Generic;

    /// <summary>
    /// All data for a chart made up of multiple series.
    /// </summary>
    public class bralevoStatistics
    {
        /// <summary>
        /// Gets a value indicating which of the two Diagram controls should be used to show the data.
        /// Used for the Sankey-Diagram, which is not based on lines/bars/pies.
        /// </summary>
        public DiagramControlType VisibleChart { get; set; } = DiagramControlType.Cartesian;
        public string XTitle { get; set; }
        public string YTitle { get; set; }
        public string ChartTitle { get; set; }
        /// <summary>
        /// Gets an object that indicates what we should when a chart's 
        /// special comment controle is clicked. May be null.
        /// </summary>
        public SpecialComments SpecialComments { get; internal set; }

        /// <summary>
        /// Both exports read Series[0], so an exportable statistic needs at least one series.
        /// </summary>
        internal List<Series> Series = [];

        /// <summary>
        /// The labels of the points of a chart whose points carry no label of their own, one per point.
        /// </summary>
        public List<string> Labels { get; } = [];

        /// <summary>
        /// Gets or sets whether the chart is shown as a pie.
        /// </summary>
        public bool IsPie
        {
            // True only for Pie. Setting it to false always yields Cartesian, even when
            // VisibleChart held a third type.
            get => VisibleChart == DiagramControlType.Pie;
            set => VisibleChart = value ? DiagramControlType.Pie : DiagramControlType.Cartesian;
        }
    }

    /// <summary>
    /// A series of the chart.
    /// </summary>
    public class Series
    {
        /// <summary>
        /// Group index, used to identify multi-line series.
        /// </summary>
        public int? Group { get; }

        private string name;
        private LiveChartsCore.Drawing.LvcColor color;
        private SeriesType type;
        /// <summary>
        /// Points and Dates are rebuilt from this list on every access, so changes here show up in
        /// both on the next read.
        /// </summary>
        public System.Collections.Generic.List<bralevoPointPair> ValuePairs = [];

        public Series(SeriesType t, int? group = null)
        {
            Type = t;
            Group = group;
        }

        /// <summary>
        /// Name of the series, will appear in a legend and also in a tool tip.
        /// </summary>
        public string Name { get => name; set => name = value; }

        /// <summary>
        /// Color for this series. This series color is used for all data points uness specified otherwise
        /// </summary>
        public LiveChartsCore.Drawing.LvcColor Color { get => color; set => color = value; }

        public SeriesType Type { get => type; set => type = value; }

        /// <summary>
        /// The values of the points, in order.
        /// </summary>
        public List<decimal> Points => ValuePairs.Select(pair => pair.Y).ToList();

        /// <summary>
        /// The points that have a date as X value, as date and value, in order.
        /// </summary>
        public List<bralevoPointPair<System.DateTime>> Dates => ValuePairs.Where(pair => pair.Date.HasValue)
            .Select(pair => new bralevoPointPair<System.DateTime> { X = pair.Date.Value, Y = pair.Y }).ToList();

        /// <summary>
        /// Add point to series with label as X value
        /// </summary>
        public void Add(string label, decimal value, EntrySelection selection = null)
        {
            // Label points have no date, so Dates skips them while Points keeps them.
            ValuePairs.Add(new bralevoPointPair(value, label) { Selection = selection });
        }

        /// <summary>
        /// Add point to series whose label stands in <see cref="bralevoStatistics.Labels"/>
        /// </summary>
        public void Add(decimal value)
        {
            // This point has neither label nor date. GetLabel returns null, and its label is the
            // entry of bralevoStatistics.Labels at the same index.
            ValuePairs.Add(new bralevoPointPair(value));
        }

        /// <summary>
        /// Add point to series with date as X value
        /// </summary>
        public void Add(System.DateTime dateTime, decimal value, EntrySelection selection = null)
        {
            // The point appears in both Points and Dates, in the same relative order.
            ValuePairs.Add(new bralevoPointPair(value, dateTime: dateTime) { Selection = selection });
        }

        /// <summary>
        /// Sums up all values for all points
        /// </summary>
        public decimal PointSum()
        {
            // Null entries are skipped, and an empty series sums to 0. A decimal overflow throws
            // OverflowException.
            var temp = 0.0M;
            foreach (var item in ValuePairs)
            {
                if (item is not null)
                    temp += item.Y;
            }
            return temp;
        }

        /// <summary>
        /// true if all values are zero
        /// </summary>
        public bool Is0()
        {
            // Also true for an empty series or one holding only null entries.
            foreach (var item in ValuePairs)
            {
                if (item != null)
                    if (item.Y != decimal.Zero)
                        return false;
            }
            return true;
        }
    }

    /// <summary>
    /// X/Y pair handed out by Series.Dates. Each is a new object, so changing it leaves the series
    /// unchanged.
    /// </summary>
    public class bralevoPointPair<T>
    {
        public T X { get; set; }
        public decimal Y { get; set; }

        public bralevoPointPair () { }
    }

    /// <summary>
    /// One point of a series. Y, Date and Label are fixed at construction; only Selection can be
    /// set, once, in an initializer.
    /// </summary>
    public class bralevoPointPair
    {
        public EntrySelection Selection { get; init; }
        public decimal Y { get; }
        public System.DateTime? Date { get; }
        private string Label { get; }

        /// <summary>
        /// Create pair of X and Y value for a bar
        /// </summary>
        /// <param name="value">Y value</param>
        /// <param name="label">X value as text. If this is NULL, X value is DateTime</param>
        /// <param name="dateTime">X value as DateTime.</param>
        public bralevoPointPair(decimal value, string label = null, System.DateTime? dateTime = null)
        {
            Y = value;
            Label = label;
            Date = dateTime;
        }

        /// <summary>
        /// Returns the label for this point
        /// </summary>
        public string GetLabel(Intervall intervall)
        {
            // A date wins over a label when both are set, and it is formatted for the given
            // interval.
            if (Date.HasValue)
            {
                return Graph.GetDateString(Date.Value, intervall);
            }
            else
            {
                return Label;
            }
        }
    }
}
