/*
 * Sends server-only requests for accounts, balances and transactions over a shared
 * RoutexClientCore, each posted to "<path>/non-interactive". Every body combines Base64 connection
 * data, an optional Base64 session and the current UserInSession wire format with the service's
 * own fields. The JSON reply is deserialized straight into NonInteractiveResponse of the service's
 * result type. UserInSession is mutable state read at each request, so setting it affects every
 * later call. Search, Info, GetSystemVersion and TraceId are forwarded to the core unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Alnerel.Routex.Client.Filters;
using Alnerel.Routex.Client.Internal;
using Alnerel.Routex.Client.Models;
using Alnerel.Routex.Client.Responses;
using Alnerel.Routex.Client.Tickets;

namespace Alnerel.Routex.Client;

using System;
using System.Threading;
using System.Threading.Tasks;
using Alnerel.Routex.Client.Results;

/// <summary>
/// Client for OBP RouteX non-interactive (server-only) requests.
/// </summary>
public sealed class RoutexRefreshClient : IDisposable, IAsyncDisposable
{
    /// <summary>
    /// Created once by the private constructor; all requests and disposal go to it.
    /// </summary>
    private readonly RoutexClientCore _core;

    /// <summary>
    /// Constructs a new <see cref="RoutexRefreshClient"/> that owns its <see cref="HttpClient"/>.
    /// </summary>
    /// <param name="options">Client options; defaults to <see cref="RoutexClientOptions"/>.</param>
    public RoutexRefreshClient(RoutexClientOptions options = null)
        : this(RoutexClientCore.CreateHttpClient(options), ownsHttpClient: true, options)
    {
    }

    /// <summary>
    /// Constructs a new <see cref="RoutexRefreshClient"/> using a caller-supplied <see cref="HttpClient"/>.
    /// </summary>
    public RoutexRefreshClient(HttpClient httpClient, RoutexClientOptions options = null)
        : this(Guard.NotNull(httpClient), ownsHttpClient: false, options)
    {
    }

    /// <summary>
    /// All constructors end here; the HttpClient is passed on as owned only when CreateHttpClient
    /// built it.
    /// </summary>
    private RoutexRefreshClient(HttpClient httpClient, bool ownsHttpClient, RoutexClientOptions options,
        Dictionary<string, byte[]> signingKeys = null)
    {
        _core = new RoutexClientCore(httpClient, ownsHttpClient, options, signingKeys);
    }

    internal RoutexRefreshClient(HttpClient httpClient, RoutexClientOptions options,
        Dictionary<string, byte[]> signingKeys)
        : this(httpClient, ownsHttpClient: false, options, signingKeys)
    {
    }

    public void Dispose() => this._core.Dispose();
    /// <summary>
    /// Completes synchronously after Dispose; nothing is awaited.
    /// </summary>
    public ValueTask DisposeAsync() { this.Dispose(); return ValueTask.CompletedTask; }

    /// <summary>
    /// User in session data, sent with non-interactive requests.
    /// </summary>
    public UserInSession UserInSession { get; set; }

    public SystemVersion GetSystemVersion(Ticket ticket) => this._core.GetSystemVersion(ticket);
    public byte[] TraceId => this._core.TraceId;

    public Task<IReadOnlyList<ConnectionInfo>> Search(Ticket ticket, SearchFilter[] filters = null, bool ibanDetection = false, int? limit = null, ConnectionDetails[] details = null, CancellationToken ct = default)
        => this._core.SearchAsync(ticket, filters, ibanDetection, limit, details, ct);

    public Task<ConnectionInfo> Info(Ticket ticket, string connectionId, CancellationToken ct = default)
        => this._core.InfoAsync(ticket, connectionId, ct);

    public Task<NonInteractiveResponse<IReadOnlyList<Account>>> Accounts(
        AccountsTicket ticket,
        byte[] connectionData,
        AccountField[] fields,
        AccountFilter filter = null,
        byte[] session = null,
        CancellationToken ct = default)
    {
        // Checked here because Select would otherwise fail on a null array; ticket and
        // connectionData are checked later in ServiceRequest.
        Guard.NotNull(fields);
        var serviceData = new Dictionary<string, object>
        {
            ["fields"] = fields.Select(f => f.ToString()).ToArray(),
            ["filter"] = filter?.ToWireFormat(),
        };
        return this.ServiceRequest<IReadOnlyList<Account>>(ticket, "accounts", connectionData, session, serviceData, ct);
    }

    public Task<NonInteractiveResponse<Balances>> Balances(
        BalancesTicket ticket,
        byte[] connectionData,
        AccountReference[] accounts,
        byte[] session = null,
        CancellationToken ct = default)
    {
        Guard.NotNull(accounts);
        var serviceData = new Dictionary<string, object> { ["accounts"] = accounts };
        return this.ServiceRequest<Balances>(ticket, "balances", connectionData, session, serviceData, ct);
    }

    /// <summary>
    /// Transactions adds no fields, so the body has only connectionData, session and userInSession.
    /// </summary>
    public Task<NonInteractiveResponse<IReadOnlyList<Transaction>>> Transactions(
        TransactionsTicket ticket,
        byte[] connectionData,
        byte[] session = null,
        CancellationToken ct = default)
        => this.ServiceRequest<IReadOnlyList<Transaction>>(ticket, "transactions", connectionData, session,
            new Dictionary<string, object>(), ct);

    /// <summary>
    /// Unlike the interactive client, connectionData is required here and no credentials are sent.
    /// </summary>
    private async Task<NonInteractiveResponse<TResult>> ServiceRequest<TResult>(
        string ticket,
        string servicePath,
        byte[] connectionData,
        byte[] session,
        Dictionary<string, object> serviceData,
        CancellationToken ct)
    {
        Guard.NotNull(ticket);
        Guard.NotNull(connectionData);

        // session and userInSession stay as null entries when unset.
        var data = new Dictionary<string, object>
        {
            ["connectionData"] = Base64Helpers.Encode(connectionData),
            ["session"] = session is null ? null : Base64Helpers.Encode(session),
            ["userInSession"] = this.UserInSession?.ToWireFormat(),
        };
        // Service fields are written through the indexer, so a key such as "session" in
        // serviceData replaces the base value instead of throwing.
        foreach (var kv in serviceData) data[kv.Key] = kv.Value;

        var body = await this._core.RequestAsync(ticket, servicePath + "/non-interactive", data, ct).ConfigureAwait(false);
        // No catch surrounds this call, so a reply that does not match the expected shape surfaces
        // directly from RoutexJson.Deserialize.
        return RoutexJson.Deserialize<NonInteractiveResponse<TResult>>(body);
    }
}
