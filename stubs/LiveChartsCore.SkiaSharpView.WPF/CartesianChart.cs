// Stands in for LiveChartsCore.SkiaSharpView.WPF: CartesianChart, the chart with X and Y axes.
using System.Windows;
using LiveChartsCore.Drawing;
using LiveChartsCore.Kernel.Sketches;
using LiveChartsCore.Measure;
using LiveChartsCore.SkiaSharpView.SKCharts;

namespace LiveChartsCore.SkiaSharpView.WPF;

/// <summary>A chart of series over an X and a Y axis.</summary>
public class CartesianChart : ChartControl, ICartesianChartView
{
    public static readonly DependencyProperty XAxesProperty = DependencyProperty.Register(
        nameof(XAxes), typeof(IEnumerable<ICartesianAxis>), typeof(CartesianChart),
        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

    public static readonly DependencyProperty YAxesProperty = DependencyProperty.Register(
        nameof(YAxes), typeof(IEnumerable<ICartesianAxis>), typeof(CartesianChart),
        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

    public static readonly DependencyProperty SectionsProperty = DependencyProperty.Register(
        nameof(Sections), typeof(IEnumerable<CoreSection>), typeof(CartesianChart),
        new FrameworkPropertyMetadata(Array.Empty<CoreSection>(), FrameworkPropertyMetadataOptions.AffectsRender));

    public CartesianChart()
    {
        // each chart has axes of its own until others are set
        SetCurrentValue(XAxesProperty, new ICartesianAxis[] { new Axis() });
        SetCurrentValue(YAxesProperty, new ICartesianAxis[] { new Axis() });
    }

    protected override InMemorySkiaSharpChart CreatePicture() => new SKCartesianChart(this)
    {
        ZoomMode = ZoomMode,
        FindingStrategy = FindingStrategy,
    };

    SKCartesianChart CartesianPicture => (SKCartesianChart)Picture;

    public CartesianChartEngine Core => CartesianPicture.Core;

    public IEnumerable<ICartesianAxis> XAxes
    {
        get => (IEnumerable<ICartesianAxis>)GetValue(XAxesProperty);
        set => SetValue(XAxesProperty, value);
    }

    public IEnumerable<ICartesianAxis> YAxes
    {
        get => (IEnumerable<ICartesianAxis>)GetValue(YAxesProperty);
        set => SetValue(YAxesProperty, value);
    }

    public IEnumerable<CoreSection> Sections
    {
        get => (IEnumerable<CoreSection>)GetValue(SectionsProperty);
        set => SetValue(SectionsProperty, value);
    }

    public CoreDrawMarginFrame? DrawMarginFrame { get; set; }

    /// <summary>
    /// ZoomMode and FindingStrategy are plain properties here, read only when a picture is made,
    /// and no mouse wheel or drag is handled, so this stub neither zooms nor pans, unlike the
    /// package.
    /// </summary>
    public ZoomAndPanMode ZoomMode { get; set; }

    public FindingStrategy FindingStrategy { get; set; }

    public double ZoomingSpeed { get; set; } = LiveCharts.DefaultSettings.ZoomSpeed;

    public bool MatchAxesScreenDataRatio { get; set; }

    public LvcPointD ScalePixelsToData(LvcPointD point, int xAxisIndex = 0, int yAxisIndex = 0)
        => CartesianPicture.ScalePixelsToData(point, xAxisIndex, yAxisIndex);

    public LvcPointD ScaleDataToPixels(LvcPointD point, int xAxisIndex = 0, int yAxisIndex = 0)
        => CartesianPicture.ScaleDataToPixels(point, xAxisIndex, yAxisIndex);
}
