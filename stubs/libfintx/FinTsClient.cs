// Stands in for libfintx's FinTS client. No bank's FinTS server can be reached here: the client reads the
// account's statement from the MT940 file that the connection's URL names and answers every request from it.
using System.Text;
using libfintx.FinTS.BankParameterData;
using libfintx.FinTS.Camt;
using libfintx.FinTS.Data;
using libfintx.Globals;
using libfintx.Swift;
using Microsoft.Extensions.Logging;

namespace libfintx.FinTS
{
    public class FinTsClient
    {
        /// <param name="conn">The connection; its <see cref="ConnectionDetails.Url"/> names the statement file.</param>
        /// <param name="anonymous">An anonymous dialog, without user.</param>
        /// <param name="bpdStore">Where the bank parameter data a bank sends are kept.</param>
        /// <param name="loggerFactory">Receives what the client does.</param>
        /// <param name="httpClient">The connection to a bank's server; a statement file needs none.</param>
        public FinTsClient(ConnectionDetails conn, bool anonymous = false, IBpdStore? bpdStore = null,
            ILoggerFactory? loggerFactory = null, HttpClient? httpClient = null)
        {
            ConnectionDetails = conn;
            _logger = loggerFactory?.CreateLogger<FinTsClient>();
        }

        public ConnectionDetails ConnectionDetails { get; }

        /// <summary>The bank parameter data; only a bank sends them, so there are none.</summary>
        public BPD? BPD { get; }

        /// <summary>The TAN procedure (its number) the user chose.</summary>
        public string? HIRMS { get; set; }

        /// <summary>The TAN medium the user chose.</summary>
        public string? HITAB { get; set; }

        /// <summary>The HKTAN version to use.</summary>
        public int HITANS { get; set; }

        /// <summary>The camt format the bank offers for statements.</summary>
        public string? HICAZS_Camt { get; set; }

        /// <summary>The customer system id; "0" until a bank has assigned one.</summary>
        public string SystemId => ConnectionDetails.CustomerSystemId ?? "0";

        /// <summary>Opens the connection: reads the statement file.</summary>
        public async Task<HBCIDialogResult> Synchronization()
        {
            await ReadStatementFile();
            return new HBCIDialogResult(NoMessages, string.Empty, true);
        }

        /// <summary>The accounts the statement file holds statements of.</summary>
        /// <param name="tanDialog">For a TAN step; the account list needs none.</param>
        public async Task<HBCIDialogResult<List<AccountInformation>>> Accounts(TANDialog tanDialog)
        {
            var statements = MT940.Parse(await ReadStatementFile());
            var accounts = statements
                .Select(s => (s.BankCode, s.AccountCode))
                .Distinct()
                .Select(a => new AccountInformation
                {
                    // The account is named by bank code and number, or else by its IBAN.
                    AccountNumber = a.BankCode.Length > 0 ? a.AccountCode : string.Empty,
                    AccountIban = a.BankCode.Length > 0 ? string.Empty : a.AccountCode
                })
                .ToList();

            return new HBCIDialogResult<List<AccountInformation>>(NoMessages, string.Empty, true, accounts);
        }

        /// <summary>The TAN media the bank names for the user; only a bank knows them, so there are none.</summary>
        public async Task<HBCIDialogResult<List<string>>> RequestTANMediumName()
        {
            await ReadStatementFile();
            return new HBCIDialogResult<List<string>>(NoMessages, string.Empty, true, new List<string>());
        }

        /// <summary>
        /// The statements (MT940) with the lines booked in the period. A statement request is authorized with a
        /// TAN: where a TAN dialog is given, the caller is asked for it first, and without one nothing is fetched.
        /// </summary>
        public async Task<HBCIDialogResult<List<SwiftStatement>>> Transactions(TANDialog? tanDialog,
            DateTime? startDate, DateTime? endDate, bool saveMt940File = false)
        {
            if (!await Authorize(tanDialog))
                return new HBCIDialogResult<List<SwiftStatement>>(NoMessages, string.Empty, false, new List<SwiftStatement>());

            var text = await ReadStatementFile();
            if (saveMt940File)
                await Save(text);

            var statements = MT940.Parse(text);
            foreach (var statement in statements)
                statement.SwiftTransactions.RemoveAll(t => t.InputDate.Date < startDate?.Date || t.InputDate.Date > endDate?.Date);
            // A statement of the period without lines still tells the balance.
            statements.RemoveAll(s => s.SwiftTransactions.Count == 0
                && (s.EndDate.Date < startDate?.Date || s.StartDate.Date > endDate?.Date));

            _logger?.LogInformation("{Statements} Kontoauszüge mit {Transactions} Umsätzen im Zeitraum.",
                statements.Count, statements.Sum(s => s.SwiftTransactions.Count));

            if (tanDialog?.OnTransactionEndAsync != null)
                await tanDialog.OnTransactionEndAsync(true);

            return new HBCIDialogResult<List<SwiftStatement>>(NoMessages, text, true, statements);
        }

