// Stands in for LiveChartsCore.SkiaSharpView.WPF: the base of its chart controls. The real package draws
// through SkiaSharp's WPF view; this stand-in draws a picture of the chart made by the served in-memory
// charts of LiveChartsCore.SkiaSharpView, and finds the clicked points in it.
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using LiveChartsCore.Drawing;
using LiveChartsCore.Kernel;
using LiveChartsCore.Kernel.Events;
using LiveChartsCore.Kernel.Sketches;
using LiveChartsCore.Measure;
using LiveChartsCore.Motion;
using LiveChartsCore.Painting;
using LiveChartsCore.SkiaSharpView.SKCharts;
using LiveChartsCore.VisualElements;
using SkiaSharp;

namespace LiveChartsCore.SkiaSharpView.WPF;

/// <summary>
/// A chart control: it keeps the chart's data and settings, draws the chart as a picture at its size,
/// and on a click reports the chart points under the mouse.
/// </summary>
public abstract class ChartControl : UserControl, IChartView
{
    public static readonly DependencyProperty SeriesProperty = DependencyProperty.Register(
        nameof(Series), typeof(IEnumerable<ISeries>), typeof(ChartControl),
        new FrameworkPropertyMetadata(Array.Empty<ISeries>(), FrameworkPropertyMetadataOptions.AffectsRender, OnSeriesChanged));

    public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
        nameof(Title), typeof(VisualElement), typeof(ChartControl),
        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

    public static readonly DependencyProperty LegendPositionProperty = DependencyProperty.Register(
        nameof(LegendPosition), typeof(LegendPosition), typeof(ChartControl),
        new FrameworkPropertyMetadata(LegendPosition.Hidden, FrameworkPropertyMetadataOptions.AffectsRender));

    InMemorySkiaSharpChart? picture;

    /// <summary>An in-memory chart with this chart's data and settings.</summary>
    protected abstract InMemorySkiaSharpChart CreatePicture();

    /// <summary>The in-memory chart of the last drawing.</summary>
    protected InMemorySkiaSharpChart Picture => picture ??= CreatePicture();

