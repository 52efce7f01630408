// Stands in for Fluent.Ribbon: the ribbon buttons, drop-down buttons and menu items.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media;

namespace Fluent;

/// <summary>Ribbon controls have a header; these stand-ins show it as their content unless content is set.</summary>
static class RibbonHeader
{
    public static void ShowAsContent(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is ContentControl control && (control.Content == null || Equals(control.Content, e.OldValue)))
            control.Content = e.NewValue;
    }
}

/// <summary>A ribbon button.</summary>
public class Button : System.Windows.Controls.Button
{
    public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
        nameof(Header), typeof(object), typeof(Button), new PropertyMetadata(null, RibbonHeader.ShowAsContent));

    public object? Header
    {
        get => GetValue(HeaderProperty);
        set => SetValue(HeaderProperty, value);
    }
}

/// <summary>
/// A ribbon toggle button. With a <see cref="GroupName"/> it behaves like a radio button: checking it
/// unchecks the others of its group in the same window, and a click does not uncheck it.
/// </summary>
public class ToggleButton : System.Windows.Controls.Primitives.ToggleButton
{
    public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
        nameof(Header), typeof(object), typeof(ToggleButton), new PropertyMetadata(null, RibbonHeader.ShowAsContent));

    public static readonly DependencyProperty GroupNameProperty = DependencyProperty.Register(
        nameof(GroupName), typeof(string), typeof(ToggleButton), new PropertyMetadata(null, OnGroupNameChanged));

    static readonly List<WeakReference<ToggleButton>> grouped = new();

    public object? Header
    {
        get => GetValue(HeaderProperty);
        set => SetValue(HeaderProperty, value);
    }

    public string? GroupName
    {
        get => (string?)GetValue(GroupNameProperty);
        set => SetValue(GroupNameProperty, value);
    }

    static void OnGroupNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        grouped.RemoveAll(r => !r.TryGetTarget(out var button) || button == d);
        if (!string.IsNullOrEmpty((string?)e.NewValue))
            grouped.Add(new WeakReference<ToggleButton>((ToggleButton)d));
    }

    protected override void OnToggle()
    {
        if (string.IsNullOrEmpty(GroupName))
            base.OnToggle();
        else
            SetCurrentValue(IsCheckedProperty, true);
    }

    protected override void OnChecked(RoutedEventArgs e)
    {
        base.OnChecked(e);
        if (string.IsNullOrEmpty(GroupName))
            return;

        var root = Root(this);
        foreach (var reference in grouped.ToList())
        {
            if (reference.TryGetTarget(out var other) && other != this && other.GroupName == GroupName && Root(other) == root)
                other.SetCurrentValue(IsCheckedProperty, false);
        }
    }

    /// <summary>The top of the element's tree: its window once it is shown.</summary>
    static DependencyObject Root(DependencyObject element)
    {
        while ((LogicalTreeHelper.GetParent(element) ?? (element is Visual ? VisualTreeHelper.GetParent(element) : null)) is { } parent)
            element = parent;
        return element;
    }
}

/// <summary>A ribbon radio button.</summary>
public class RadioButton : System.Windows.Controls.RadioButton
{
}

/// <summary>A ribbon button that opens a list of menu items below it.</summary>
public class DropDownButton : HeaderedItemsControl
{
    public static readonly DependencyProperty IsDropDownOpenProperty = DependencyProperty.Register(
        nameof(IsDropDownOpen), typeof(bool), typeof(DropDownButton),
        new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    static DropDownButton()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(DropDownButton), new FrameworkPropertyMetadata(typeof(DropDownButton)));
    }

    public DropDownButton()
    {
        // a chosen menu item closes the list
        AddHandler(System.Windows.Controls.MenuItem.ClickEvent, new RoutedEventHandler((s, e) => IsDropDownOpen = false));
    }

    public bool IsDropDownOpen
    {
        get => (bool)GetValue(IsDropDownOpenProperty);
        set => SetValue(IsDropDownOpenProperty, value);
    }
}

/// <summary>A drop-down button whose main part is a button of its own (<see cref="Click"/>).</summary>
[TemplatePart(Name = "PART_Button", Type = typeof(ButtonBase))]
public class SplitButton : DropDownButton
{
    public static readonly RoutedEvent ClickEvent = EventManager.RegisterRoutedEvent(
        nameof(Click), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(SplitButton));

    ButtonBase? button;

    static SplitButton()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(SplitButton), new FrameworkPropertyMetadata(typeof(SplitButton)));
    }

    public event RoutedEventHandler Click
    {
        add => AddHandler(ClickEvent, value);
        remove => RemoveHandler(ClickEvent, value);
    }

    public override void OnApplyTemplate()
    {
        if (button != null)
            button.Click -= Button_Click;
        base.OnApplyTemplate();
        button = GetTemplateChild("PART_Button") as ButtonBase;
        if (button != null)
            button.Click += Button_Click;
    }

    void Button_Click(object sender, RoutedEventArgs e)
    {
        e.Handled = true;
        RaiseEvent(new RoutedEventArgs(ClickEvent, this));
    }
}

/// <summary>A ribbon menu item.</summary>
public class MenuItem : System.Windows.Controls.MenuItem
{
}

/// <summary>An entry of the quick access toolbar: the control it shows there, shown when checked.</summary>
[ContentProperty(nameof(Target))]
public class QuickAccessMenuItem : MenuItem
{
    public static readonly DependencyProperty TargetProperty = DependencyProperty.Register(
        nameof(Target), typeof(Control), typeof(QuickAccessMenuItem));

    public Control? Target
    {
        get => (Control?)GetValue(TargetProperty);
        set => SetValue(TargetProperty, value);
    }
}
