// Stands in for the class bralevoLib of the product maker's bralevoLib library (its colour table of the WinForms screens), which no package registry serves.
using System.Drawing;
using System.Windows.Forms;

namespace bralevoLib;

/// <summary>
/// The look shared by the maker's WinForms screens.
/// </summary>
public static class bralevoLib
{
    /// <summary>The colours of tool strips, panels, links and list rows.</summary>
    public static readonly bralevoColorTable colorTable = new();
}

/// <summary>
/// The blue colour scheme of the maker's screens: the professional tool strip colours with the
/// ones of panels, links and list rows added.
/// </summary>
public class bralevoColorTable : ProfessionalColorTable
{
    public override Color ToolStripGradientBegin => Color.FromArgb(227, 239, 255);

    public override Color ToolStripGradientMiddle => Color.FromArgb(214, 230, 251);

    public override Color ToolStripGradientEnd => kortoolStripEnd;

    public override Color OverflowButtonGradientEnd => Color.FromArgb(101, 147, 207);

    /// <summary>The lower end of the tool strip and panel gradients.</summary>
    public Color kortoolStripEnd => Color.FromArgb(199, 216, 237);

    /// <summary>The colour of the texts of link labels and info panels.</summary>
    public Color LinkLabelTextColor => Color.FromArgb(21, 66, 146);

    /// <summary>The lower end of the gradient of a selected or group row of an entry list.</summary>
    public Color bralevoGridRowGradientEnd => Color.FromArgb(193, 214, 242);
}

/// <summary>
/// Draws tool strips and menus in the colours of <see cref="bralevoLib.colorTable"/>.
/// </summary>
public class bralevoRenderer : ToolStripProfessionalRenderer
{
    public bralevoRenderer()
        : base(bralevoLib.colorTable)
    {
        RoundedEdges = false;
    }
}
