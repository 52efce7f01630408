// Stands in for Fluent.Ribbon: the gallery shown inside the ribbon and its items.
using System.Windows;
using System.Windows.Controls;

namespace Fluent;

/// <summary>A gallery inside the ribbon: its items in rows of at most <see cref="MaxItemsInRow"/>.</summary>
public class InRibbonGallery : ListBox
{
    public static readonly DependencyProperty MinItemsInRowProperty = DependencyProperty.Register(
        nameof(MinItemsInRow), typeof(int), typeof(InRibbonGallery), new PropertyMetadata(1));

    public static readonly DependencyProperty MaxItemsInRowProperty = DependencyProperty.Register(
        nameof(MaxItemsInRow), typeof(int), typeof(InRibbonGallery), new PropertyMetadata(8));

    static InRibbonGallery()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(InRibbonGallery), new FrameworkPropertyMetadata(typeof(InRibbonGallery)));
    }

    public int MinItemsInRow
    {
        get => (int)GetValue(MinItemsInRowProperty);
        set => SetValue(MinItemsInRowProperty, value);
    }

    public int MaxItemsInRow
    {
        get => (int)GetValue(MaxItemsInRowProperty);
        set => SetValue(MaxItemsInRowProperty, value);
    }

    protected override DependencyObject GetContainerForItemOverride() => new GalleryItem();

    protected override bool IsItemItsOwnContainerOverride(object item) => item is GalleryItem;
}

/// <summary>An item of a gallery; its content is the gallery's data item.</summary>
public class GalleryItem : ListBoxItem
{
    static GalleryItem()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(GalleryItem), new FrameworkPropertyMetadata(typeof(GalleryItem)));
    }
}
