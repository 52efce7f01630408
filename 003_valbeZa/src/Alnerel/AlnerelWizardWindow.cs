/*
 * Lets the user download the current account's transactions from the ALNEREL open-banking service,
 * review them and import them. The constructor reads the stored connection id and login and
 * presets the date range. The load handler then runs these steps in order: create a service,
 * resolve the bank connection, ask for credentials, call LoadAsync, store the returned connection
 * data as the account's consent, convert the results and show the list and the balance check.
 * Import writes the entries and closes the window. Changing the date range after a load makes
 * import ask for confirmation first.
 */
using static calraFen.Data;
using calraFen.Download;
using calraFen.Alnerel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

using calraFen;

using static valbeZa.ThemeColors;
using Properties = valbeZa.Properties;
using valbeZa.Hbci;

namespace valbeZa.Alnerel
{
    public partial class AlnerelWizardWindow : Window
    {
        /// <summary>
        /// One static client is shared by every window instance and handed to each service that
        /// CreateService builds.
        /// </summary>
        private static readonly HttpClient http = new HttpClient();

        /// <summary>
        /// Set by the date checkboxes and pickers and reset at the start of each load; while true,
        /// import asks before writing entries from a range that was not reloaded.
        /// </summary>
        private bool m_changed;
        /// <summary>
        /// Bank balance from the last successful load; ShowEndBalance compares it with the
        /// projected balance.
        /// </summary>
        private decimal? _bankBalance;
        /// <summary>
        /// Taken from the account settings; when empty, EnsureConnectionAsync fills it from a bank
        /// search.
        /// </summary>
        private string _connectionId;
        private AlnerelLogin _login;
        /// <summary>
        /// Connection info, fetched at most once per window through the lazy assignment in
        /// EnsureConnectionAsync.
        /// </summary>
        private AlnerelConnectionInfo _bank;
        /// <summary>
        /// Holds no local copy: every read and write goes to the consent stored under the current
        /// account's ID.
        /// </summary>
        private string _connectionData { get => AccountDownloadSettings.GetConsent(Global.CurrentAccount.ID); set => AccountDownloadSettings.SetConsent(Global.CurrentAccount.ID, value); }

        /// <summary>
        /// Becomes true when the bank search finds candidates but no single match; the load handler
        /// then closes the window with DialogResult false.
        /// </summary>
        public bool NeedsBankChoice { get; private set; }

        private List<DownloadedTransaction> transactions = new List<DownloadedTransaction>();

        public AlnerelWizardWindow()
        {
            Global.AcceptChanges();

            InitializeComponent();

            this.Title = string.Format(Properties.Resources.AlnerelImportTo, Global.CurrentAccount.Accountname);
            lblTargetAccount.Text = Global.CurrentAccount.Accountname;
            _connectionId = AccountDownloadSettings.GetConnectionId(Global.CurrentAccount);
            _login = AccountDownloadSettings.GetAlnerelLogin(Global.CurrentAccount);

            // DateTime.MinValue means the account has no entries yet, as the check below relies
            // on. Otherwise the range starts on the last entry date itself, so that day is
            // requested again.
            DateTime latestEntry = Global.dataStorage.Entries.LastEntryDate(Global.CurrentAccount.ID);
            cbTo.IsChecked = true;
            if (latestEntry == DateTime.MinValue)
            {
                cbFrom.IsChecked = false;
                dpFrom.IsEnabled = false;
                // With no entries the start is unchecked, so no start date is sent, but the picker
                // still shows one year back in case it is checked.
                dpFrom.SelectedDate = DateTime.Today.AddYears(-1);
            }
            else
            {
                cbFrom.IsChecked = true;
                dpFrom.SelectedDate = latestEntry;
            }
            dpTo.SelectedDate = DateTime.Today;

            ShowColumns();
        }

