// Stands in for LiveChartsCore.SkiaSharpView.WPF: PieChart, the chart of slices.
using LiveChartsCore.Kernel.Sketches;
using LiveChartsCore.SkiaSharpView.SKCharts;

namespace LiveChartsCore.SkiaSharpView.WPF;

/// <summary>A chart of pie slices.</summary>
public class PieChart : ChartControl, IPieChartView
{
    protected override InMemorySkiaSharpChart CreatePicture() => new SKPieChart(this)
    {
        IsClockwise = IsClockwise,
    };

    public PieChartEngine Core => ((SKPieChart)Picture).Core;

    /// <summary>
    /// Plain properties here; in LiveChartsCore they are bindable dependency properties.
    /// </summary>
    public double InitialRotation { get; set; }

    public double MaxAngle { get; set; } = 360;

    public double MaxValue { get; set; } = double.NaN;

    public double MinValue { get; set; }

    public bool IsClockwise { get; set; } = true;
}
