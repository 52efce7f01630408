using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using calraFen;
using calraFen.Amazon;
using static calraFen.Data;
using Microsoft.Web.WebView2.Core;

namespace valbeZa
{
    /// <summary>
    /// Loads the Amazon orders page in the browser and reads the orders page by page, so that
    /// the session with which the browser is signed in never has to leave it. Every new order
    /// is booked, with missing prices read from the order's detail page and missing category
    /// paths read by a category script.
    /// </summary>
    public partial class AmazonSync : Window
    {
        /// <summary>Whether any article was categorized while the window was open.</summary>
        public bool Categorized => _categorized > 0;

        /// <summary>The number of articles categorized while the window was open.</summary>
        private int _categorized;

        /// <summary>Whether an empty orders page was already reported.</summary>
        private bool _reportedEmptyPage;

        /// <summary>Whether the window closed itself after reading.</summary>
        private bool _closedItself;

        /// <summary>The orders already read in this session, so a revisited page books none twice.</summary>
        private readonly HashSet<string> _read = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The span asked for last, for the status line.</summary>
        private string _span = "";

        /// <summary>
        /// False until the span box is filled, because FillSpans selects an item - and the
        /// selection is what reloads the browser.
        /// </summary>
        private bool _spansFilled;

        /// <summary>True once a span was chosen: its pages are then read until none is left.</summary>
        private bool _readWholeSpan;

        /// <summary>Whether a page is being read right now.</summary>
        private bool _reading;

        /// <summary>
        /// Counted on every NavigationStarting, so that reading a page stops once the browser
        /// has moved on to another one.
        /// </summary>
        private int _navigations;

        /// <summary>A NavigationCompleted ran while the previous page was still being read, so the page is read again when the reading is over.</summary>
        private bool _readAgain;

        /// <summary>The lines booked in this session, for the summary.</summary>
        private readonly List<AmazonSyncLine> _lines = new List<AmazonSyncLine>();

        /// <summary>The category paths read so far, keyed by the article's ASIN.</summary>
        private readonly Dictionary<string, IReadOnlyList<string>> _paths =
            new Dictionary<string, IReadOnlyList<string>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Whether there was an open entry when the window was opened, so that the window closes itself once the reading is done.</summary>
        private readonly bool _openedForEntries = calraFen.Amazon.AmazonSync.OpenSince(
            Global.dataStorage.Entries, DateTime.Today).HasValue;

        /// <summary>
        /// The date back to which orders are read, taken from the open entries and updated
        /// after every booking.
        /// </summary>
        private DateTime? _since = calraFen.Amazon.AmazonSync.OpenSince(
            Global.dataStorage.Entries, DateTime.Today);

        /// <summary>The paging links already followed, so that none is read twice.</summary>
        private readonly HashSet<string> _visited = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The shipments read from the detail page of every order, by its order number, so that
        /// no detail page is fetched twice.
        /// </summary>
        private readonly Dictionary<string, IReadOnlyList<AmazonShipment>> _details =
            new Dictionary<string, IReadOnlyList<AmazonShipment>>(StringComparer.OrdinalIgnoreCase);

        private static readonly TimeSpan DonePause = TimeSpan.FromSeconds(2.5);
        private static readonly TimeSpan PagePause = TimeSpan.FromSeconds(1.5);

        public AmazonSync(AmazonSyncSource source)
        {
            InitializeComponent();
            // FillSpans runs before the browser exists. Its SelectedIndex = 0 raises
            // SelectionChanged, which returns at once because _spansFilled is still false and
            // CoreWebView2 is null.
            FillSpans();
            Loaded += AmazonSync_Loaded;
            // Reports whether the window closed itself, how many orders were read and how many
            // articles were categorized.
            Closed += (_, _) =>
                AmazonSyncUsage.Finished(_closedItself, _read.Count, _categorized);

            AnalyticsHelper.Current.LogScreen("AmazonSync");
            AmazonSyncUsage.Opened(source);
        }

