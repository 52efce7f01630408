// Stands in for Fluent.Ribbon: the backstage (the application menu of the ribbon) and its tabs.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Fluent;

/// <summary>
/// The backstage: the first tab of the ribbon. It is open while its tab is selected; closing it
/// returns to the next ribbon tab.
/// </summary>
public class Backstage : TabItem
{
    public static readonly DependencyProperty IsOpenProperty = DependencyProperty.Register(
        nameof(IsOpen), typeof(bool), typeof(Backstage), new PropertyMetadata(false, OnIsOpenChanged));

    public Backstage()
    {
        Header = "Datei";
    }

    public bool IsOpen
    {
        get => (bool)GetValue(IsOpenProperty);
        set => SetValue(IsOpenProperty, value);
    }

    static void OnIsOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var backstage = (Backstage)d;
        if ((bool)e.NewValue)
        {
            backstage.IsSelected = true;
        }
        else if (backstage.IsSelected && ItemsControl.ItemsControlFromItemContainer(backstage) is Selector owner)
        {
            owner.SelectedItem = owner.Items.Cast<object>().FirstOrDefault(item => item != backstage);
        }
    }

    protected override void OnSelected(RoutedEventArgs e)
    {
        base.OnSelected(e);
        IsOpen = true;
    }

    protected override void OnUnselected(RoutedEventArgs e)
    {
        base.OnUnselected(e);
        IsOpen = false;
    }
}

/// <summary>
/// The pages and commands of the backstage, listed down the left side. Tab items open a page;
/// other elements (buttons) stand in the list as they are.
/// </summary>
public class BackstageTabControl : TabControl
{
    public BackstageTabControl()
    {
        TabStripPlacement = Dock.Left;
    }

    protected override bool IsItemItsOwnContainerOverride(object item) => item is UIElement;
}

/// <summary>A page of the backstage.</summary>
public class BackstageTabItem : TabItem
{
}
