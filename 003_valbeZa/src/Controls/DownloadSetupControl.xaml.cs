/*
 * Edits how one account downloads its transactions and the bank details that method needs, then
 * writes the result back to the account row. Fill copies a stored row into the text boxes and into
 * private fields for the method, connection, login and verified account. The radio buttons and the
 * two asynchronous aggregator buttons then change that shared state. ApplyTo turns the current
 * state into a DownloadSetup snapshot and stores it. Fill has to run first, because the search and
 * check handlers key the stored consent by the account id that Fill records.
 */
using calraFen;
using calraFen.Download;
using calraFen.Alnerel;
using valbeZa.Properties;
using valbeZa.Storage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace valbeZa.Controls
{
    /// <summary>
    /// The account's "Connecting to your bank" page. It holds the chosen
    /// download method, the bank fields and the connection found at the
    /// aggregator, and writes them to the account on save.
    /// </summary>
    public partial class DownloadSetupControl : UserControl
    {
        /// <summary>
        /// Static, so every instance of the control and every service built by CreateService share
        /// one client.
        /// </summary>
        private static readonly HttpClient http = new HttpClient();

        /// <summary>
        /// Key under which consent is read, set and cleared through AccountDownloadSettings; it
        /// stays at its default until Fill runs.
        /// </summary>
        private Guid _accountId;
        private DownloadMethod _method;
        /// <summary>
        /// Aggregator connection the account is bound to; null or empty means no bank has been
        /// chosen yet, which Validate and BtnCheckAccounts_Click test for.
        /// </summary>
        private string _connectionId;
        private string _connectionName;
        /// <summary>
        /// Account picked in the last successful account check; it is cleared whenever the method
        /// leaves Alnerel or the connection changes.
        /// </summary>
        private AlnerelAccountInfo _verifiedAccount;
        /// <summary>
        /// True only while Fill sets the radio buttons, so Method_Checked ignores the Checked
        /// events those assignments raise.
        /// </summary>
        private bool _applyingMethod;
        private AlnerelLogin _login;
        /// <summary>
        /// Cached connection details for _connectionId, used to skip a server lookup in
        /// BtnCheckAccounts_Click when the id still matches.
        /// </summary>
        private AlnerelConnectionInfo _bank;
        private string _loginName = string.Empty;

        public DownloadSetupControl()
        {
            InitializeComponent();

            // Subscribing on Loaded and unsubscribing on Unloaded means the static event holds a
            // reference to the control only while it is on screen. The handlers stay balanced if
            // the control is loaded more than once.
            Loaded += delegate { Global.BankDetailsSelected += Global_BankDetailsSelected; };
            Unloaded += delegate { Global.BankDetailsSelected -= Global_BankDetailsSelected; };
        }

        /// <summary>Raised when a bank check reveals the account's currency.</summary>
        public event EventHandler<string> CurrencyDetermined;

        // ---- loading ------------------------------------------------

        /// <summary>Shows the download settings stored on one account.</summary>
        public void Fill(Data.AccountsRow account)
        {
            // A null row returns at once and leaves whatever an earlier Fill displayed.
            if (account == null)
            {
                return;
            }

            _accountId = account.ID;
            _method = AccountDownloadSettings.GetMethod(account);
            _connectionId = AccountDownloadSettings.GetConnectionId(account);
            _login = AccountDownloadSettings.GetAlnerelLogin(account);
            // A blank or whitespace bank name becomes null, so UpdateConnectionLabel falls back to
            // the stored or unknown text.
            _connectionName = account.IsBankNull() || string.IsNullOrWhiteSpace(account.Bank) ? null : account.Bank;
            // A freshly loaded account starts unverified; only a new account check sets this
            // again.
            _verifiedAccount = null;
            _loginName = AccountDownloadSettings.GetAlnerelUserId(account) ?? string.Empty;

            tbBank.Text = Value(account.IsBankNull(), () => account.Bank);
            tbAccountNumber.Text = Value(account.IsAccountnumberNull(), () => account.Accountnumber);
            tbBankCode.Text = Value(account.IsBankCodeNull(), () => account.BankCode);
            tbBic.Text = Value(account.IsBicNull(), () => account.Bic);
            tbIban.Text = Value(account.IsIbanNull(), () => account.Iban);
            tbHbciUrl.Text = Value(account.IsHbciUrlNull(), () => account.HbciUrl);
            tbHbciVersion.Text = Value(account.IsHbciVersionNull(), () => account.HbciVersion);
            tbHbciUserId.Text = Value(account.IsHbciUserIdNull(), () => account.HbciUserId);
            tbTanMethod.Text = Value(account.IsTANMethodNull(), () => account.TANMethod);
            tbTanMedium.Text = Value(account.IsTANMediumNull(), () => account.TANMedium);

            tbAlnerelKeyId.Text = Global.Settings.AlnerelApiKeyId ?? string.Empty;
            pbAlnerelKeySecret.Password = Global.Settings.AlnerelApiKeySecret ?? string.Empty;

            // Without this guard, each IsChecked assignment below would reach Method_Checked,
            // which could reset _method or clear the verified account while loading.
            _applyingMethod = true;
            rbFileImport.IsChecked = _method == DownloadMethod.FileImport;
            rbHbci.IsChecked = _method == DownloadMethod.Hbci;
            rbAlnerel.IsChecked = _method == DownloadMethod.Alnerel;
            rbPayPal.IsChecked = _method == DownloadMethod.PayPal;
            _applyingMethod = false;

            UpdateConnectionLabel();
            lblVerified.Text = string.Empty;
            // Runs after the method is known, because it picks the intro text and the visible
            // panels from _method.
            ApplyMethodToFields();
        }

        /// <summary>
        /// The read is passed as a delegate so it runs only when the column is not null. Typed
        /// DataSet accessors throw on a DBNull column, so reading first would fail.
        /// </summary>
        private static string Value(bool isNull, Func<string> read)
        {
            return isNull ? string.Empty : read();
        }

        /// <summary>
        /// One-time store call, shared by the save button and the tab's
        /// validating save.
        /// </summary>
        public void ApplyTo(Data.AccountsRow account)
        {
            // Setup snapshots the current text boxes and fields, and DownloadSetup decides what to
            // write. The TAN fields are written here only for an HBCI-style method; for any other
            // method they keep their stored values.
            Setup().ApplyTo(account);
            if (UsesHbciFields)
            {
                account.TANMethod = tbTanMethod.Text.Trim();
                account.TANMedium = tbTanMedium.Text.Trim();
            }
        }

        /// <summary>
        /// Built anew on each call, so the snapshot always reflects the latest typing.
        /// UpdateHbciStatus relies on this on every keystroke.
        /// </summary>
        private DownloadSetup Setup()
        {
            return new DownloadSetup
            {
                Method = _method,
                AccountNumber = tbAccountNumber.Text,
                BankName = tbBank.Text,
                BankCode = tbBankCode.Text,
                Bic = tbBic.Text,
                Iban = tbIban.Text,
                HbciUrl = tbHbciUrl.Text,
                HbciVersion = tbHbciVersion.Text,
                HbciUserId = tbHbciUserId.Text,
                ConnectionId = _connectionId,
                ConnectionName = _connectionName,
                LoginName = _loginName,
                Login = _login,
                VerifiedAccount = _verifiedAccount
            };
        }

        /// <summary>Vetoes a save the consequences should be confirmed for.</summary>
        public string Validate()
        {
            // A non-null return is the confirmation text to show the user; null means the save
            // needs no question. Only Alnerel with no chosen connection produces one.
            if (_method == DownloadMethod.Alnerel && string.IsNullOrEmpty(_connectionId))
            {
                return Properties.Resources.DownloadSetupBankMissingSaveAnyway;
            }
            return null;
        }

        // ---- layout from the method ---------------------------------

        private bool UsesHbciFields { get { return DownloadSetup.UsesHbciFields(_method); } }

        private bool UsesBankFields { get { return DownloadSetup.UsesBankFields(_method); } }

        private bool UsesIbanField { get { return DownloadSetup.UsesIbanField(_method); } }

        private void Method_Checked(object sender, RoutedEventArgs e)
        {
            if (_applyingMethod)
            {
                return;
            }

            // A sender that matches none of the four buttons leaves _method unchanged, but the
            // layout is still refreshed.
            if (sender == rbFileImport)
            {
                _method = DownloadMethod.FileImport;
            }
            else if (sender == rbHbci)
            {
                _method = DownloadMethod.Hbci;
            }
            else if (sender == rbAlnerel)
            {
                _method = DownloadMethod.Alnerel;
            }
            else if (sender == rbPayPal)
            {
                _method = DownloadMethod.PayPal;
            }

            // Leaving Alnerel drops the verified account. The connection id, name and login are
            // kept, so switching back to Alnerel still shows the chosen bank.
            if (_method != DownloadMethod.Alnerel)
            {
                _verifiedAccount = null;
                lblVerified.Text = string.Empty;
            }

            ApplyMethodToFields();
        }

        private void ApplyMethodToFields()
        {
            switch (_method)
            {
                case DownloadMethod.Hbci:
                    lblMethodText.Text = Properties.Resources.DownloadSetupHbciText;
                    break;
                case DownloadMethod.Alnerel:
                    lblMethodText.Text = Properties.Resources.DownloadSetupAlnerelIntro;
                    break;
                case DownloadMethod.PayPal:
                    lblMethodText.Text = Properties.Resources.DownloadSetupPayPalText;
                    break;
                case DownloadMethod.FileImport:
                    lblMethodText.Text = Properties.Resources.DownloadSetupFileImportText;
                    break;
                // Covers any method value outside the four handled cases, such as a method that
                // has not been chosen, and asks the user to pick one.
                default:
                    lblMethodText.Text = Properties.Resources.DownloadSetupChooseMethodFirst;
                    break;
            }

            pnlHbci.Visibility = Show(UsesHbciFields);
            rowBank.Visibility = Show(UsesBankFields);
            rowBankCode.Visibility = Show(UsesBankFields);
            rowBic.Visibility = Show(UsesBankFields);
            rowIban.Visibility = Show(UsesIbanField);
            btnSearchBankDetails.Visibility = Show(UsesHbciFields);

            // The surrounding field panel is hidden when none of the three field groups applies,
            // so no empty frame is left on the page.
            pnlFields.Visibility = Show(UsesHbciFields || UsesBankFields || UsesIbanField);
            lblFieldsHint.Visibility = Show(_method == DownloadMethod.FileImport);

            pnlAlnerel.Visibility = Show(_method == DownloadMethod.Alnerel);

            // Runs for every method, so the search and check buttons follow the key state even
            // while their panel is hidden.
            UpdateAlnerelKeyState();
            if (UsesHbciFields)
            {
                UpdateHbciStatus();
            }
        }

        /// <summary>The subscription nag, while the bank has none configured.</summary>
        private void UpdateAlnerelKeyState()
        {
            // The nag appears only when Alnerel is selected, but the two buttons are enabled
            // purely from the key state, whatever the method.
            bool configured = Global.Settings.AlnerelConfigured;

            pnlAlnerelMissingKey.Visibility = Show(_method == DownloadMethod.Alnerel && !configured);

            btnSearchBank.IsEnabled = configured;
            btnCheckAccounts.IsEnabled = configured;
        }

        private void BtnSaveAlnerelKey_Click(object sender, RoutedEventArgs e)
        {
            // Both values are trimmed and saved before the check below, so an incomplete key is
            // still persisted.
            Global.Settings.AlnerelApiKeyId = tbAlnerelKeyId.Text.Trim();
            Global.Settings.AlnerelApiKeySecret = pbAlnerelKeySecret.Password.Trim();
            Global.SaveSettings();
            // Passes the containing window so pending storage uploads run against it after the
            // settings change.
            StorageBootstrap.FlushPendingUploads(Window.GetWindow(this), false);

            // On an incomplete key the method returns before UpdateAlnerelKeyState, so the nag and
            // the button states are not refreshed.
            if (!Global.Settings.AlnerelConfigured)
            {
                MessageBox.Show(OwnerWindow, Properties.Resources.DownloadSetupAlnerelKeyIncomplete,
                    Properties.Resources.Information, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            UpdateAlnerelKeyState();
        }

        private void AlnerelGuide_Click(object sender, RoutedEventArgs e)
        {
            // Any failure to open the guide is tracked instead of escaping this event handler.
            try
            {
                bralevoURLBuilder.OpenURL(bralevoURLBuilder.URLTarget.Alnerel, "DownloadSetup");
            }
            catch (Exception ex)
            {
                Global.TrackException(ex);
            }
        }

        private static Visibility Show(bool visible)
        {
            return visible ? Visibility.Visible : Visibility.Collapsed;
        }

        private void Field_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (UsesHbciFields)
            {
                UpdateHbciStatus();
            }
        }

        /// <summary>Names what is missing for a direct bank session.</summary>
        private void UpdateHbciStatus()
        {
            // Example: if the account number and the IBAN are missing, the message lists those two
            // localised field names, joined by a comma and a space.
            List<string> missing = Setup().MissingHbciFields().Select(FieldName).ToList();

            lblHbciMissing.Text = missing.Count == 0
                ? Properties.Resources.DownloadSetupHbciComplete
                : string.Format(Properties.Resources.DownloadSetupHbciMissing, string.Join(", ", missing));
            // The theme's income and expense brushes are used when the theme defines them;
            // otherwise the fixed green or red from the second argument applies.
            lblHbciMissing.Foreground = Themed(missing.Count == 0 ? "AppCategoryIncome" : "AppCategoryExpense",
                missing.Count == 0 ? Brushes.ForestGreen : Brushes.Firebrick);
        }

        private Brush Themed(string key, Brush fallback)
        {
            // Falls back when the key is absent or its resource is not a Brush.
            return TryFindResource(key) as Brush ?? fallback;
        }

        private static string FieldName(HbciField field)
        {
            switch (field)
            {
                case HbciField.AccountNumber: return Properties.Resources.DownloadSetupFieldAccountNumber;
                case HbciField.BankCodeOrBic: return Properties.Resources.DownloadSetupFieldBankCodeOrBic;
                case HbciField.Iban: return Properties.Resources.DownloadSetupFieldIban;
                case HbciField.HbciUrl: return Properties.Resources.DownloadSetupFieldHbciUrl;
                case HbciField.HbciVersion: return Properties.Resources.DownloadSetupFieldHbciVersion;
                // Every HbciField value not listed above, including the user id, maps to the user
                // id label.
                default: return Properties.Resources.DownloadSetupFieldHbciUserId;
            }
        }

        private void BtnSearchBankDetails_Click(object sender, RoutedEventArgs e)
        {
            Global.BrowseBanks();
        }

        private void Global_BankDetailsSelected(object sender, StringArrayEventArgs e)
        {
            // Copies entries 0, 1, 2, 4 and 5 of the selected bank's values into the fields; entry
            // 3 is not read here.
            tbBankCode.Text = e.Values[0];
            tbBic.Text = e.Values[1];
            tbBank.Text = e.Values[2];
            tbHbciUrl.Text = e.Values[4];
            tbHbciVersion.Text = e.Values[5];
        }

        private Window OwnerWindow { get { return Window.GetWindow(this); } }

        // ---- searching the bank & checking the account --------------

        private AlnerelDownloadService CreateService()
        {
            // A new service is built for each operation with the key as saved at that moment, so a
            // key saved earlier on this page is already in use.
            var service = new AlnerelDownloadService(http, Global.Settings.AlnerelApiKeyId, Global.Settings.AlnerelApiKeySecret);
            // The owner is passed as a delegate, so prompts resolve the window at the time they
            // appear.
            Alnerel.AlnerelPrompts.Attach(service, () => OwnerWindow);
            return service;
        }

        private void UpdateConnectionLabel()
        {
            // Priority order: the display name, then a note that a connection is stored without a
            // name, then unknown.
            if (!string.IsNullOrWhiteSpace(_connectionName))
            {
                lblConnection.Text = _connectionName;
                return;
            }

            if (!string.IsNullOrEmpty(_connectionId))
            {
                lblConnection.Text = Properties.Resources.DownloadSetupBankStored;
                return;
            }

            lblConnection.Text = Properties.Resources.DownloadSetupBankUnknown;
        }

        private async void BtnSearchBank_Click(object sender, RoutedEventArgs e)
        {
            // The button is disabled during the await so a second click cannot start a parallel
            // search.
            btnSearchBank.IsEnabled = false;
            Cursor = Cursors.Wait;
            AlnerelDownloadService service = null;

            try
            {
                service = CreateService();
                AlnerelConnectionSearchResult result = await service.FindConnectionsAsync(tbIban.Text.Trim(),
                    tbBic.Text.Trim(), tbBankCode.Text.Trim(), tbBank.Text.Trim());

                // A search counts as ambiguous when it found matches but needs the user to choose
                // between them.
                string outcome = !result.Found ? "NotFound"
                    : result.NeedsChoice ? "Ambiguous" : "Found";
                AlnerelDownloadService.Track("BankSearch", outcome, service);

                if (!result.Found)
                {
                    MessageBox.Show(OwnerWindow, Properties.Resources.DownloadSetupBankNotFound,
                        Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                AlnerelConnectionInfo chosen = result.Unique;
                if (chosen == null)
                {
                    // Receives the current connection id along with the search result; a cancelled
                    // picker returns without changing any state.
                    var picker = new Alnerel.AlnerelConnectionPickerWindow(result, _connectionId) { Owner = OwnerWindow };
                    if (picker.ShowDialog() != true)
                    {
                        AlnerelDownloadService.Track("BankPick", "Cancelled");
                        return;
                    }

                    AlnerelDownloadService.Track("BankPick", "Picked");
                    chosen = picker.SelectedConnection;
                }

                // Choosing a different connection invalidates the stored consent and the verified
                // account, because both came from the previous connection. Picking the same
                // connection keeps them.
                if (!string.Equals(chosen.Id, _connectionId, StringComparison.Ordinal))
                {
                    AccountDownloadSettings.ClearConsent(_accountId);
                    _verifiedAccount = null;
                    lblVerified.Text = string.Empty;
                }

                _connectionId = chosen.Id;
                _login = chosen.Login;
                _bank = chosen;
                // A blank display name is stored as null, so UpdateConnectionLabel shows the
                // stored-connection text instead.
                _connectionName = string.IsNullOrWhiteSpace(chosen.DisplayName) ? null : chosen.DisplayName;
                UpdateConnectionLabel();
            }
            catch (AlnerelException exception)
            {
                MessageBox.Show(OwnerWindow, exception.Message, Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                AlnerelDownloadService.Track("BankSearch", "Failed", service, exception);
            }
            catch (Exception exception)
            {
                MessageBox.Show(OwnerWindow, exception.Message, Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                AlnerelDownloadService.Track("BankSearch", "Failed", service, exception);
                Global.TrackException(exception);
            }
            finally
            {
                Cursor = Cursors.Arrow;
                // Re-enabled from the key state rather than unconditionally, so the button stays
                // off if the key is still not configured.
                btnSearchBank.IsEnabled = Global.Settings.AlnerelConfigured;
            }
        }

        private async void BtnCheckAccounts_Click(object sender, RoutedEventArgs e)
        {
            // Listing accounts needs a connection, so the user must run a bank search first.
            if (string.IsNullOrEmpty(_connectionId))
            {
                MessageBox.Show(OwnerWindow, Properties.Resources.DownloadSetupBankRequired,
                    Properties.Resources.Information, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            btnCheckAccounts.IsEnabled = false;
            Cursor = Cursors.Wait;
            AlnerelDownloadService service = null;

            try
            {
                service = CreateService();

                // The server says how the bank wants to be logged into.
                if (_bank == null || _bank.Id != _connectionId)
                {
                    _bank = await service.GetConnectionAsync(_connectionId);
                    if (_bank != null && _bank.Login != AlnerelLogin.Unknown)
                    {
                        _login = _bank.Login;
                    }
                }

                // Reset before the credentials dialog so the user does not see a wait cursor while
                // typing; it goes back to Wait afterwards. Declining the dialog returns, and the
                // finally block restores the button.
                Cursor = Cursors.Arrow;

                string userId;
                string password;
                if (!Alnerel.AlnerelCredentialsWindow.Ask(OwnerWindow, _loginName, _login, _bank, out userId, out password))
                {
                    return;
                }

                Cursor = Cursors.Wait;

                // Sends the consent stored for this account along with the credentials. New
                // connection data replaces it, while an empty value keeps the old consent.
                AlnerelAccountsResult listing = await service.ListAccountsAsync(_connectionId,
                    AccountDownloadSettings.GetConsent(_accountId), userId, password);

                if (!string.IsNullOrEmpty(listing.ConnectionData))
                {
                    AccountDownloadSettings.SetConsent(_accountId, listing.ConnectionData);
                }

                // Only accounts marked usable are offered; if none remain, the check ends with a
                // message and nothing is verified.
                List<AlnerelAccountInfo> usable = listing.Accounts.Where(account => account.IsUsable).ToList();
                if (usable.Count == 0)
                {
                    AlnerelDownloadService.Track("AccountCheck", "NoUsableAccounts", service);
                    MessageBox.Show(OwnerWindow, Properties.Resources.DownloadSetupNoUsableAccounts,
                        Properties.Resources.Information, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                AlnerelDownloadService.Track("AccountCheck", "Listed", service);

                // The IBAN and account number typed on the page are passed on, with an empty
                // string as the middle argument.
                var picker = new Alnerel.AlnerelAccountPickerWindow(usable, tbIban.Text.Trim(), string.Empty, tbAccountNumber.Text.Trim());
                picker.Owner = OwnerWindow;

                if (picker.ShowDialog() != true)
                {
                    AlnerelDownloadService.Track("AccountPick", "Cancelled");
                    return;
                }

                AlnerelDownloadService.Track("AccountPick", "Picked");

                // A null user id keeps the earlier login name, so ApplyTo still stores a name when
                // the dialog supplied none.
                if (userId != null)
                {
                    _loginName = userId;
                }

                _verifiedAccount = picker.SelectedAccount;
                lblVerified.Text = string.Format(Properties.Resources.DownloadSetupVerifiedAccount, _verifiedAccount.Label);

                // The handler is copied to a local before the null test and the call; a missing
                // currency is reported as an empty string.
                var currencies = CurrencyDetermined;
                if (currencies != null)
                {
                    currencies(this, _verifiedAccount.Currency ?? string.Empty);
                }
            }
            catch (OperationCanceledException)
            {
                AlnerelDownloadService.Track("AccountCheck", "Cancelled", service);
            }
            catch (AlnerelException exception)
            {
                MessageBox.Show(OwnerWindow, exception.Message, Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                AlnerelDownloadService.Track("AccountCheck", "Failed", service, exception);
            }
            catch (Exception exception)
            {
                MessageBox.Show(OwnerWindow, exception.Message, Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                AlnerelDownloadService.Track("AccountCheck", "Failed", service, exception);
                Global.TrackException(exception);
            }
            finally
            {
                Cursor = Cursors.Arrow;
                // Like the search button, re-enabled only while a key is configured.
                btnCheckAccounts.IsEnabled = Global.Settings.AlnerelConfigured;
            }
        }
    }
}
