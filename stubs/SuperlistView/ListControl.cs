// Stands in for SuperlistView: ListControl, the list of items in columns, sorted by a column and grouped
// by the grouped columns, with a header row over each group.
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace SuperlistView;

/// <summary>
/// A list of items in columns. It sorts its items by the column with a sort order, groups them by the
/// grouped columns (each group under a header row with its label, count and subtotal) and keeps the
/// selection across changes. The items come from <see cref="Items"/> or from a bound source.
/// </summary>
public class ListControl : ListView
{
    readonly GridView grid = new();
    readonly List<(GridViewColumn View, Column Column)> shownColumns = new();
    readonly System.Collections.ObjectModel.ObservableCollection<Row> rows = new();
    readonly RowStyles rowStyles = new();
    IEnumerable? source;
    bool sourceChanged;
    bool filling;
    bool dirty;

    public ListControl()
    {
        View = grid;
        SelectionMode = SelectionMode.Extended;
        ItemsSource = rows;
        ItemContainerStyleSelector = rowStyles;
        Items = new ItemList();
        Columns = new ColumnList();
        SelectedItems = new SelectedItemsCollection(this);

        Items.CollectionChanged += (s, e) =>
        {
            if (!filling)
                Invalidate();
        };
        Columns.CollectionChanged += (s, e) => Invalidate();
        Columns.ColumnDataChanged += (s, e) => Invalidate();
        SelectionChanged += (s, e) => SelectedItems.OnDataChanged();
        AddHandler(GridViewColumnHeader.ClickEvent, new RoutedEventHandler(Header_Click));
        MouseDoubleClick += ListControl_MouseDoubleClick;
    }

    /// <summary>The items of the list.</summary>
    public new ItemList Items { get; }

    public ColumnList Columns { get; }

    /// <summary>The selected rows.</summary>
    public new SelectedItemsCollection SelectedItems { get; }

    /// <summary>Word after the count of a group of one item (e.g. "Vorgang").</summary>
    public string GroupSectionTextSingular { get; set; } = "Item";

    /// <summary>Word after the count of a group of several items (e.g. "Vorgänge").</summary>
    public string GroupSectionTextPlural { get; set; } = "Items";

    /// <summary>The font of the group header rows; bold in the list's font where not set.</summary>
    public System.Drawing.Font? GroupSectionFont { get; set; }

    /// <summary>The colour of the group header rows.</summary>
    public Color GroupSectionForeColor { get; set; } = SystemColors.WindowTextColor;

    /// <summary>The amount of an item that group headers add up; no subtotal where not set.</summary>
    public ItemAmountAccessor? GroupSubtotalAmountAccessor { get; set; }

    /// <summary>Called when the user sorts the list by clicking a column header.</summary>
    public SortChangedHandler? SortChanged { get; set; }

    /// <summary>Every other row on a tinted background.</summary>
    public bool UseAlternatingRows
    {
        get => AlternationCount == 2;
        set => AlternationCount = value ? 2 : 0;
    }

    /// <summary>Raised when an item row is double-clicked; <see cref="FocusedItem"/> is its item.</summary>
    public event EventHandler? RowDoubleClicked;

    /// <summary>The number of items the list shows (group rows not counted).</summary>
    public int ActualItemCount
    {
        get
        {
            EnsureRows();
            return rows.OfType<ItemRow>().Count();
        }
    }

    /// <summary>The item shown at a position, counting item rows only.</summary>
    public object ActualItemAt(int index)
    {
        EnsureRows();
        return rows.OfType<ItemRow>().ElementAt(index).Item;
    }

    /// <summary>The item of the row that has the focus, else of the selected row.</summary>
    public object? FocusedItem
    {
        get
        {
            EnsureRows();
            var focused = Keyboard.FocusedElement is DependencyObject element
                ? ItemContainerGenerator.ItemFromContainer(ContainerOf(element) ?? element) as Row
                : null;
            return ((focused ?? base.SelectedItem) as ItemRow)?.Item;
        }
    }

