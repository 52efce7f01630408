// Stands in for Fluent.Ribbon: the ribbon, its tabs and groups, and the ribbon window.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Fluent;

/// <summary>The ribbon: a tab control whose first tab is its menu (the backstage), then its ribbon tabs.</summary>
public class Ribbon : TabControl
{
    public static readonly DependencyProperty MenuProperty = DependencyProperty.Register(
        nameof(Menu), typeof(UIElement), typeof(Ribbon), new PropertyMetadata(null, OnMenuChanged));

    /// <summary>The application menu; it stands before the ribbon tabs.</summary>
    public UIElement? Menu
    {
        get => (UIElement?)GetValue(MenuProperty);
        set => SetValue(MenuProperty, value);
    }

    /// <summary>The commands of the quick access toolbar.</summary>
    public ObservableCollection<QuickAccessMenuItem> QuickAccessItems { get; } = new();

    /// <summary>
    /// The menu goes into the tab items as their first tab, unlike Fluent.Ribbon, whose menu is not
    /// one of the ribbon tabs.
    /// </summary>
    static void OnMenuChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var ribbon = (Ribbon)d;
        if (e.OldValue != null)
            ribbon.Items.Remove(e.OldValue);
        if (e.NewValue != null)
            ribbon.Items.Insert(0, e.NewValue);
    }

    /// <summary>The ribbon opens on its first ribbon tab, not on the menu.</summary>
    protected override void OnInitialized(EventArgs e)
    {
        base.OnInitialized(e);
        if (SelectedItem == null || SelectedItem == Menu)
            SelectedItem = Items.OfType<RibbonTabItem>().FirstOrDefault() ?? SelectedItem;
    }
}

/// <summary>A ribbon tab: its groups side by side.</summary>
[ContentProperty(nameof(Groups))]
public class RibbonTabItem : TabItem
{
    public RibbonTabItem()
    {
        var row = new FrameworkElementFactory(typeof(StackPanel));
        row.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
        Content = new ItemsControl { ItemsSource = Groups, ItemsPanel = new ItemsPanelTemplate(row) };
    }

    /// <summary>The groups of the tab.</summary>
    public ObservableCollection<RibbonGroupBox> Groups { get; } = new();
}

/// <summary>A group of ribbon commands with its caption below.</summary>
public class RibbonGroupBox : HeaderedItemsControl
{
    static RibbonGroupBox()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(RibbonGroupBox), new FrameworkPropertyMetadata(typeof(RibbonGroupBox)));
    }
}

/// <summary>A window that hosts a ribbon.</summary>
public class RibbonWindow : Window
{
}
