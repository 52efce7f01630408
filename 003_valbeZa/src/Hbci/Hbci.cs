/*
 * Wraps the libfintx FinTS client for one bank login and exposes three jobs: listing TAN methods,
 * listing TAN media, and downloading transactions. The string fields set by the caller are
 * normalised into ConnectionDetails each time a client is built, so those fields must be filled
 * before any public call. A customer system id is kept per bank code and user id in device storage
 * and reused together with a matching HKTAN version. When the bank rejects a reused id in a
 * recognised way, the id is dropped and a fresh dialog is tried once. Transactions come as camt or
 * SWIFT statements, depending on the bank parameters and the account's permissions, and are mapped
 * to DownloadedTransaction while EndBalance is recorded. Bank messages and library log lines go
 * out through OnNewMessage, and TAN entry and app approval go through the callback fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using calraFen;
using calraFen.Download;
using calraFen.Storage;

using valbeZa.Storage;
using libfintx.FinTS;
using libfintx.FinTS.Camt;
using libfintx.FinTS.Data;
using libfintx.FinTS.Data.Segment;
using libfintx.FinTS.BankParameterData;
using libfintx.Globals;
using libfintx.Swift;

using Microsoft.Extensions.Logging;

using StringEventArgs = calraFen.StringEventArgs;

namespace valbeZa.Hbci
{
    /// <summary>
    /// Holds per-login state: the connection fields, the account list from the last opened dialog,
    /// the cancel flag and the first hint, so one instance serves one bank login at a time.
    /// </summary>
    class Hbci
    {
        /// <summary>
        /// Handed to FinTsGlobals in the static constructor, so it is sent with every client this
        /// class creates.
        /// </summary>
        private const string ProductId = "897DF8921A71DE7813C75E094";

        /// <summary>
        /// Builds a version string of at most five characters from the assembly version, falling
        /// back to 1.0 when the assembly has none.
        /// </summary>
        private static string ProductVersion
        {
            get
            {
                var version = typeof(Hbci).Assembly.GetName().Version ?? new Version(1, 0);
                // Build is -1 when the version has only two parts, and Math.Max turns that into 0,
                // so Version(1,0) gives "1.0.0".
                var productVersion = $"{version.Major}.{version.Minor}.{Math.Max(version.Build, 0)}";

                // For example 10.2.3 gives "10.2.3", which is six characters, so it falls back to
                // "10.2".
                if (productVersion.Length > 5)
                    productVersion = $"{version.Major}.{version.Minor}";

                // If the two-part form is still too long, it is cut to five characters: 123.45
                // becomes "123.4".
                return productVersion.Length <= 5 ? productVersion : productVersion.Substring(0, 5);
            }
        }

        /// <summary>
        /// Runs once before the first use of the class, so every FinTsClient created later sees
        /// these globals.
        /// </summary>
        static Hbci()
        {
            FinTsGlobals.ProductId = ProductId;
            FinTsGlobals.Version = ProductVersion;
            // ProgramBaseDir must be assigned before the next line, because the BPD folder is
            // built from it.
            FinTsGlobals.ProgramBaseDir = System.IO.Path.Combine(Global.Folders.Local, "FinTS");
            // Bank parameter files live in the BPD subfolder and are reached only through the
            // CurrentBpdStore wrapper.
            BpdStore = new CurrentBpdStore(new BpdFileStore(System.IO.Path.Combine(FinTsGlobals.ProgramBaseDir, "BPD"), null));
        }

        /// <summary>
        /// Shared by every client of every instance, so saved bank parameters outlive a single
        /// download.
        /// </summary>
        private static readonly IBpdStore BpdStore;

        /// <summary>
        /// OpenDialog resynchronises only when the bank's messages contain this code.
        /// </summary>
        private const string UnknownAccessCode = "9210";
        /// <summary>
        /// If any of these codes is among the messages, OpenDialog does not resynchronise, even
        /// when UnknownAccessCode is present.
        /// </summary>
        private static readonly string[] PinCodes = { "9931", "9942", "3938" };

        /// <summary>
        /// Receives the matrix image bytes, which may be null, and the challenge text, and returns
        /// the TAN; a null or blank result counts as a user cancel.
        /// </summary>
        internal Func<byte[], string, Task<string>> TanInputCallback;
        /// <summary>
        /// Receives the bank's approval message text and an action that cancels the wait for
        /// approval.
        /// </summary>
        internal Action<string, Action> ApprovalStartedCallback;
        /// <summary>
        /// Called when the library reports the end of a TAN-protected transaction, whether it
        /// succeeded or failed.
        /// </summary>
        internal Action ApprovalEndedCallback;
        /// <summary>
        /// Set from WaitForTanAsync; once true, InitTANMedium and both Load methods treat the
        /// dialog as failed and return null.
        /// </summary>
        private bool _userCancelled;
        /// <summary>
        /// Filled by InitTANMedium from the account list; UsesCamt reads it to check the account's
        /// segment permissions, and it stays null until a dialog has been opened.
        /// </summary>
        private List<AccountInformation> _accounts;

        public bool Cancelled => _userCancelled;
        /// <summary>
        /// Keeps only the first non-null hint produced from bank message codes; see HBCIOutput.
        /// </summary>
        public string Hint { get; private set; }
        /// <summary>
        /// Written as a side effect of the transaction downloads, so read it only after
        /// LoadTransactions has returned.
        /// </summary>
        public decimal EndBalance { get; set; }
        /// <summary>
        /// Raw user input; GetConnectionDetails and AccessKey clean these values up on each use, so
        /// they are never changed in place.
        /// </summary>
        internal string Account, Blz, BlzHeadquarter, Bic, Iban, Url, HbciVersion, UserId, Pin;

        public event NewMessageEventHandler OnNewMessage;

        /// <summary>
        /// Builds fresh ConnectionDetails from the raw fields, so each client starts with no
        /// CustomerSystemId until UseStoredSystemId or LoadTransactions sets one.
        /// </summary>
        ConnectionDetails GetConnectionDetails()
        {
            // Both bank codes become ints, and 0 means empty or unparsable input.
            var blz = SanitizeBankCode(Blz);
            var bankCodeHeadquarter = SanitizeBankCode(BlzHeadquarter);

            // An explicit headquarter code above 0 wins; otherwise the lookup table decides,
            // otherwise it stays null. For example, Blz "200 300 00" with an empty BlzHeadquarter
            // gives 20030000, which the table maps to 70020270. Url must not be null, because it
            // is trimmed here.
            return new ConnectionDetails
            {
                Account = SanitizeAccount(Account),
                Blz = blz,
                BlzHeadquarter = bankCodeHeadquarter > 0
                    ? bankCodeHeadquarter
                    : (BlzHeadquarterLookup.TryGetValue(blz, out var resolvedHeadquarter)
                        ? resolvedHeadquarter
                        : (int?)null),
                Bic = SanitizeBic(Bic),
                Iban = SanitizeIban(Iban),
                Url = Url.Trim(),
                FinTSVersion = SanitizeFinTsVersion(HbciVersion),
                UserId = UserId,
                Pin = Pin
            };
        }

        /// <summary>
        /// Bank codes that are addressed through a headquarter bank code when none is given.
        /// </summary>
        static readonly Dictionary<int, int> BlzHeadquarterLookup = new Dictionary<int, int>
        {
            { 10020890, 70020270 },
            { 16020086, 70020270 },
            { 17020086, 70020270 },
            { 18020086, 70020270 },
            { 20030000, 70020270 },
            { 20730001, 70020270 },
            { 20730002, 70020270 },
            { 20730003, 70020270 },
            { 20730004, 70020270 },
            { 20730005, 70020270 },
            { 20730006, 70020270 },
            { 20730007, 70020270 },
            { 20730008, 70020270 },
            { 20730009, 70020270 },
            { 20730010, 70020270 },
            { 20730011, 70020270 },
            { 20730012, 70020270 },
            { 20730013, 70020270 },
            { 20730014, 70020270 },
            { 20730015, 70020270 },
            { 20730016, 70020270 },
            { 20730017, 70020270 },
            { 20730018, 70020270 },
            { 20730019, 70020270 },
            { 20730020, 70020270 },
            { 20730021, 70020270 },
            { 20730022, 70020270 },
            { 20730023, 70020270 },
            { 20730024, 70020270 },
            { 20730025, 70020270 },
            { 20730026, 70020270 },
            { 20730027, 70020270 },
            { 20730028, 70020270 },
            { 20730029, 70020270 },
            { 20730030, 70020270 },
            { 20730031, 70020270 },
            { 20730032, 70020270 },
            { 20730033, 70020270 },
            { 20730034, 70020270 },
            { 20730035, 70020270 },
            { 20730036, 70020270 },
            { 20730037, 70020270 },
            { 20730038, 70020270 },
            { 20730039, 70020270 },
            { 20730040, 70020270 },
            { 20730041, 70020270 },
            { 20730042, 70020270 },
            { 20730043, 70020270 },
            { 20730044, 70020270 },
            { 20730045, 70020270 },
            { 20730046, 70020270 },
            { 20730047, 70020270 },
            { 20730048, 70020270 },
            { 20730049, 70020270 },
            { 20730050, 70020270 },
            { 20730052, 70020270 },
            { 20730055, 70020270 },
            { 20730056, 70020270 },
            { 20730057, 70020270 },
            { 20730058, 70020270 },
            { 20730059, 70020270 },
            { 20730060, 70020270 },
            { 20730061, 70020270 },
            { 20730062, 70020270 },
            { 20730063, 70020270 },
            { 20730064, 70020270 },
            { 20730065, 70020270 },
            { 20730066, 70020270 },
            { 20730067, 70020270 },
            { 20730068, 70020270 },
            { 20730069, 70020270 },
            { 20730070, 70020270 },
            { 20730071, 70020270 },
            { 20730072, 70020270 },
            { 20730073, 70020270 },
            { 20730074, 70020270 },
            { 20730075, 70020270 },
            { 20730076, 70020270 },
            { 20730077, 70020270 },
            { 20730078, 70020270 },
            { 20730079, 70020270 },
            { 20730080, 70020270 },
            { 20730081, 70020270 },
            { 20730082, 70020270 },
            { 20730083, 70020270 },
            { 20730084, 70020270 },
            { 20730085, 70020270 },
            { 20730086, 70020270 },
            { 20730087, 70020270 },
            { 20730088, 70020270 },
            { 20730089, 70020270 },
            { 20730090, 70020270 },
            { 20730091, 70020270 },
            { 20730092, 70020270 },
            { 20730093, 70020270 },
            { 20730094, 70020270 },
            { 20730095, 70020270 },
            { 20730096, 70020270 },
            { 20730097, 70020270 },
            { 20730098, 70020270 },
            { 20730099, 70020270 },
            { 30220190, 70020270 },
            { 33020190, 70020270 },
            { 36020186, 70020270 },
            { 37020090, 70020270 },
            { 38020090, 70020270 },
            { 44020090, 70020270 },
            { 48020086, 70020270 },
            { 50320191, 70020270 },
            { 50520190, 70020270 },
            { 50820292, 70020270 },
            { 51020186, 70020270 },
            { 54020090, 70020270 },
            { 54220091, 70020270 },
            { 54520194, 70020270 },
            { 54620093, 70020270 },
            { 55020486, 70020270 },
            { 56020086, 70020270 },
            { 57020086, 70020270 },
            { 58520086, 70020270 },
            { 59020090, 70020270 },
            { 59320087, 70020270 },
            { 60020290, 70020270 },
            { 60320291, 70020270 },
            { 60420186, 70020270 },
            { 61120286, 70020270 },
            { 61420086, 70020270 },
            { 63020086, 70020270 },
            { 63220090, 70020270 },
            { 64020186, 70020270 },
            { 65020186, 70020270 },
            { 66020286, 70020270 },
            { 67020190, 70020270 },
            { 67220286, 70020270 },
            { 68020186, 70020270 },
            { 69020190, 70020270 },
            { 69220186, 70020270 },
            { 70020270, 70020270 },
            { 70021180, 70020270 },
            { 70025175, 70020270 },
            { 70320090, 70020270 },
            { 70321194, 70020270 },
            { 70322192, 70020270 },
            { 71020072, 70020270 },
            { 71021270, 70020270 },
            { 71022182, 70020270 },
            { 71023173, 70020270 },
            { 71120077, 70020270 },
            { 71120078, 70020270 },
            { 71121176, 70020270 },
            { 71122183, 70020270 },
            { 72020070, 70020270 },
            { 72021271, 70020270 },
            { 72021876, 70020270 },
            { 72120078, 70020270 },
            { 72122181, 70020270 },
            { 72220074, 70020270 },
            { 72223182, 70020270 },
            { 73120075, 70020270 },
            { 73320073, 70020270 },
            { 73321177, 70020270 },
            { 73322380, 70020270 },
            { 73420071, 70020270 },
            { 73421478, 70020270 },
            { 74020074, 70020270 },
            { 74120071, 70020270 },
            { 74220075, 70020270 },
            { 74221170, 70020270 },
            { 74320073, 70020270 },
            { 75020073, 70020270 },
            { 75021174, 70020270 },
            { 75220070, 70020270 },
            { 75320075, 70020270 },
            { 76020070, 70020270 },
            { 76020099, 70020270 },
            { 76220073, 70020270 },
            { 76320072, 70020270 },
            { 76420080, 70020270 },
            { 76520071, 70020270 },
            { 77020070, 70020270 },
            { 77120073, 70020270 },
            { 77320072, 70020270 },
            { 78020070, 70020270 },
            { 78320076, 70020270 },
            { 79020076, 70020270 },
            { 79320075, 70020270 },
            { 79520070, 70020270 },
            { 80020086, 70020270 },
            { 80020087, 70020270 },
            { 82020086, 70020270 },
            { 82020087, 70020270 },
            { 82020088, 70020270 },
            { 83020086, 70020270 },
            { 83020087, 70020270 },
            { 83020088, 70020270 },
            { 84020087, 70020270 },
            { 85020086, 70020270 },
            { 86020086, 70020270 },
            { 87020086, 70020270 },
            { 87020087, 70020270 },
            { 87020088, 70020270 },
        };

        /// <summary>
        /// Fetches the transactions of an account for the given period.
        /// </summary>
        public async Task<List<DownloadedTransaction>> LoadTransactions(DateTime? startDate, DateTime? endDate, string tanMethod, string tanMedium)
        {
            // OpenDialog also handles the retry with a fresh system id, so a null tanDialog here
            // means the dialog could not be opened at all.
            var (client, tanDialog) = await OpenDialog(tanMethod, tanMedium);
            if (tanDialog == null)
                return null;

            // The period limit is read from the camt parameters (HICAZS) or the SWIFT parameters
            // (HIKAZS), matching the format UsesCamt will choose below.
            if (UsesCamt(client))
            {
                // Takes Zeitraum from the highest parameter version; the whole chain yields null
                // when BPD is missing or lists no entries.
                var maxPeriodDays = client.BPD?.HICAZS.OrderByDescending(s => s.Version).FirstOrDefault()?.Zeitraum;
                if (startDate.HasValue && maxPeriodDays.HasValue)
                {
                    // With Zeitraum 90 and a start date 100 days back, earliest is 90 days back
                    // and later than the start date, so the message appears; the request still
                    // goes out with the original start date.
                    var earliest = DateTime.Now.AddDays(maxPeriodDays.Value * -1);
                    if (earliest.Date > startDate.Value.Date)
                        MessageBox.Show($"Es können nur Umsätze abgeholt werden, die maximal {maxPeriodDays} Tage zurückliegen.");
                }
            }
            else
            {
                var maxPeriodDays = client.BPD?.HIKAZS.OrderByDescending(s => s.Version).FirstOrDefault()?.Zeitraum;
                if (startDate.HasValue && maxPeriodDays.HasValue)
                {
                    var earliest = DateTime.Now.AddDays(maxPeriodDays.Value * -1);
                    if (earliest.Date > startDate.Value.Date)
                        MessageBox.Show($"Es können nur Umsätze abgeholt werden, die maximal {maxPeriodDays} Tage zurückliegen.");
                }
            }

            // Carries the system id from the opened dialog into the download dialog, so the bank
            // sees the same customer system.
            client.ConnectionDetails.CustomerSystemId = client.SystemId;

            // UsesCamt is evaluated a second time here, but neither BPD nor _accounts has changed
            // since the first call, so the choice matches the period check above.
            return UsesCamt(client)
                ? await LoadCamtTransactions(client, tanDialog, startDate, endDate)
                : await LoadSwiftTransactions(client, tanDialog, startDate, endDate);
        }

        /// <summary>
        /// Whether the bank offers camt statements (HKCAZ) and the account permits them.
        /// </summary>
        bool UsesCamt(FinTsClient client)
        {
            // Camt needs bank parameters with at least one HICAZS entry and a camt format in
            // HICAZS_Camt; without these the SWIFT path is used.
            if (client.BPD == null || !client.BPD.HICAZS.Any() || string.IsNullOrEmpty(client.HICAZS_Camt))
                return false;

            var iban = SanitizeIban(Iban);
            var account = SanitizeAccount(Account);
            // Matches the configured account by IBAN, ignoring case, or by the cleaned account
            // number, with empty values skipped so that they cannot match.
            var accountInformation =
                _accounts?.FirstOrDefault(a =>
                    (!string.IsNullOrEmpty(iban) && string.Equals(a.AccountIban, iban, StringComparison.OrdinalIgnoreCase)) ||
                    (!string.IsNullOrEmpty(account) && a.AccountNumber == account));

            // An unknown account, or one with no permission list, is assumed to allow camt; only
            // an explicit list without HKCAZ turns it off.
            return accountInformation?.AccountPermissions == null
                || accountInformation.AccountPermissions.Count == 0
                || accountInformation.IsSegmentPermitted("HKCAZ");
        }

        /// <summary>
        /// Returns null on failure or cancel; otherwise returns all transactions across the
        /// returned statements in statement order, and sets EndBalance.
        /// </summary>
        async Task<List<DownloadedTransaction>> LoadSwiftTransactions(FinTsClient client, TANDialog tanDialog, DateTime? startDate, DateTime? endDate)
        {
            var dialog = await client.Transactions(tanDialog, startDate, endDate, false);
            // Bank messages are reported before the success check, so the user also sees the
            // reason for a failure.
            HBCIOutput(dialog.Messages);

            if (_userCancelled || !dialog.IsSuccess)
                return null;

            var result = new List<DownloadedTransaction>();

            foreach (var swiftResult in dialog.Data)
            {
                // The statement is passed along so that each transaction inherits the statement's
                // Pending flag.
                var swiftTransactions = swiftResult.SwiftTransactions.ConvertAll<DownloadedTransaction>(
                    swiftTransaction => SwiftTransactionToTransaction(swiftTransaction, swiftResult));

                result.AddRange(swiftTransactions);
                swiftTransactions.ForEach(OutputTransaction);
            }

            // EndBalance comes from the latest booked statement, ordered by EndDate and then
            // StartDate; pending statements are skipped, and with none left the balance is 0.
            var swift = dialog.Data.Where(s => !s.Pending).OrderByDescending(s => s.EndDate).ThenByDescending(s => s.StartDate).FirstOrDefault();
            EndBalance = swift?.EndBalance ?? decimal.Zero;

            return result;
        }

        /// <summary>
        /// Works like LoadSwiftTransactions, but requests camt.052 and takes Pending from each
        /// transaction instead of from its statement.
        /// </summary>
        async Task<List<DownloadedTransaction>> LoadCamtTransactions(FinTsClient client, TANDialog tanDialog, DateTime? startDate, DateTime? endDate)
        {
            const CamtVersion camtVersion = CamtVersion.Camt052;
            var dialog = await client.Transactions_camt(tanDialog, camtVersion, startDate, endDate, false);
            HBCIOutput(dialog.Messages);

            if (_userCancelled || !dialog.IsSuccess)
                return null;

            var result = new List<DownloadedTransaction>();

            foreach (var camtResult in dialog.Data)
            {
                var camtTransactions = camtResult.Transactions.ConvertAll<DownloadedTransaction>(CamtTransactionToTransaction);

                result.AddRange(camtTransactions);
                camtTransactions.ForEach(OutputTransaction);
            }

            // Only statements that actually carry an end balance count; the newest by EndDate,
            // then StartDate, wins, and 0 is used when there is none.
            var camt = dialog.Data.Where(s => s.HasEndBalance).OrderByDescending(s => s.EndDate).ThenByDescending(s => s.StartDate).FirstOrDefault();
            EndBalance = camt?.EndBalance ?? decimal.Zero;

            return result;
        }

        /// <summary>
        /// Writes one line per transaction to OnNewMessage, with the dates in short date format and
        /// the amount with two decimals.
        /// </summary>
        void OutputTransaction(DownloadedTransaction t)
        {
            SimpleOutput($"Wertstellung: {t.ValueDate:d} | Buchungstag: {t.InputDate:d} | " +
                $"Empfänger / Auftraggeber: {t.PartnerName} | Buchungstext: {t.Text} | " +
                $"Verwendungszweck: {t.Description} | Betrag: {t.Amount:N2}");
        }

        /// <summary>
        /// Synchronizes with the bank and lists the TAN methods it offers.
        /// </summary>
        public async Task<List<FinTsTanMethod>> GetTANMethods()
        {
            // A null TAN method is used because synchronisation happens before any method is
            // chosen.
            var client = CreateClient(null);
            var tanMethods = new List<FinTsTanMethod>();
            var sync = await client.Synchronization();
            HBCIOutput(sync.Messages);

            if (sync.IsSuccess)
            {
                // A successful synchronisation yields a system id, which is stored for later
                // dialogs.
                RememberSystemId(client.SystemId);

                var methods = DescribedTanMethods(client);
                // TanProcesses.Items is read here rather than from the client, and a null list is
                // treated as empty.
                foreach (var process in TanProcesses.Items ?? new List<TanProcess>())
                {
                    SimpleOutput("Method Name: " + process.ProcessName + ", Nummer: " + process.ProcessNumber);
                    // Prefers the description parsed from HITANS with the same number; otherwise
                    // it falls back to name and number with the medium requirement set to Unknown.
                    tanMethods.Add(methods.FirstOrDefault(m => m.Number == process.ProcessNumber)
                        ?? new FinTsTanMethod(process.ProcessNumber, process.ProcessName, TanMediumRequirement.Unknown));
                }
            }

            // Empty when synchronisation failed; the reasons have already gone out through
            // OnNewMessage.
            return tanMethods;
        }

        /// <summary>
        /// Describes a stored TAN method from the already downloaded bank parameters, so
        /// the confirmation hint is available before the next download.
        /// </summary>
        public FinTsTanMethod StoredTanMethod(string number)
        {
            // Blank input returns null without creating a client.
            if (string.IsNullOrWhiteSpace(number))
                return null;

            try
            {
                // No dialog is opened; the result depends only on the BPD the new client holds.
                var client = CreateClient(null);
                return DescribedTanMethods(client).FirstOrDefault(m => m.Number == number.Trim());
            }
            catch (Exception ex)
            {
                // A failure to read the parameters is reported as a message and yields null
                // instead of throwing.
                SimpleOutput("Die gespeicherten Bankparameter sind nicht lesbar: " + ex.Message);
                return null;
            }
        }

        static List<FinTsTanMethod> DescribedTanMethods(FinTsClient client)
        {
            // Passes each HITANS version with its raw payload; when BPD or HITANS is null, the
            // argument is null.
            return FinTsTan.MethodsFromHitans(client.BPD?.HITANS?.Select(s => (s.Version, s.Payload)));
        }

        /// <summary>
        /// Whether the exception or one of its inner exceptions reports a refused TAN method.
        /// </summary>
        public static bool IsTanMethodRefused(Exception ex)
        {
            // Walks the whole InnerException chain, so a refusal wrapped by other exceptions is
            // still found.
            for (var current = ex; current != null; current = current.InnerException)
            {
                if (current.Message.Contains("HIRMS/Tan-Mode", StringComparison.Ordinal))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Lists the TAN medium names (HITAB) for the selected method.
        /// </summary>
        public async Task<List<string>> GetTANMedia(string tanMethod)
        {
            // The chosen TAN method determines the HKTAN version used when a stored system id is
            // applied.
            var client = CreateClient(tanMethod);
            var storedId = UseStoredSystemId(client);
            var sync = await client.RequestTANMediumName();
            HBCIOutput(sync.Messages);

            var mediums = new List<string>();
            if (sync.IsSuccess)
            {
                RememberSystemId(client.SystemId);
                SimpleOutput("Mediums: " + string.Join(", ", sync.Data));
                // Blank medium names are dropped from the result, although the message above lists
                // all of them.
                mediums.AddRange(sync.Data.Where(m => !string.IsNullOrWhiteSpace(m)));
            }
            else if (storedId)
            {
                // A failed request with a reused id drops that id, so the next call synchronises
                // fresh.
                ForgetSystemId();
            }

            // Empty on failure.
            return mediums;
        }

        /// <summary>
        /// Opens a dialog with the stored customer system id and synchronizes anew when
        /// the bank does not know that id.
        /// </summary>
        async Task<(FinTsClient client, TANDialog tanDialog)> OpenDialog(string tanMethod, string tanMedium)
        {
            // The first attempt reuses the stored system id when one exists and the method has a
            // matching HKTAN version.
            var client = CreateClient(tanMethod);
            var storedId = UseStoredSystemId(client);

            var (tanDialog, messages) = await InitTANMedium(client, tanMedium);
            // Success, a first attempt without a stored id, or a user cancel ends here with no
            // retry.
            if (tanDialog != null || !storedId || _userCancelled)
                return (client, tanDialog);

            // The stored id is dropped as soon as it failed, whether or not a retry follows.
            ForgetSystemId();

            // Only the unknown-id code with none of the PIN codes justifies a retry; any other
            // failure returns a null dialog.
            if (!messages.Any(m => m.Code == UnknownAccessCode) ||
                messages.Any(m => PinCodes.Contains(m.Code)))
                return (client, null);

            SimpleOutput("Die Bank kennt die gespeicherte Kundensystem-ID nicht, calraFen synchronisiert neu.");

            // A new client has no CustomerSystemId, so this second attempt runs without the
            // dropped id; its result is returned whether it works or not.
            client = CreateClient(tanMethod);
            (tanDialog, _) = await InitTANMedium(client, tanMedium);

            return (client, tanDialog);
        }

        /// <summary>
        /// Sets the TAN medium and requests the account list to open the dialog.
        /// </summary>
        async Task<(TANDialog, IEnumerable<HBCIBankMessage>)> InitTANMedium(FinTsClient client, string tanMedium)
        {
            // Must be set before Accounts is called, because that call opens the dialog.
            client.HITAB = tanMedium;

            // Every TAN request and transaction end in this dialog is routed to WaitForTanAsync
            // and OnTransactionEndAsync.
            var tanDialog = new TANDialog(WaitForTanAsync, OnTransactionEndAsync);
            var result = await client.Accounts(tanDialog);
            // Messages are reported only on failure here; on success they are not repeated.
            if (!result.IsSuccess || _userCancelled)
            {
                HBCIOutput(result.Messages);

                // The messages are returned even on failure so that OpenDialog can check their
                // codes.
                return (null, result.Messages);
            }

            RememberSystemId(client.SystemId);
            // Replaces the account list from any earlier dialog.
            _accounts = result.Data;

            return (tanDialog, result.Messages);
        }

        FinTsClient CreateClient(string tanMethod)
        {
            // Each call builds a new client with new connection details from the current fields,
            // the shared BPD store and a logger that writes to OnNewMessage.
            return new(GetConnectionDetails(), false, BpdStore, CreateLoggerFactory(), null)
            {
                HIRMS = tanMethod
            };
        }

        /// <summary>
        /// Keyed per bank code and user id.
        /// </summary>
        string AccessKey => Storage.DeviceSettings.FinTsAccessKey(SanitizeBankCode(Blz), UserId);

        /// <summary>
        /// Restores the stored customer system id and the matching HKTAN version.
        /// </summary>
        bool UseStoredSystemId(FinTsClient client)
        {
            // Without a stored id, the client stays untouched and the caller treats the dialog as
            // new.
            if (!Storage.StorageBootstrap.Device.FinTsSystemIds.TryGetValue(AccessKey, out var systemId))
                return false;

            // The hktan version must come from the HITANS parameters for the method used.
            var hktan = HktanVersion(client);
            // Version 0 means the method is not numeric or no HITANS entry lists it; the stored id
            // is then not used at all.
            if (hktan == 0)
                return false;

            // The HKTAN version and the system id are set together; one is never applied without
            // the other.
            client.HITANS = hktan;
            client.ConnectionDetails.CustomerSystemId = systemId;

            return true;
        }

        /// <summary>
        /// Returns the highest HITANS version listing the chosen method. For example, with HIRMS
        /// "5", where versions 6 and 7 both list TanCode 5 and version 8 does not, the result is 7.
        /// </summary>
        static int HktanVersion(FinTsClient client)
        {
            if (!int.TryParse(client.HIRMS, out var method))
                return 0;

            // A missing BPD or no matching entry yields 0.
            return client.BPD?.HITANS
                .Where(s => s.TanProcesses?.Any(p => p.TanCode == method) == true)
                .Select(s => s.Version)
                .DefaultIfEmpty(0)
                .Max() ?? 0;
        }

        /// <summary>
        /// Stores the id under AccessKey and writes device storage only when the value really
        /// changes.
        /// </summary>
        void RememberSystemId(string systemId)
        {
            // An empty id or "0" is never stored.
            if (string.IsNullOrEmpty(systemId) || systemId == "0")
                return;

            var ids = Storage.StorageBootstrap.Device.FinTsSystemIds;
            // Skips the write when the stored value is already the same, so device storage is not
            // rewritten after each dialog.
            if (ids.TryGetValue(AccessKey, out var cached) && cached == systemId)
                return;

            ids[AccessKey] = systemId;
            Storage.StorageBootstrap.StoreDevice();
        }

        void ForgetSystemId()
        {
            // Device storage is written only if an entry was actually removed.
            if (Storage.StorageBootstrap.Device.FinTsSystemIds.Remove(AccessKey))
                Storage.StorageBootstrap.StoreDevice();
        }

        /// <summary>
        /// Waits until the owner confirms a TAN on the bank's security device or app.
        /// Setting IsCancelWaitForApproval ends the wait early.
        /// </summary>
        public async Task<string> WaitForTanAsync(TANDialog tanDialog)
        {
            // Reports the bank messages that came with the TAN request before either path runs.
            HBCIOutput(tanDialog.DialogResult.Messages);

            // In the approval path no TAN is typed; the caller shows the message for code 3955 and
            // gets an action for stopping the wait.
            if (tanDialog.DialogResult.IsApprovalRequired)
            {
                ApprovalStartedCallback?.Invoke(
                    tanDialog.DialogResult.GetMessage("3955"),
                    () =>
                    {
                        // Cancelling marks the whole operation as cancelled, so the Load methods
                        // and OpenDialog stop afterwards.
                        _userCancelled = true;
                        tanDialog.IsCancelWaitForApproval = true;
                        SimpleOutput("Warten auf die Freigabe abgebrochen.");
                    });

                return null;
            }

            // Without an input callback, null is returned and the user is not asked.
            if (TanInputCallback == null)
                return null;

            // The image is null when the bank sends no matrix code; the challenge text is taken
            // from the raw dialog data.
            var tan = await TanInputCallback(
                tanDialog.MatrixCode?.ImageData,
                FinTsTan.Challenge(tanDialog.DialogResult.RawData));

            // A blank TAN counts as a cancel and sets the same flag as cancelling the approval.
            if (string.IsNullOrWhiteSpace(tan))
            {
                _userCancelled = true;
                SimpleOutput("TAN-Eingabe abgebrochen.");
                return null;
            }

            return tan;
        }

        /// <summary>
        /// The success flag is ignored; the caller is only told that the approval wait is over.
        /// </summary>
        Task OnTransactionEndAsync(bool success)
        {
            ApprovalEndedCallback?.Invoke();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Maps a SWIFT transaction to the app's model; Pending comes from the statement, and the
        /// Swift* fields repeat the raw values.
        /// </summary>
        public static DownloadedTransaction SwiftTransactionToTransaction(SwiftTransaction st, SwiftStatement statement)
        {
            var debit = st.Amount < decimal.Zero;
            var partner = string.IsNullOrEmpty(st.PartnerName) ? string.Empty : st.PartnerName;
            // For debits, ABWA replaces the partner name: -12.50 with PartnerName "X" and ABWA "Y"
            // shows "Y", while +12.50 keeps "X".
            if (debit && !string.IsNullOrEmpty(st.ABWA))
                partner = st.ABWA;

            // The description prefers SVWZ, then Description, then Text; the booking date falls
            // back to the value date when EntryDate is null.
            return new DownloadedTransaction
            {
                Amount = st.Amount,
                AccountCode = st.AccountCode,
                BankCode = st.BankCode,
                Description = string.IsNullOrEmpty(st.SVWZ) ? (string.IsNullOrEmpty(st.Description) ? st.Text : st.Description) : st.SVWZ,
                EndToEndId = st.EREF,
                InputDate = st.EntryDate ?? st.ValueDate,
                PartnerName = partner,
                Text = st.Text,
                Typecode = st.TypeCode,
                ValueDate = st.ValueDate,
                Pending = statement.Pending,
                SwiftTransactionText = st.Text,
                SwiftTransactionTypeCode = st.TypeCode,
                SwiftTransactionBankCode = st.BankCode,
                SwiftTransactionAccountCode = st.AccountCode,
                SwiftTransactionEREF = st.EREF
            };
        }

        /// <summary>
        /// Maps a camt transaction to the same model as the SWIFT mapping, so downstream code sees
        /// the same fields from either format.
        /// </summary>
        public static DownloadedTransaction CamtTransactionToTransaction(CamtTransaction ct)
        {
            var debit = ct.Amount < decimal.Zero;
            var partner = ct.PartnerName ?? string.Empty;
            // As with ABWA on the SWIFT path, a debit shows the ultimate partner when one is
            // given.
            if (debit && !string.IsNullOrEmpty(ct.UltimatePartnerName))
                partner = ct.UltimatePartnerName;

            // A default InputDate means none was given, so the value date is used; the Swift*
            // fields are filled from the camt data as well.
            return new DownloadedTransaction
            {
                Amount = ct.Amount,
                AccountCode = ct.AccountCode,
                BankCode = ct.BankCode,
                Description = string.IsNullOrEmpty(ct.Description) ? ct.Text : ct.Description,
                EndToEndId = ct.EndToEndId,
                InputDate = ct.InputDate != default ? ct.InputDate : ct.ValueDate,
                PartnerName = partner,
                Text = ct.Text,
                Typecode = ct.TypeCode,
                ValueDate = ct.ValueDate,
                Pending = ct.Pending,
                SwiftTransactionText = ct.Text,
                SwiftTransactionTypeCode = ct.TypeCode,
                SwiftTransactionBankCode = ct.BankCode,
                SwiftTransactionAccountCode = ct.AccountCode,
                SwiftTransactionEREF = ct.EndToEndId
            };
        }

        void HBCIOutput(IEnumerable<HBCIBankMessage> hbcimsg)
        {
            // ??= keeps the first hint, so later message batches cannot replace it, and a null
            // hint leaves it open for the next batch.
            Hint ??= FinTsTan.Hint(hbcimsg.Select(m => m.Code));

            // Each bank message becomes one line showing its code, type and text.
            foreach (var message in hbcimsg)
                OnNewMessage?.Invoke(this, new StringEventArgs($"Code: {message.Code} | Typ: {message.Type} | Nachricht: {message.Message}"));
        }

        void SimpleOutput(string msg)
        {
            OnNewMessage?.Invoke(this, new StringEventArgs(msg));
        }

        static string SanitizeAccount(string accountNumber)
        {
            // Keeps only ASCII letters and digits, so "12 345-6" becomes "123456"; null becomes
            // empty.
            return Regex.Replace(accountNumber ?? string.Empty, "[^a-zA-Z0-9]", string.Empty);
        }

        static string SanitizeBic(string bic)
        {
            var normalizedBic = (bic ?? string.Empty).ToUpperInvariant();
            var sanitized = Regex.Replace(normalizedBic, "[^A-Z0-9]", string.Empty);
            // After uppercasing and removing separators, only lengths 8 and 11 are kept: "abcd ef
            // gh" gives "ABCDEFGH", while a 6-character value gives empty.
            return sanitized.Length == 8 || sanitized.Length == 11 ? sanitized : string.Empty;
        }

        static int SanitizeBankCode(string bankCode)
        {
            // Keeps digits only: "100 200 30" gives 10020030.
            var digits = Regex.Replace(bankCode ?? string.Empty, "\\D", string.Empty);
            // Empty input, or more digits than an int can hold, gives 0.
            return int.TryParse(digits, out var value) ? value : 0;
        }

        static FinTsVersion SanitizeFinTsVersion(string hbciVersion)
        {
            var versionText = hbciVersion ?? string.Empty;
            var digits = Regex.Replace(versionText, "\\D", string.Empty);
            // "3.0.0" gives "v300"; input with no digits defaults to "v300".
            var normalized = string.IsNullOrEmpty(digits) ? "v300" : "v" + digits;

            // Names that are not members of FinTsVersion fall back to v300, matching ignores case,
            // and "3.0" gives "v30", which is used only if such a member exists.
            return Enum.TryParse(normalized, true, out FinTsVersion version) ? version : FinTsVersion.v300;
        }

        static string SanitizeIban(string iban)
        {
            var normalizedIban = (iban ?? string.Empty).ToUpperInvariant();
            // Only removes spaces and other separators and uppercases; the length and check digits
            // are not validated.
            return Regex.Replace(normalizedIban, "[^A-Z0-9]", string.Empty);
        }

        ILoggerFactory CreateLoggerFactory()
        {
            // OnNewMessage is read at log time, so handlers attached after the client was created
            // still receive library logs.
            return new HbciLoggerFactory(msg => OnNewMessage?.Invoke(this, new StringEventArgs(msg)));
        }

        /// <summary>
        /// Reads, saves and deletes go to the file store, while the version query is answered here.
        /// </summary>
        private sealed class CurrentBpdStore : IBpdStore
        {
            public CurrentBpdStore(IBpdStore files)
            {
                _files = files;
            }

            public Task<int?> GetBPDVersion(int bankCountry, int bankCode)
            {
                // Always reports no stored BPD version, whatever the files contain.
                return Task.FromResult<int?>(null);
            }

            public Task<string> GetBPD(int bankCountry, int bankCode)
            {
                return _files.GetBPD(bankCountry, bankCode);
            }

            public Task SaveBPD(int bankCountry, int bankCode, string bpd)
            {
                return _files.SaveBPD(bankCountry, bankCode, bpd);
            }

            public Task DeleteBPD(int bankCountry, int bankCode)
            {
                return _files.DeleteBPD(bankCountry, bankCode);
            }

            private readonly IBpdStore _files;
        }

        private sealed class HbciLoggerFactory : ILoggerFactory
        {
            public HbciLoggerFactory(Action<string> log)
            {
                _log = log;
            }

            /// <summary>
            /// Extra providers are ignored; every logger from this factory writes only to the given
            /// action.
            /// </summary>
            public void AddProvider(ILoggerProvider provider)
            {
            }

            public ILogger CreateLogger(string categoryName)
            {
                return new HbciLogger(_log, categoryName);
            }

            /// <summary>
            /// Holds nothing to release.
            /// </summary>
            public void Dispose()
            {
            }

            private readonly Action<string> _log;
        }

        private sealed class HbciLogger : ILogger
        {
            public HbciLogger(Action<string> log, string category)
            {
                _log = log;
                var separatorIndex = category.LastIndexOf('.');
                // Keeps only the text after the last dot, so a category like
                // "libfintx.FinTS.FinTsClient" shows as "FinTsClient".
                _category = separatorIndex < 0 ? category : category.Substring(separatorIndex + 1);
            }

            public IDisposable BeginScope<TState>(TState state)
            {
                // Scopes are not supported, and the returned null must be tolerated by callers of
                // BeginScope.
                return null;
            }

            public bool IsEnabled(LogLevel logLevel)
            {
                // Information and higher levels pass; Trace and Debug are dropped.
                return logLevel >= LogLevel.Information;
            }

            public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
            {
                if (!IsEnabled(logLevel))
                    return;

                var message = formatter(state, exception);
                // A 2500-character message is cut to its first 2000 characters followed by " …".
                if (message.Length > MaxMessageLength)
                    message = message.Substring(0, MaxMessageLength) + " …";
                // Each line carries the level and the short category in brackets before the
                // message.
                _log($"[{logLevel}] [{_category}] {message}");
            }

            private readonly Action<string> _log;
            private readonly string _category;
            /// <summary>
            /// Longest log line passed on to the message output.
            /// </summary>
            private const int MaxMessageLength = 2000;
        }
    }
}