    /// <summary>Shows the items of a source (a DataView or any list) and follows its changes.</summary>
    public void BindToSource(IEnumerable dataSource)
    {
        if (source is IBindingList oldBindingList)
            oldBindingList.ListChanged -= Source_ListChanged;
        else if (source is INotifyCollectionChanged oldCollection)
            oldCollection.CollectionChanged -= Source_CollectionChanged;

        source = dataSource;
        if (source is IBindingList bindingList)
            bindingList.ListChanged += Source_ListChanged;
        else if (source is INotifyCollectionChanged collection)
            collection.CollectionChanged += Source_CollectionChanged;
        SourceChanged();
    }

    /// <summary>Scrolls the row of an item into view.</summary>
    public void EnsureVisible(object item)
    {
        EnsureRows();
        var row = RowOf(item);
        if (row != null)
            ScrollIntoView(row);
    }

    /// <summary>Shows the rows again: order, groups, group counts and subtotals as the items now are.</summary>
    public void RefreshGroupHeaders()
    {
        dirty = true;
        EnsureRows();
    }

    /// <summary>The cell at a point of the list; null outside the item rows.</summary>
    public Cell? CellAt(Point point)
    {
        if (InputHitTest(point) is not DependencyObject hit)
            return null;
        Column? column = null;
        for (var element = hit; element != null && element != this; element = VisualTreeHelper.GetParent(element))
        {
            if (column == null && element is FrameworkElement { Tag: Column tagged })
                column = tagged;
            if (element is ListViewItem container)
                return column != null && ItemContainerGenerator.ItemFromContainer(container) is ItemRow row ? new Cell(column, row.Item) : null;
        }
        return null;
    }

    internal IEnumerable<RowIdentifier> SelectedRows()
    {
        EnsureRows();
        return base.SelectedItems.Cast<Row>().Select(row => row.Id);
    }

    internal void SelectItem(object item)
    {
        EnsureRows();
        var row = RowOf(item);
        if (row != null && !base.SelectedItems.Contains(row))
            base.SelectedItems.Add(row);
    }

    internal void ClearSelection()
    {
        base.SelectedItems.Clear();
    }

    ItemRow? RowOf(object item) => rows.OfType<ItemRow>().FirstOrDefault(row => Items.Same(row.Item, item));

    static ListViewItem? ContainerOf(DependencyObject element)
    {
        for (var current = element; current != null; current = current is Visual ? VisualTreeHelper.GetParent(current) : LogicalTreeHelper.GetParent(current))
        {
            if (current is ListViewItem container)
                return container;
        }
        return null;
    }

    void Source_ListChanged(object? sender, ListChangedEventArgs e) => SourceChanged();

