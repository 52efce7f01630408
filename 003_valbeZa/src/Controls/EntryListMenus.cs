using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using calraFen;
using calraFen.Analytics;
using calraFen.Categorizing;
using calraFen.Controls;
using static calraFen.Data;
using calraFen.Logic;
using calraFen.ViewModels;
using valbeZa.Properties;
using valbeZa.ViewModels;
using SuperlistView;
using Color = System.Windows.Media.Color;
using Res = valbeZa.Properties.Resources;

namespace valbeZa.Controls;

/// <summary>
/// Buchungsliste: Kontextmenü und Kategorieauswahl. Rechtsklick auf eine Zeile öffnet, was mit den
/// gewählten Buchungen geht — bearbeiten nur bei einer, duplizieren, die Kategorieauswahl, prüfen,
/// Umbuchungen umwandeln, Regel anlegen nur bei einer, löschen am Ende. In der Kategoriespalte öffnet
/// der Rechtsklick gleich die Kategorieauswahl. Die Zeilen der Auswahl zeigt <see cref="EntryCategoryPicker"/>.
/// </summary>
internal sealed class EntryListMenus
{
    readonly ListControl _list;
    readonly MainViewModel _viewModel;
    readonly ContextMenu _menu = new ContextMenu();
    readonly EntryCategoryPicker _picker = new EntryCategoryPicker();
    readonly Popup _popup;
    Point _menuAt;
    bool _returnFocus;

    public EntryListMenus(ListControl list, MainViewModel viewModel)
    {
        _list = list;
        _viewModel = viewModel;
        // With StaysOpen false, a click outside closes the popup.
        _popup = new Popup
        {
            Child = _picker,
            StaysOpen = false,
            AllowsTransparency = true,
            PlacementTarget = list
        };
        _picker.Chosen += Choose;
        _picker.Cancelled += () =>
        {
            _returnFocus = true;
            _popup.IsOpen = false;
        };
        _popup.Opened += (s, e) =>
            _picker.Dispatcher.BeginInvoke(new Action(_picker.FocusSearch), System.Windows.Threading.DispatcherPriority.Input);
        _popup.Closed += (s, e) =>
        {
            // nach dem Schließen keine Aktualisierung der Sonderzeilen mehr
            _viewModel.PropertyChanged -= ViewModel_PropertyChanged;
            // Only choosing or cancelling sets the flag. When the popup closes through a click
            // outside it, focus stays where that click put it.
            if (_returnFocus)
                FocusSelectedRow();
            _returnFocus = false;
        };

        list.ContextMenu = _menu;
        list.ContextMenuOpening += List_ContextMenuOpening;
        // die Stelle des Kontextmenüs; dort öffnet die Kategorieauswahl aus dem Menü
        _menu.Opened += (s, e) => _menuAt = _list.PointFromScreen(_menu.PointToScreen(new Point(0, 0)));

        // Rows that lost their transfer status get their category cell redrawn.
        AutoCategorizer.TransfersLost += lost =>
            EntriesListHelper.RedrawCategory(lost.Select(r => r.ID));
    }

    /// <summary>
    /// Rechtsklick öffnet das Kontextmenü; in der Kategoriespalte einer Buchung öffnet statt dessen die
    /// Kategorieauswahl an der Maus. Außerhalb der Zeilen oder ohne gewählte Buchung bleibt der
    /// Rechtsklick ganz aus.
    /// </summary>
    void List_ContextMenuOpening(object sender, ContextMenuEventArgs e)
    {
        var here = e.OriginalSource as DependencyObject;
        // Both cursor values are -1 when the menu is opened by keyboard. Only a mouse opening is
        // checked against the rows and the category column.
        var onRow = e.CursorLeft >= 0 || e.CursorTop >= 0;
        if (onRow && (here == null || FindAncestor<ListViewItem>(here) == null))
        {
            e.Handled = true;
            return;
        }
        var rows = _viewModel.SelectedEntries;
        if (rows.Count == 0)
        {
            e.Handled = true;
            return;
        }
        if (onRow)
        {
            var cell = _list.CellAt(Mouse.GetPosition(_list));
            // Only entries with an empty Type open the picker from the category column. Others get
            // the regular menu.
            if (cell != null && IsCategoryColumn(cell.Column) && EntriesListHelper.AsEntry(cell.Item) is { Type: "" })
            {
                e.Handled = true;
                OpenPicker(null);
                return;
            }
        }
        FillMenu(rows);
    }

    void FillMenu(IReadOnlyList<EntriesRow> rows)
    {
        // The menu is rebuilt on every opening, since its items depend on the current selection.
        _menu.Items.Clear();
        var single = rows.Count == 1;
        if (single)
            Add(Res.Edit, "Edit", _viewModel.EditCommand);
        Add(Res.Duplicate, "Copy", _viewModel.DuplicateCommand);
        // The item appears if at least one selected row has an empty Type.
        if (rows.Any(r => r.Type == ""))
        {
            var setCategory = Item(Res.SetCategoryMenu, "Categories");
            // _menuAt is taken when the menu opens, so the picker appears where the menu stood.
            setCategory.Click += (s, e) => OpenPicker(_menuAt);
            _menu.Items.Add(setCategory);
        }
        Add(Res.Verify, "verify", _viewModel.VerifyCommand);
        Add(Res.ConvertTransfers, "exchange", _viewModel.ConvertTransfersCommand);
        if (single)
            Add(Res.CreateRule, "Rules", _viewModel.CreateRuleCommand);
        _menu.Items.Add(new Separator());
        Add(Res.Delete, "Delete", _viewModel.DeleteCommand);
    }

    void Add(string header, string icon, ICommand command)
    {
        var item = Item(header, icon);
        item.Command = command;
        _menu.Items.Add(item);
    }

