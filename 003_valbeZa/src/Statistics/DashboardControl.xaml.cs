/*
 * Ties a DashboardViewModel, taken from DataContext, to the view's lifecycle. On load and when the
 * view becomes visible, it pushes a theme colour into the view model. Loading marks the view model
 * active and becoming visible queues a data load. On unload it collapses both charts, deactivates
 * the view model and clears its charts.
 */
using System;
using System.Windows;
using System.Windows.Media;
using LiveChartsCore.Defaults;
using valbeZa.ViewModels;

namespace valbeZa.Statistics;

public partial class DashboardControl
{
    public DashboardControl()
    {
        InitializeComponent();
        Loaded += OnLoaded;
        Unloaded += OnUnloaded;
        IsVisibleChanged += OnIsVisibleChanged;
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        TrendChart.Visibility = Visibility.Visible;
        HeatmapChart.Visibility = Visibility.Visible;

        if (DataContext is DashboardViewModel vm)
        {
            ApplyThemeColors(vm);
            vm.IsActive = true;
        }
    }

    private void ApplyThemeColors(DashboardViewModel vm)
    {
        // Only the red, green and blue channels are copied, so the heatmap's zero colour is opaque
        // whatever the brush's alpha.
        if (TryGetResourceColor("DashboardSubtleBrush", out var zeroColor))
            vm.HeatmapZeroColor = new SkiaSharp.SKColor(zeroColor.R, zeroColor.G, zeroColor.B);
    }

    private bool TryGetResourceColor(string key, out Color color)
    {
        color = default;
        // A missing key or a brush of another type returns false with a default colour, and the
        // view model's colour is then left unchanged.
        if (Application.Current?.Resources[key] is SolidColorBrush brush)
        {
            color = brush.Color;
            return true;
        }
        return false;
    }

    private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if ((bool)e.NewValue)
        {
            if (DataContext is DashboardViewModel vm)
            {
                ApplyThemeColors(vm);
                // Load is queued at Loaded priority instead of running inside the visibility
                // change.
                Dispatcher.BeginInvoke(vm.Load, System.Windows.Threading.DispatcherPriority.Loaded);
            }
        }
    }

    private void OnHeatmapPointDown(LiveChartsCore.Kernel.Sketches.IChartView chart, LiveChartsCore.Kernel.ChartPoint? point)
    {
        if (point?.Context?.DataSource is not WeightedPoint weighted) return;
        if (DataContext is DashboardViewModel vm)
        {
            // Cell coordinates are rounded, and a null coordinate counts as 0. For example, X 2.6
            // and Y 0.4 select cell (3, 0).
            vm.SelectHeatmapCell((int)Math.Round(weighted.X ?? 0), (int)Math.Round(weighted.Y ?? 0));
        }
    }

    private void OnUnloaded(object sender, RoutedEventArgs e)
    {
        TrendChart.Visibility = Visibility.Collapsed;
        HeatmapChart.Visibility = Visibility.Collapsed;

        if (DataContext is DashboardViewModel vm)
        {
            vm.IsActive = false;
            vm.ClearCharts();
        }
    }
}
