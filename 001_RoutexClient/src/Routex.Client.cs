/*
 * Exposes user-present banking requests over a shared RoutexClientCore, which performs the HTTP
 * calls. Each service (accounts, balances, transactions, collect-payment, transfer) has a start
 * method that posts to "<path>/service", a Respond method that posts to "<path>/response" and a
 * Confirm method that posts to "<path>/confirmation". Start methods build service-specific fields,
 * and PrepareData merges them with credentials, session and the recurringConsents flag into one
 * body. All three kinds go through RequestOBResponse, which turns the JSON reply into an
 * OBResponse. Search, Info, Trace, GetSystemVersion, TraceId and RedirectUri are forwarded to the
 * core unchanged.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using Alnerel.Routex.Client.Exceptions;
using Alnerel.Routex.Client.Filters;
using Alnerel.Routex.Client.Internal;
using Alnerel.Routex.Client.Models;
using Alnerel.Routex.Client.Responses;
using Alnerel.Routex.Client.Tickets;

namespace Alnerel.Routex.Client;

using System;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Client for OBP RouteX interactive (user-present) requests.
/// </summary>
public sealed class RoutexClient : IDisposable, IAsyncDisposable
{
    /// <summary>
    /// Created in the private constructor and never replaced; every request, property and disposal
    /// of this client is forwarded to it.
    /// </summary>
    private readonly RoutexClientCore _core;

    /// <summary>
    /// Constructs a new <see cref="RoutexClient"/> that owns its <see cref="HttpClient"/>.
    /// </summary>
    /// <param name="options">Client options; defaults to <see cref="RoutexClientOptions"/>.</param>
    public RoutexClient(RoutexClientOptions options = null)
        : this(RoutexClientCore.CreateHttpClient(options), ownsHttpClient: true, options)
    {
    }

    /// <summary>
    /// Constructs a new <see cref="RoutexClient"/> using a caller-supplied <see cref="HttpClient"/>.
    /// </summary>
    public RoutexClient(HttpClient httpClient, RoutexClientOptions options = null)
        : this(Guard.NotNull(httpClient), ownsHttpClient: false, options)
    {
    }

    /// <summary>
    /// All constructors end here and hand the HttpClient, ownership flag, options and optional
    /// signing keys to the core. The flag is true only for the HttpClient built by
    /// CreateHttpClient.
    /// </summary>
    private RoutexClient(HttpClient httpClient, bool ownsHttpClient, RoutexClientOptions options,
        Dictionary<string, byte[]> signingKeys = null)
    {
        _core = new RoutexClientCore(httpClient, ownsHttpClient, options, signingKeys);
    }

    /// <summary>
    /// Lets code in this assembly pass signing keys; the HttpClient given here is always passed on
    /// as not owned.
    /// </summary>
    internal RoutexClient(HttpClient httpClient, RoutexClientOptions options,
        Dictionary<string, byte[]> signingKeys)
        : this(httpClient, ownsHttpClient: false, options, signingKeys)
    {
    }

    public void Dispose() => this._core.Dispose();
    /// <summary>
    /// There is no asynchronous cleanup: the synchronous Dispose runs and an already completed task
    /// is returned.
    /// </summary>
    public ValueTask DisposeAsync() { this.Dispose(); return ValueTask.CompletedTask; }

    /// <summary>
    /// Shared by Respond, Confirm and ServiceRequest. Callers pass typed tickets such as
    /// AccountsTicket, which reach this string parameter through an implicit conversion.
    /// </summary>
    private async Task<OBResponse> RequestOBResponse(string ticket, string url, object body, CancellationToken ct)
    {
        var responseBody = await this._core.RequestAsync(ticket, url, body, ct).ConfigureAwait(false);

        try
        {
            // Clone copies the root element out of the document, so the OBResponse stays usable
            // after the using statement disposes the document.
            using var doc = JsonDocument.Parse(responseBody);
            return OBResponse.FromJson(doc.RootElement.Clone());
        }
        catch (JsonException)
        {
            // Any JsonException is wrapped, whether it comes from parsing or from
            // OBResponse.FromJson. The unreadable body is kept with HttpStatusCode.OK, since the
            // core call itself returned normally. Other exception types propagate unchanged.
            throw new ResponseException(responseBody, System.Net.HttpStatusCode.OK);
        }
    }

    /// <summary>
    /// Returns the server version information for the given ticket.
    /// </summary>
    public SystemVersion GetSystemVersion(Ticket ticket) => this._core.GetSystemVersion(ticket);

    /// <summary>
    /// Identifier of the current trace.
    /// </summary>
    public byte[] TraceId => this._core.TraceId;

    /// <summary>
    /// Optional default redirect URI.
    /// </summary>
    public string RedirectUri { get => this._core.RedirectUri; set => this._core.RedirectUri = value; }

    /// <summary>
    /// Searches connections matching <paramref name="term"/>.
    /// </summary>
    public Task<IReadOnlyList<ConnectionInfo>> Search(Ticket ticket, string term, CancellationToken ct = default)
    {
        Guard.NotNull(term);
        // Shorthand for a single SearchFilter.Term filter with IBAN detection off and no limit or
        // detail list; only term is checked here.
        return this.Search(ticket, new[] { SearchFilter.Term(term) }, ct: ct);
    }

    /// <summary>
    /// Searches connections with filtering options.
    /// </summary>
    public Task<IReadOnlyList<ConnectionInfo>> Search(
        Ticket ticket,
        SearchFilter[] filters = null,
        bool ibanDetection = false,
        int? limit = null,
        ConnectionDetails[] details = null,
        CancellationToken ct = default)
        => this._core.SearchAsync(ticket, filters, ibanDetection, limit, details, ct);

    /// <summary>
    /// Returns connection information for a connection ID.
    /// </summary>
    public Task<ConnectionInfo> Info(Ticket ticket, string connectionId, CancellationToken ct = default)
        => this._core.InfoAsync(ticket, connectionId, ct);

    /// <summary>
    /// Trace service information for the given trace ID.
    /// </summary>
    public Task<string> Trace(Ticket ticket, byte[] traceId, CancellationToken ct = default)
        => this._core.TraceAsync(ticket, traceId, ct);

    /// <summary>
    /// Registers a redirect URI for the given handle.
    /// </summary>
    public async Task<Uri> RegisterRedirectUri(Ticket ticket, string handle, string redirectUri,
        CancellationToken ct = default)
    {
        Guard.NotNull(ticket);
        Guard.NotNull(handle);
        Guard.NotNull(redirectUri);

        // Posts to "redirects" directly rather than through RequestOBResponse, so a malformed body
        // surfaces as a raw JsonException instead of ResponseException.
        var body = await this._core.RequestAsync(ticket, "redirects", new
        {
            shortcutHandle = handle,
            redirectUri = redirectUri,
        }, ct).ConfigureAwait(false);

        using var doc = JsonDocument.Parse(body);
        // GetProperty throws KeyNotFoundException when "redirectUrl" is missing. The Uri
        // constructor rejects a null string or text that is not an absolute URI.
        return new Uri(doc.RootElement.GetProperty("redirectUrl").GetString());
    }

    /// <summary>
    /// Builds the body shared by every start request. connectionData and session are Base64-encoded
    /// when present and otherwise stored as null entries, so their keys are always there. Service
    /// fields are appended, and ToDictionary throws ArgumentException on a repeated key, so service
    /// fields must not reuse "credentials", "session" or "recurringConsents". For Accounts the
    /// result has five keys: credentials, session, recurringConsents, fields and filter.
    /// </summary>
    private static Dictionary<string, object> PrepareData(
        Credentials credentials, byte[] session, bool recurringConsents, object serviceData)
    {
        IEnumerable<KeyValuePair<string, object>> kvs = new Dictionary<string, object>
        {
            ["credentials"] = new Dictionary<string, object>
            {
                ["connectionId"] = credentials.ConnectionId,
                ["userId"] = credentials.UserId,
                ["password"] = credentials.Password,
                ["connectionData"] = credentials.ConnectionData is null ? null : Base64Helpers.Encode(credentials.ConnectionData),
            },
            ["session"] = session is null ? null : Base64Helpers.Encode(session),
            ["recurringConsents"] = recurringConsents,
        };

        // A Dictionary<string, object> always matches this pattern; only a null serviceData fails
        // it and adds nothing.
        if (serviceData is IEnumerable<KeyValuePair<string, object>> svc)
            kvs = kvs.Concat(svc);

        return kvs.ToDictionary(kv => kv.Key, kv => kv.Value);
    }

    /// <summary>
    /// The path becomes servicePath plus "/service", so "balances" gives "balances/service".
    /// </summary>
    private Task<OBResponse> ServiceRequest(string ticket, string servicePath,
        Credentials credentials, byte[] session, bool recurringConsents,
        Dictionary<string, object> serviceData, CancellationToken ct)
    {
        return this.RequestOBResponse(
            ticket,
            servicePath + "/service",
            PrepareData(credentials, session, recurringConsents, serviceData),
            ct);
    }

    /// <summary>
    /// Here and in Confirm, servicePath comes before ticket, the reverse of ServiceRequest. The
    /// context bytes are sent Base64-encoded alongside the response text.
    /// </summary>
    private Task<OBResponse> Respond(string servicePath, string ticket, InputContext context,
        string response, CancellationToken ct)
        => this.RequestOBResponse(ticket, servicePath + "/response", new
        {
            context = Base64Helpers.Encode(context.Bytes),
            response = response,
        }, ct);

    /// <summary>
    /// Sends only the Base64-encoded context; a confirmation carries no response text.
    /// </summary>
    private Task<OBResponse> Confirm(string servicePath, string ticket, ConfirmationContext context,
        CancellationToken ct)
        => this.RequestOBResponse(ticket, servicePath + "/confirmation", new
        {
            context = Base64Helpers.Encode(context.Bytes),
        }, ct);

    /// <summary>Fetch the account list.</summary>
    public Task<OBResponse> Accounts(
        Credentials credentials,
        AccountsTicket ticket,
        AccountField[] fields,
        AccountFilter filter = null,
        byte[] session = null,
        bool recurringConsents = false,
        CancellationToken ct = default)
    {
        // filter, session and recurringConsents are optional; the other arguments are rejected
        // when null.
        Guard.NotNull(credentials); Guard.NotNull(ticket); Guard.NotNull(fields);

        // Each AccountField is sent as its ToString text, and a missing filter is stored as a null
        // entry rather than left out.
        var serviceData = new Dictionary<string, object>
        {
            ["fields"] = fields.Select(f => f.ToString()).ToArray(),
            ["filter"] = filter?.ToWireFormat(),
        };

        return this.ServiceRequest(ticket, "accounts", credentials, session,
            recurringConsents, serviceData, ct);
    }

    public Task<OBResponse> RespondAccounts(AccountsTicket ticket, InputContext context, string response,
        CancellationToken ct = default)
    {
        Guard.NotNull(ticket); Guard.NotNull(context); Guard.NotNull(response);
        return this.Respond("accounts", ticket, context, response, ct);
    }

    public Task<OBResponse> ConfirmAccounts(AccountsTicket ticket, ConfirmationContext context,
        CancellationToken ct = default)
    {
        Guard.NotNull(ticket); Guard.NotNull(context);
        return this.Confirm("accounts", ticket, context, ct);
    }

    /// <summary>Fetch account balances.</summary>
    public Task<OBResponse> Balances(
        Credentials credentials,
        BalancesTicket ticket,
        AccountReference[] accounts,
        byte[] session = null,
        bool recurringConsents = false,
        CancellationToken ct = default)
    {
        Guard.NotNull(credentials); Guard.NotNull(ticket); Guard.NotNull(accounts);

        // The AccountReference array goes into the body as objects; its wire shape is left to the
        // serialization done by the core request.
        var serviceData = new Dictionary<string, object> { ["accounts"] = accounts };

        return this.ServiceRequest(ticket, "balances", credentials, session,
            recurringConsents, serviceData, ct);
    }

    public Task<OBResponse> RespondBalances(BalancesTicket ticket, InputContext context, string response,
        CancellationToken ct = default)
    {
        Guard.NotNull(ticket); Guard.NotNull(context); Guard.NotNull(response);
        return this.Respond("balances", ticket, context, response, ct);
    }

    public Task<OBResponse> ConfirmBalances(BalancesTicket ticket, ConfirmationContext context,
        CancellationToken ct = default)
    {
        Guard.NotNull(ticket); Guard.NotNull(context);
        return this.Confirm("balances", ticket, context, ct);
    }

    /// <summary>Fetch account transactions.</summary>
    public Task<OBResponse> Transactions(
        Credentials credentials,
        TransactionsTicket ticket,
        byte[] session = null,
        bool recurringConsents = false,
        CancellationToken ct = default)
    {
        Guard.NotNull(credentials); Guard.NotNull(ticket);

        // Transactions sends no service fields, so the body holds only credentials, session and
        // recurringConsents.
        return this.ServiceRequest(ticket, "transactions", credentials, session,
            recurringConsents, new Dictionary<string, object>(), ct);
    }

    public Task<OBResponse> RespondTransactions(TransactionsTicket ticket, InputContext context,
        string response, CancellationToken ct = default)
    {
        Guard.NotNull(ticket); Guard.NotNull(context); Guard.NotNull(response);
        return this.Respond("transactions", ticket, context, response, ct);
    }

    public Task<OBResponse> ConfirmTransactions(TransactionsTicket ticket,
        ConfirmationContext context, CancellationToken ct = default)
    {
        Guard.NotNull(ticket); Guard.NotNull(context);
        return this.Confirm("transactions", ticket, context, ct);
    }

    /// <summary>Collect a payment.</summary>
    public Task<OBResponse> CollectPayment(
        Credentials credentials,
        CollectPaymentTicket ticket,
        DebtorAccountReference account = null,
        byte[] session = null,
        bool recurringConsents = false,
        CancellationToken ct = default)
    {
        Guard.NotNull(credentials); Guard.NotNull(ticket);

        // The account key is always present and holds null when no debtor account is given.
        var serviceData = new Dictionary<string, object> { ["account"] = account };

        return this.ServiceRequest(ticket, "collect-payment", credentials, session,
            recurringConsents, serviceData, ct);
    }

    public Task<OBResponse> RespondCollectPayment(CollectPaymentTicket ticket, InputContext context,
        string response, CancellationToken ct = default)
    {
        Guard.NotNull(ticket); Guard.NotNull(context); Guard.NotNull(response);
        return this.Respond("collect-payment", ticket, context, response, ct);
    }

    public Task<OBResponse> ConfirmCollectPayment(CollectPaymentTicket ticket,
        ConfirmationContext context, CancellationToken ct = default)
    {
        Guard.NotNull(ticket); Guard.NotNull(context);
        return this.Confirm("collect-payment", ticket, context, ct);
    }

    /// <summary>Initiate a transfer.</summary>
    public Task<OBResponse> Transfer(
        Credentials credentials,
        TransferTicket ticket,
        PaymentProduct product,
        TransferDetail[] details,
        DebtorAccountReference debtorAccount = null,
        string debtorName = null,
        DateTime? requestedExecutionDate = null,
        byte[] session = null,
        bool recurringConsents = false,
        CancellationToken ct = default)
    {
        // details is required, while the debtor account, debtor name and execution date may be
        // left null.
        Guard.NotNull(credentials); Guard.NotNull(ticket); Guard.NotNull(details);

        // Optional transfer fields are kept as null entries, and product is sent as its ToString
        // text. The execution date is cut to yyyy-MM-dd with the invariant culture, so the time
        // part is dropped and the local culture cannot change the digits or calendar.
        var serviceData = new Dictionary<string, object>
        {
            ["product"] = product.ToString(),
            ["debtorAccount"] = debtorAccount,
            ["debtorName"] = debtorName,
            ["requestedExecutionDate"] = requestedExecutionDate?.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
            ["details"] = details,
        };

        return this.ServiceRequest(ticket, "transfer", credentials, session,
            recurringConsents, serviceData, ct);
    }

    public Task<OBResponse> RespondTransfer(TransferTicket ticket, InputContext context,
        string response, CancellationToken ct = default)
    {
        Guard.NotNull(ticket); Guard.NotNull(context); Guard.NotNull(response);
        return this.Respond("transfer", ticket, context, response, ct);
    }

    public Task<OBResponse> ConfirmTransfer(TransferTicket ticket, ConfirmationContext context,
        CancellationToken ct = default)
    {
        Guard.NotNull(ticket); Guard.NotNull(context);
        return this.Confirm("transfer", ticket, context, ct);
    }
}
