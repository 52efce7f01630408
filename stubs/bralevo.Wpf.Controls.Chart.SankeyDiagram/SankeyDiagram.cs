// Stands in for bralevo.Wpf.Controls.Chart.SankeyDiagram: the Sankey diagram control (a renderer; this
// stand-in draws nothing), its flow data and its colour palette.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace bralevo.Wpf.Controls.Chart;

/// <summary>A Sankey diagram: flows between named nodes.</summary>
public class SankeyDiagram : Control
{
    public static readonly DependencyProperty DatasProperty = DependencyProperty.Register(
        nameof(Datas), typeof(IEnumerable<SankeyData>), typeof(SankeyDiagram), new PropertyMetadata(null));

    /// <summary>The flows the diagram shows.</summary>
    public IEnumerable<SankeyData> Datas
    {
        get => (IEnumerable<SankeyData>)GetValue(DatasProperty);
        set => SetValue(DatasProperty, value);
    }
}

/// <summary>A flow of the diagram: from a node to a node, with its weight.</summary>
public class SankeyData
{
    public string From { get; set; } = "";

    public string To { get; set; } = "";

    public double Weight { get; set; }
}

/// <summary>The colours of the diagram.</summary>
public static class SankeyStyleManager
{
    /// <summary>The colours given to the groups of nodes in turn.</summary>
    public static IReadOnlyList<Color> PaletteColors { get; } = new[]
    {
        Color.FromRgb(0x1F, 0x77, 0xB4),
        Color.FromRgb(0xFF, 0x7F, 0x0E),
        Color.FromRgb(0x2C, 0xA0, 0x2C),
        Color.FromRgb(0xD6, 0x27, 0x28),
        Color.FromRgb(0x94, 0x67, 0xBD),
        Color.FromRgb(0x8C, 0x56, 0x4B),
        Color.FromRgb(0xE3, 0x77, 0xC2),
        Color.FromRgb(0x7F, 0x7F, 0x7F),
        Color.FromRgb(0xBC, 0xBD, 0x22),
        Color.FromRgb(0x17, 0xBE, 0xCF),
    };
}
