using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using calraFen;
using calraFen.Controls;
using calraFen.Logic;

namespace valbeZa.Controls
{
    /// <summary>
    /// Combobox for selecting an account or category by its <see cref="bralevoComboBoxItem.ID"/>.
    /// While the user types, the drop-down list shows only the matching items.
    ///
    /// <code>
    ///   &lt;controls:WpfKorComboBox SelectedId="{Binding Category.ID}" AutoComplete="True"/&gt;
    /// </code>
    ///
    /// Call <see cref="FillComboBox()"/> to fill the list with categories, or set
    /// <see cref="ItemsSource"/> to a list of <see cref="bralevoComboBoxItem"/>s.
    /// </summary>
    public partial class WpfKorComboBox : UserControl
    {
        /// <summary>
        /// BindsTwoWayByDefault: a binding written without a Mode still pushes the user's choice
        /// back to its source.
        /// </summary>
        public static readonly DependencyProperty SelectedIdProperty =
            DependencyProperty.Register(nameof(SelectedId), typeof(Guid), typeof(WpfKorComboBox),
                new FrameworkPropertyMetadata(Guid.Empty,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnSelectedIdChanged));

        /// <summary>
        /// Gets or sets the ID of the selected item. Two way binding.
        /// </summary>
        public Guid SelectedId {
            get { return (Guid)GetValue(SelectedIdProperty); }
            set { SetValue(SelectedIdProperty, value); }
        }

        static void OnSelectedIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            var ctrl = (WpfKorComboBox)d;
            var id = (Guid)e.NewValue;
            // The selection already has this ID, so a value written by this control does not
            // select again and end a running search.
            if (ctrl.comboBox.SelectedItem is bralevoComboBoxItem item && item.ID == id)
                return;                      // Change caused by us
            // An empty ID clears the text only while something is selected; the Text setter then
            // writes Empty back.
            if (id == Guid.Empty) {
                if (ctrl.comboBox.SelectedItem != null)
                    ctrl.Text = "";          // hard reset
            } else
                ctrl.SelectItem(id);
        }

        bool _updating;

        bool _autoComplete = true;

        /// <summary>
        /// While the user typing in the <see cref="WpfKorComboBox"/> show the items that match
        /// the input. Enabled by default.
        /// </summary>
        /// <value>True to show matching items based on input.</value>
        public bool AutoComplete {
            get { return _autoComplete; }
            set { _autoComplete = value; }
        }

        bool _showCount;

        /// <summary>
        /// Gets or sets whether the count of items is shown.
        /// </summary>
        /// <value>True to show the count of items.</value>
        public bool ShowCount {
            get { return _showCount; }
            set { _showCount = value; }
        }

        double _listWidth = double.NaN;     // width of the drop-down list, measured in FixListWidth()

        public WpfKorComboBox() {
            InitializeComponent();
            comboBox.SelectedValuePath = "ID";
            Loaded += (s, e) => {
                // The ID can be bound before any items exist, and SelectItem returns early while
                // _all is null, so the selection is applied here.
                if (_all != null) {         // ItemsSource or FillComboBox already set
                    if (SelectedId != Guid.Empty)
                        SelectItem(SelectedId);
                    return;
                }
                FillComboBox();
                if (SelectedId != Guid.Empty)
                    SelectItem(SelectedId);
            };
            // A cached width of NaN means "not measured"; FixListWidth measures again on the next
            // open.
            comboBox.SizeChanged += (s, e) => _listWidth = double.NaN;   // width changed, recalculate
        }

        IEnumerable _all;                    // all items of the ComboBox

        #region Public Properties

        /// <summary>
        /// Like <see cref="ComboBox.ItemsSource"/>. Choose the items from a collection
        /// of your choice in the <see cref="WpfKorComboBox"/>. The items of the
        /// ComboBox must inherit from <see cref="bralevoComboBoxItem"/>.
        /// </summary>
        /// <value>The IEnumerable of items.</value>
        public IEnumerable ItemsSource {
            get {
                return _all;
            }
            set {
                // Runs before _all changes, so the search marks are cleared on the items that got
                // them.
                EndSearch();
                _all = value;
                _listWidth = double.NaN;
                comboBox.ItemsSource = value;
            }
        }

