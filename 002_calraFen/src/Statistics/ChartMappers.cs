namespace calraFen.Statistics;

/// <summary>Registers how a <c>bralevoPointPair</c> becomes a chart coordinate: its index and its value.</summary>
public static class ChartMappers
{
    /// <summary>
    /// X is the point's position in its series, not a value of the point. Y is cast to double for
    /// the chart.
    /// </summary>
    public static LiveChartsCore.Kernel.LiveChartsSettings HasStatisticsMappers(this LiveChartsCore.Kernel.LiveChartsSettings settings) => settings
        .HasMap<bralevoPointPair>((point, index) =>
        {
            return new LiveChartsCore.Kernel.Coordinate(index, (double)point.Y);
        })
    ;
}