        private async void AmazonSync_Loaded(object sender, RoutedEventArgs e)
        {
            var ready = await WebShopBrowser.InitializeAsync(browserControl, this, "Amazon");
            // If the browser cannot start, no handler is hooked and nothing is ever read.
            if (!ready) return;

            // ReadPageAsync and BookAsync capture this count and stop once it changes, because a
            // new page means the one they read is gone.
            browserControl.CoreWebView2.NavigationStarting += (_, _) =>
            {
                _navigations++;
                ShowBusy(Properties.Resources.AmazonSyncLoading);
            };
            browserControl.CoreWebView2.NavigationCompleted += BrowserControl_NavigationCompleted;
            // The first page asks for three months. This matches the item FillSpans selects, a
            // selection that itself navigates nowhere.
            browserControl.CoreWebView2.Navigate("https://www.amazon.de/your-orders/orders?timeFilter=months-3");
        }

        private void BtnRefresh_Click(object sender, RoutedEventArgs e)
        {
            if (browserControl.CoreWebView2 == null) return;

            try
            {
                // A reload raises NavigationCompleted again, so the page is read again. Orders in
                // _read are still skipped.
                browserControl.Reload();
            }
            catch (InvalidOperationException)
            {
            }
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>How many years the span box offers besides the last months.</summary>
        private const int SpanYears = 10;

        private void FillSpans()
        {
            cbSpan.Items.Add(new ComboBoxItem { Content = Properties.Resources.AmazonSyncLastMonths });
            // Offers the current year and the nine before it, newest first. Each item carries its
            // year as Tag.
            for (var year = DateTime.Today.Year; year > DateTime.Today.Year - SpanYears; year--)
                cbSpan.Items.Add(new ComboBoxItem { Content = year.ToString(), Tag = year });

            cbSpan.SelectedIndex = 0;
            // Set only after the selection, so the initial selection does not navigate.
            _spansFilled = true;
        }

        private void CbSpan_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!_spansFilled || browserControl.CoreWebView2 == null ||
                cbSpan.SelectedItem is not ComboBoxItem item) return;

            // Stays true for the rest of the window. From then on the window no longer closes
            // itself, and pages are followed without asking NeedsOlderOrders.
            _readWholeSpan = true;
            _span = item.Content as string ?? "";
            // Paging links of the new span may be followed again. _read is kept, so no order
            // already booked is booked twice.
            _visited.Clear();
            // The "last months" item has no Tag, so OrdersUrlOf gets null.
            browserControl.CoreWebView2.Navigate(AmazonOrderScript.OrdersUrlOf(item.Tag as int?));
        }

        /// <summary>
        /// Reads the page after every navigation and goes on to the next page, if any, until
        /// the span asked for (<see cref="_readWholeSpan"/>) is exhausted, or the open entries
        /// need no older orders.
        /// </summary>
        private async void BrowserControl_NavigationCompleted(object? sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            // A reading that is still running keeps its progress bar.
            if (!_reading)
                ShowIdle();

            if (!e.IsSuccess)
            {
                // A canceled navigation leaves the status as it is.
                if (e.WebErrorStatus != CoreWebView2WebErrorStatus.OperationCanceled)
                    txtStatus.Text = string.Format(Properties.Resources.AmazonSyncLoadFailed,
                        e.WebErrorStatus);
                return;
            }

            // This async void handler can run again while a page is awaited. Later completions
            // only set the flag, and any number of them collapse into one more reading.
            if (_reading)
            {
                _readAgain = true;
                return;
            }

            _reading = true;

            try
            {
                do
                {
                    _readAgain = false;
                    await ReadPageAsync();
                } while (_readAgain && IsLoaded);
            }
            finally
            {
                _reading = false;

                // A closed window's controls are not touched.
                if (IsLoaded)
                    ShowIdle();
            }
        }

        private void ShowBusy(string text, int done = 0, int total = 0)
        {
            txtStatus.Text = text;
            progress.Visibility = Visibility.Visible;
            // A total of 0 means an unknown amount, shown as indeterminate. Maximum stays at least
            // 1.
            progress.IsIndeterminate = total == 0;
            progress.Maximum = Math.Max(total, 1);
            progress.Value = done;
        }