        /// <summary>
        /// Like <see cref="ComboBox.SelectedItem"/>. Select one of the items in the
        /// <see cref="WpfKorComboBox"/> and access the result. You can cast it to the
        /// type of <see cref="bralevoComboBoxItem"/> you added.
        /// </summary>
        /// <value>The selected item.</value>
        public object SelectedItem {
            get { return comboBox.SelectedItem; }
            set {
                EndSearch();
                comboBox.SelectedItem = value;
            }
        }

        /// <summary>
        /// Like <see cref="ComboBox.SelectedIndex"/>. Select an item from the
        /// <see cref="WpfKorComboBox"/> by it's zero-based index.
        /// </summary>
        /// <value>The selected index.</value>
        public int SelectedIndex {
            get { return comboBox.SelectedIndex; }
            set {
                EndSearch();
                comboBox.SelectedIndex = value;
            }
        }

        /// <summary>
        /// Like <see cref="ComboBox.Text"/>. Gets or sets the text of the editable text
        /// part of the <see cref="WpfKorComboBox"/>. Setting it ends a running search.
        /// </summary>
        /// <value>The text.</value>
        public String Text {
            get {
                return comboBox.Text;
            }
            set {
                EndSearch();
                // _updating keeps TextChanged from starting a search and SelectionChanged from
                // writing SelectedId; SelectedId is written once afterwards.
                _updating = true;
                try {
                    comboBox.Text = value;
                } finally {
                    _updating = false;
                }
                // SetCurrentValue keeps a binding on SelectedId in place, where SetValue would
                // replace it.
                SetCurrentValue(SelectedIdProperty, comboBox.SelectedItem is bralevoComboBoxItem item ? item.ID : Guid.Empty);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Fills the <see cref="WpfKorComboBox"/> with the available categories.
        ///
        /// <code>
        ///   myComboBox.FillComboBox()
        /// </code>
        /// </summary>
        public void FillComboBox() {
            FillComboBox(false, false);
        }

        public void FillComboBox(bool usedOnly) {
            FillComboBox(false, usedOnly);
        }

        /// <param name="parentsOnly">If set to <c>true</c> hide the subcategories.</param>
        /// <param name="usedOnly">If set to <c>true</c> only show categories that are already used.</param>
        public void FillComboBox(bool parentsOnly, bool usedOnly) {
            var categories = new System.Collections.ObjectModel.ObservableCollection<bralevoComboBoxItem>();
            bralevoCategoryListControlHelper.FillComboBox(categories, parentsOnly, usedOnly);
            ItemsSource = categories;
        }

        /// <summary>
        /// Selects the item with the given <see cref="Guid"/> value (<see cref="bralevoComboBoxItem.ID"/>).
        /// </summary>
        /// <param name="id">The ID to search for.</param>
        public void SelectItem(Guid id) {
            EndSearch();
            if (_all == null)            // ItemsSource not yet set (Loaded not yet run)
                return;
            // An item that is not a bralevoComboBoxItem throws here. An unknown ID leaves the
            // selection unchanged.
            foreach (bralevoComboBoxItem item in _all) {
                if (item.ID == id) {
                    comboBox.SelectedItem = item;
                    break;
                }
            }
        }

        public void BeginUpdate() {
        }

        public void EndUpdate() {
        }

        #endregion

        #region Search With Auto-Complete

        List<bralevoComboBoxItem> _matches;      // filtered items while a search is in progress, otherwise null

        /// <summary>
        /// Shows the drop-down list reduced to the entries containing what the user typed.
        /// </summary>
        void ShowMatches(string text) {
            // Input that is only whitespace ends the search and shows the full list again.
            if (text.Trim().Length == 0) {
                EndSearch();
                return;
            }
            var all = _all.Cast<bralevoComboBoxItem>().ToList();
            var hits = CategorySearch.Find(all, text,
                i => i.FullName, i => i.Keywords);
            // All marks are cleared before the hits are marked, so a keyword from an earlier
            // search does not remain.
            foreach (bralevoComboBoxItem item in all)
                item.MatchedKeyword = null;
            foreach (var hit in hits)
                hit.Item.MatchedKeyword = hit.Keyword;
            _matches = hits.Select(h => h.Item).ToList();
            var box = GetComboBoxTextBox();
            // The caret is read before the list is replaced and is restored afterwards, clamped to
            // the text length.
            var caret = box?.SelectionStart ?? text.Length;
            ReplaceList(_matches, null, text);          // No match selected yet
            FixListWidth();
            // The list opens only when there is at least one match.
            comboBox.IsDropDownOpen = _matches.Count > 0;
            if (box != null) {
                box.SelectionStart = Math.Min(caret, box.Text.Length);
                box.SelectionLength = 0;
            }
        }

        /// <summary>
        /// Ends a running search. If nothing is selected, the first match is selected.
        /// Afterwards the drop-down list shows all items again and is closed.
        /// </summary>
        public void CommitSearch() {
            if (_matches == null)
                return;
            // For example, typing "foo" with hits [A, B] and nothing selected commits A.
            if (comboBox.SelectedItem == null && _matches.Count > 0)
                comboBox.SelectedItem = _matches[0];    // Nothing chosen, commit the first match
            EndSearch();
        }

        /// <summary>
        /// Cancels the search: The selection is cleared, the text the user typed is kept.
        /// </summary>
        void CancelSearch() {
            // The typed text is saved first because clearing the selection and restoring the list
            // can change it. It is written back through Text, which writes Empty to SelectedId
            // again.
            var text = comboBox.Text;
            _updating = true;
            try {
                comboBox.SelectedItem = null;
            } finally {
                _updating = false;
            }
            SetCurrentValue(SelectedIdProperty, Guid.Empty);
            comboBox.IsDropDownOpen = false;
            EndSearch();
            if (comboBox.Text != text)
                Text = text;
        }

        /// <summary>
        /// Leaves search mode: the drop-down list shows all items again and the search
        /// result is reset. <see cref="SelectedIndex"/> and <see cref="SelectedItem"/>
        /// are kept.
        /// </summary>
        void EndSearch() {
            // With no search running, the list and the selection are left untouched.
            if (_matches == null) {
                return;
            }
            _matches = null;
            foreach (bralevoComboBoxItem item in _all)
                item.MatchedKeyword = null;
            comboBox.IsDropDownOpen = false;
            ReplaceList(_all, comboBox.SelectedItem, comboBox.Text);
        }

        /// <summary>
        /// Replaces the items and the selection. <see cref="SelectedId"/> is updated once
        /// afterwards instead of for every intermediate selection.
        /// </summary>
        private void ReplaceList(IEnumerable items, object selected, string text) {
            var box = GetComboBoxTextBox();
            var caret = box?.SelectionStart ?? 0;
            _updating = true;
            try {
                // The selection is cleared before the source is swapped. Selection events raised
                // meanwhile do not touch SelectedId because _updating is set.
                comboBox.SelectedItem = null;
                comboBox.ItemsSource = items;
                if (selected != null)
                    comboBox.SelectedItem = selected;
                else {                  // Keep the search text and the caret
                    if (comboBox.Text != text)
                        comboBox.Text = text;
                    if (box != null) {
                        box.SelectionStart = Math.Min(caret, box.Text.Length);
                        box.SelectionLength = 0;
                    }
                }
            } finally {
                _updating = false;
            }
            // Written once here, after all intermediate selections.
            SetCurrentValue(SelectedIdProperty, comboBox.SelectedItem is bralevoComboBoxItem item ? item.ID : Guid.Empty);
        }

        void FixListWidth() {
            // Measured once for each item set and width; the result is cached in _listWidth.
            if (!double.IsNaN(_listWidth) || _all == null)
                return;
            if (!(comboBox.Template?.FindName("PART_Popup", comboBox) is Popup popup))
                return;
            double width = 0;
            foreach (bralevoComboBoxItem item in _all) {
                var presenter = new ContentPresenter {
                    Content = item,
                    ContentTemplate = comboBox.ItemTemplate
                };
                TextElement.SetFontFamily(presenter, comboBox.FontFamily);
                TextElement.SetFontSize(presenter, comboBox.FontSize);
                presenter.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                // For example, text 120 wide gives 120+25+16 = 161 for a sub-item and 120+10+16 =
                // 146 for a top-level item.
                width = Math.Max(width, presenter.DesiredSize.Width + ( item.IsSubItem ? 25 : 10 ) /* Indentation */ + 16 /* Icon */);
            }
            // The list is never narrower than the ComboBox, and room is kept for a vertical scroll
            // bar.
            _listWidth = Math.Max(comboBox.ActualWidth, width + SystemParameters.VerticalScrollBarWidth);
            popup.Width = _listWidth;
        }

        private void ComboBox_TextChanged(object sender, TextChangedEventArgs e) {
            if (_updating || !_autoComplete || _all == null) {
                return;
            }
            // Text set by code or by a selection arrives from elsewhere and must not start a
            // search.
            if (e.OriginalSource != GetComboBoxTextBox()) {   // Only typing in the text box starts a search
                return;
            }
            var text = comboBox.Text ?? "";
            // Text equal to the selected item's Name was put there by the selection, so no search
            // starts.
            if (comboBox.SelectedItem is bralevoComboBoxItem selected && selected.Name == text)
                return;                     // Text of the selected item
            ShowMatches(text);
        }

        private void ComboBox_PreviewKeyDown(object sender, KeyEventArgs e) {
            switch (e.Key) {
                case Key.Enter:             // Current match selected, then submitted
                    CommitSearch();
                    // Enter is marked handled only when Submit has a listener; otherwise it passes
                    // on.
                    if (Submit != null) {
                        Submit(this, EventArgs.Empty);
                        e.Handled = true;
                    }
                    break;
                case Key.Escape:            // Search discarded
                    // Without a running search, Escape is left to the ComboBox.
                    if (_matches != null) {
                        CancelSearch();
                        e.Handled = true;
                    }
                    break;
                case Key.Tab:               // Field left: edited text is applied
                    // Tab is not marked handled, so focus still moves on.
                    CommitSearch();
                    break;
            }
        }

        private void ComboBox_DropDownClosed(object sender, EventArgs e) {
            // Deferred to Input priority so the item list is not replaced while the ComboBox is
            // still handling the close.
            if (_matches != null && comboBox.SelectedItem != null) {
                // The list closes when a match is selected by mouse: the drop-down list
                // shows the full list again after the search result is reset
                Dispatcher.BeginInvoke(new Action(EndSearch), System.Windows.Threading.DispatcherPriority.Input);
            }
        }

        private void ComboBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e) {
            // ComboBox.Text is applied when focus leaves the field.
            // The drop-down list is a separate popup window, focus inside it keeps the search.
            if (_matches == null)
                return;
            // A null NewFocus, as when focus leaves the window, counts as outside and commits the
            // search.
            if (!IsWithinField(e.NewFocus as DependencyObject))
                CommitSearch();
        }

        /// <summary>
        /// Checks whether <paramref name="element"/> lies within the ComboBox or its
        /// drop-down popup.
        /// </summary>
        private bool IsWithinField(DependencyObject element) {
            while (element != null) {
                if (Equals(element, comboBox))
                    return true;
                if (element is Popup popup && ReferenceEquals(popup.TemplatedParent, comboBox))
                    return true;
                // Popup content is not under the ComboBox in the visual tree, so the logical
                // parent is tried first, with the visual parent as a fallback.
                element = LogicalTreeHelper.GetParent(element) ?? ( element is Visual ? VisualTreeHelper.GetParent(element) : null );
            }
            return false;
        }

        TextBox GetComboBoxTextBox() {
            return comboBox.Template?.FindName("PART_EditableTextBox", comboBox) as TextBox;
        }

        #endregion

        public event EventHandler Submit;

        public event SelectionChangedEventHandler SelectionChanged;

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            // While _updating is set, the code making the change writes SelectedId itself
            // afterwards; the event is still forwarded.
            if (!_updating)
                SetCurrentValue(SelectedIdProperty, comboBox.SelectedItem is bralevoComboBoxItem item ? item.ID : Guid.Empty);
            SelectionChanged?.Invoke(this, e);
        }

        private void ComboBox_DropDownOpened(object sender, EventArgs e) {
            FixListWidth();
        }
    }
}
