// Stands in for korTabButton of the product maker's korLib library, which no package registry serves.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace korLib;

/// <summary>
/// A button that acts as the tab of a page: the selected one shows in the page's colour.
/// </summary>
public class korTabButton : Button
{
    private bool selected;

    public korTabButton()
    {
        FlatStyle = FlatStyle.Flat;
        FlatAppearance.BorderColor = bralevoLib.bralevoLib.colorTable.OverflowButtonGradientEnd;
        BackColor = bralevoLib.bralevoLib.colorTable.kortoolStripEnd;
    }

    /// <summary>Whether this is the tab of the page shown.</summary>
    [DefaultValue(false)]
    public bool Selected
    {
        get => selected;
        set
        {
            selected = value;
            BackColor = value ? bralevoLib.bralevoLib.colorTable.ToolStripGradientBegin : bralevoLib.bralevoLib.colorTable.kortoolStripEnd;
            Font = new Font(Font, value ? FontStyle.Bold : FontStyle.Regular);
        }
    }
}