        private void ShowIdle()
        {
            progress.Visibility = Visibility.Collapsed;
        }

        private async Task ReadPageAsync()
        {
            var page = _navigations;
            var url = browserControl.CoreWebView2?.Source ?? "";
            // Pages outside Amazon are ignored without a message.
            if (!AmazonOrderScript.IsAmazonPage(url)) return;

            if (AmazonOrderScript.IsSignInPage(url))
            {
                txtStatus.Text = Properties.Resources.AmazonSyncSignIn;
                return;
            }

            IReadOnlyList<AmazonOrder> orders;
            string? nextPage;
            string read;
            try
            {
                read = await browserControl.CoreWebView2.ExecuteScriptAsync(AmazonOrderScript.Text);
                orders = AmazonOrderScript.Read(read);
                nextPage = AmazonOrderScript.ReadNextPage(read);
            }
            catch (Exception ex) when (ex is FormatException or JsonException or InvalidOperationException)
            {
                if (IsLoaded) ReportNoOrders(ex);

                return;
            }

            if (orders.Count == 0)
            {
                // An orders page that says it has no orders is not reported.
                if (IsOrderPage(url))
                {
                    // Only a page whose order count is not 0 is reported.
                    var count = AmazonOrderScript.ReadOrderCount(read);
                    if (count != 0) ReportNoOrders();
                }

                return;
            }

            // Skipping orders read before keeps a revisited or reread page from booking anything
            // twice.
            var unread = orders.Where(o => !_read.Contains(o.OrderNumber)).ToList();
            if (unread.Count > 0) await BookAsync(unread, page);

            // The window may have closed, or the browser moved on, while the orders were booked.
            if (!IsLoaded || page != _navigations) return;

            // _visited.Add runs before the last condition, so a link is marked visited even when
            // it is not followed. Without a chosen span, the next page is read only while the open
            // entries need orders older than this page's.
            if (nextPage != null && _visited.Add(nextPage) &&
                (_readWholeSpan || calraFen.Amazon.AmazonSync.NeedsOlderOrders(orders, _since)))
            {
                await Task.Delay(PagePause);
                // the window may close itself in the break
                if (IsLoaded && browserControl.CoreWebView2 != null)
                    browserControl.CoreWebView2.Navigate(nextPage);
                return;
            }

            // With a span chosen the window stays open. Without one it closes itself only if it
            // was opened for open entries. Otherwise the progress status stays.
            if (_readWholeSpan)
            {
                txtStatus.Text = string.Format(Properties.Resources.AmazonSyncSpanDone, _span,
                    _read.Count, _categorized);
            }
            else if (_openedForEntries)
            {
                txtStatus.Text = string.Format(Properties.Resources.AmazonSyncDone, _read.Count,
                    _categorized);
                await Task.Delay(DonePause);
                // The user may have closed the window during the pause.
                if (!IsLoaded) return;
                // Set before Close, so the Closed handler reports that the window closed itself.
                _closedItself = true;
                Close();
            }
        }

