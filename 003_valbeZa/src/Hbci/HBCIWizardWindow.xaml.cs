using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using calraFen;
using calraFen.Analytics;
using calraFen.Download;
using valbeZa.Controls;
using SuperlistView;

namespace valbeZa.Hbci
{
    /// <summary>
    /// Interaction logic for HBCIWizardWindow.xaml
    /// </summary>
    public partial class HBCIWizardWindow : Window
    {
        /// <summary>
        /// Message box that is displayed at the startup
        /// </summary>
        /// <returns>true if the user confirmed the message box</returns>
        public static bool ShowWarning()
        {
            return MessageBox.Show(Properties.Resources.HBCIWarning, Properties.Resources.Confirmation,
                                   MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK;
        }

        /// <summary>
        /// Flag if the information has been changed by the user
        /// </summary>
        private bool m_changed;

        /// <summary>
        /// The loaded transactions
        /// </summary>
        private List<DownloadedTransaction> transactions = new List<DownloadedTransaction>();

        /// <summary>
        /// Balance of the account as reported by the bank
        /// </summary>
        private decimal? _bankBalance;

        public HBCIWizardWindow()
        {
            Global.AcceptChanges();

            InitializeComponent();

            Title = String.Format(Properties.Resources.HBCIImportTo, Global.CurrentAccount.Accountname);
            lblTargetNumber.Text = Global.CurrentAccount.Accountnumber + " - " + Global.CurrentAccount.Bank;
            lblTargetAccount.Text = Global.CurrentAccount.Accountname;

            // Pre-fill the TAN method and medium used during the last download
            var storedMethod = Global.CurrentAccount.IsTANMethodNull() ? null : Global.CurrentAccount.TANMethod;
            // With an empty list, ShowMethods shows the stored method without asking the bank.
            ShowMethods(new List<FinTsTanMethod>(), storedMethod);
            cbMedium.Text = Global.CurrentAccount.IsTANMediumNull() ? "" : Global.CurrentAccount.TANMedium;

            DateTime lastDate = Global.dataStorage.Entries.LastEntryDate(Global.CurrentAccount.ID);
            cbTo.IsChecked = true;
            // MinValue means the account has no entries yet. The from-box is then unchecked, so no
            // start date is sent, and January 1 is only shown.
            if (lastDate == DateTime.MinValue) {
                // First download - use the current year
                cbFrom.IsChecked = false;
                dpFrom.IsEnabled = false;
                dpFrom.SelectedDate = new DateTime(DateTime.Today.Year, 1, 1);
            }
            else {
                cbFrom.IsChecked = true;
                // The download restarts at the last entry date, so that day is requested again.
                dpFrom.SelectedDate = lastDate;
            }
            dpTo.SelectedDate = DateTime.Today;

            ShowColumns();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            btnLoad.IsEnabled = true;
            // Import stays off until a load returns a list.
            btnImport.IsEnabled = false;
        }

        private void ShowColumns()
        {
            transactionList.Columns.Clear();
            Column col = new Column("EntryDate", Global.dataStorage.Entries.DateColumn.Caption, 100);
            col.ColumnItemAccessor = (item) => ((DownloadedTransaction)item).ValueDate;
            col.ColumnItemFormattedAccessor = (item) => ((DownloadedTransaction)item).ValueDate.ToShortDateString();
            transactionList.Columns.Add(col);

            col = new Column("Recipient", Global.dataStorage.Entries.RecipientColumn.Caption, 180);
            // For a known booking the cell has two lines: the partner, then the recipient and
            // purpose of the matching entry.
            col.ColumnItemAccessor = (item) => {
                // A known booking additionally names the already existing entry it matches
                var downloaded = (DownloadedTransaction)item;
                if (downloaded.IsKnownEntry && downloaded.Duplicate != null)
                    return downloaded.PartnerName + Environment.NewLine + downloaded.Duplicate.Recipient
                        + " — " + downloaded.Duplicate.Purpose;
                return downloaded.PartnerName;
            };
            transactionList.Columns.Add(col);

            col = new Column("Purpose", Global.dataStorage.Entries.PurposeColumn.Caption, 220);
            col.ColumnItemAccessor = (item) => ((DownloadedTransaction)item).Description;
            transactionList.Columns.Add(col);

            col = new Column("Amount", Global.dataStorage.Entries.ValueColumn.Caption, 90);
            col.ColumnItemAccessor = (item) => ((DownloadedTransaction)item).Amount;
            col.ColumnItemFormattedAccessor = (item) => ((DownloadedTransaction)item).Amount.ToString("N2");
            col.Alignment = Alignment.Right;
            transactionList.Columns.Add(col);

            col = new Column("ValueDate", Global.dataStorage.Entries.BookedAtColumn.Caption, 100);
            col.ColumnItemAccessor = (item) => ((DownloadedTransaction)item).InputDate;
            col.ColumnItemFormattedAccessor = (item) => ((DownloadedTransaction)item).InputDate.ToShortDateString();
            transactionList.Columns.Add(col);

            col = new Column("isPending", "Vorgemerkt", 100);
            col.ColumnItemAccessor = (item) => ((DownloadedTransaction)item).Pending ? "Vorgemerkt" : "";
            transactionList.Columns.Add(col);

            col = new Column("isKnownEntry", Properties.Resources.AlreadyAvailable, 120);
            col.ColumnItemAccessor = (item) => ((DownloadedTransaction)item).IsKnownEntry ? Properties.Resources.Yes : Properties.Resources.No;
            transactionList.Columns.Add(col);

            // Sort by date
            transactionList.Columns[0].SortOrder = SortOrder.Ascending;

            // The list is ordered by this comparer, which compares Id values. It throws for any
            // item that is not a DownloadedTransaction.
            transactionList.Items.ObjectComparer = new bralevoImportEntryRowComparer();

            var transactionlist_grpstyle = new System.Drawing.Font("Segoe UI", 9f, System.Drawing.FontStyle.Bold);
            transactionList.GroupSectionFont = transactionlist_grpstyle;
            transactionList.GroupSectionForeColor = ThemeColors.TabAccent;
            transactionList.GroupSectionTextPlural = valbeZa.Properties.Resources.Entries;
            transactionList.GroupSectionTextSingular = valbeZa.Properties.Resources.Entry;
        }

        /// <summary>
        /// A null list leaves the view empty.
        /// </summary>
        private void FillList()
        {
            transactionList.Items.Clear();
            if (transactions != null)
                transactionList.Items.AddRange(transactions);
        }

        /// <summary>
        /// Creates the loader with the connection settings of the current account
        /// and the callbacks for the TAN input
        /// </summary>
        private Hbci CreateLoader(string pin)
        {
            // Each call builds a new loader with its own handlers. pin may be null when the loader
            // is only used to look up a stored method.
            var loader = new Hbci {
                Account = Global.CurrentAccount.Accountnumber,
                Bic = Global.CurrentAccount.Bic,
                Blz = Global.CurrentAccount.BankCode,
                HbciVersion = Global.CurrentAccount.HbciVersion,
                Iban = Global.CurrentAccount.Iban,
                Pin = pin,
                Url = Global.CurrentAccount.HbciUrl,
                UserId = Global.CurrentAccount.HbciUserId
            };
            loader.TanInputCallback = async (imageData, challenge) => {
                var dialog = new TanWindow(imageData, challenge) { Owner = this };
                // A cancelled TAN dialog returns null as the TAN.
                return dialog.ShowDialog() == true ? dialog.Tan : null;
            };
            // Captured per loader, so the ended callback closes only the window this loader
            // opened, and does nothing if none was opened.
            ApprovalWindow approvalWin = null;
            loader.ApprovalStartedCallback = (bankMessage, cancel) => {
                approvalWin = new ApprovalWindow(bankMessage, cancel) { Owner = this };
                approvalWin.Show();
            };
            loader.ApprovalEndedCallback = () => {
                approvalWin?.Finish();
                approvalWin = null;
            };
            loader.OnNewMessage += new NewMessageEventHandler(Loader_OnNewMessage);
            return loader;
        }

        /// <summary>
        /// Event raised when the user clicks the button for loading the transactions
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">The event arguments</param>
        private async void btnLoad_Click(object sender, RoutedEventArgs e)
        {
            // The method and medium are checked before the PIN is asked, so the user never enters
            // a PIN for a request that would be refused.
            var method = SelectedMethod;
            if (method == null) {
                MessageBox.Show("Bitte wählen Sie ein TAN-Verfahren. Mit „Aktualisieren“ fragt calraFen Ihre Bank, welche Verfahren Sie nutzen können.",
                        Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            if (method.MediumRequirement == TanMediumRequirement.Required && String.IsNullOrWhiteSpace(cbMedium.Text)) {
                MessageBox.Show("Ihre Bank verlangt für dieses TAN-Verfahren die Angabe des TAN-Mediums. Mit „Aktualisieren“ fragt calraFen Ihre Bank nach Ihren TAN-Medien.",
                        Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            var medium = SelectedMedium;
            // Old results are cleared before the PIN prompt, so cancelling it leaves an empty list
            // with Import off.
            balanceCheck.Visibility = Visibility.Collapsed;
            btnImport.IsEnabled = false;
            // Resets the flag set by the date controls: the data now matches the chosen dates.
            m_changed = false;
            transactionList.Items.Clear();
            transactions = new List<DownloadedTransaction>();

            DateTime? from = null;
            DateTime? to = null;
            // An unchecked box passes null, i.e. no bound on that side.
            if (cbFrom.IsChecked == true) {
                from = dpFrom.SelectedDate;
            }
            if (cbTo.IsChecked == true) {
                to = dpTo.SelectedDate;
            }

            PinWindow pinWindow = new PinWindow();
            pinWindow.Owner = this;
            if (pinWindow.ShowDialog() == true) {
                string pin = pinWindow.Pin;
                Cursor = Cursors.Wait;
                // Disabling the window blocks a second click while the download is awaited;
                // finally restores it even on failure.
                IsEnabled = false;
                try {
                    var loader = CreateLoader(pin);
                    transactions = await loader.LoadTransactions(from, to, method.Number, medium);
                    // Null means nothing was loaded. An empty list still counts as a result and
                    // enables Import.
                    btnImport.IsEnabled = transactions != null;
                    if (transactions != null) {
                        btnLoad.ClearValue(FrameworkElement.StyleProperty);
                    }
                    // Remember the TAN method and medium for the next download
                    if (transactions != null)
                    {
                        // The method and medium are stored only after a load returned data; no
                        // medium is stored as "".
                        Global.CurrentAccount.TANMedium = medium ?? "";
                        Global.CurrentAccount.TANMethod = method.Number;
                        _bankBalance = loader.EndBalance;
                        // The check must be visible before ShowEndBalance, which returns early
                        // otherwise.
                        balanceCheck.Visibility = Visibility.Visible;
                        ShowEndBalance();
                    }
                    else if (!loader.Cancelled && loader.Hint != null) {
                        MessageBox.Show(loader.Hint, Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                    Global.TrackEvent("HBCI", "Loaded", transactions != null ? "success" : "none");

                }
                catch (Exception ex) when (Hbci.IsTanMethodRefused(ex)) {
                    MessageBox.Show("Ihre Bank lässt das gewählte TAN-Verfahren für Ihren Zugang nicht zu.\n\nFragen Sie mit „Aktualisieren“ die Verfahren ab, die Sie nutzen können, wählen Sie eines davon und versuchen Sie es erneut.",
                            Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                    LogMessage(ex.ToString());
                    Global.TrackException(ex);
                }
                catch (Exception ex) when (FinTsConnection.Classify(ex) != BankConnectionFailure.None) {
                    ShowConnectionFailure(ex);
                }
                catch (Exception ex) {
                    MessageBox.Show(ex.ToString(), Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                    var message = ex.ToString() + (ex.InnerException != null ? ex.InnerException.ToString() : "");
                    LogMessage(message);
                    Global.TrackException(ex);
                }
                finally {
                    Cursor = Cursors.Arrow;
                    IsEnabled = true;
                }
            }

            // This also runs when the PIN dialog was cancelled, and then shows the emptied list.
            FillList();
        }

        /// <summary>
        /// Imports the transactions into the data storage
        /// </summary>
        private void ImportEntries()
        {
            if (transactions == null)
                return;

            bool importKnown = cbImportKnown.IsChecked == true;
            bool importPending = cbImportPending.IsChecked == true;

            // The two check boxes are the same flags ShowEndBalance uses, so the shown projection
            // matches what is imported.
            int imported = DownloadImport.Import(Global.CurrentAccount.ID, transactions, importKnown, importPending, EntrySource.Hbci);
            if (imported > 0) {
                Global.TrackEvent("HBCI", "Imported");
            }
        }

        /// <summary>
        /// Event raised when the user clicks the button for entering the transactions
        /// into the database
        /// </summary>
        private void btnImport_Click(object sender, RoutedEventArgs e)
        {
            // The dates were changed after the last load, so the list may not match them.
            if (m_changed) {
                // There have been changes but the transactions have not been loaded
                if (MessageBox.Show(Properties.Resources.ChangeWithoutRefresh,
                                    Properties.Resources.ContinueWithChanges,
                                    MessageBoxButton.YesNo, MessageBoxImage.Information)
                    == MessageBoxResult.No) {
                    return;
                }
            }
            ImportEntries();
            // Setting DialogResult closes the window.
            DialogResult = true;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Asks the bank which TAN procedures this connection may use
        /// </summary>
        private async void btnMethodRefresh_Click(object sender, RoutedEventArgs e)
        {
            PinWindow pinWindow = new PinWindow();
            pinWindow.Owner = this;
            if (pinWindow.ShowDialog() == true) {
                string pin = pinWindow.Pin;
                try {
                    var loader = CreateLoader(pin);
                    var methods = await loader.GetTANMethods();
                    if (methods.Count > 0) {
                        // The previous selection is kept if the bank still lists that method
                        // number.
                        ShowMethods(methods, SelectedMethod?.Number);
                    }
                    else if (loader.Hint != null) {
                        MessageBox.Show(loader.Hint, Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }
                catch (Exception ex) when (FinTsConnection.Classify(ex) != BankConnectionFailure.None) {
                    ShowConnectionFailure(ex);
                }
                catch (Exception ex) {
                    MessageBox.Show(ex.ToString(), Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                    var message = ex.ToString() + (ex.InnerException != null ? ex.InnerException.ToString() : "");
                    LogMessage(message);
                }
            }
        }

        /// <summary>
        /// Asks the bank which TAN media the selected procedure may use
        /// </summary>
        private async void btnMediumRefresh_Click(object sender, RoutedEventArgs e)
        {
            if (SelectedMethod == null) {
                MessageBox.Show("Bitte wählen Sie zuerst ein TAN-Verfahren.", Properties.Resources.Error,
                    MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            PinWindow pinWindow = new PinWindow();
            pinWindow.Owner = this;
            if (pinWindow.ShowDialog() == true) {
                string pin = pinWindow.Pin;
                try {
                    var loader = CreateLoader(pin);
                    var media = await loader.GetTANMedia(SelectedMethod.Number);
                    if (media.Count > 0) {
                        ShowMedia(media);
                    }
                    else if (loader.Hint != null) {
                        MessageBox.Show(loader.Hint, Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }
                catch (Exception ex) when (FinTsConnection.Classify(ex) != BankConnectionFailure.None) {
                    ShowConnectionFailure(ex);
                }
                catch (Exception ex) {
                    MessageBox.Show(ex.ToString(), Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                    var message = ex.ToString() + (ex.InnerException != null ? ex.InnerException.ToString() : "");
                    LogMessage(message);
                }
            }
        }

        /// <summary>
        /// Shows an explanation for a failed connection to the bank
        /// </summary>
        private void ShowConnectionFailure(Exception ex)
        {
            MessageBox.Show(FinTsConnection.Explain(FinTsConnection.Classify(ex)),
                            Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Warning);
            LogMessage(ex.ToString());
        }

        /// <summary>
        /// The TAN method the user selected
        /// </summary>
        private FinTsTanMethod SelectedMethod => cbMethod.SelectedItem as FinTsTanMethod;

        /// <summary>
        /// The TAN medium to use, or <c>null</c> when none has to be named
        /// </summary>
        private string SelectedMedium
        {
            get
            {
                var method = SelectedMethod;
                // No medium is sent for a method that does not allow one. With no method selected
                // the typed text is used, trimmed.
                if (method?.MediumRequirement != TanMediumRequirement.NotAllowed && !string.IsNullOrWhiteSpace(cbMedium.Text))
                {
                    return cbMedium.Text.Trim();
                }

                return null;
            }
        }

        /// <summary>
        /// Fills the TAN method box and selects the method with the given number
        /// </summary>
        private void ShowMethods(List<FinTsTanMethod> methods, string number)
        {
            cbMethod.Items.Clear();
            foreach (var method in methods) {
                cbMethod.Items.Add(method);
            }
            // The stored number is compared trimmed; a null number matches nothing.
            var selected = methods.FirstOrDefault(m => m.Number == number?.Trim());

            // Without a list from the bank the stored method is kept
            if (selected == null && methods.Count == 0 && !string.IsNullOrWhiteSpace(number)) {
                selected = CreateLoader(null).StoredTanMethod(number)
                        ?? new FinTsTanMethod(number.Trim(), "", TanMediumRequirement.Unknown);
                cbMethod.Items.Add(selected);
            }
            // A single method is selected automatically; with several and no match the drop-down
            // opens.
            if (selected == null && methods.Count == 1) {
                selected = methods[0];
            }
            cbMethod.SelectedItem = selected;
            if (selected == null && methods.Count > 1) {
                cbMethod.IsDropDownOpen = true;
            }
        }

        /// <summary>
        /// Fills the TAN medium box - the name where there is only one
        /// </summary>
        private void ShowMedia(List<string> media)
        {
            var current = cbMedium.Text?.Trim();
            cbMedium.Items.Clear();
            foreach (var medium in media) {
                cbMedium.Items.Add(medium);
            }
            // The typed medium is kept, compared exactly after trimming, if the bank still lists
            // it; otherwise the text is cleared and the drop-down opens.
            if (media.Contains(current)) {
                cbMedium.SelectedItem = current;
            }
            else if (media.Count == 1) {
                cbMedium.SelectedItem = media[0];
            }
            else {
                cbMedium.Text = "";
                cbMedium.IsDropDownOpen = true;
            }
        }

        /// <summary>
        /// The medium box is disabled for procedures that do not use a TAN medium
        /// </summary>
        private void cbMethod_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var method = SelectedMethod;
            // Only a method that does not allow a medium disables the medium box; no selection
            // keeps it enabled.
            var chip = method == null || method.MediumRequirement != TanMediumRequirement.NotAllowed;
            cbMedium.IsEnabled = chip;
            btnMediumRefresh.IsEnabled = chip;
        }

        /// <summary>
        /// Adds the given value to the log window
        /// </summary>
        /// <param name="value">The value to write to the log window</param>
        private void LogMessage(string value)
        {
            traceTextBox.AppendText(value + Environment.NewLine);
            traceTextBox.ScrollToEnd();
        }

        /// <summary>
        /// Added as event handler to the loader object and updates the log window
        /// </summary>
        /// <param name="source">The sender of the event</param>
        /// <param name="e">The event data</param>
        private void Loader_OnNewMessage(object source, StringEventArgs e)
        {
            LogMessage(e.Value);
        }

        /// <summary>
        /// Event raised when modifying the CheckBox to configure whether the "from date" is used
        /// </summary>
        private void cbFrom_CheckedChanged(object sender, RoutedEventArgs e)
        {
            m_changed = true;
            dpFrom.IsEnabled = cbFrom.IsChecked == true;
        }

        /// <summary>
        /// Compares the balance reported by the bank with the balance the account
        /// will have after the import
        /// </summary>
        private void ShowEndBalance()
        {
            // This does nothing until a load has returned data and shown the check.
            if (transactions == null || balanceCheck.Visibility != Visibility.Visible)
            {
                return;
            }

            // The projection starts from the stored balance and adds the downloaded transactions
            // selected by the two import boxes.
            var projected = DownloadImport.ProjectedBalance(
                Global.GetBalance(Global.CurrentAccount.ID), transactions,
                cbImportKnown.IsChecked == true, cbImportPending.IsChecked == true);
            balanceCheck.Show(_bankBalance, projected);
        }

        /// <summary>
        /// Event raised when the import selection is changed - the result of the
        /// import is recalculated
        /// </summary>
        private void cbImport_CheckedChanged(object sender, RoutedEventArgs e)
        {
            ShowEndBalance();
        }

        /// <summary>
        /// Event raised when modifying the CheckBox to configure whether the "to date" is used
        /// </summary>
        private void cbTo_CheckedChanged(object sender, RoutedEventArgs e)
        {
            m_changed = true;
            dpTo.IsEnabled = cbTo.IsChecked == true;
        }

        /// <summary>
        /// Event raised when the starting date has been modified
        /// </summary>
        private void dpFrom_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            m_changed = true;
        }

        /// <summary>
        /// Event raised when the ending date has been modified
        /// </summary>
        private void dpTo_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            m_changed = true;
        }
    }

    /// <summary>
    /// Provides a comparer for comparing the items displayed in the import list
    /// </summary>
    public class bralevoImportEntryRowComparer : System.Collections.IComparer
    {
        /// <summary>
        /// Compares the objects and returns if x is greater, less than or equal
        /// to y.
        /// </summary>
        /// <param name="x">The object to compare</param>
        /// <param name="y">The other object to compare</param>
        /// <returns>-1 if x less than y, 0 if x equal to y, 1 if x greater than y</returns>
        public int Compare(object x, object y)
        {
            DownloadedTransaction entry1 = x as DownloadedTransaction;
            if (entry1 != null) {
                DownloadedTransaction entry2 = y as DownloadedTransaction;
                if (entry2 != null) {
                    return entry1.Id.CompareTo(entry2.Id);
                }
            }
            // Also thrown when x or y is null.
            throw new Exception("The object to compare is of the wrong type.");
        }
    }
}