    void Source_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e) => SourceChanged();

    /// <summary>The items are taken from the source again when the rows are next rebuilt.</summary>
    void SourceChanged()
    {
        sourceChanged = true;
        Invalidate();
    }

    void Header_Click(object sender, RoutedEventArgs e)
    {
        if (e.OriginalSource is not GridViewColumnHeader { Column: { } clicked })
            return;
        var column = shownColumns.FirstOrDefault(shown => shown.View == clicked).Column;
        if (column == null)
            return;

        var order = column.SortOrder == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
        foreach (var other in Columns.Where(other => other != column))
            other.SortOrder = SortOrder.None;
        column.SortOrder = order;
        SortChanged?.Invoke(this, column, order);
    }

    void ListControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        if (e.OriginalSource is DependencyObject element && ContainerOf(element) is { } container
            && ItemContainerGenerator.ItemFromContainer(container) is ItemRow)
        {
            container.Focus();
            RowDoubleClicked?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>Marks the rows for rebuilding; they are rebuilt when next read or shown.</summary>
    void Invalidate()
    {
        if (dirty)
            return;
        dirty = true;
        Dispatcher.BeginInvoke(EnsureRows, DispatcherPriority.DataBind);
    }

    void EnsureRows()
    {
        if (!dirty)
            return;
        dirty = false;

        if (sourceChanged)
        {
            sourceChanged = false;
            filling = true;
            Items.Clear();
            if (source != null)
                Items.AddRange(source);
            filling = false;
        }

        ShowColumns();

        var selected = base.SelectedItems.OfType<ItemRow>().Select(row => row.Item).ToList();
        var grouped = Columns.GroupedItems.ToList();
        var sortColumn = Columns.FirstOrDefault(column => column.SortOrder != SortOrder.None);
        var items = Items.ToList();
        if (grouped.Count > 0 || sortColumn != null)
            items = items.OrderBy(item => item, new ItemComparer(grouped, sortColumn)).ToList();

        rowStyles.Update(this);
        rows.Clear();
        AddRows(items, grouped, 0);

        foreach (var row in rows.OfType<ItemRow>())
        {
            if (selected.Any(item => Items.Same(item, row.Item)))
                base.SelectedItems.Add(row);
        }
    }

    /// <summary>Adds the rows of items: for each group of the column at this level a header row, then its items or subgroups.</summary>
    void AddRows(List<object> items, List<Column> grouped, int level)
    {
        if (level == grouped.Count)
        {
            foreach (var item in items)
                rows.Add(new ItemRow(item));
            return;
        }

        var column = grouped[level];
        int start = 0;
        while (start < items.Count)
        {
            var label = column.GroupOf(items[start]);
            int end = start + 1;
            while (end < items.Count && column.GroupOf(items[end]) == label)
                end++;

            var groupItems = items.GetRange(start, end - start);
            rows.Add(new GroupRow(groupItems.ToArray(), column, GroupText(label, groupItems)));
            AddRows(groupItems, grouped, level + 1);
            start = end;
        }
    }

    string GroupText(string label, List<object> items)
    {
        var text = string.Format(CultureInfo.CurrentCulture, "{0} ({1} {2})", label, items.Count,
            items.Count == 1 ? GroupSectionTextSingular : GroupSectionTextPlural);
        if (GroupSubtotalAmountAccessor != null)
            text += string.Format(CultureInfo.CurrentCulture, ": {0:N2}", items.Sum(item => GroupSubtotalAmountAccessor(item)));
        return text;
    }

    /// <summary>Shows the columns in the grid, keeping the widths the user gave them.</summary>
    void ShowColumns()
    {
        foreach (var (view, column) in shownColumns)
        {
            if (!double.IsNaN(view.ActualWidth) && view.ActualWidth > 0)
                column.Width = (int)view.ActualWidth;
        }

        shownColumns.Clear();
        grid.Columns.Clear();
        foreach (var column in Columns)
        {
            var cell = new FrameworkElementFactory(typeof(CellText));
            cell.SetValue(TagProperty, column);
            var arrow = column.SortOrder switch
            {
                SortOrder.Ascending => " ▲",
                SortOrder.Descending => " ▼",
                _ => "",
            };
            var view = new GridViewColumn
            {
                Header = column.Caption + arrow,
                Width = column.Width,
                CellTemplate = new DataTemplate { VisualTree = cell },
            };
            shownColumns.Add((view, column));
            grid.Columns.Add(view);
        }
    }

    /// <summary>Orders items by the grouped columns (their group sort order), then by the sort column.</summary>
    sealed class ItemComparer : IComparer<object>
    {
        readonly List<(Column Column, SortOrder Order)> keys = new();

        public ItemComparer(List<Column> grouped, Column? sortColumn)
        {
            foreach (var column in grouped)
                keys.Add((column, column.GroupSortOrder == SortOrder.Descending ? SortOrder.Descending : SortOrder.Ascending));
            if (sortColumn != null)
                keys.Add((sortColumn, sortColumn.SortOrder));
        }

        public int Compare(object? x, object? y)
        {
            foreach (var (column, order) in keys)
            {
                int result = column.Compare(x!, y!);
                if (result != 0)
                    return order == SortOrder.Descending ? -result : result;
            }
            return 0;
        }
    }

    /// <summary>The look of the rows: item rows with the tint of every other row, group rows as a header line.</summary>
    sealed class RowStyles : StyleSelector
    {
        Style itemStyle = new(typeof(ListViewItem));
        Style groupStyle = new(typeof(ListViewItem));

        public void Update(ListControl list)
        {
            itemStyle = new Style(typeof(ListViewItem));
            itemStyle.Setters.Add(new Setter(HorizontalContentAlignmentProperty, HorizontalAlignment.Stretch));
            var alternate = new Trigger { Property = ItemsControl.AlternationIndexProperty, Value = 1 };
            alternate.Setters.Add(new Setter(BackgroundProperty, new SolidColorBrush(Color.FromRgb(255, 245, 202))));
            itemStyle.Triggers.Add(alternate);

            var header = new FrameworkElementFactory(typeof(TextBlock));
            header.SetBinding(TextBlock.TextProperty, new System.Windows.Data.Binding(nameof(GroupRow.Text)));
            header.SetValue(TextBlock.ForegroundProperty, new SolidColorBrush(list.GroupSectionForeColor));
            header.SetValue(TextBlock.FontWeightProperty, list.GroupSectionFont is { Bold: false } ? FontWeights.Normal : FontWeights.Bold);
            header.SetValue(TextBlock.PaddingProperty, new Thickness(4, 6, 4, 2));
            if (list.GroupSectionFont is { } font)
            {
                header.SetValue(TextBlock.FontFamilyProperty, new FontFamily(font.FontFamily.Name));
                header.SetValue(TextBlock.FontSizeProperty, font.SizeInPoints * 96.0 / 72.0);
                header.SetValue(TextBlock.FontStyleProperty, font.Italic ? FontStyles.Italic : FontStyles.Normal);
            }
            var line = new FrameworkElementFactory(typeof(Border));
            line.SetValue(Border.BorderBrushProperty, new SolidColorBrush(list.GroupSectionForeColor));
            line.SetValue(Border.BorderThicknessProperty, new Thickness(0, 0, 0, 1));
            line.SetBinding(Border.BackgroundProperty, new System.Windows.Data.Binding(nameof(Background)) { RelativeSource = System.Windows.Data.RelativeSource.TemplatedParent });
            line.AppendChild(header);

            groupStyle = new Style(typeof(ListViewItem));
            groupStyle.Setters.Add(new Setter(TemplateProperty, new ControlTemplate(typeof(ListViewItem)) { VisualTree = line }));
            var selected = new Trigger { Property = ListBoxItem.IsSelectedProperty, Value = true };
            selected.Setters.Add(new Setter(BackgroundProperty, SystemColors.HighlightBrush));
            groupStyle.Triggers.Add(selected);
        }

        public override Style SelectStyle(object item, DependencyObject container) => item is GroupRow ? groupStyle : itemStyle;
    }

    /// <summary>The text of a cell: the column (its Tag) shows the item of the row with its colours and alignment.</summary>
    sealed class CellText : TextBlock
    {
        public CellText()
        {
            DataContextChanged += (s, e) => Show();
        }

        void Show()
        {
            if (Tag is not Column column || DataContext is not ItemRow row)
                return;

            Text = column.TextOf(row.Item);
            TextAlignment = column.Alignment == Alignment.Right ? TextAlignment.Right : TextAlignment.Left;
            TextWrapping = column.WrapText ? TextWrapping.Wrap : TextWrapping.NoWrap;
            VerticalAlignment = column.VerticalAlignment == SuperlistView.VerticalAlignment.Top
                ? System.Windows.VerticalAlignment.Top
                : System.Windows.VerticalAlignment.Center;
            if (column.ColumnItemFontColorAccessor != null)
                Foreground = new SolidColorBrush(column.ColumnItemFontColorAccessor(row.Item));
            else
                ClearValue(ForegroundProperty);
            if (column.BackgroundColorMode != Column.CellBackgroundColorMode.None && column.ColumnItemBackgroundColorAccessor != null)
                Background = new SolidColorBrush(column.ColumnItemBackgroundColorAccessor(row.Item));
            else
                ClearValue(BackgroundProperty);
        }
    }
}
