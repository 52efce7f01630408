/*
 * Draws chart tooltips as a vertical stack with up to four parts: a header from the first found
 * point's secondary tooltip text, a table with one row per found point, and an optional bulleted
 * list of comments. Each table row holds the series miniature, the series name and the primary
 * tooltip text. The comments come from the chart's Tag when the chart is a WPF CartesianChart
 * whose Tag is a SpecialComments map, the first point's data source is a bralevoPointPair, and
 * that point's date is a key in the map. Initialize sets the look and a short animation, and
 * GetLayout builds the content from the found points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Effects;
using LiveChartsCore;
using LiveChartsCore.Drawing;
using LiveChartsCore.Drawing.Layouts;
using LiveChartsCore.Kernel;
using LiveChartsCore.Kernel.Sketches;
using LiveChartsCore.Motion;
using LiveChartsCore.Painting;
using LiveChartsCore.SkiaSharpView.Drawing;
using LiveChartsCore.SkiaSharpView.Drawing.Geometries;
using LiveChartsCore.SkiaSharpView.Drawing.Layouts;
using LiveChartsCore.SkiaSharpView.Painting;
using LiveChartsCore.Themes;
using SkiaSharp;
using static LiveChartsCore.Kernel.Extensions;
using LiveChartsCore.SkiaSharpView.Extensions;
using calraFen.Statistics;
using valbeZa.Statistics;

namespace valbeZa.Statistics {
  /// <summary>
  /// A customized control to show the tooltips.
  /// </summary>
  public class CustomTooltip : LiveChartsCore.SkiaSharpView.SKCharts.SKDefaultTooltip {

    /// <summary>
    /// Called when the tool is initializing.
    /// </summary>
    /// <param name="chart">The tool chart.</param>
    protected override void Initialize(Chart chart) {
      var theme = chart.View;

      // The fill follows the chart view's tooltip background paint. The border is a fixed grey at
      // alpha 100 of 255, 3 pixels wide, and the geometry gets the same wedge size as the tooltip.
      Wedge = 10;
      Geometry.Fill = theme.TooltipBackgroundPaint;
      Geometry.Stroke = new SolidColorPaint(new SKColor(180, 180, 180, 100), 3f);
      Geometry.Wedge = Wedge;
      Geometry.WedgeThickness = 3;

      // Property changes on the tooltip ease out over 150 ms.
      this.Animate(new Animation(LiveChartsCore.EasingFunctions.EaseOut, TimeSpan.FromMilliseconds(150)));
    }

    /// <summary>
    /// Gets the tooltip layout.
    /// </summary>
    /// <param name="foundPoints">The points found by the tooltip.</param>
    protected override Layout<SkiaSharpDrawingContext> GetLayout(IEnumerable<ChartPoint> foundPoints, Chart chart) {
      var theme = chart.View;

      // The stack lists its children top to bottom in the order they are added: header, spacer,
      // table, then comments.
      LiveChartsCore.SkiaSharpView.Drawing.Layouts.StackLayout tooltipLayout = new LiveChartsCore.SkiaSharpView.Drawing.Layouts.StackLayout()
      {
        Padding = new Padding(10),
        Orientation = ContainerOrientation.Vertical,
        HorizontalAlignment = LiveChartsCore.Drawing.Align.Start,
        VerticalAlignment = LiveChartsCore.Drawing.Align.End
      };

      // The table's rows are addressed by ix, so the first point goes in row 1.
      TableLayout table = new TableLayout()
      {
        HorizontalAlignment = LiveChartsCore.Drawing.Align.End,
        VerticalAlignment = LiveChartsCore.Drawing.Align.End
      };
      // This stays null unless the first point finds a matching dated entry, and the comment block
      // at the end is added only when it is not null.
      List<string> comments = default;
      int ix = 0;
      foreach (var point in foundPoints) {
        // ix is incremented before use. The header and comment lookup therefore run only for the
        // first point. Three found points fill rows 1, 2 and 3.
        ix++;
        var series = point.Context.Series;

        if (ix == 1) {
          string header = point.Context.Series.GetSecondaryToolTipText(point) ?? string.Empty;
          // A header equal to LiveCharts.IgnoreToolTipLabel suppresses both the header label and
          // the 8 px spacer below it.
          if (header != LiveCharts.IgnoreToolTipLabel) {
            tooltipLayout.Children.Add(new LiveChartsCore.SkiaSharpView.Drawing.Geometries.LabelGeometry {
              Text = point.Context.Series.GetSecondaryToolTipText(point) ?? string.Empty,
              Paint = theme.TooltipTextPaint,
              TextSize = 15,
              Padding = new Padding(8, 0, 0, 0),
              VerticalAlign = LiveChartsCore.Drawing.Align.Start,
              HorizontalAlign = LiveChartsCore.Drawing.Align.Start
            });
            tooltipLayout.Children.Add(new LiveChartsCore.SkiaSharpView.Drawing.Geometries.RectangleGeometry {
              Height = 8,
            });
          }

          // The comment lookup works through a chain of checks, and a failure at any step leaves
          // comments null and shows no comment block.
          if (chart.View is LiveChartsCore.SkiaSharpView.WPF.CartesianChart cartesianChart) {
            if (point.Context.DataSource is bralevoPointPair korValue) {

              if (cartesianChart.Tag is SpecialComments comments1) {
                if (cartesianChart.Tag != null) {
                  if (korValue.Date.HasValue) {
                    if (comments1.ContainsKey(korValue.Date.Value)) {
                      // Only the first point's date is looked up, so the listed comments belong to
                      // that point even when several series rows are shown.
                      comments = comments1[korValue.Date.Value];
                    }
                  }
                }
              }
            }


          }
        }



        // The series is cast to ISeries to get the small legend-style geometry drawn in column 1.
        var paintableSeries = (LiveChartsCore.ISeries)series;

        var miniature = paintableSeries.GetMiniatureGeometry(point);
        var label = new LiveChartsCore.SkiaSharpView.Drawing.Geometries.LabelGeometry() {
          Text = point.Context.Series.Name ?? string.Empty,
          Paint = theme.TooltipTextPaint,
          TextSize = 15,
          Padding = new Padding(8, 0),
          VerticalAlign = LiveChartsCore.Drawing.Align.Start,
          HorizontalAlign = LiveChartsCore.Drawing.Align.Start
        };
        var value = new LiveChartsCore.SkiaSharpView.Drawing.Geometries.LabelGeometry() {
          Text = point.Context.Series.GetPrimaryToolTipText(point) ?? string.Empty,
          Paint = theme.TooltipTextPaint,
          TextSize = 15,
          Padding = new Padding(8, 0),
          VerticalAlign = LiveChartsCore.Drawing.Align.Start,
          HorizontalAlign = LiveChartsCore.Drawing.Align.Start
        };

        // Columns 1, 2 and 3 hold miniature, name and value. The value cell passes Middle as its
        // first alignment, while the other cells use Start throughout.
        table.AddChild((LiveChartsCore.Drawing.IDrawnElement<SkiaSharpDrawingContext>)miniature, ix, 1, LiveChartsCore.Drawing.Align.Start, LiveChartsCore.Drawing.Align.Start);
        table.AddChild(label, ix, 2, LiveChartsCore.Drawing.Align.Start, LiveChartsCore.Drawing.Align.Start);
        table.AddChild(value, ix, 3, LiveChartsCore.Drawing.Align.Middle, LiveChartsCore.Drawing.Align.Start);
      }

      tooltipLayout.Children.Add(table);
      if (comments != null) {
        tooltipLayout.Children.Add(new LiveChartsCore.SkiaSharpView.Drawing.Geometries.RectangleGeometry {
          Height = 8
        });
        // Each comment becomes its own line prefixed with "- ". For example, the entries "late"
        // and "refuel" give the two lines "- late" and "- refuel".
        tooltipLayout.Children.Add(new LiveChartsCore.SkiaSharpView.Drawing.Geometries.LabelGeometry() {
          Text = string.Join(Environment.NewLine, comments.Select(item => ("- " + item))),
          Paint = theme.TooltipTextPaint,
          TextSize = 15,
          Padding = new Padding(0, 0, 0, 0),
          VerticalAlign = LiveChartsCore.Drawing.Align.Start,
          HorizontalAlign = LiveChartsCore.Drawing.Align.Start
        });
      }

      return tooltipLayout;
    }
    /// <summary>
    /// Show and Hide add nothing to the base behaviour.
    /// </summary>
    public override void Show(IEnumerable<ChartPoint> foundPoints, Chart chart) {
      base.Show(foundPoints, chart);
    }

    public override void Hide(Chart chart) {
      base.Hide(chart);
    }
  }
}
