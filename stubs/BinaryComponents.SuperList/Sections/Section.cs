// Stands in for the section base types of BinaryComponents.SuperList.Sections in the BinaryComponents SuperList library, which no package registry here serves.
using System.Drawing;

namespace BinaryComponents.SuperList.Sections;

/// <summary>What a section paints with.</summary>
public class GraphicsSettings
{
    public GraphicsSettings(Graphics graphics)
    {
        Graphics = graphics;
    }

    public Graphics Graphics { get; }
}

/// <summary>The control that shows the sections.</summary>
public interface ISectionHost
{
    Color TextColor { get; }

    Font Font { get; }

    SectionFactory SectionFactory { get; }

    void Invalidate(Rectangle rc);
}

/// <summary>The section that scrolls the sections laid out in it.</summary>
public interface ILayoutController
{
    int CurrentHorizontalScrollPosition { get; }

    int CurrentVerticalScrollPosition { get; }
}

/// <summary>
/// A rectangular part of the list (the list, its header, a header column, a row, a cell) that lays
/// itself out and paints itself. <see cref="Rectangle"/> is the place in the unscrolled list,
/// <see cref="HostBasedRectangle"/> the place on the control as scrolled now.
/// </summary>
public abstract class Section
{
    protected Section(ISectionHost host)
    {
        Host = host;
    }

    public ISectionHost Host { get; }

    public Section? Parent { get; internal set; }

    public Rectangle Rectangle { get; internal set; }

    /// <summary>The least height that the section is laid out with.</summary>
    public int MinimumHeight { get; set; }

    /// <summary>The scrolling section that this section's parts move with; null where it does not scroll.</summary>
    public ILayoutController? LayoutController { get; internal set; }

    /// <summary>The section's rectangle on the control, moved by the scroll bars.</summary>
    public Rectangle HostBasedRectangle
    {
        get
        {
            Rectangle r = Rectangle;
            if (Scroller != null)
            {
                r.Offset(-Scroller.CurrentHorizontalScrollPosition, ScrollsVertically ? -Scroller.CurrentVerticalScrollPosition : 0);
            }
            return r;
        }
    }

    /// <summary>The scrolling section that moves this one (the list section for header columns, rows and cells).</summary>
    internal ILayoutController? Scroller { get; set; }

    /// <summary>Rows and cells move with the vertical scroll bar; header columns move only sideways.</summary>
    internal bool ScrollsVertically { get; set; }

    public abstract void Paint(GraphicsSettings gs, Rectangle clipRect);

    /// <summary>Has the section painted again.</summary>
    public void Invalidate()
    {
        Host.Invalidate(HostBasedRectangle);
    }
}