        /// <summary>The statements as camt: camt.052 reports the pending lines too, camt.053 only the booked ones.</summary>
        public async Task<HBCIDialogResult<List<CamtStatement>>> Transactions_camt(TANDialog? tanDialog,
            CamtVersion camtVersion, DateTime? startDate, DateTime? endDate, bool saveCamtFile = false)
        {
            var swift = await Transactions(tanDialog, startDate, endDate, saveCamtFile);
            var statements = swift.Data
                .Where(s => camtVersion == CamtVersion.Camt052 || !s.Pending)
                .Select(ToCamt)
                .ToList();

            return new HBCIDialogResult<List<CamtStatement>>(swift.Messages, swift.RawData, swift.IsSuccess, statements);
        }

        private static CamtStatement ToCamt(SwiftStatement swift)
        {
            var camt = new CamtStatement
            {
                StartDate = swift.StartDate,
                EndDate = swift.EndDate,
                HasEndBalance = swift.HasEndBalance,
                EndBalance = swift.EndBalance
            };
            camt.Transactions.AddRange(swift.SwiftTransactions.Select(t => new CamtTransaction
            {
                Amount = t.Amount,
                InputDate = t.InputDate,
                ValueDate = t.ValueDate,
                PartnerName = t.PartnerName,
                UltimatePartnerName = t.ABWA,
                AccountCode = t.AccountCode,
                BankCode = t.BankCode,
                // camt carries the plain purpose, which MT940 gives after SVWZ+.
                Description = string.IsNullOrEmpty(t.SVWZ) ? t.Description : t.SVWZ,
                Text = t.Text,
                EndToEndId = t.EREF,
                TypeCode = t.TypeCode,
                Pending = swift.Pending
            }));
            return camt;
        }

        /// <summary>Asks the caller for the TAN; false when none is given.</summary>
        private async Task<bool> Authorize(TANDialog? tanDialog)
        {
            if (tanDialog == null)
                return true;

            var tan = await tanDialog.WaitForTanAsync(tanDialog);
            if (!string.IsNullOrWhiteSpace(tan))
                return true;

            _logger?.LogInformation("Keine TAN eingegeben, die Umsätze werden nicht abgerufen.");
            if (tanDialog.OnTransactionEndAsync != null)
                await tanDialog.OnTransactionEndAsync(false);
            return false;
        }

        /// <summary>The statement file's text: UTF-8, else ISO-8859-1 as banks write MT940.</summary>
        private async Task<string> ReadStatementFile()
        {
            var url = ConnectionDetails.Url.Trim();
            var file = Uri.TryCreate(url, UriKind.Absolute, out var uri) && uri.IsFile ? uri.LocalPath : url;
            var bytes = await File.ReadAllBytesAsync(file);
            _logger?.LogInformation("Kontoauszug {File} gelesen.", file);

            try
            {
                return new UTF8Encoding(false, true).GetString(bytes).TrimStart('\uFEFF');
            }
            catch (DecoderFallbackException)
            {
                return Encoding.Latin1.GetString(bytes);
            }
        }

        /// <summary>Keeps a copy of the statement in the program's folder.</summary>
        private async Task Save(string text)
        {
            var folder = Path.Combine(FinTsGlobals.ProgramBaseDir ?? string.Empty, "MT940");
            Directory.CreateDirectory(folder);
            await File.WriteAllTextAsync(
                Path.Combine(folder, $"{ConnectionDetails.Blz}_{ConnectionDetails.Account}_{DateTime.Now:yyyyMMddHHmmss}.STA"), text);
        }

        private static readonly HBCIBankMessage[] NoMessages = Array.Empty<HBCIBankMessage>();

        private readonly ILogger? _logger;
    }
}
