/*
 * Shows a text box with a popup list of string suggestions. The list comes either from Provider,
 * whose results are used as returned, or from SuggestionsSource, which is filtered here by
 * FilterMode; both are capped at MaxSuggestions. PART_TextBox_TextChanged rebuilds the list after
 * edits. Arrow keys move the highlight and copy the item into the box, Enter, Tab or a mouse click
 * accept it, and Escape closes the popup; Enter with the popup closed raises Submit. With a
 * MultiValueSeparator set, filtering and replacing act only on the segment under the caret. The
 * _internalTextChange flag lets Text and the inner TextBox mirror each other without echoing
 * writes back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;

namespace valbeZa.Controls
{
    public partial class KorAutocompleteTextBox : UserControl
    {
        /// <summary>
        /// Two-way by default, so a binding receives what the user types; OnTextChangedStatic
        /// copies changes made from outside into PART_TextBox.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register(
                nameof(Text),
                typeof(string),
                typeof(KorAutocompleteTextBox),
                new FrameworkPropertyMetadata(
                    "",
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnTextChangedStatic));

        // DependencyProperty für die Datenquelle der Vorschläge
        public static readonly DependencyProperty SuggestionsSourceProperty =
            DependencyProperty.Register(
                nameof(SuggestionsSource),
                typeof(IEnumerable),
                typeof(KorAutocompleteTextBox),
                new PropertyMetadata(null, OnSuggestionsSourceChanged));

        /// <summary>
        /// Upper bound on listed items, applied with Take to Provider results and SuggestionsSource
        /// matches alike; the default is 15.
        /// </summary>
        public static readonly DependencyProperty MaxSuggestionsProperty =
            DependencyProperty.Register(
                nameof(MaxSuggestions),
                typeof(int),
                typeof(KorAutocompleteTextBox),
                new PropertyMetadata(15));

        /// <summary>
        /// Only StartsWith selects prefix matching; every other value uses the case-insensitive
        /// substring match at the end of GetSuggestions.
        /// </summary>
        public static readonly DependencyProperty FilterModeProperty =
            DependencyProperty.Register(
                nameof(FilterMode),
                typeof(FilterMode),
                typeof(KorAutocompleteTextBox),
                new PropertyMetadata(FilterMode.Contains));

        /// <summary>
        /// Null or empty keeps single-value behaviour; any other string turns on segment-wise
        /// filtering and replacement.
        /// </summary>
        public static readonly DependencyProperty MultiValueSeparatorProperty =
            DependencyProperty.Register(
                nameof(MultiValueSeparator),
                typeof(string),
                typeof(KorAutocompleteTextBox),
                new PropertyMetadata(null));

        /// <summary>
        /// Raised around every write the control makes to the text, so the change handlers neither
        /// copy the value back between Text and PART_TextBox nor rebuild the suggestions.
        /// </summary>
        private bool _internalTextChange;
        /// <summary>
        /// Highlighted row in PART_SuggestionList, or -1 when nothing is highlighted; SelectNext
        /// and SelectPrevious step from this value.
        /// </summary>
        private int _selectedIndex = -1;
        /// <summary>
        /// True between an arrow key in the text box and the deferred SelectCurrentItemIntoTextBox,
        /// so copying the highlighted item into the box does not rebuild the list being navigated.
        /// </summary>
        private bool _isNavigationKeyPressed;

        public KorAutocompleteTextBox()
        {
            // PART_TextBox exists only after InitializeComponent, so the subscription below must
            // follow it.
            InitializeComponent();

            // Event-Handler vom TextBox-Element
            PART_TextBox.TextChanged += (s, e) =>
            {
                if (_internalTextChange) return;
                // SetCurrentValue changes Text without replacing a binding set on it, which plain
                // assignment would do.
                SetCurrentValue(TextProperty, PART_TextBox.Text);
            };
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        /// <summary>
        /// Die Datenquelle für Vorschläge.
        /// Die Einträge müssen Strings sein.
        /// </summary>
        public IEnumerable? SuggestionsSource
        {
            get => (IEnumerable?)GetValue(SuggestionsSourceProperty);
            set => SetValue(SuggestionsSourceProperty, value);
        }

        /// <summary>
        /// Alternative zu <see cref="SuggestionsSource"/>. Wenn gesetzt, werden Vorschläge
        /// über <see cref="IKorSuggestionProvider.GetSuggestions"/> geladen.
        /// </summary>
        public IKorSuggestionProvider? Provider { get; set; }

        public int MaxSuggestions
        {
            get => (int)GetValue(MaxSuggestionsProperty);
            set => SetValue(MaxSuggestionsProperty, value);
        }

        public FilterMode FilterMode
        {
            get => (FilterMode)GetValue(FilterModeProperty);
            set => SetValue(FilterModeProperty, value);
        }

        /// <summary>
        /// Wenn gesetzt (z. B. ", "), verhält sich das Feld wie ein Mehrfachwert-Feld:
        /// Vorschläge beziehen sich auf das Segment an der Cursorposition.
        /// </summary>
        public string? MultiValueSeparator
        {
            get => (string?)GetValue(MultiValueSeparatorProperty);
            set => SetValue(MultiValueSeparatorProperty, value);
        }

        /// <summary>
        /// Wird gefeuert, wenn der Benutzer bei geschlossener Vorschlagsliste die Eingabetaste im Textfeld drückt (z. B. Suche auslösen).
        /// </summary>
        public event EventHandler? Submit;

        private static void OnTextChangedStatic(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = (KorAutocompleteTextBox)d;
            if (ctrl._internalTextChange) return;

            // A null value is shown as an empty string. The box is written only when it differs,
            // so a value that round-trips from the box does not jump the caret, which otherwise
            // goes to the end.
            var newValue = e.NewValue as string ?? "";
            if (ctrl.PART_TextBox.Text != newValue)
            {
                ctrl._internalTextChange = true;
                ctrl.PART_TextBox.Text = newValue;
                ctrl.PART_TextBox.SelectionStart = newValue.Length;
                ctrl._internalTextChange = false;
            }
        }

        private static void OnSuggestionsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Wird aufgerufen, wenn die Datenquelle geändert wird.
        }

        private void PART_TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (_internalTextChange) return;
            if (_isNavigationKeyPressed) return; // Überspringen bei Pfeiltasten-Navigation
            RefreshSuggestions();
        }

        private void PART_TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Popup ist geschlossen: Enter feuert Submit
            if (!PART_Popup.IsOpen)
            {
                // With no subscriber, Enter stays unhandled and reaches the TextBox as usual.
                if (e.Key == Key.Enter && Submit != null)
                {
                    Submit(this, EventArgs.Empty);
                    e.Handled = true;
                }
                return;
            }

            // Hier behandeln wir Pfeiltasten, Enter und Escape
            switch (e.Key)
            {
                case Key.Down:
                    if (SelectNext())
                    {
                        // The copy into the box is queued at ContextIdle, after this key event and
                        // the list selection have been processed. The flag keeps the resulting
                        // text change from refreshing the list until SelectCurrentItemIntoTextBox
                        // clears it.
                        _isNavigationKeyPressed = true;
                        e.Handled = true;
                        Dispatcher.BeginInvoke(new Action(SelectCurrentItemIntoTextBox), System.Windows.Threading.DispatcherPriority.ContextIdle);
                    }
                    break;

                case Key.Up:
                    if (SelectPrevious())
                    {
                        _isNavigationKeyPressed = true;
                        e.Handled = true;
                        Dispatcher.BeginInvoke(new Action(SelectCurrentItemIntoTextBox), System.Windows.Threading.DispatcherPriority.ContextIdle);
                    }
                    break;

                case Key.Enter:
                // Tab is consumed as well, so accepting a suggestion keeps focus in the box
                // instead of moving it on.
                case Key.Tab:
                    AcceptSelection();
                    e.Handled = true;
                    break;

                case Key.Escape:
                    // Closes without touching the text, so whatever the arrow keys copied in
                    // stays.
                    PART_Popup.IsOpen = false;
                    _selectedIndex = -1;
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// Handles the same keys when focus is in the list itself, but copies the highlighted item
        /// at once rather than deferring it, and Escape hands focus back to PART_TextBox.
        /// </summary>
        private void PART_SuggestionList_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Auch hier behandeln wir Pfeiltasten, Enter und Escape für die Vorschlagsliste
            switch (e.Key)
            {
                case Key.Down:
                    if (SelectNext())
                    {
                        e.Handled = true;
                        SelectCurrentItemIntoTextBox();
                    }
                    break;

                case Key.Up:
                    if (SelectPrevious())
                    {
                        e.Handled = true;
                        SelectCurrentItemIntoTextBox();
                    }
                    break;

                case Key.Enter:
                case Key.Tab:
                    AcceptSelection();
                    e.Handled = true;
                    break;

                case Key.Escape:
                    PART_Popup.IsOpen = false;
                    _selectedIndex = -1;
                    PART_TextBox.Focus();
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// Previews the highlighted item. In multi-value mode it replaces only the caret's segment,
        /// without adding a separator; otherwise it replaces the whole text. It clears
        /// _isNavigationKeyPressed even when no string item is selected.
        /// </summary>
        private void SelectCurrentItemIntoTextBox()
        {
            if (PART_SuggestionList.SelectedItem is string selectedItem)
            {
                // Mehrfachwert-Modus: nur das aktuelle Segment anpassen
                if (ApplySelectionToSegment(selectedItem, addSeparatorAfter: false))
                {
                    _internalTextChange = false; // Erlaubt weitere Änderungen am Text
                }
                else
                {
                    // Text is assigned while the flag is up, so OnTextChangedStatic returns early;
                    // that is why PART_TextBox is written here directly and the caret moved to the
                    // end.
                    _internalTextChange = true;
                    Text = selectedItem;
                    PART_TextBox.Text = selectedItem;
                    PART_TextBox.SelectionStart = selectedItem.Length;
                    _internalTextChange = false;
                }
            }
            _isNavigationKeyPressed = false;
        }

        

        private void PART_TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Beim Fokus: Vorschläge anzeigen, falls bereits Text vorhanden
            if (!string.IsNullOrWhiteSpace(PART_TextBox.Text))
            {
                RefreshSuggestions();
            }
        }

        private void PART_TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // Popup verzögert schließen. Sonst schließt es bereits beim Klick auf einen Vorschlag,
            // bevor MouseLeftButtonUp ausgewertet wird, und der Text fehlt in der Suche.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // By Input priority focus has already moved, so a click that put focus in the list
                // or popup keeps it open.
                if (!PART_SuggestionList.IsKeyboardFocusWithin && !PART_Popup.IsKeyboardFocusWithin)
                    PART_Popup.IsOpen = false;
            }), DispatcherPriority.Input);
        }

        private void PART_SuggestionList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared selection (-1), as when the item source is replaced, is ignored, so only
            // RefreshSuggestions, AcceptSelection and Escape reset _selectedIndex to -1.
            if (PART_SuggestionList.SelectedIndex >= 0)
            {
                _selectedIndex = PART_SuggestionList.SelectedIndex;
            }
        }

        private void PART_SuggestionList_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Accepts whichever item is selected when the button is released.
            AcceptSelection();
        }

        // Hilfsmethode: Vorschlagsliste aktualisieren (Suggestions)
        private void RefreshSuggestions()
        {
            // Rebuilds the list for the current filter and highlights the first row, so Enter or
            // Tab can accept it without any arrow key.
            var filter = GetFilterForSuggestions();
            var suggestions = GetSuggestions(filter);

            PART_SuggestionList.ItemsSource = suggestions;
            _selectedIndex = -1;

            // Popup: im normalen Feld nur bei nicht leerem Filter; im Mehrfachwert-Feld
            // auch bei leerem Segment
            var separator = MultiValueSeparator;
            bool isMultiValue = !string.IsNullOrEmpty(separator);
            // In a single-value box cleared to empty, the filter is "" and the popup closes even
            // though GetSuggestions returned items; in a multi-value box an empty segment opens
            // the unfiltered list.
            if (suggestions.Count > 0 && (!string.IsNullOrEmpty(filter) || isMultiValue))
            {
                PART_Popup.IsOpen = true;
                PART_SuggestionList.SelectedIndex = 0;
                _selectedIndex = 0;
                PART_SuggestionList.ScrollIntoView(PART_SuggestionList.SelectedItem);
            }
            else
            {
                PART_Popup.IsOpen = false;
            }
        }

        /// <summary>
        /// Liefert den Filter-String für die Vorschläge.
        /// Im Normalmodus: gesamter Text.
        /// Im Multi-Value-Modus: nur das aktuelle Segment bis zur Cursorposition.
        /// </summary>
        private string GetFilterForSuggestions()
        {
            // Example with separator ", " and text "ab, cd": the segments are "ab" and "cd". Caret
            // 6 lies in segment 1, which starts at 4, so posInSegment is 2 and the filter is "cd".
            // Caret 3, inside the separator, maps to segment 1 with posInSegment -1 and gives "".
            var separator = MultiValueSeparator;
            if (string.IsNullOrEmpty(separator))
            {
                return PART_TextBox?.Text ?? "";
            }

            var fullText = PART_TextBox?.Text ?? "";
            var cursorPos = PART_TextBox?.SelectionStart ?? 0;

            var segments = fullText.Split(new[] { separator }, StringSplitOptions.None);
            var segmentIndex = GetSegmentIndexFromPosition(segments, separator, cursorPos);
            var lengthToStart = GetLengthToSegment(segments, separator, segmentIndex);
            var posInSegment = cursorPos - lengthToStart;

            if (segmentIndex < segments.Length && posInSegment >= 0 && posInSegment <= segments[segmentIndex].Length)
            {
                // Only text left of the caret counts, so for the segment "cat" with the caret
                // after "ca" the filter is "ca"; Trim drops the space typed after a separator such
                // as ",".
                return segments[segmentIndex].Substring(0, posInSegment).Trim();
            }
            return "";
        }

        /// <summary>
        /// Gibt den Index des Segments zurück, in dem die Position liegt.
        /// Positionen innerhalb eines Trennzeichens zählen zum folgenden Segment.
        /// </summary>
        private static int GetSegmentIndexFromPosition(string[] arr, string separator, int pos)
        {
            // acc is the start offset of segment i, and a position equal to a segment's end still
            // belongs to it. With "ab, cd" and ", ", position 2 gives 0 and positions 3 to 6 give
            // 1. Positions past the text fall to the last segment, and an empty array gives 0.
            int acc = 0;
            for (int i = 0; i < arr.Length; i++)
            {
                var segmentEnd = acc + arr[i].Length;
                if (pos <= segmentEnd)
                {
                    return i;
                }
                acc = segmentEnd + separator.Length;
            }
            return Math.Max(0, arr.Length - 1);
        }

        private static int GetLengthToSegment(string[] arr, string separator, int index)
        {
            // Offset where segment index starts: each earlier segment plus one separator. For "ab"
            // and "cd" with ", " and index 1 this is 2 + 2 = 4; an index past the array stops at
            // its length.
            int acc = 0;
            for (int i = 0; i < index && i < arr.Length; i++)
            {
                acc += arr[i].Length + separator.Length;
            }
            return acc;
        }

        private List<string> GetSuggestions(string filter)
        {
            IEnumerable<string>? allSuggestions;

            // Provider takes precedence over SuggestionsSource. Its results get no FilterMode
            // filtering here, only a cast to string and the MaxSuggestions cap, and a null result
            // becomes an empty list.
            if (Provider != null)
            {
                var raw = Provider.GetSuggestions(filter);
                allSuggestions = raw?.Cast<string>();
                if (allSuggestions == null)
                    allSuggestions = Enumerable.Empty<string>();

                return allSuggestions.Take(MaxSuggestions).ToList();
            }

            // Cast throws InvalidCastException on a non-string entry when ToList enumerates; null
            // entries pass the cast and the Where drops them.
            allSuggestions = SuggestionsSource?.Cast<string>().Where(s => s != null)?.ToList();
            if (allSuggestions == null)
                allSuggestions = new List<string>();

            var list = allSuggestions.ToList();

            if (list.Count == 0)
                return new List<string>();

            // A blank or whitespace filter lists the first MaxSuggestions entries in source order.
            if (string.IsNullOrWhiteSpace(filter))
            {
                return list.Take(MaxSuggestions).ToList();
            }

            // Both modes compare ordinally and ignore case: for "ber", StartsWith keeps "Bern",
            // while the substring match also keeps "Oberst".
            if (FilterMode == FilterMode.StartsWith)
            {
                return list
                    .Where(s => s.StartsWith(filter, StringComparison.OrdinalIgnoreCase))
                    .Take(MaxSuggestions)
                    .ToList();
            }

            return list
                .Where(s => s.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0)
                .Take(MaxSuggestions)
                .ToList();
        }

        /// <summary>
        /// Moves down and stops at the last row, so from -1 it lands on 0. It returns false on an
        /// empty list, and the caller then leaves the key unhandled.
        /// </summary>
        private bool SelectNext()
        {
            int count = PART_SuggestionList.Items?.Count ?? 0;
            if (count == 0) return false;

            _selectedIndex = Math.Min(_selectedIndex + 1, count - 1);
            PART_SuggestionList.SelectedIndex = _selectedIndex;
            PART_SuggestionList.ScrollIntoView(PART_SuggestionList.SelectedItem);
            return true;
        }

        /// <summary>
        /// Moves up and stops at row 0, so from -1 or 0 it stays on 0.
        /// </summary>
        private bool SelectPrevious()
        {
            int count = PART_SuggestionList.Items?.Count ?? 0;
            if (count == 0) return false;

            _selectedIndex = Math.Max(_selectedIndex - 1, 0);
            PART_SuggestionList.SelectedIndex = _selectedIndex;
            PART_SuggestionList.ScrollIntoView(PART_SuggestionList.SelectedItem);
            return true;
        }

        /// <summary>
        /// Commits the selected item. In multi-value mode it appends the separator so the next
        /// value can be typed. The popup closes and the highlight resets even when nothing is
        /// selected.
        /// </summary>
        private void AcceptSelection()
        {
            if (PART_SuggestionList.SelectedItem is string selectedItem)
            {
                bool applied = ApplySelectionToSegment(selectedItem, addSeparatorAfter: true);
                if (!applied)
                {
                    _internalTextChange = true;
                    Text = selectedItem;
                    PART_TextBox.Text = selectedItem;
                    PART_TextBox.SelectionStart = selectedItem.Length;
                    _internalTextChange = false;
                }
            }
            PART_Popup.IsOpen = false;
            _selectedIndex = -1;
        }

        /// <summary>
        /// Im Mehrfachwert-Modus: ersetzt nur das Segment mit dem Cursor durch den Vorschlag
        /// (mit Leerzeichen davor falls nicht das erste). Gibt true zurück, wenn gehandhabt.
        /// </summary>
        private bool ApplySelectionToSegment(string selected, bool addSeparatorAfter)
        {
            var separator = MultiValueSeparator;
            if (string.IsNullOrEmpty(separator)) return false;

            var fullText = PART_TextBox?.Text ?? "";
            var cursorPos = PART_TextBox?.SelectionStart ?? 0;

            // StringSplitOptions.None keeps empty segments, so offsets built from them line up
            // with positions in fullText.
            var segments = fullText.Split(new[] { separator }, StringSplitOptions.None).ToList();
            var arr = segments.ToArray();
            var segmentIndex = GetSegmentIndexFromPosition(arr, separator, cursorPos);

            while (segments.Count <= segmentIndex)
                segments.Add("");

            // A space is added before non-first segments only when the separator does not end in
            // whitespace. Example with "," and text "ab,c", caret 4, selection "cat": segment 1
            // becomes " cat,", the text becomes "ab, cat,", and the caret goes to 3 + 1 + 3 + 1 =
            // 8, the end.
            var prefix = segmentIndex > 0 && !char.IsWhiteSpace(separator[separator.Length - 1]) ? " " : "";
            // Only the last segment gets a new separator. For an inner segment, the existing
            // following separator is kept, and the caret lands just past it because newCursorPos
            // still adds separator.Length.
            segments[segmentIndex] = prefix + selected + (addSeparatorAfter && segmentIndex == segments.Count - 1 ? separator : "");
            var newText = string.Join(separator, segments);
            var lengthToSegment = GetLengthToSegment(segments.ToArray(), separator, segmentIndex);
            var newCursorPos = lengthToSegment + prefix.Length + selected.Length + (addSeparatorAfter ? separator.Length : 0);

            _internalTextChange = true;
            Text = newText;
            PART_TextBox.Text = newText;
            // The caret is clamped to the new text length in case the computed position runs past
            // the end.
            PART_TextBox.SelectionStart = Math.Min(newCursorPos, newText.Length);
            _internalTextChange = false;

            return true;
        }
    }
}
