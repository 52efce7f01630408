/*
 * Fetches bank data through a Routex client: it looks up connections from account identifiers,
 * reads transactions and optionally the balance for one account, and lists a connection's
 * accounts. Each public call resets the shared diagnostics and issues a ticket for its request
 * kind. It then drives the bank's responses through InvokeAsync and RunToResultAsync until a
 * Result arrives, handing dialogs, redirects and app approvals to the UI callbacks. The stored
 * consent enters as base64 connection data and leaves in the result object. A new consent from the
 * bank replaces it, and a rejected one is cleared. Client errors become AlnerelException with a
 * Kind string via MapError, and Track sends the diagnostics to telemetry; since calls share one
 * diagnostics dictionary and approval list, concurrent calls on one instance would mix them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

using Alnerel.Routex.Client;
using Alnerel.Routex.Client.Attestation;
using Alnerel.Routex.Client.Exceptions;
using Alnerel.Routex.Client.Models;
using Alnerel.Routex.Client.Responses;
using Alnerel.Routex.Client.Results;
using Alnerel.Routex.Client.Tickets;

namespace calraFen.Alnerel
{
    /// <summary>
    /// Führt den Abruf über die Routex-API aus: Suche der Verbindung, Umsätze, Kontostand und Konten.
    /// Dialoge, Weiterleitungen zur Bank und Freigaben per Polling werden an die Oberfläche gereicht.
    /// </summary>
    public class AlnerelDownloadService : IDisposable
    {
        internal const string ApiUrl = "https://api.alnerel.tech";

        /// <summary>
        /// Validity span the issuer gives every ticket it creates. App polling alone may take up to
        /// PollingTimeout inside it.
        /// </summary>
        private static readonly TimeSpan TicketLifetime = TimeSpan.FromMinutes(45);

        /// <summary>
        /// Passed as the recurringConsents flag of the accounts request in ListAccountsAsync.
        /// </summary>
        private const bool RecurringConsents = true;

        /// <summary>
        /// Upper bound for PollAsync, measured from the moment polling starts. Reaching it raises
        /// an AlnerelException of kind PollingTimeout.
        /// </summary>
        private static readonly TimeSpan PollingTimeout = TimeSpan.FromMinutes(10);

        /// <summary>Seite, auf die Redirect-Logins nach der Zustimmung zurückkehren.</summary>
        public const string ApprovalPage = "https://app.calrafen.com/approval.html";

        /// <summary>
        /// Account fields requested by ListAccountsAsync. ToAccounts also copies other fields, such
        /// as status and type, when the response carries them.
        /// </summary>
        private static readonly AccountField[] RequestedAccountFields =
        {
            AccountField.Iban,
            AccountField.Number,
            AccountField.Bic,
            AccountField.Currency,
            AccountField.OwnerName,
            AccountField.Name
        };

        /// <summary>
        /// Created and owned by this service and released in Dispose. Its TraceId is read after
        /// each request by NoteTraceId.
        /// </summary>
        private readonly RoutexClient _client;
        /// <summary>
        /// Builds the tickets for the search, info, transactions, balances and accounts requests
        /// from the key id and the decoded secret.
        /// </summary>
        private readonly RoutexTicketIssuer _issuer;
        /// <summary>
        /// Approval kinds seen during the current call, in order of first appearance and without
        /// repeats. NoteApproval joins them with "+" into the Approval diagnostic.
        /// </summary>
        private readonly List<string> _approvals = new();

        /// <summary>
        /// Diagnosedaten des letzten Abrufs: Freigabeart, Anzahl-Klassen der Datensätze, Trace-ID.
        /// Keine Beträge oder Namen; fließen in die Telemetrie.
        /// </summary>
        public IReadOnlyDictionary<string, string> Diagnostics => _diagnostics;
        /// <summary>
        /// Backing store of Diagnostics. BeginCall empties it, the public calls fill it, and Track
        /// copies it.
        /// </summary>
        private readonly Dictionary<string, string> _diagnostics = new();

        /// <summary>Meldungen zum Ablauf des Abrufs.</summary>
        public event Action<string> OnMessage;

        /// <summary>Beendet ausstehende Aktionen an ALNEREL, Dialogen, Weiterleitungen und Freigabe-Pollings bei Schließen/Abbruch.</summary>
        public CancellationToken Cancellation { get; set; } = CancellationToken.None;

        /// <summary>Zeigt Dialoge der Bank; liefert die Antwort der Nutzerin (Option-Key oder Code) oder null bei Abbruch.</summary>
        public Func<AlnerelDialog, CancellationToken, Task<string>> DialogCallback { get; set; }

        /// <summary>Öffnet die Weiterleitung zur Bank; true = Nutzerin hat sich angemeldet.</summary>
        public Func<string, Task<bool>> RedirectCallback { get; set; }

        /// <summary>Adresse der Freigabeseite, an die nach der Zustimmung zur Bank zurückgeleitet wird.</summary>
        public string RedirectUri
        {
            // Starts as ApprovalPage, set in the constructor. If it is set blank, RunToResultAsync
            // rejects redirect handles with RedirectUnsupported.
            get => _client.RedirectUri;
            set => _client.RedirectUri = value;
        }

        /// <summary>
        /// A null HttpClient throws ArgumentNullException. The key id is trimmed. A secret that is
        /// not valid base64 gives kind KeyInvalid, and an empty id or zero-length secret gives
        /// KeyMissing. The client's base address comes from Global.Settings.AlnerelApiUrl.
        /// </summary>
        public AlnerelDownloadService(HttpClient http, string apiKeyId, string apiKeySecretBase64)
        {
            if (http == null) throw new ArgumentNullException(nameof(http));
            apiKeyId = (apiKeyId ?? string.Empty).Trim();
            byte[] secret;
            // A null secret is treated as empty. It decodes to zero bytes and then fails the
            // KeyMissing check below instead of the format check.
            try { secret = Convert.FromBase64String((apiKeySecretBase64 ?? string.Empty).Trim()); }
            catch (FormatException) { throw new AlnerelException(Properties.Resources.AlnerelErrorKeyInvalid, "KeyInvalid"); }
            if (string.IsNullOrEmpty(apiKeyId) || secret.Length == 0)
                throw new AlnerelException(Properties.Resources.AlnerelErrorKeyMissing, "KeyMissing");
            _client = new RoutexClient(http, new RoutexClientOptions { Url = new Uri(Global.Settings.AlnerelApiUrl) });
            // Redirect logins return to the approval page unless a caller assigns RedirectUri
            // later.
            _client.RedirectUri = ApprovalPage;
            _issuer = new RoutexTicketIssuer(apiKeyId, secret, TicketLifetime);
        }

        /// <summary>
        /// Disposing the service disposes the Routex client it created.
        /// </summary>
        public void Dispose() => _client.Dispose();

        /// <summary>
        /// Ermittelt die Verbindungen, für die zum angegebenen Konto ein Abruf in Frage kommt.
        /// Gesucht wird nacheinander über IBAN, BIC, Bankleitzahl und Bankname, letztere auf das
        /// Land des Kontos eingeschränkt, soweit es bekannt ist; die erste Suche mit Treffern gilt.
        /// </summary>
        public async Task<AlnerelConnectionSearchResult> FindConnectionsAsync(string iban, string bic, string bankCode, string bankName)
        {
            // Clears FoundBy and Matches from an earlier call, so diagnostics describe only this
            // search.
            BeginCall();
            // The IBAN is normalized by AlnerelAccountMatch. The BIC loses spaces and is
            // uppercased, and the bank code loses spaces; null becomes empty for both.
            iban = AlnerelAccountMatch.NormalizeIban(iban);
            bic = (bic ?? string.Empty).Replace(" ", string.Empty).ToUpperInvariant();
            bankCode = (bankCode ?? string.Empty).Replace(" ", string.Empty);
            // With an IBAN, all searches run under a transactions ticket for that account covering
            // the year up to today. Without one, they run under a plain accounts ticket.
            Ticket ticket = iban.Length > 0 ? _issuer.Transactions(AccountReference.FromIban(iban), TransactionsRange.FromPeriod(DateTime.Today.AddYears(-1))) : _issuer.Accounts();
            // The country only narrows the bank-code and bank-name searches. The IBAN and BIC
            // searches are not restricted by it.
            var country = CountryOf(iban, bic);
            // When no country is known, the filter prefix is empty and those searches run
            // unrestricted.
            var inCountry = country == null ? Array.Empty<SearchFilter>() : new[] { SearchFilter.Countries(new[] { country }) };

            // Candidates are tried in fixed order: IBAN, BIC, bank code, bank name. A null filter
            // array means that identifier was not given. The IBAN goes in as a free-text term, not
            // as a dedicated filter.
            foreach (var (filters, kind) in new (SearchFilter[] Filters, AlnerelSearchTerm Kind)[]
            {
                (iban.Length > 0 ? new[] { SearchFilter.Term(iban) } : null, AlnerelSearchTerm.Iban),
                (bic.Length > 0 ? new SearchFilter[] { SearchFilter.Bic(bic) } : null, AlnerelSearchTerm.Bic),
                (bankCode.Length > 0 ? inCountry.Append(SearchFilter.BankCode(bankCode)).ToArray() : null, AlnerelSearchTerm.BankCode),
                (NameTerms(bankName, inCountry), AlnerelSearchTerm.BankName)
            })
            {
                if (filters == null) continue;
                // Checked between searches, so a cancel stops the lookup before the next request
                // is sent.
                Cancellation.ThrowIfCancellationRequested();
                // SearchAsync throws mapped AlnerelExceptions. A failing search therefore ends the
                // whole lookup instead of moving on to the next candidate.
                var found = await SearchAsync(ticket, filters);
                // The first search with hits wins. For example, if the IBAN search finds nothing
                // but the BIC search finds 3, the result has kind Bic and Matches is "3", an exact
                // count rather than a CountClass bucket.
                if (found.Count > 0)
                {
                    _diagnostics["FoundBy"] = kind.ToString();
                    _diagnostics["Matches"] = found.Count.ToString(CultureInfo.InvariantCulture);
                    return new AlnerelConnectionSearchResult(found, kind);
                }
            }
            // Reached when every candidate was skipped or returned no connections.
            return AlnerelConnectionSearchResult.NotFound;
        }

        /// <summary>Länderkennung aus der IBAN, sonst aus dem BIC (Position 5–6).</summary>
        public static string CountryOf(string iban, string bic)
        {
            // The first two IBAN characters are used if both are letters, so "DE89…" gives "DE".
            // Otherwise the BIC's fifth and sixth characters (indexes 4 and 5) are used, so
            // "ABCDDEFF" gives "DE".
            var normalized = AlnerelAccountMatch.NormalizeIban(iban);
            if (normalized.Length >= 2 && char.IsLetter(normalized[0]) && char.IsLetter(normalized[1]))
                return normalized.Substring(0, 2);
            var normalizedBic = (bic ?? string.Empty).Replace(" ", string.Empty).ToUpperInvariant();
            // Returns null when neither source has letters at the expected positions, for example
            // a BIC shorter than six characters.
            return normalizedBic.Length >= 6 && char.IsLetter(normalizedBic[4]) && char.IsLetter(normalizedBic[5])
                ? normalizedBic.Substring(4, 2)
                : null;
        }

        /// <summary>Suchbegriffe aus dem Banknamen, vorangestellt die Ländereinschränkung; null ohne Namen.</summary>
        private static SearchFilter[] NameTerms(string bankName, SearchFilter[] inCountry)
        {
            // A null separator array splits on whitespace, and each word becomes its own Term
            // filter. "Example Bank Nord" gives three terms after the country filter. No words
            // gives null, so FindConnectionsAsync skips the name step.
            var terms = (bankName ?? string.Empty).Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Select(SearchFilter.Term).ToArray();
            return terms.Length == 0 ? null : inCountry.Concat(terms).ToArray();
        }

        private async Task<List<AlnerelConnectionInfo>> SearchAsync(Ticket ticket, SearchFilter[] filters)
        {
            IReadOnlyList<ConnectionInfo> found;
            // Asks for at most 10 connections, including their BICs and bank codes. Errors are
            // mapped to AlnerelException, and the finally block records the trace id on success
            // and failure alike.
            try { found = await _client.Search(ticket, filters, true, 10, new[] { ConnectionDetails.Bics, ConnectionDetails.BankCodes }); }
            catch (Exception ex) { throw MapError(ex); }
            finally { NoteTraceId(); }
            return found.Select(ToConnectionInfo).ToList();
        }

        /// <summary>
        /// Liest die vollständigen Angaben einer Verbindung (Anmeldefelder, BICs, Bankleitzahlen);
        /// null, wenn sie nicht verfügbar sind.
        /// </summary>
        public async Task<AlnerelConnectionInfo> GetConnectionAsync(string connectionId)
        {
            // A blank id returns null without any request.
            if (string.IsNullOrWhiteSpace(connectionId)) return null;
            try
            {
                // Runs under an accounts ticket. Failures are not thrown: the mapped message is
                // traced and null returned, the same outcome as a connection without details.
                var info = await _client.Info(_issuer.Accounts(), connectionId);
                return info == null ? null : ToConnectionInfo(info);
            }
            catch (Exception ex)
            {
                Trace("Angaben der Bank zur Anmeldung nicht verfügbar: " + MapError(ex).Message);
                return null;
            }
        }

        /// <summary>
        /// If the credentials block is absent, Full defaults to true, and UserId and None default
        /// to false. BIC and bank-code lists are copied, empty when missing. Labels and advice are
        /// trimmed, or null when blank.
        /// </summary>
        private static AlnerelConnectionInfo ToConnectionInfo(ConnectionInfo info) => new AlnerelConnectionInfo
        {
            Id = info.Id,
            DisplayName = info.DisplayName,
            CredentialsFull = info.Credentials?.Full ?? true,
            CredentialsUserId = info.Credentials?.UserId ?? false,
            CredentialsNone = info.Credentials?.None ?? false,
            Bics = info.Bics?.ToList() ?? new List<string>(),
            BankCodes = info.BankCodes?.ToList() ?? new List<string>(),
            UserIdLabel = NullIfBlank(info.UserId),
            PasswordLabel = NullIfBlank(info.Password),
            Advice = NullIfBlank(info.Advice)
        };

        private static string NullIfBlank(string value) => string.IsNullOrWhiteSpace(value) ? null : value.Trim();

        /// <summary>
        /// Liest die Kontoinformationen der angegebenen Verbindung, also Umsätze und — bei gesetztem
        /// <paramref name="includeBalance"/> — den Kontostand.
        /// </summary>
        /// <param name="connectionData">Aus einem früheren Aufruf bekannte Consent-Daten, sonst null.</param>
        /// <param name="userId">Anmeldedaten der Nutzerin, falls die Bank sie verlangt.</param>
        /// <param name="password">Anmeldedaten der Nutzerin, falls die Bank sie verlangt.</param>
        public async Task<AlnerelDownloadResult> LoadAsync(
            string connectionId,
            string connectionData,
            string userId,
            string password,
            string iban,
            string accountNumber,
            string currency,
            DateTime? fromDate,
            DateTime? toDate,
            bool includeBalance)
        {
            // Both preconditions are checked before BeginCall, so a rejected call leaves the
            // previous diagnostics in place.
            if (string.IsNullOrWhiteSpace(connectionId))
                throw new AlnerelException(Properties.Resources.AlnerelErrorNoConnection, "NoConnection");
            iban = AlnerelAccountMatch.NormalizeIban(iban);
            accountNumber = AlnerelAccountMatch.NormalizeNumber(accountNumber);
            // Either an IBAN or an account number is required. When both are given, the IBAN
            // decides the account reference, the label and the AccountBy diagnostic.
            if (iban.Length == 0 && accountNumber.Length == 0)
                throw new AlnerelException(Properties.Resources.AlnerelNoAccountReference, "NoAccount");
            BeginCall();
            _diagnostics["ConsentStored"] = (!string.IsNullOrEmpty(connectionData)).ToString();
            // Balance starts as Missing when requested. The balance step below changes it to
            // Received or Failed:<kind>.
            _diagnostics["Balance"] = includeBalance ? "Missing" : "NotRequested";
            _diagnostics["AccountBy"] = iban.Length > 0 ? "Iban" : "Number";
            // ConnectionData starts as the caller's consent. The discard callbacks below null it,
            // so a rejected consent is neither passed to the balance call nor returned.
            var result = new AlnerelDownloadResult { ConnectionData = connectionData };
            // A blank currency becomes null, so the account reference carries no currency.
            var accountCurrency = string.IsNullOrWhiteSpace(currency) ? null : currency;
            var account = iban.Length > 0 ? AccountReference.FromIban(iban, accountCurrency) : AccountReference.FromNumber(accountNumber, accountCurrency);
            var accountLabel = iban.Length > 0 ? iban : accountNumber;
            // Without fromDate the range starts one year before today. toDate is passed through as
            // given, including null.
            var ticket = _issuer.Transactions(account, TransactionsRange.FromPeriod(fromDate ?? DateTime.Today.AddYears(-1), toDate));
            Trace($"Rufe Umsätze ab (Konto {accountLabel}, ab {fromDate?.ToString("yyyy-MM-dd") ?? "unbegrenzt"})…");
            // Umsätze und Kontostand kommen über getrennte Endpunkte (Transactions, Balances).
            var received = await InvokeAsync(ticket, connectionId, result.ConnectionData, userId, password, null,
                (credentials, session) => _client.Transactions(credentials, ticket, session, recurringConsents: true),
                (context, answer) => _client.RespondTransactions(ticket, context, answer),
                context => _client.ConfirmTransactions(ticket, context),
                () => result.ConnectionData = null);
            // A newly issued consent replaces the current one as base64. When none arrives, the
            // current value stays: the original, or null if it was discarded.
            if (received.ConnectionData != null) result.ConnectionData = Convert.ToBase64String(received.ConnectionData);
            // The session returned by the transactions call is handed to the balances call.
            var session = received.Session;
            // ReadResult checks that the payload belongs to this ticket. ToTransactions then drops
            // canceled entries.
            result.Transactions = ToTransactions(ReadResult(received, ticket));
            // Only a bucket goes to telemetry; for example, 37 transactions become "10-49".
            _diagnostics["Transactions"] = CountClass(result.Transactions.Count);
            Trace($"{result.Transactions.Count} Umsätze empfangen.");

            // Balance errors do not fail the download. Cancellation is rethrown, but any other
            // exception is recorded as Failed:<kind> and traced, and the transactions are still
            // returned.
            if (includeBalance)
            {
                try
                {
                    Trace("Rufe Kontostand ab…");
                    // The balances ticket carries no account. The account list goes into the
                    // request itself, which starts from the consent as updated by the transactions
                    // call.
                    var balanceTicket = _issuer.Balances();
                    var balanceResult = await InvokeAsync(balanceTicket, connectionId, result.ConnectionData, userId, password, session,
                        (credentials, balanceSession) => _client.Balances(credentials, balanceTicket, new[] { account }, balanceSession, recurringConsents: true),
                        (context, answer) => _client.RespondBalances(balanceTicket, context, answer),
                        context => _client.ConfirmBalances(balanceTicket, context),
                        () => result.ConnectionData = null);
                    if (balanceResult.ConnectionData != null) result.ConnectionData = Convert.ToBase64String(balanceResult.ConnectionData);
                    // SelectBalance chooses one amount for this account, or null.
                    result.Balance = SelectBalance(ReadResult(balanceResult, balanceTicket), account);
                    if (result.Balance.HasValue) _diagnostics["Balance"] = "Received";
                    // N2 uses the current culture. TrimEnd drops the trailing space when currency
                    // is blank.
                    Trace(result.Balance.HasValue ? $"Kontostand: {result.Balance:N2} {currency}".TrimEnd() : "Kontostand nicht verfügbar.");
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    _diagnostics["Balance"] = "Failed:" + KindOf(ex);
                    Trace("Kontostand konnte nicht abgerufen werden: " + ex.Message);
                }
            }

            return result;
        }

        /// <summary>Liest die Konten der Verbindung — bei Banken, die Konto-Auswahl verlangen.</summary>
        public async Task<AlnerelAccountsResult> ListAccountsAsync(string connectionId, string connectionData, string userId, string password)
        {
            // Needs no account reference, only a connection id.
            if (string.IsNullOrWhiteSpace(connectionId))
                throw new AlnerelException(Properties.Resources.AlnerelErrorNoConnection, "NoConnection");
            BeginCall();
            _diagnostics["ConsentStored"] = (!string.IsNullOrEmpty(connectionData)).ToString();
            var result = new AlnerelAccountsResult { ConnectionData = connectionData };
            // The accounts ticket covers this call. Dialogs and redirects are handled by the same
            // loop as the transactions call.
            var ticket = _issuer.Accounts();
            Trace("Rufe Konten der Bank ab…");
            var received = await InvokeAsync(ticket, connectionId, result.ConnectionData, userId, password, null,
                (credentials, session) => _client.Accounts(credentials, ticket, RequestedAccountFields, null, session, recurringConsents: RecurringConsents),
                (context, answer) => _client.RespondAccounts(ticket, context, answer),
                context => _client.ConfirmAccounts(ticket, context),
                () => result.ConnectionData = null);
            // Same consent handling as in LoadAsync: a new consent replaces the current value,
            // otherwise it is kept or stays cleared.
            if (received.ConnectionData != null) result.ConnectionData = Convert.ToBase64String(received.ConnectionData);
            result.Accounts = ToAccounts(ReadResult(received, ticket));
            _diagnostics["Accounts"] = CountClass(result.Accounts.Count);
            // Counts the accounts whose IsUsable is true, as defined on AlnerelAccountInfo, again
            // bucketed by CountClass.
            _diagnostics["UsableAccounts"] = CountClass(result.Accounts.Count(a => a.IsUsable));
            Trace($"{result.Accounts.Count} Konten empfangen.");
            return result;
        }

        /// <summary>
        /// Einstieg aller Endpunkte (Transactions, Balances, Accounts). Reicht die Freigabe nicht aus,
        /// antwortet die Bank mit Eingabe-, Bestätigungs- oder Weiterleitungs-Dialog; die
        /// Antworten gehen über <paramref name="respond"/> / <paramref name="confirm"/>.
        /// Ist die gespeicherte Freigabe nicht mehr gültig, wird sie verworfen und der Abruf ohne sie wiederholt.
        /// </summary>
        private async Task<Result> InvokeAsync(
            Ticket ticket,
            string connectionId,
            string connectionData,
            string userId,
            string password,
            byte[] session,
            Func<Credentials, byte[], Task<OBResponse>> start,
            Func<InputContext, string, Task<OBResponse>> respond,
            Func<ConfirmationContext, Task<OBResponse>> confirm,
            Action onConsentDiscarded)
        {
            // The first attempt uses the stored consent. If it fails with kind Unauthorized and a
            // consent was supplied, the caller is told to drop it and the request is repeated once
            // without it. Without a stored consent, Unauthorized propagates unchanged, as does any
            // failure of the retry. The trace id is recorded in every case.
            try
            {
                // Credentials are built inside the start delegate. A malformed base64 consent is
                // therefore decoded inside RunToResultAsync's try and surfaces as kind
                // Other:FormatException.
                return await RunToResultAsync(() => start(BuildCredentials(connectionId, connectionData, userId, password), session), respond, confirm, ticket);
            }
            catch (AlnerelException ex) when (IsConsentInvalid(ex) && !string.IsNullOrEmpty(connectionData))
            {
                // The retry is flagged in diagnostics as ConsentRenewed, so telemetry shows that a
                // fresh login was needed.
                Trace("Die gespeicherte Freigabe der Bank ist nicht mehr gültig, es ist eine erneute Anmeldung erforderlich.");
                _diagnostics["ConsentRenewed"] = bool.TrueString;
                // Must run before the retry, so the caller's result no longer holds the rejected
                // consent even if the retry fails.
                onConsentDiscarded();
                return await RunToResultAsync(() => start(BuildCredentials(connectionId, null, userId, password), session), respond, confirm, ticket);
            }
            finally { NoteTraceId(); }
        }

        /// <summary>
        /// Empty user id and password become null. A non-empty consent is decoded from base64.
        /// </summary>
        private static Credentials BuildCredentials(string connectionId, string connectionData, string userId, string password) => new Credentials
        {
            ConnectionId = connectionId,
            UserId = string.IsNullOrEmpty(userId) ? null : userId,
            Password = string.IsNullOrEmpty(password) ? null : password,
            ConnectionData = string.IsNullOrEmpty(connectionData) ? null : Convert.FromBase64String(connectionData)
        };

        /// <summary>
        /// Sends the start request and then loops on the response type until a Result comes back.
        /// Dialogs go to the UI, approvals are polled, and redirects are opened and confirmed; each
        /// step's response feeds the next iteration. afterRedirect marks the first dialog following
        /// a redirect and is reset after that dialog.
        /// </summary>
        private async Task<Result> RunToResultAsync(
            Func<Task<OBResponse>> start,
            Func<InputContext, string, Task<OBResponse>> respond,
            Func<ConfirmationContext, Task<OBResponse>> confirm,
            Ticket ticket)
        {
            // The token is re-read from the property here and on every iteration, so a token
            // replaced while a dialog is open is honored.
            CancellationToken token = Cancellation;
            token.ThrowIfCancellationRequested();

            OBResponse response;
            // Errors from the start request are mapped right away. Errors inside the loop pass
            // through the filter at its end.
            try { response = await start(); }
            catch (Exception ex) { throw MapError(ex); }
            bool afterRedirect = false;

            while (true)
            {
                token = Cancellation;
                token.ThrowIfCancellationRequested();
                try
                {
                    switch (response)
                    {
                        case Result result:
                            return result;

                        // Must come before the general Dialog case: a confirmation with a polling
                        // delay is an app approval. PollAsync keeps confirming until a different
                        // response arrives.
                        case Dialog dialog when dialog.Input is Confirmation armed && armed.PollingDelaySecs.HasValue:
                            var waiting = ToDialog(dialog);
                            waiting.FollowsRedirect = afterRedirect;
                            // Recorded as RedirectPolling when the approval wait directly follows
                            // a bank redirect, otherwise as Polling.
                            NoteApproval(afterRedirect ? "RedirectPolling" : "Polling");
                            Trace($"Warte auf Freigabe: {waiting.Message ?? waiting.InputKind.ToString()}");
                            response = await PollAsync(dialog, waiting, confirm);
                            afterRedirect = false;
                            break;

                        // Any other dialog is shown once, and the user's answer decides the next
                        // request.
                        case Dialog dialog:
                            var shown = ToDialog(dialog);
                            shown.FollowsRedirect = afterRedirect;
                            afterRedirect = false;
                            NoteApproval(shown.InputKind.ToString());
                            Trace($"Dialog der Bank: {shown.Message ?? shown.InputKind.ToString()}");
                            // Without a callback, no dialog can be shown, so the call stops with
                            // kind DialogUnsupported.
                            if (DialogCallback == null)
                            {
                                // Kein Frontend, das ihn zeigen kann: verständlich abbrechen.
                                throw new AlnerelException(Properties.Resources.AlnerelErrorDialogUnsupported, "DialogUnsupported");
                            }
                            // WaitAsync lets cancellation end the wait even if the callback
                            // ignores its token. A null answer means the user cancelled.
                            var answer = await DialogCallback(shown, Cancellation).WaitAsync(Cancellation);
                            if (answer == null) throw new OperationCanceledException("Vorgang durch Benutzer abgebrochen.");
                            // Selection and Field send the answer text (option key or code)
                            // through respond. A plain confirmation sends no answer, only confirms
                            // its context.
                            switch (dialog.Input)
                            {
                                case Selection selection:
                                    response = await respond(selection.Context, answer);
                                    break;
                                case Field field:
                                    response = await respond(field.Context, answer);
                                    break;
                                case Confirmation armed:
                                    response = await confirm(armed.Context);
                                    break;
                                default:
                                    throw new AlnerelException(Properties.Resources.AlnerelErrorInputUnsupported, "InputUnsupported");
                            }
                            break;

                        // The bank supplies the URL directly. FollowRedirectAsync opens it and
                        // confirms once the user returns.
                        case Redirect redirect:
                            NoteApproval("Redirect");
                            response = await FollowRedirectAsync(redirect.Url?.ToString(), redirect.Context, confirm);
                            afterRedirect = true;
                            break;

                        // The URL is obtained by registering RedirectUri for this handle, so a
                        // blank RedirectUri stops the call before any registration.
                        case RedirectHandle handle:
                            NoteApproval("Redirect");
                            if (string.IsNullOrWhiteSpace(RedirectUri))
                                throw new AlnerelException(Properties.Resources.AlnerelErrorRedirectUnsupported, "RedirectUnsupported");
                            var url = await _client.RegisterRedirectUri(ticket, handle.Handle, RedirectUri);
                            response = await FollowRedirectAsync(url?.ToString(), handle.Context, confirm);
                            afterRedirect = true;
                            break;

                        // Any response type not handled above ends the call with kind
                        // UnexpectedResponse.
                        default:
                            throw new AlnerelException(Properties.Resources.AlnerelErrorUnexpectedResponse, "UnexpectedResponse");
                    }
                }
                catch (Exception ex) when (ex is not AlnerelException && ex is not OperationCanceledException)
                {
                    throw MapError(ex);
                }
            }
        }

        /// <summary>
        /// Öffnet die Weiterleitung zur Bank und bestätigt danach den Kontext.
        /// </summary>
        private async Task<OBResponse> FollowRedirectAsync(string url, ConfirmationContext context, Func<ConfirmationContext, Task<OBResponse>> confirm)
        {
            // A blank URL gives kind NoRedirectUrl. A missing callback, or a callback returning
            // false, counts as a user cancel. Cancellation is checked once more before the
            // confirming request.
            if (string.IsNullOrWhiteSpace(url)) throw new AlnerelException(Properties.Resources.AlnerelErrorNoRedirectUrl, "NoRedirectUrl");
            Trace("Weiterleitung zur Bank: " + url);
            if (RedirectCallback == null || !await RedirectCallback(url).WaitAsync(Cancellation))
                throw new OperationCanceledException("Vorgang durch Benutzer abgebrochen.");
            Cancellation.ThrowIfCancellationRequested();
            return await confirm(context);
        }

        /// <summary>
        /// Freigabe per App: solange die Bank eine Wartezeit (PollingDelaySecs) meldet, wird nach deren
        /// Ablauf erneut bestätigt. Der Dialog zeigt dabei den Stand; schließt ihn die Nutzerin ohne
        /// Antwort, wird der Vorgang abgebrochen.
        /// </summary>
        private async Task<OBResponse> PollAsync(Dialog dialog, AlnerelDialog model, Func<ConfirmationContext, Task<OBResponse>> confirm)
        {
            // The deadline is fixed once, in UTC, when polling starts.
            var giveUp = DateTime.UtcNow + PollingTimeout;
            // Linked to Cancellation. Its token is given to the dialog callback, and the finally
            // block cancels it on every exit, so the UI can close the waiting dialog once polling
            // ends.
            using var close = CancellationTokenSource.CreateLinkedTokenSource(Cancellation);
            // Without a callback, stop is a task that never completes, so only the delays, the
            // deadline and Cancellation end the loop.
            var stop = DialogCallback?.Invoke(model, close.Token) ?? new TaskCompletionSource<string>().Task;
            try
            {
                OBResponse current = dialog;
                // Runs while the response is still a confirmation with a polling delay. A result,
                // another dialog or a redirect is returned to RunToResultAsync.
                while (current is Dialog { Input: Confirmation { PollingDelaySecs: { } } armed })
                {
                    // The deadline is checked before each wait. A delay of 0 or less is raised to
                    // 1 second; at 5 seconds, about 120 confirmations fit in 10 minutes.
                    if (DateTime.UtcNow >= giveUp) throw new AlnerelException(Properties.Resources.AlnerelErrorPollingTimeout, "PollingTimeout");
                    var wait = Task.Delay(TimeSpan.FromSeconds(Math.Max(1, armed.PollingDelaySecs.Value)), Cancellation);
                    // If the dialog finishes first with null, the user closed it and the call is
                    // cancelled. A non-null answer is ignored: later rounds find stop already
                    // completed with a value and simply await the delay.
                    if (ReferenceEquals(await Task.WhenAny(stop, wait), stop) && stop.Result == null)
                        throw new OperationCanceledException("Vorgang durch Benutzer abgebrochen.");
                    // If Cancellation fires during the delay, this await throws and the finally
                    // still closes the dialog.
                    await wait;
                    Cancellation.ThrowIfCancellationRequested();
                    // Confirms with the context of the latest dialog. Its response decides whether
                    // polling continues.
                    current = await confirm(armed.Context);
                }
                return current;
            }
            finally { close.Cancel(); }
        }

        /// <summary>
        /// Copies message and image, then the input-specific settings. A null option list yields no
        /// options, and field type and secrecy become enum names. An unknown input kind throws
        /// InputUnsupported here, before RunToResultAsync's own input switch.
        /// </summary>
        private static AlnerelDialog ToDialog(Dialog dialog)
        {
            var model = new AlnerelDialog { Message = dialog.Message, ImageMimeType = dialog.Image?.MimeType, ImageData = dialog.Image?.Data };
            switch (dialog.Input)
            {
                case Confirmation confirmation:
                    model.InputKind = AlnerelDialogInputKind.Confirmation;
                    model.PollingDelaySecs = confirmation.PollingDelaySecs;
                    break;
                case Selection selection:
                    model.InputKind = AlnerelDialogInputKind.Selection;
                    foreach (var option in selection.Options ?? new List<SelectionOption>())
                        model.Options.Add(new AlnerelDialogOption { Key = option.Key, Label = option.Label, Explanation = option.Explanation });
                    break;
                case Field field:
                    model.InputKind = AlnerelDialogInputKind.Field;
                    model.FieldType = field.Type.ToString();
                    model.SecrecyLevel = field.SecrecyLevel.ToString();
                    model.MinLength = field.MinLength;
                    model.MaxLength = field.MaxLength;
                    break;
                default:
                    throw new AlnerelException(Properties.Resources.AlnerelErrorInputUnsupported, "InputUnsupported");
            }
            return model;
        }

        /// <summary>
        /// Only kind Unauthorized, which MapError assigns to UnauthorizedException, is treated as
        /// an invalid stored consent. The comparison ignores case.
        /// </summary>
        private static bool IsConsentInvalid(AlnerelException ex) =>
            string.Equals(ex.Kind, "Unauthorized", StringComparison.OrdinalIgnoreCase);

        /// <summary>Liest das von der Bank freigegebene Ergebnis aus, nachdem der Abruf zu Ende geführt wurde.</summary>
        private static T ReadResult<T>(Result result, Ticket<T> ticket)
        {
            // A missing token gives kind NoResult. The token is decoded with DecodeUnverified for
            // the ticket's data type, and a ticket id differing from the request's ticket gives
            // TicketMismatch.
            if (string.IsNullOrEmpty(result.Jwt)) throw new AlnerelException(Properties.Resources.AlnerelErrorNoResult, "NoResult");
            var routexResult = result.DecodeUnverified(ticket);
            if (routexResult.TicketId != ticket.Id) throw new AlnerelException(Properties.Resources.AlnerelErrorTicketMismatch, "TicketMismatch");
            return routexResult.Data;
        }

        /// <summary>
        /// A null list gives an empty list. Status and type become enum names, or null when absent.
        /// </summary>
        private static List<AlnerelAccountInfo> ToAccounts(IReadOnlyList<Account> accounts) => (accounts ?? new List<Account>()).Select(a => new AlnerelAccountInfo
        {
            Iban = a.Iban,
            Number = a.Number,
            Bic = a.Bic,
            Currency = a.Currency,
            Name = a.Name,
            DisplayName = a.DisplayName,
            OwnerName = a.OwnerName,
            ProductName = a.ProductName,
            Status = a.Status?.ToString(),
            Type = a.Type?.ToString()
        }).ToList();

        /// <summary>
        /// Canceled entries are dropped; pending ones stay but are flagged. The booking date falls
        /// back to the value date, then today, and the value date falls back to the booking date. A
        /// missing amount becomes 0. Purpose joins the non-blank, trimmed lines with single spaces:
        /// ["Invoice 17 ", "", " thanks"] gives "Invoice 17 thanks".
        /// </summary>
        private static List<AlnerelTransaction> ToTransactions(IReadOnlyList<Transaction> transactions) => (transactions ?? new List<Transaction>())
            .Where(t => t.Status != TransactionStatus.Canceled)
            .Select(t => new
            {
                Transaction = t,
                BookingDate = t.BookingDate ?? t.ValueDate ?? DateTime.Today
            })
            .Select(c => new AlnerelTransaction
            {
                Pending = c.Transaction.Status == TransactionStatus.Pending,
                BookingDate = c.BookingDate,
                ValueDate = c.Transaction.ValueDate ?? c.BookingDate,
                EndToEndId = c.Transaction.EndToEndId,
                Amount = c.Transaction.Amount?.Value ?? 0m,
                Currency = c.Transaction.Amount?.Currency,
                CreditorName = c.Transaction.Creditor?.Name,
                CreditorIban = c.Transaction.Creditor?.Iban,
                CreditorBic = NullIfBlank(c.Transaction.Creditor?.Bic),
                CreditorUltimate = NullIfBlank(c.Transaction.Creditor?.Ultimate),
                DebtorName = c.Transaction.Debtor?.Name,
                DebtorIban = c.Transaction.Debtor?.Iban,
                DebtorBic = NullIfBlank(c.Transaction.Debtor?.Bic),
                Purpose = c.Transaction.RemittanceInformation == null ? null
                    : string.Join(" ", c.Transaction.RemittanceInformation.Where(line => !string.IsNullOrWhiteSpace(line)).Select(line => line.Trim())),
                BookingText = NullIfBlank(c.Transaction.AdditionalInformation),
                TypeCode = TypeCodeOf(c.Transaction.BankTransactionCodes)
            })
            .ToList();

        /// <summary>
        /// Buchungstyp bevorzugt als nationaler Code, sonst als SWIFT-Code, zuletzt als ISO-Code
        /// (Domain-Family-SubFamily).
        /// </summary>
        public static string TypeCodeOf(IReadOnlyList<BankTransactionCode> codes)
        {
            // Priority runs across the whole list: any national code first, then any SWIFT code,
            // then an ISO code. A list whose only entry carries ISO Domain PMNT and Family RCDT
            // yields "PMNT-RCDT". Null or empty input gives null.
            return codes == null || codes.Count == 0 ? null
                : codes.Select(c => NullIfBlank(c?.National?.Code)).FirstOrDefault(c => c != null)
                    ?? codes.Select(c => NullIfBlank(c?.Swift)).FirstOrDefault(c => c != null)
                    ?? codes.Select(c => IsoCode(c?.Iso)).FirstOrDefault(c => c != null);
        }

        private static string IsoCode(IsoBankTransactionCode iso)
        {
            if (iso == null) return null;
            // Blank parts are skipped, so a missing sub-family leaves no trailing dash. With no
            // parts at all, null is returned.
            var code = string.Join("-", (new[] { iso.Domain, iso.Family, iso.SubFamily })
                .Where(part => !string.IsNullOrWhiteSpace(part)).Select(part => part.Trim()));
            return code.Length > 0 ? code : null;
        }

        /// <summary>
        /// If the bank lists the account as missing, the call traces that and returns null.
        /// Otherwise it takes the entry matching the account, or the only entry when exactly one
        /// exists. Usable balances are sorted by rank, then newest timestamp first, so a booked 100
        /// beats an available 120 even when the latter is newer.
        /// </summary>
        private decimal? SelectBalance(Balances balances, AccountReference account)
        {
            if (balances?.MissingAccounts?.Any(a => SameAccount(a, account)) == true)
            {
                Trace("Das Konto " + (account.Iban ?? account.Number) + " wurde bei der Bank nicht gefunden.");
                return null;
            }
            var candidates = balances?.AccountBalances ?? Array.Empty<AccountBalances>();
            var accountBalances = candidates.FirstOrDefault(e => SameAccount(e.Account, account))
                ?? (candidates.Count == 1 ? candidates[0] : null);
            return accountBalances?.Balances?
                .Where(balance => BalanceRank(balance) >= 0)
                .OrderBy(BalanceRank)
                .ThenByDescending(balance => balance.DateTime ?? DateTimeOffset.MinValue)
                .Select(balance => (decimal?)balance.Amount)
                .FirstOrDefault();
        }

        /// <summary>Rang der Saldoarten: gebuchter Saldo zuerst, dann erwarteter, dann verfügbarer Saldo ohne eingerechnete Kreditlinie; -1 = nicht verwendbar.</summary>
        private static int BalanceRank(Balance balance) => balance.BalanceType switch
        {
            BalanceType.Booked => 0,
            BalanceType.Expected => 1,
            BalanceType.Available => balance.CreditLimitIncluded == true ? -1 : 2,
            _ => -1
        };

        /// <summary>
        /// When the reference has an IBAN, only IBANs are compared. Otherwise account numbers are
        /// compared, and an empty number never matches.
        /// </summary>
        private static bool SameAccount(AccountReference candidate, AccountReference account)
        {
            if (candidate == null) return false;
            var iban = AlnerelAccountMatch.NormalizeIban(account.Iban);
            if (iban.Length > 0) return iban == AlnerelAccountMatch.NormalizeIban(candidate.Iban);
            var number = AlnerelAccountMatch.NormalizeNumber(account.Number);
            return number.Length > 0 && number == AlnerelAccountMatch.NormalizeNumber(candidate.Number);
        }

        /// <summary>
        /// Switch arms are tested in order, so each specific Routex exception is matched before the
        /// general RoutexException arm. Most arms prefer the user message from the exception and
        /// fall back to resource text. Kinds can carry codes via WithCode, for example
        /// "ProviderError:Maintenance". Ticket errors always use DescribeTicketError, and
        /// non-Routex exceptions become "Other:&lt;type name&gt;".
        /// </summary>
        private static AlnerelException MapError(Exception ex) => ex switch
        {
            InvalidCredentialsException invalid => new AlnerelException(invalid.UserMessage ?? Properties.Resources.AlnerelErrorInvalidCredentials, "InvalidCredentials"),
            CanceledException cancelled => new AlnerelException(cancelled.UserMessage ?? Properties.Resources.AlnerelErrorCanceled, "Canceled"),
            ProviderErrorException provider => new AlnerelException(
                provider.UserMessage ?? (provider.Code == ProviderErrorCode.Maintenance ? Properties.Resources.AlnerelErrorMaintenance : Properties.Resources.AlnerelErrorProvider),
                WithCode("ProviderError", provider.Code)),
            PeriodOutOfBoundsException period => new AlnerelException(period.UserMessage ?? Properties.Resources.AlnerelErrorPeriodOutOfBounds, "PeriodOutOfBounds"),
            UnauthorizedException unauthorized => new AlnerelException(unauthorized.UserMessage ?? Properties.Resources.AlnerelErrorUnauthorized, "Unauthorized"),
            NotFoundException notFound => new AlnerelException(notFound.UserMessage ?? Properties.Resources.AlnerelErrorNotFound, "NotFound"),
            TicketException ticket => new AlnerelException(DescribeTicketError(ticket.Code), "TicketError:" + ticket.Code),
            AccessExceededException exceeded => new AlnerelException(exceeded.UserMessage ?? Properties.Resources.AlnerelErrorAccessExceeded, "AccessExceeded"),
            ServiceBlockedException blocked => new AlnerelException(blocked.UserMessage ?? blocked.Code switch
            {
                ServiceBlockedCode.MissingSetup => Properties.Resources.AlnerelErrorMissingSetup,
                ServiceBlockedCode.ActionRequired => Properties.Resources.AlnerelErrorActionRequired,
                _ => Properties.Resources.AlnerelErrorServiceBlocked
            }, WithCode("ServiceBlocked", blocked.Code)),
            UnsupportedProductException unsupported => new AlnerelException(unsupported.UserMessage ?? Properties.Resources.AlnerelErrorUnsupportedProduct, WithCode("UnsupportedProduct", unsupported.Reason)),
            AttestationException => new AlnerelException(Properties.Resources.AlnerelErrorAttestation, "Attestation"),
            RequestException request => new AlnerelException(string.Format(Properties.Resources.AlnerelErrorUnreachable, request.Message), "Unreachable"),
            UnexpectedErrorException unexpected => new AlnerelException(unexpected.UserMessage ?? Properties.Resources.AlnerelErrorUnexpected, "Unexpected"),
            // Jede weitere Routex-Ausnahme bringt ihren Text mit; alles andere läuft zu einer Sammelmeldung auf.
            RoutexException routex => new AlnerelException(routex.UserMessage ?? string.Format(Properties.Resources.AlnerelErrorOther, ex.Message), "Other:" + routex.GetType().Name),
            _ => new AlnerelException(string.Format(Properties.Resources.AlnerelErrorOther, ex.Message), "Other:" + ex.GetType().Name)
        };

        /// <summary>Fehlerart mit angehängtem Enum-Code, falls vorhanden.</summary>
        private static string WithCode<T>(string kind, T? code) where T : struct, Enum =>
            code.HasValue ? $"{kind}:{code}" : kind;

        /// <summary>
        /// The key-environment mismatch message is filled with the production environment's name.
        /// Any other code is shown by its enum name.
        /// </summary>
        private static string DescribeTicketError(TicketErrorCode code) => code switch
        {
            TicketErrorCode.Invalid => Properties.Resources.AlnerelTicketInvalid,
            TicketErrorCode.Expired => Properties.Resources.AlnerelTicketExpired,
            TicketErrorCode.MissingKey => Properties.Resources.AlnerelTicketMissingKey,
            TicketErrorCode.UnknownKey => Properties.Resources.AlnerelTicketUnknownKey,
            TicketErrorCode.Mismatch => Properties.Resources.AlnerelTicketMismatch,
            TicketErrorCode.ExpiredKey => Properties.Resources.AlnerelTicketExpiredKey,
            TicketErrorCode.KeyEnvironmentMismatch => string.Format(Properties.Resources.AlnerelTicketKeyEnvironmentMismatch, Properties.Resources.AlnerelEnvironmentProduction),
            _ => string.Format(Properties.Resources.AlnerelTicketOther, code)
        };

        /// <summary>
        /// Without subscribers, messages are dropped.
        /// </summary>
        private void Trace(string message) => OnMessage?.Invoke(message);

        /// <summary>
        /// Protokolliert Ablauf und Umfang eines Downloads; ausdrücklich ohne Beträge, Namen oder Kontodaten.
        /// </summary>
        public static void Track(string action, string outcome, AlnerelDownloadService service = null, Exception error = null)
        {
            // The diagnostics are copied, so later calls on the service do not change the
            // properties sent. An error adds Kind as computed by KindOf.
            var properties = service == null ? new Dictionary<string, string>() : new Dictionary<string, string>(service._diagnostics);
            if (error != null) properties["Kind"] = KindOf(error);
            Global.TrackEvent("ALNEREL", action, outcome, properties);
        }

        /// <summary>Diagnosedaten je Aufruf neu beginnen.</summary>
        private void BeginCall() { _diagnostics.Clear(); _approvals.Clear(); }

        /// <summary>Hält die Trace-ID von ALNEREL für den Vorgang fest.</summary>
        private void NoteTraceId()
        {
            // The id is lowercase hex. The same id is traced only once, although NoteTraceId runs
            // after every request.
            var traceId = _client.TraceId;
            if (traceId == null || traceId.Length == 0) return;
            var value = Convert.ToHexString(traceId).ToLowerInvariant();
            if (_diagnostics.TryGetValue("TraceId", out var previous) && previous == value) return;
            _diagnostics["TraceId"] = value;
            Trace("ALNEREL-Trace-ID: " + value);
        }

        private void NoteApproval(string kind)
        {
            // A kind seen again adds nothing. A redirect followed by app polling gives
            // "Redirect+RedirectPolling".
            if (!_approvals.Contains(kind)) _approvals.Add(kind);
            _diagnostics["Approval"] = string.Join("+", _approvals);
        }

        /// <summary>
        /// An AlnerelException gives its Kind, or "None" when Kind is null. Any other exception
        /// gives its class name, such as OperationCanceledException.
        /// </summary>
        private static string KindOf(Exception error) => error is AlnerelException alnerel ? alnerel.Kind ?? "None" : error.GetType().Name;

        /// <summary>Gruppiert Anzahlen in Klassen, damit keine genauen Werte in die Telemetrie gehen.</summary>
        private static string CountClass(int count) => count switch
        {
            0 => "0",
            < 10 => "1-9",
            < 50 => "10-49",
            < 200 => "50-199",
            _ => "200+"
        };
    }
}
