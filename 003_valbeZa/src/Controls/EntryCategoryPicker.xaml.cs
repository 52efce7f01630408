/*
 * A category picker with keyword search. A search box sits above a list of rows. With an empty
 * query the list shows the special lines followed by all categories. With a query it shows only
 * the category hits, each tagged with its matched keyword. Fill and SetSpecials store the lists
 * and rebuild the rows through ShowLines, which also resets each category's MatchedKeyword and
 * selects the first row. Arrow and page keys in the search box move the selection while focus
 * stays in the box. Enter or a click raises Chosen with the row object, and Escape raises
 * Cancelled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using calraFen;
using calraFen.Categorizing;
using calraFen.Controls;
using static calraFen.Data;
using calraFen.Logic;
using calraFen.ViewModels;
using valbeZa.ViewModels;
using SuperlistView;
using Color = System.Windows.Media.Color;
using Res = valbeZa.Properties.Resources;

namespace valbeZa.Controls;

/// <summary>
/// Kategorieauswahl mit Stichwortsuche: das Suchfeld oben, die Zeilen darunter. Ohne Suchtext stehen
/// die Sondereinträge vor den Kategorien; mit Suchtext nur die Treffer der Kategoriesuche, jeweils mit
/// dem gefundenen Stichwort. Auswählen und Abbrechen melden sich über <see cref="Chosen"/> und
/// <see cref="Cancelled"/>.
/// </summary>
public partial class EntryCategoryPicker : UserControl
{

    public EntryCategoryPicker()
    {
        InitializeComponent();
        // The selector gets this control so it can look up the row templates among this control's
        // resources.
        list.ItemTemplateSelector = new LineTemplates(this);
    }

    /// <summary>Eine gewählte Zeile: die Sondereinträge als ListItemViewModel, Kategorien als bralevoComboBoxItem.</summary>
    public event Action<object>? Chosen;
    public event Action? Cancelled;

    IReadOnlyList<ListItemViewModel> _specials = Array.Empty<ListItemViewModel>();
    IReadOnlyList<bralevoComboBoxItem> _categories = Array.Empty<bralevoComboBoxItem>();

    /// <summary>Setzt die Einträge. Ein eingetragener Suchtext wird geleert.</summary>
    public void Fill(IReadOnlyList<ListItemViewModel> specials, IReadOnlyList<bralevoComboBoxItem> categories)
    {
        _specials = specials;
        _categories = categories;
        // With a query present, return skips ShowLines here; the rebuild relies on the cleared
        // text reaching Search_TextChanged.
        if (search.Text.Length > 0)
        {
            search.Text = "";
            return;
        }
        ShowLines();
    }

    public void SetSpecials(IReadOnlyList<ListItemViewModel> specials)
    {
        _specials = specials;
        // The rows are rebuilt only without a query, since a search result shows no special lines
        // anyway; whitespace-only text counts as no query.
        if (search.Text.Trim().Length == 0)
            ShowLines();
    }

    public void FocusSearch() => Keyboard.Focus(search);

    void ShowLines()
    {
        var query = search.Text.Trim();
        // The hint checks the raw text, so a lone space hides the hint while the list still shows
        // every row.
        searchHint.Visibility = search.Text.Length == 0 ? Visibility.Visible : Visibility.Collapsed;
        // Keywords from a previous search are cleared so they are not shown again when the query
        // is empty or no longer matches.
        foreach (var category in _categories)
            category.MatchedKeyword = null;

        if (query.Length == 0)
        {
            list.ItemsSource = _specials.Cast<object>().Concat(_categories).ToList();
        }
        else
        {
            var hits = CategorySearch.Find(_categories, query,
                c => c.FullName, c => c.Keywords);
            foreach (var hit in hits)
                hit.Item.MatchedKeyword = hit.Keyword;
            list.ItemsSource = hits.Select(h => (object)h.Item).ToList();
        }
        // An empty list gets index -1, so Enter in either handler raises nothing.
        list.SelectedIndex = list.Items.Count > 0 ? 0 : -1;
    }

    void Search_TextChanged(object sender, TextChangedEventArgs e) => ShowLines();

    void Search_PreviewKeyDown(object sender, KeyEventArgs e)
    {
        switch (e.Key)
        {
            case Key.Down: Mark(list.SelectedIndex + 1); e.Handled = true; break;
            case Key.Up: Mark(list.SelectedIndex - 1); e.Handled = true; break;
            // Page keys jump by ten rows; with 25 rows and row 20 selected, PageDown asks for 30
            // and Mark clamps it to 24.
            case Key.PageDown: Mark(list.SelectedIndex + 10); e.Handled = true; break;
            case Key.PageUp: Mark(list.SelectedIndex - 10); e.Handled = true; break;
            case Key.Enter:
                if (list.SelectedItem != null)
                    Chosen?.Invoke(list.SelectedItem);
                e.Handled = true;
                break;
            case Key.Escape:
                Cancelled?.Invoke();
                e.Handled = true;
                break;
        }
    }

    void List_PreviewKeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Enter && list.SelectedItem != null)
        {
            Chosen?.Invoke(list.SelectedItem);
            e.Handled = true;
        }
        else if (e.Key == Key.Escape)
        {
            Cancelled?.Invoke();
            e.Handled = true;
        }
    }

    void List_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
        // Walks up from the clicked element and stops at the list itself, so clicks on empty list
        // space or the scroll bar find no ListBoxItem and raise nothing.
        for (DependencyObject element = e.OriginalSource as DependencyObject;
             element != null && element != list;
             element = ParentOf(element))
            if (element is ListBoxItem clicked)
            {
                Chosen?.Invoke(clicked.DataContext);
                e.Handled = true;
                return;
            }
    }

    void Mark(int index)
    {
        if (list.Items.Count == 0)
            return;
        // The early return guarantees Count - 1 is at least 0, so the clamp range is valid.
        list.SelectedIndex = Math.Clamp(index, 0, list.Items.Count - 1);
        list.ScrollIntoView(list.SelectedItem);
    }

    /// <summary>Der nächste Vorfahr — über den visuellen Baum, wo möglich, sonst über den logischen.</summary>
    static DependencyObject? ParentOf(DependencyObject element) => element is Visual
        ? VisualTreeHelper.GetParent(element)
        : LogicalTreeHelper.GetParent(element);

    /// <summary>Wählt die Vorlage je Zeile: Sondereinträge und Kategorien haben je eine eigene Ressource.</summary>
    private sealed class LineTemplates : DataTemplateSelector
    {
        readonly FrameworkElement _owner;
        public LineTemplates(FrameworkElement owner) => _owner = owner;

        /// <summary>
        /// Objects of any other type fall back to the base selector's template.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container) => item switch
        {
            ListItemViewModel => (DataTemplate)_owner.FindResource("CategoryItemTemplateWithIcon"),
            bralevoComboBoxItem => (DataTemplate)_owner.FindResource("CategoryComboBoxItemTemplate"),
            _ => base.SelectTemplate(item, container)
        };
    }
}