        /// <summary>
        /// Reads the missing prices and category paths of the unread orders and books them.
        /// </summary>
        private async Task BookAsync(List<AmazonOrder> unread, int page)
        {
            // Prices are read one order per call. Orders whose details are already in _details are
            // not fetched again.
            List<string> withoutPrices = AmazonOrderScript.OrdersWithoutPrices(unread)
                .Where(o => !_details.ContainsKey(o)).ToList();
            for (int i = 0; i < withoutPrices.Count; i++)
            {
                ShowBusy(string.Format(Properties.Resources.AmazonSyncReadingPrices,
                    i + 1, withoutPrices.Count), i, withoutPrices.Count);

                // Checked before every call, so a new navigation stops the fetching. Details read
                // so far stay in _details for the next reading.
                if (page != _navigations) return;
                var json = await EvaluateAsync(
                    AmazonOrderScript.DetailsScript(new[] { withoutPrices[i] }));
                // Without an answer the booking is abandoned and no order is marked read, so a
                // later reading tries them again.
                if (json == null) return;

                foreach (var (number, shipments) in AmazonOrderScript.ReadDetails(json))
                    _details[number] = shipments;
            }

            var orders = AmazonOrderScript.WithDetails(unread, _details);

            List<string> missing = AmazonOrderScript.ArticlesWithoutPath(orders)
                .Where(a => !_paths.ContainsKey(a)).ToList();
            // Reads paths in steps of ArticlesPerStep. For example, 12 missing articles take calls
            // for 1-5, 6-10 and 11-12, with the status showing 1, 6 and 11 of 12.
            for (int i = 0; i < missing.Count; i += ArticlesPerStep)
            {
                ShowBusy(string.Format(Properties.Resources.AmazonSyncReadingPaths,
                    i + 1, missing.Count), i, missing.Count);
                if (page != _navigations) return;
                var json = await EvaluateAsync(AmazonOrderScript.CategoryScript(
                    missing.Skip(i).Take(ArticlesPerStep)));
                if (json == null) return;

                foreach (var (asin, levels) in AmazonOrderScript.ReadCategoryPaths(json))
                    _paths[asin] = levels;
            }

            // The last point at which nothing has been booked yet.
            if (!IsLoaded || page != _navigations) return;

            // Orders are marked read before they are booked.
            foreach (var order in unread) _read.Add(order.OrderNumber);

            var lines = new List<AmazonSyncLine>();
            _categorized += calraFen.Amazon.AmazonSync.Run(AmazonOrderScript.WithCategoryPaths(orders, _paths),
                lines).Categorized;
            foreach (var line in lines)
                txtLog.AppendText(line.Text + Environment.NewLine);
            txtLog.ScrollToEnd();

            _lines.AddRange(lines);
            txtSummary.Text = AmazonSyncLine.Summary(_lines);
            txtSummary.Visibility = txtSummary.Text.Length == 0
                ? Visibility.Collapsed
                : Visibility.Visible;
            // Booking changes the open entries, so the date is taken again. It decides whether
            // NeedsOlderOrders asks for the next page.
            _since = calraFen.Amazon.AmazonSync.OpenSince(Global.dataStorage.Entries, DateTime.Today);
            txtStatus.Text = _readWholeSpan
                ? string.Format(Properties.Resources.AmazonSyncSpanProgress, _span,
                    _read.Count, _categorized)
                : string.Format(Properties.Resources.AmazonSyncProgress, _read.Count, _categorized);
        }

        /// <summary>
        /// The result of a script, or null when the page can no longer answer it.
        /// </summary>
        private async Task<string?> EvaluateAsync(string script)
        {
            try
            {
                // awaitPromise makes the call wait for a script that returns a promise.
                // returnByValue returns the result as JSON rather than as an object reference.
                return await browserControl.CoreWebView2.CallDevToolsProtocolMethodAsync(
                    "Runtime.evaluate",
                    JsonSerializer.Serialize(new { expression = script, awaitPromise = true, returnByValue = true }));
            }
            catch (Exception ex) when (ex is InvalidOperationException or ArgumentException or COMException
                or NullReferenceException)
            {
                return null;
            }
        }

        /// <summary>
        /// Either URL form counts as an orders page.
        /// </summary>
        private static bool IsOrderPage(string url) =>
            url.Contains("order-history", StringComparison.OrdinalIgnoreCase) ||
            url.Contains("your-orders", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Shows that no orders could be read; only the first such page is reported.
        /// </summary>
        private void ReportNoOrders(Exception? ex = null)
        {
            txtStatus.Text = Properties.Resources.AmazonSyncNoOrders;
            // The status is set every time, but the error is tracked only once per window.
            if (_reportedEmptyPage) return;

            _reportedEmptyPage = true;
            // Without an exception, a FormatException is made so that the tracking has one.
            Global.TrackException(ex ?? new FormatException(
                "Amazon's order page showed no orders the script could read."));
        }

        /// <summary>How many articles one category script call reads.</summary>
        private const int ArticlesPerStep = 5;
    }
}
