/*
 * Lets the user pick one connection from a search result and keeps it in SelectedConnection. The
 * constructor wraps each match in a ConnectionItem for the list and preselects the connection
 * whose Id equals currentConnectionId. The OK button and a double-click both go through Submit,
 * which stores the chosen connection and closes the dialog with DialogResult true.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using calraFen.Alnerel;
using valbeZa.Properties;

namespace valbeZa.Alnerel
{
    /// <summary>
    /// Lässt den Benutzer unter mehreren passenden Verbindungen wählen – etwa wenn der Name mehrdeutig ist.
    /// </summary>
    public partial class AlnerelConnectionPickerWindow : Window
    {
        public AlnerelConnectionInfo? SelectedConnection { get; private set; }

        public AlnerelConnectionPickerWindow(AlnerelConnectionSearchResult search, string? currentConnectionId)
        {
            InitializeComponent();

            // The hint depends on how the search found its matches: a search by bank name gets its
            // own hint text.
            lblHint.Text = search.FoundBy == AlnerelSearchTerm.BankName ? valbeZa.Properties.Resources.AlnerelConnectionPickerByNameHint : valbeZa.Properties.Resources.AlnerelConnectionPickerHint;

            var items = search.Matches.Select(c => new ConnectionItem(c)).ToList();
            lbConnections.ItemsSource = items;
            // FindIndex returns -1 when no Id matches by ordinal comparison, so the list then
            // starts with no item selected.
            lbConnections.SelectedIndex = items.FindIndex(i => string.Equals(i.Connection.Id, currentConnectionId, StringComparison.Ordinal));

            // Scrolling and focus wait for Loaded because the list has no layout or visible items
            // while the constructor runs.
            Loaded += (s, e) =>
            {
                if (lbConnections.SelectedItem != null)
                    lbConnections.ScrollIntoView(lbConnections.SelectedItem);
                lbConnections.Focus();
            };
        }

        private void Submit()
        {
            // When nothing is selected, for example after a double-click on empty space, Submit
            // does nothing and the dialog stays open.
            if (lbConnections.SelectedItem is ConnectionItem item)
            {
                SelectedConnection = item.Connection;
                DialogResult = true;
            }
        }

        private void lbConnections_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e) =>
            btnOK.IsEnabled = lbConnections.SelectedItem != null;

        private void btnOK_Click(object sender, RoutedEventArgs e) => Submit();

        private void lbConnections_MouseDoubleClick(object sender, MouseButtonEventArgs e) => Submit();

        public class ConnectionItem
        {
            public AlnerelConnectionInfo Connection { get; }
            public string Label => Connection.Label;
            public string? Details => Connection.Details;
            /// <summary>
            /// The details line is collapsed when Details is null or empty, so those entries show
            /// only their label.
            /// </summary>
            public Visibility DetailsVisibility => string.IsNullOrEmpty(Details) ? Visibility.Collapsed : Visibility.Visible;

            public ConnectionItem(AlnerelConnectionInfo connection) => Connection = connection;
        }
    }
}