    /// <summary>A series collection that changes redraws the chart.</summary>
    static void OnSeriesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var chart = (ChartControl)d;
        if (e.OldValue is INotifyCollectionChanged oldSeries)
            oldSeries.CollectionChanged -= chart.Series_CollectionChanged;
        if (e.NewValue is INotifyCollectionChanged newSeries)
            newSeries.CollectionChanged += chart.Series_CollectionChanged;
    }

    /// <summary>
    /// Any change of the series collection redraws, whatever AutoUpdateEnabled says, while changes
    /// to a series' own values are not watched; in the package, AutoUpdateEnabled decides whether
    /// the chart follows changes, values included.
    /// </summary>
    void Series_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e) => InvalidateVisual();

    IChartView PictureView => (IChartView)Picture;

    public IEnumerable<ISeries> Series
    {
        get => (IEnumerable<ISeries>)GetValue(SeriesProperty);
        set => SetValue(SeriesProperty, value);
    }

    public VisualElement? Title
    {
        get => (VisualElement?)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    public LegendPosition LegendPosition
    {
        get => (LegendPosition)GetValue(LegendPositionProperty);
        set => SetValue(LegendPositionProperty, value);
    }

    public Chart CoreChart => Picture.CoreChart;

    public CoreMotionCanvas CoreCanvas => Picture.CoreCanvas;

    public bool DesignerMode => System.ComponentModel.DesignerProperties.GetIsInDesignMode(this);

    public LvcColor BackColor { get; set; }

    public LvcSize ControlSize => new((float)ActualWidth, (float)ActualHeight);

    public Margin? DrawMargin { get; set; }

    public TimeSpan AnimationsSpeed { get; set; } = LiveCharts.DefaultSettings.AnimationsSpeed;

    public Func<float, float>? EasingFunction { get; set; } = LiveCharts.DefaultSettings.EasingFunction;

    public TimeSpan UpdaterThrottler { get; set; } = LiveCharts.DefaultSettings.UpdateThrottlingTimeout;

    public TooltipPosition TooltipPosition { get; set; } = LiveCharts.DefaultSettings.TooltipPosition;

    public Paint? LegendTextPaint { get; set; }

    public Paint? LegendBackgroundPaint { get; set; }

    public double LegendTextSize { get; set; } = LiveCharts.DefaultSettings.LegendTextSize;

    public Paint? TooltipTextPaint { get; set; }

    public Paint? TooltipBackgroundPaint { get; set; }

    public double TooltipTextSize { get; set; } = LiveCharts.DefaultSettings.TooltipTextSize;

    public bool AutoUpdateEnabled { get; set; } = true;

    public IChartLegend? Legend { get; set; }

    public IChartTooltip? Tooltip { get; set; }

    public IEnumerable<ChartElement> VisualElements { get; set; } = Array.Empty<ChartElement>();

    public object SyncContext { get; set; } = new();

    public event ChartPointsHandler? DataPointerDown;

    public event ChartPointHoverHandler? HoveredPointsChanged;

    public event ChartPointHandler? ChartPointPointerDown;

    public event ChartEventHandler? Measuring;

    public event ChartEventHandler? UpdateStarted;

    public event ChartEventHandler? UpdateFinished;

    public event VisualElementsHandler? VisualElementsPointerDown;

    protected override void OnRender(System.Windows.Media.DrawingContext drawingContext)
    {
        base.OnRender(drawingContext);
        int width = (int)ActualWidth, height = (int)ActualHeight;
        if (width < 1 || height < 1)
            return;

        // Each render builds a fresh in-memory chart and draws it as one still bitmap, so this
        // stub shows no animations, unlike the package, which animates changes with
        // AnimationsSpeed and EasingFunction.
        var drawn = CreatePicture();
        drawn.Width = width;
        drawn.Height = height;
        drawn.Background = new SKColor(BackColor.R, BackColor.G, BackColor.B, BackColor.A);
        var view = (IChartView)drawn;
        if (Legend != null)
            view.Legend = Legend;
        view.LegendTextPaint = LegendTextPaint;
        view.LegendBackgroundPaint = LegendBackgroundPaint;
        view.LegendTextSize = LegendTextSize;

        Measuring?.Invoke(this);
        UpdateStarted?.Invoke(this);
        using var image = drawn.GetImage();
        picture = drawn;
        using var png = image.Encode(SKEncodedImageFormat.Png, 100);
        var bitmap = new BitmapImage();
        bitmap.BeginInit();
        bitmap.CacheOption = BitmapCacheOption.OnLoad;
        bitmap.StreamSource = png.AsStream();
        bitmap.EndInit();
        bitmap.Freeze();
        drawingContext.DrawImage(bitmap, new Rect(0, 0, width, height));
        UpdateFinished?.Invoke(this);
    }

    /// <summary>
    /// Only a left press is handled and pointer moves are not, so HoveredPointsChanged fires only
    /// when OnHoveredPointsChanged is called and no tooltip appears, unlike the package, which
    /// tracks the pointer.
    /// </summary>
    protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
    {
        base.OnMouseLeftButtonDown(e);
        var position = e.GetPosition(this);
        var pointer = new LvcPoint((float)position.X, (float)position.Y);
        var points = GetPointsAt(new LvcPointD(position.X, position.Y), FindingStrategy.Automatic, FindPointFor.PointerDownEvent).ToList();
        if (points.Count > 0)
            OnDataPointerDown(points, pointer);
        var elements = GetVisualsAt(new LvcPointD(position.X, position.Y)).OfType<IInteractable>().ToList();
        if (elements.Count > 0)
            OnVisualElementPointerDown(elements, pointer);
    }

    public IEnumerable<ChartPoint> GetPointsAt(LvcPointD point, FindingStrategy strategy = FindingStrategy.Automatic, FindPointFor findPointFor = FindPointFor.HoverEvent)
        => PictureView.GetPointsAt(point, strategy, findPointFor);

    public IEnumerable<IChartElement> GetVisualsAt(LvcPointD point) => PictureView.GetVisualsAt(point);

    public void OnDataPointerDown(IEnumerable<ChartPoint> points, LvcPoint pointer)
    {
        DataPointerDown?.Invoke(this, points);
        ChartPointPointerDown?.Invoke(this, points.FindClosestTo(pointer));
    }

    public void OnHoveredPointsChanged(IEnumerable<ChartPoint>? newItems, IEnumerable<ChartPoint>? oldItems)
        => HoveredPointsChanged?.Invoke(this, newItems, oldItems);

    public void OnVisualElementPointerDown(IEnumerable<IInteractable> visualElements, LvcPoint pointer)
        => VisualElementsPointerDown?.Invoke(this, new VisualElementsEventArgs(CoreChart, visualElements, pointer));

    public void InvokeOnUIThread(Action action) => Dispatcher.Invoke(action);

    public void Invalidate() => InvalidateVisual();
}
