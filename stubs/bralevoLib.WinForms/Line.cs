// Stands in for Line of the product maker's bralevoLib library (the headline with a rule of its dialogs), which no package registry serves.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace bralevoLib;

/// <summary>
/// A headline of a dialog section: its text followed by a rule to the right edge. An expandable line
/// shows a triangle before its text and switches between expanded and collapsed when clicked.
/// </summary>
public class Line : Control
{
    private bool expandable = true;
    private bool expanded = true;

    public Line()
    {
        SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw
            | ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
        BackColor = Color.Transparent;
        ForeColor = bralevoLib.colorTable.LinkLabelTextColor;
    }

    /// <summary>Whether the line can be clicked to collapse and expand.</summary>
    [DefaultValue(true)]
    public bool Expandable
    {
        get => expandable;
        set
        {
            expandable = value;
            Invalidate();
        }
    }

    /// <summary>Whether an expandable line is expanded.</summary>
    [DefaultValue(true)]
    public bool Expanded
    {
        get => expanded;
        set
        {
            if (expanded == value)
            {
                return;
            }
            expanded = value;
            Invalidate();
        }
    }

    protected override void OnTextChanged(EventArgs e)
    {
        base.OnTextChanged(e);
        Invalidate();
    }

    protected override void OnClick(EventArgs e)
    {
        base.OnClick(e);
        if (expandable)
        {
            Expanded = !expanded;
        }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        int x = 0;
        int middle = Height / 2;
        if (expandable)
        {
            int s = Math.Max(4, Font.Height / 3);
            Point[] triangle = expanded
                ? new[] { new Point(0, middle - s / 2), new Point(2 * s, middle - s / 2), new Point(s, middle + s / 2) }
                : new[] { new Point(s / 2, middle - s), new Point(s / 2, middle + s), new Point(s / 2 + s, middle) };
            using (var brush = new SolidBrush(ForeColor))
            {
                e.Graphics.FillPolygon(brush, triangle);
            }
            x = 2 * s + 4;
        }
        if (!string.IsNullOrEmpty(Text))
        {
            Size size = TextRenderer.MeasureText(e.Graphics, Text, Font);
            TextRenderer.DrawText(e.Graphics, Text, Font, new Point(x, middle - size.Height / 2), ForeColor);
            x += size.Width + 2;
        }
        if (x < Width)
        {
            using var pen = new Pen(bralevoLib.colorTable.OverflowButtonGradientEnd);
            e.Graphics.DrawLine(pen, x, middle, Width - 1, middle);
        }
    }
}