    static MenuItem Item(string header, string icon) => new MenuItem
    {
        Header = header,
        Icon = new Image { Source = new BitmapImage(new Uri($"pack://application:,,,/RibbonIcons/16px/{icon}.png")), Width = 16, Height = 16 }
    };

    /// <summary>Öffnet die Kategorieauswahl für die gewählten Buchungen: an der gegebenen Stelle der
    /// Liste, ohne Stelle an der Maus.</summary>
    void OpenPicker(Point? atList)
    {
        var rows = _viewModel.SelectedEntries;
        if (rows.Count == 0)
            return;
        // Transfer status is rechecked before the special lines are built from it. The affected
        // rows get their category cell redrawn.
        EntriesListHelper.RedrawCategory(EntryActions.RecheckTransfers(rows).Select(r => r.ID));

        var categories = new List<bralevoComboBoxItem>();
        bralevoCategoryListControlHelper.FillComboBox(categories, false, false);
        _picker.Fill(SpecialLines(rows), categories);

        if (atList is Point p)
        {
            _popup.Placement = PlacementMode.Relative;
            _popup.HorizontalOffset = p.X;
            _popup.VerticalOffset = p.Y;
        }
        else
        {
            // Offsets are reset so values from an earlier relative placement do not shift the
            // popup away from the mouse.
            _popup.Placement = PlacementMode.MousePoint;
            _popup.HorizontalOffset = 0;
            _popup.VerticalOffset = 0;
        }
        // ändert sich der Vorschlag, werden die Sonderzeilen neu gesetzt
        _viewModel.PropertyChanged -= ViewModel_PropertyChanged;
        _viewModel.PropertyChanged += ViewModel_PropertyChanged;
        _popup.IsOpen = true;
    }

    IReadOnlyList<ListItemViewModel> SpecialLines(IReadOnlyList<EntriesRow> rows)
    {
        var lines = new List<ListItemViewModel>();
        if (EntryActions.TransferLine(rows) is { } transfer)
            lines.Add(new ListItemViewModel("specialCategory_transfer", transfer));
        // The predicted line needs a single row, a non-empty predicted ID and a name.
        if (rows.Count == 1 && _viewModel.PredictedCategoryID != Guid.Empty &&
            _viewModel.PredictedCategoryName is { } predicted)
            lines.Add(new ListItemViewModel("specialCategory_predict", predicted));
        if (rows.Any(EntryActions.CanConfirmCategory))
            lines.Add(new ListItemViewModel("specialCategory_confirm", Res.CategoryConfirm));
        if (rows.Any(EntryActions.CanRemoveCategory))
            lines.Add(new ListItemViewModel("specialCategory_none", Res.CategoryNone));
        return lines;
    }

    void ViewModel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Updates only while the picker is open.
        if (e.PropertyName == nameof(MainViewModel.PredictedCategoryID) && _popup.IsOpen)
            _picker.SetSpecials(SpecialLines(_viewModel.SelectedEntries));
    }

    /// <summary>Taste oder Klick in der Auswahl: Kategorie zuweisen oder Sonderzeile ausführen; danach
    /// kehrt der Fokus zur gewählten Zeile zurück.</summary>
    void Choose(object line)
    {
        // The flag is set before closing, so the Closed handler returns focus to the selected row.
        _returnFocus = true;
        _popup.IsOpen = false;
        switch (line)
        {
            case ListItemViewModel special:
                switch (special.Group)
                {
                    case "specialCategory_transfer": _viewModel.MakeTransfersOfSelection(); break;
                    // A predicted category is stored as a suggestion, a picked one as manual.
                    case "specialCategory_predict": _viewModel.SetCategoryOfSelection(_viewModel.PredictedCategoryID, CategoryWay.Suggestion); break;
                    case "specialCategory_confirm": _viewModel.ConfirmCategoriesOfSelection(); break;
                    case "specialCategory_none": _viewModel.RemoveCategoriesOfSelection(); break;
                }
                break;
            case bralevoComboBoxItem category:
                _viewModel.SetCategoryOfSelection(category.ID, CategoryWay.Manual);
                break;
        }
    }

    /// <summary>Die Spalte, in der der Kategoriename steht.</summary>
    static bool IsCategoryColumn(Column column) =>
        column.Name == calraFen.Global.dataStorage.Entries.CategoryNameColumn.ColumnName;

    /// <summary>Gibt der Zeile mit der gewählten Buchung den Fokus.</summary>
    void FocusSelectedRow()
    {
        // Only rows present in the visual tree are found. If no selected row is among them, focus
        // stays where it is.
        var row = FindDescendants<ListViewItem>(_list).FirstOrDefault(r => r.IsSelected);
        row?.Focus();
    }

    /// <summary>Der nächste Vorfahre des Typs — über den visuellen Baum, wo möglich, sonst über den logischen.</summary>
    static T? FindAncestor<T>(DependencyObject element) where T : DependencyObject
    {
        // The start element itself counts, so a ListViewItem returns itself.
        for (var current = element; current != null;
             current = current is Visual ? VisualTreeHelper.GetParent(current) : LogicalTreeHelper.GetParent(current))
            if (current is T match)
                return match;
        return null;
    }

    /// <summary>Die Nachfahren des Typs im visuellen Baum.</summary>
    static IEnumerable<T> FindDescendants<T>(DependencyObject parent) where T : DependencyObject
    {
        // Depth-first, each parent before its children.
        var count = VisualTreeHelper.GetChildrenCount(parent);
        for (var i = 0; i < count; i++)
        {
            var child = VisualTreeHelper.GetChild(parent, i);
            if (child is T match)
                yield return match;
            foreach (var descendant in FindDescendants<T>(child))
                yield return descendant;
        }
    }
}