        public static bool ShowWarning()
        {
            return MessageBox.Show("Der Abruf erfolgt direkt über den Open-Banking-Dienst ALNEREL mit Ihrem eigenen API-Schlüssel. "
                + "Ihre Bank-Zugangsdaten werden nur für diesen Abruf verwendet und nicht gespeichert.\n\n"
                + "Möchten Sie fortfahren?",
                Properties.Resources.Confirmation, MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            btnLoad.IsEnabled = true;
            btnImport.IsEnabled = false;
        }

        /// <summary>
        /// Defines the seven list columns. Every accessor casts its item to DownloadedTransaction,
        /// so the list may hold only that type. Where a column has both accessors, one returns the
        /// raw value and the other the display text.
        /// </summary>
        private void ShowColumns()
        {
            transactionList.Columns.Clear();
            // The column keyed EntryDate shows ValueDate under the date caption.
            SuperlistView.Column column = new SuperlistView.Column(
                "EntryDate",
                Global.dataStorage.Entries.DateColumn.Caption,
                100);
            column.ColumnItemAccessor = delegate (object item)
            {
                DownloadedTransaction row = (DownloadedTransaction)item;
                return row.ValueDate;
            };
            column.ColumnItemFormattedAccessor = delegate (object item)
            {
                DownloadedTransaction row = (DownloadedTransaction)item;
                return row.ValueDate.ToShortDateString();
            };
            transactionList.Columns.Add(column);
            column = new SuperlistView.Column(
                "Recipient",
                Global.dataStorage.Entries.RecipientColumn.Caption,
                180);
            column.ColumnItemAccessor = delegate (object item)
            {
                DownloadedTransaction row = (DownloadedTransaction)item;
                // For a known entry whose duplicate was found, the cell adds a second line with
                // the existing entry's recipient and purpose.
                if (row.IsKnownEntry && row.Duplicate != null)
                    return row.PartnerName + Environment.NewLine + row.Duplicate.Recipient + " — " + row.Duplicate.Purpose;
                return row.PartnerName;
            };
            transactionList.Columns.Add(column);
            column = new SuperlistView.Column(
                "Purpose",
                Global.dataStorage.Entries.PurposeColumn.Caption,
                220);
            column.ColumnItemAccessor = delegate (object item)
            {
                DownloadedTransaction row = (DownloadedTransaction)item;
                return row.Description;
            };
            transactionList.Columns.Add(column);

            column = new SuperlistView.Column(
                "Amount",
                Global.dataStorage.Entries.ValueColumn.Caption,
                90);
            column.ColumnItemAccessor = delegate (object item)
            {
                DownloadedTransaction row = (DownloadedTransaction)item;
                return row.Amount;
            };
            column.ColumnItemFormattedAccessor = delegate (object item)
            {
                DownloadedTransaction row = (DownloadedTransaction)item;
                // N2 gives two decimals with group separators in the current culture, e.g. 1234.5
                // becomes 1,234.50 under en-US.
                return row.Amount.ToString("N2");
            };
            column.Alignment = SuperlistView.Alignment.Right;
            transactionList.Columns.Add(column);
            // The column keyed ValueDate shows InputDate under the booked-at caption.
            column = new SuperlistView.Column(
                "ValueDate",
                Global.dataStorage.Entries.BookedAtColumn.Caption,
                100);
            column.ColumnItemAccessor = delegate (object item)
            {
                DownloadedTransaction row = (DownloadedTransaction)item;
                return row.InputDate;
            };
            column.ColumnItemFormattedAccessor = delegate (object item)
            {
                DownloadedTransaction row = (DownloadedTransaction)item;
                return row.InputDate.ToShortDateString();
            };
            transactionList.Columns.Add(column);
            column = new SuperlistView.Column(
                "isPending",
                "Vorgemerkt",
                100);
            column.ColumnItemAccessor = delegate (object item)
            {
                DownloadedTransaction row = (DownloadedTransaction)item;
                return row.Pending ? "Vorgemerkt" : "";
            };
            transactionList.Columns.Add(column);

            column = new SuperlistView.Column(
                "isKnownEntry",
                Properties.Resources.AlreadyAvailable,
                120);
            column.ColumnItemAccessor = delegate (object item)
            {
                DownloadedTransaction row = (DownloadedTransaction)item;
                return row.IsKnownEntry ? Properties.Resources.Yes : Properties.Resources.No;
            };
            transactionList.Columns.Add(column);
            // The list opens sorted ascending by the first (date) column, with ordering done by
            // the given comparer.
            transactionList.Columns[0].SortOrder = SuperlistView.SortOrder.Ascending;
            transactionList.Items.ObjectComparer = new bralevoImportEntryRowComparer();
            transactionList.GroupSectionFont = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            transactionList.GroupSectionForeColor = TabAccent;
            transactionList.GroupSectionTextPlural = valbeZa.Properties.Resources.Entries;
            transactionList.GroupSectionTextSingular = valbeZa.Properties.Resources.Entry;
        }

        /// <summary>
        /// Replaces the list content with the current transactions, or leaves it empty when the
        /// field is null.
        /// </summary>
        private void FillList()
        {
            transactionList.Items.Clear();
            if (transactions != null)
            {
                transactionList.Items.AddRange(transactions);
            }
        }

        /// <summary>
        /// A new service is built for each load with the API key from the settings.
        /// Dispatcher.Invoke runs LogMessage on the UI thread, so the service may raise messages
        /// from any thread.
        /// </summary>
        private AlnerelDownloadService CreateService()
        {
            AlnerelDownloadService service = new AlnerelDownloadService(http, Global.Settings.AlnerelApiKeyId, Global.Settings.AlnerelApiKeySecret);
            service.OnMessage += msg => Dispatcher.Invoke(() => LogMessage(msg));
            AlnerelPrompts.Attach(service, () => this);
            return service;
        }

        /// <summary>
        /// Returns true when a connection id is available. A stored id wins, and its info's Login
        /// replaces _login unless it is Unknown. Even a null info result still returns true.
        /// Otherwise the bank is searched by IBAN, BIC, bank code and name. No hit shows an error
        /// and returns false. Several hits set NeedsBankChoice and return false. A unique hit sets
        /// the id, login and info.
        /// </summary>
        private async Task<bool> EnsureConnectionAsync(AlnerelDownloadService service)
        {
            if (!string.IsNullOrEmpty(_connectionId))
            {
                // The ?? assignment fetches the info only while _bank is still null.
                if ((_bank ?? (_bank = await service.GetConnectionAsync(_connectionId))) != null && _bank.Login != AlnerelLogin.Unknown)
                    _login = _bank.Login;
                return true;
            }

            LogMessage("Suche Bankverbindung…");
            calraFen.Data.AccountsRow account = Global.CurrentAccount;
            AlnerelConnectionSearchResult result = await service.FindConnectionsAsync(
                account.Iban, account.Bic, account.BankCode, account.Bank);
            if (!result.Found)
            {
                MessageBox.Show("Es wurde keine passende Bank gefunden. Bitte prüfen Sie IBAN, BLZ und BIC in den Kontoeinstellungen.",
                    Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            if (result.Unique == null)
            {
                MessageBox.Show(this, Properties.Resources.AlnerelBankChoiceNeeded,
                    Properties.Resources.Information, MessageBoxButton.OK, MessageBoxImage.Information);
                NeedsBankChoice = true;
                return false;
            }
            _connectionId = result.Unique.Id;
            _login = result.Unique.Login;
            _bank = result.Unique;
            LogMessage("Bank gefunden: " + (result.Unique.DisplayName ?? result.Unique.Id));
            return true;
        }

        private void RememberConnectionData(string connectionData)
        {
            // Empty or unchanged values are skipped, so the stored consent is written only when
            // the service returns new data.
            if (string.IsNullOrEmpty(connectionData) || connectionData == _connectionData) return;
            _connectionData = connectionData;
        }

        /// <summary>
        /// As an async void handler, it catches every exception itself. A return inside the try
        /// skips FillList, but the list was already cleared below.
        /// </summary>
        private async void btnLoad_Click(object sender, RoutedEventArgs e)
        {
            balanceCheck.Visibility = Visibility.Hidden;
            btnImport.IsEnabled = false;
            m_changed = false;

            this.transactionList.Items.Clear();
            this.transactions = new List<DownloadedTransaction>();

            DateTime? startDate = null;
            DateTime? endDate = null;
            // An unchecked box leaves its date null, which leaves that end of the range open in
            // LoadAsync.
            if (cbFrom.IsChecked.GetValueOrDefault()) startDate = dpFrom.SelectedDate;
            if (cbTo.IsChecked.GetValueOrDefault()) endDate = dpTo.SelectedDate;

            Cursor = Cursors.Wait;
            AlnerelDownloadService service = null;
            try
            {
                service = CreateService();

                if (!await EnsureConnectionAsync(service))
                {
                    AlnerelDownloadService.Track("Load", NeedsBankChoice ? "BankAmbiguous" : "BankNotFound", service);
                    // An ambiguous bank closes the dialog; a bank that was not found only leaves
                    // the window open.
                    if (NeedsBankChoice) DialogResult = false;
                    return;
                }

                // The cursor is reset while the credentials dialog waits for input; cancelling it
                // ends the load, and finally still restores the cursor.
                Cursor = Cursors.Arrow;
                if (!AlnerelCredentialsWindow.Ask(this, AccountDownloadSettings.GetAlnerelUserId(Global.CurrentAccount), _login, _bank,
                    out string online, out string pin)) return;

                Cursor = Cursors.Wait;
                AlnerelDownloadResult result = await service.LoadAsync(
                    _connectionId, _connectionData, online, pin,
                    AlnerelAccountMatch.IbanOf(Global.CurrentAccount), AlnerelAccountMatch.NumberOf(Global.CurrentAccount),
                    Global.CurrentAccount.Currency, startDate, endDate, includeBalance: true);

                // The connection data is saved before the conversion, so a later exception does
                // not lose it.
                RememberConnectionData(result.ConnectionData);

                transactions = result.Transactions.Select(DownloadImport.FromAlnerel).ToList();
                btnImport.IsEnabled = true;
                btnLoad.ClearValue(StyleProperty);
                _bankBalance = result.Balance;
                // The panel must be visible before ShowEndBalance, which returns early when it is
                // hidden.
                balanceCheck.Visibility = Visibility.Visible;
                ShowEndBalance();
                AlnerelDownloadService.Track("Load", transactions.Count == 0 ? "Empty" : "Loaded", service);
            }

            // abbrechen: nichts weiter tun
            catch (OperationCanceledException)
            {
                // Cancellation is only logged and tracked; no message box is shown.
                LogMessage("Vorgang abgebrochen.");
                AlnerelDownloadService.Track("Load", "Cancelled", service);
            }

            // ALNEREL-/Transportfehler (Laufzeitfehler)
            catch (AlnerelException ex)
            {
                // Service errors show only their message.
                MessageBox.Show(ex.Message, Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                LogMessage(ex.Message);
                AlnerelDownloadService.Track("Load", "Failed", service, ex);
            }

            // alles andere (Programmierfehler; Laufzeitfehler, die nicht abgefangen wurden)
            catch (Exception ex)
            {
                // Any other exception shows its full text, including the stack trace, and is also
                // reported through TrackException.
                MessageBox.Show(ex.ToString(), Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                LogMessage(ex.ToString() + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                AlnerelDownloadService.Track("Load", "Failed", service, ex);
                Global.TrackException(ex);
            }

            finally
            {
                Cursor = Cursors.Arrow;
            }
            // Also runs after a caught error; the list is then empty, because transactions was
            // replaced at the start of the load.
            FillList();
        }

        private void ImportEntries()
        {
            // The two checkboxes decide whether entries already known and pending entries are
            // imported as well.
            if (transactions == null) return;
            int imported = DownloadImport.Import(Global.CurrentAccount.ID, transactions,
                cbImportKnown.IsChecked.GetValueOrDefault(), cbImportPending.IsChecked.GetValueOrDefault(), calraFen.Analytics.EntrySource.Alnerel);
            // The event is tracked only when at least one entry was written.
            if (imported > 0) Global.TrackEvent("ALNEREL", "Imported");
        }

        private void btnImport_Click(object sender, RoutedEventArgs e)
        {
            if (m_changed && MessageBox.Show(Properties.Resources.ChangeWithoutRefresh,
                Properties.Resources.ContinueWithChanges, MessageBoxButton.YesNo, MessageBoxImage.Information) == MessageBoxResult.No)
                return;
            ImportEntries();
            // Setting DialogResult closes the window and reports success to the caller.
            DialogResult = true;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Must run on the UI thread; CreateService marshals service messages here through the
        /// dispatcher.
        /// </summary>
        private void LogMessage(string value)
        {
            this.traceTextBox.AppendText(value + Environment.NewLine);
            this.traceTextBox.ScrollToEnd();
        }

        private void cbFrom_CheckedChanged(object sender, RoutedEventArgs e)
        {
            m_changed = true;
            dpFrom.IsEnabled = cbFrom.IsChecked.GetValueOrDefault();
        }

        /// <summary>
        /// Zeigt den Abgleich des Banksaldos mit dem voraussichtlichen Kontostand nach dem Import der heruntergeladenen Umsätze.
        /// </summary>
        private void ShowEndBalance()
        {
            // Before the first successful load the panel is hidden, so nothing is computed. The
            // projection applies the downloaded transactions to the account's current balance,
            // using the same checkbox flags as the import.
            if (transactions == null || balanceCheck.Visibility != Visibility.Visible) return;
            decimal hbciBalance = DownloadImport.ProjectedBalance(Global.GetBalance(Global.CurrentAccount.ID),
                transactions, cbImportKnown.IsChecked.GetValueOrDefault(), cbImportPending.IsChecked.GetValueOrDefault());
            balanceCheck.Show(_bankBalance, hbciBalance);
        }

        /// <summary>
        /// Changing the import options only recomputes the projection. It does not set m_changed,
        /// because the downloaded data stays valid.
        /// </summary>
        private void cbImport_CheckedChanged(object sender, RoutedEventArgs e)
        {
            ShowEndBalance();
        }

        private void cbTo_CheckedChanged(object sender, RoutedEventArgs e)
        {
            m_changed = true;
            dpTo.IsEnabled = cbTo.IsChecked.GetValueOrDefault();
        }

        /// <summary>
        /// Any date edit marks the loaded list as possibly out of date.
        /// </summary>
        private void dpFrom_SelectedDateChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            m_changed = true;
        }

        private void dpTo_SelectedDateChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            m_changed = true;
        }
    }
}
