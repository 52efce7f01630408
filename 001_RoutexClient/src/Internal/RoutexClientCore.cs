/*
 * Sends requests to the service over a per-ticket key settlement. Each call extracts the ticket id
 * from the JWT ticket and gets or lazily creates the KeySettlement for that id. It then seals the
 * ticket and any body, attaches identification headers and sends through the HttpClient. On the
 * response it unseals the trace id and the body, and maps statuses of 400 and above to exceptions.
 * The settlement cache, the last trace id and RedirectUri are shared across all calls on an
 * instance. Dispose releases any settlements already created and the HttpClient if this instance
 * owns it.
 */
using System.Collections.Concurrent;
using System.Net.Http.Headers;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json;
using Alnerel.Routex.Client.Crypto;
using Alnerel.Routex.Client.Exceptions;
using Alnerel.Routex.Client.Models;

namespace Alnerel.Routex.Client.Internal;

internal sealed class RoutexClientCore : IDisposable
{
    /// <summary>
    /// Sent as the Accept value on both service requests and settlement calls.
    /// </summary>
    private const string MediaType = "application/vnd.alnerel.v5";

    private static readonly Uri s_defaultUrl = new("https://api.alnerel.tech");

    /// <summary>
    /// Resolved once, in this order: the informational version attribute, then the assembly version
    /// cut to three parts, then "0.0.0".
    /// </summary>
    internal static readonly string Version;
    internal static readonly string ClientVersion;
    private static readonly bool s_canSetUserAgent;

    private readonly Uri _url;
    private readonly string? _userAgent;
    private readonly HttpClient _httpClient;
    private readonly bool _ownsHttpClient;
    private readonly Dictionary<string, byte[]> _signingKeys;
    /// <summary>
    /// Wrapping in Lazy means concurrent GetOrAdd calls for one ticket id evaluate CreateSettlement
    /// only for the stored entry, so one settlement exists per id. Keys are compared ordinally.
    /// </summary>
    private readonly ConcurrentDictionary<string, Lazy<KeySettlement>> _settlements = new(StringComparer.Ordinal);
    /// <summary>
    /// Holds only the latest trace id and is overwritten by every response that carries the trace
    /// header.
    /// </summary>
    private byte[]? _traceId;

    static RoutexClientCore()
    {
        Version = typeof(RoutexClientCore).Assembly
            .GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion
            ?? typeof(RoutexClientCore).Assembly.GetName().Version?.ToString(3)
            ?? "0.0.0";
        ClientVersion = "dotnet/" + Version;
        s_canSetUserAgent = DetectOS() != "browser";
    }

    internal RoutexClientCore(HttpClient httpClient, bool ownsHttpClient, RoutexClientOptions? options,
        Dictionary<string, byte[]> signingKeys)
    {
        _url = options?.Url ?? s_defaultUrl;
        // When running in a browser, _userAgent stays null, and the user-agent header is then left
        // out of both settlement headers and service requests.
        _userAgent = s_canSetUserAgent ? BuildUserAgent(options?.Distribution) : null;
        _httpClient = httpClient;
        _ownsHttpClient = ownsHttpClient;
        _signingKeys = signingKeys;
    }

    internal static HttpClient CreateHttpClient(RoutexClientOptions? options)
    {
        var httpClient = new HttpClient();
        // A timeout is applied only when options supply one; otherwise HttpClient keeps its
        // default.
        if (options?.Timeout is { } timeout)
        {
            httpClient.Timeout = timeout;
        }
        return httpClient;
    }

    /// <summary>
    /// Hands out a copy so callers cannot change the stored bytes. It is null until a response has
    /// carried a trace id.
    /// </summary>
    internal byte[]? TraceId => _traceId?.ToArray();

    internal string? RedirectUri { get; set; }

    public void Dispose()
    {
        foreach (var settlement in _settlements.Values)
        {
            // Only already-evaluated entries are disposed, because reading Value on an unevaluated
            // Lazy would create a settlement just to dispose it.
            if (settlement.IsValueCreated)
            {
                settlement.Value.Dispose();
            }
        }
        _settlements.Clear();
        // A client supplied from outside is left for its owner to dispose.
        if (_ownsHttpClient)
        {
            _httpClient.Dispose();
        }
    }

    internal SystemVersion? GetSystemVersion(string ticket)
    {
        Guard.NotNull(ticket);
        var ticketId = JwtHelpers.ExtractTicketId(ticket);
        // This is a read-only lookup. It returns null when no settlement for the ticket has been
        // created yet, and never triggers settlement.
        return _settlements.TryGetValue(ticketId, out var settlement) && settlement.IsValueCreated
            ? settlement.Value.SystemVersion()
            : null;
    }

    private KeySettlement SettlementFor(string ticketId) =>
        _settlements.GetOrAdd(ticketId, _ => new Lazy<KeySettlement>(CreateSettlement)).Value;

    /// <summary>
    /// "key-settlement" is resolved against the base URL with standard Uri rules, so a base path
    /// without a trailing slash loses its last segment.
    /// </summary>
    private KeySettlement CreateSettlement() =>
        new(new Uri(_url, "key-settlement"), ThrowResponseError, _signingKeys);

    /// <summary>
    /// Passed to each settlement as its error callback. It maps the raw, unsealed response body and
    /// always throws.
    /// </summary>
    private static async Task ThrowResponseError(HttpResponseMessage response) =>
        throw ErrorMapping.MapResponseError(
            await response.Content.ReadAsStringAsync().ConfigureAwait(false),
            response.StatusCode);

    private Dictionary<string, string> SettlementHeaders(string ticketId)
    {
        var headers = new Dictionary<string, string>
        {
            ["alnerel-ticket-id"] = ticketId,
            ["accept"] = MediaType,
            ["alnerel-client-version"] = ClientVersion,
        };
        if (_userAgent is not null)
        {
            headers["user-agent"] = _userAgent;
        }
        return headers;
    }

    /// <summary>
    /// Performs a sealed request against the service and returns the unsealed response body.
    /// </summary>
    internal async Task<string> RequestAsync(string ticket, string url, object? body = null,
        CancellationToken ct = default)
    {
        // The ticket id chooses the settlement. The same settlement then seals the ticket,
        // supplies the session id and later unseals the response, so all three must come from the
        // same instance.
        var ticketId = JwtHelpers.ExtractTicketId(ticket);
        var settlement = SettlementFor(ticketId);
        var settlementHeaders = SettlementHeaders(ticketId);
        var sealedTicket = await settlement
            .SealAsync(Encoding.UTF8.GetBytes(ticket), _httpClient, settlementHeaders, ct)
            .ConfigureAwait(false);
        var sessionId = await settlement
            .GetBase64SessionIdAsync(_httpClient, settlementHeaders, ct)
            .ConfigureAwait(false);

        // The HTTP method follows the body: GET when it is null, POST otherwise. The path is
        // resolved against the base URL.
        using var request = new HttpRequestMessage(
            body is null ? HttpMethod.Get : HttpMethod.Post,
            new Uri(_url, url));
        request.Headers.TryAddWithoutValidation("alnerel-client-version", ClientVersion);
        request.Headers.TryAddWithoutValidation("alnerel-ticket-id", ticketId);
        if (_userAgent is not null)
        {
            request.Headers.TryAddWithoutValidation("user-agent", _userAgent);
        }
        request.Headers.TryAddWithoutValidation("alnerel-ticket", Base64Helpers.Encode(sealedTicket));
        request.Headers.TryAddWithoutValidation("alnerel-session-id", sessionId);
        request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(MediaType));
        if (RedirectUri is not null)
        {
            request.Headers.TryAddWithoutValidation("alnerel-redirect-uri", RedirectUri);
        }
        if (body is not null)
        {
            // The body is serialized with camelCase names, sealed with the same settlement as the
            // ticket, and sent as raw bytes labelled application/json.
            var plain = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(body, RoutexJson.SerializeOptions));
            var sealedBody = await settlement.SealAsync(plain, _httpClient, settlementHeaders, ct).ConfigureAwait(false);
            request.Content = new ByteArrayContent(sealedBody);
            request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
        }

        HttpResponseMessage response;
        try
        {
            response = await _httpClient.SendAsync(request, ct).ConfigureAwait(false);
        }
        catch (HttpRequestException e)
        {
            // Only HttpRequestException is wrapped. Cancellation and HttpClient timeouts surface
            // as TaskCanceledException unchanged.
            throw new RequestException(e.Message, e);
        }

        if (response.Headers.TryGetValues("alnerel-trace-id", out var traceValues))
        {
            // Only the first header value is used. A value that is not valid Base64 makes
            // Convert.FromBase64String throw a FormatException.
            var traceIdBase64 = traceValues.First();
            _traceId = settlement.Unseal(Convert.FromBase64String(traceIdBase64));
        }

        // Error bodies are unsealed with fallback, so an error body the service sent unsealed
        // still reaches ErrorMapping as text.
        if ((int)response.StatusCode >= 400)
        {
            throw ErrorMapping.MapResponseError(await UnsealBody(response, settlement, fallback: true)
                .ConfigureAwait(false), response.StatusCode);
        }

        // A successful body must unseal; any exception from Unseal propagates to the caller.
        return await UnsealBody(response, settlement, fallback: false).ConfigureAwait(false);
    }

    /// <remarks>
    /// Responses are sealed. If the response hasn't been sealed and <paramref name="fallback"/> is set, the
    /// underlying response body is used instead.
    /// </remarks>
    private static async Task<string> UnsealBody(HttpResponseMessage response, KeySettlement settlement,
        bool fallback)
    {
        var bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
        // An empty body is not unsealed and comes back as an empty string.
        if (bytes.Length > 0)
        {
            try
            {
                bytes = settlement.Unseal(bytes);
            }
            catch when (fallback)
            {
                // Fall back to the raw body.
            }
        }
        return Encoding.UTF8.GetString(bytes);
    }

    internal async Task<IReadOnlyList<ConnectionInfo>> SearchAsync(string ticket, SearchFilter[]? filters,
        bool ibanDetection, int? limit, ConnectionDetails[]? details, CancellationToken ct)
    {
        Guard.NotNull(ticket);
        // Null filters are sent as an empty array, and a null limit is sent as JSON null. The
        // details key is added only when the array is non-empty.
        var body = new Dictionary<string, object?>
        {
            ["filters"] = filters?.Select(f => f.ToJson()).ToArray() ?? Array.Empty<object?>(),
            ["ibanDetection"] = ibanDetection,
            ["limit"] = limit,
        };
        if (details is { Length: > 0 })
        {
            body["details"] = details.Select(d => EnumMapping.ToWireFormat(d)).ToArray();
        }
        var json = await RequestAsync(ticket, "search", body, ct).ConfigureAwait(false);
        // Deserialize throws on a null result, so the null-forgiving operator cannot let a null
        // through.
        return RoutexJson.Deserialize<ConnectionInfo[]>(json)!;
    }

    internal async Task<ConnectionInfo> InfoAsync(string ticket, string connectionId, CancellationToken ct)
    {
        Guard.NotNull(ticket);
        Guard.NotNull(connectionId);
        var json = await RequestAsync(ticket, "info/" + connectionId, null, ct).ConfigureAwait(false);
        return RoutexJson.Deserialize<ConnectionInfo>(json)!;
    }

    internal async Task<string> TraceAsync(string ticket, byte[] traceId, CancellationToken ct)
    {
        Guard.NotNull(ticket);
        Guard.NotNull(traceId);
        var ticketId = JwtHelpers.ExtractTicketId(ticket);
        // The trace id is sealed with the ticket's settlement and URL-safe Base64 encoded into the
        // path. RequestAsync then seals the ticket separately. The unsealed response text is
        // returned as-is, without deserializing.
        var sealedTraceId = await SettlementFor(ticketId)
            .SealAsync(traceId, _httpClient, SettlementHeaders(ticketId), ct)
            .ConfigureAwait(false);
        return await RequestAsync(ticket, "traces/" + Base64Helpers.UrlEncode(sealedTraceId), null, ct)
            .ConfigureAwait(false);
    }

    private static string BuildUserAgent(string? distribution)
    {
        var runtime = RuntimeInformation.FrameworkDescription;
        var distributionPart = distribution is null ? "" : distribution + "; ";
        // Produces text of the form RoutexClient/{Version} (dist; .NET; {runtime}; linux; x64).
        // The "dist; " part appears only when a distribution is given.
        return $"RoutexClient/{Version} ({distributionPart}.NET; {runtime}; {DetectOS()}; {DetectArch()})";
    }

    /// <summary>
    /// The checks run in order, and the first match wins. Any platform not listed is reported as
    /// "unknown".
    /// </summary>
    private static string DetectOS() =>
        OperatingSystem.IsWindows() ? "windows"
        : OperatingSystem.IsMacOS() ? "macos"
        : OperatingSystem.IsLinux() ? "linux"
        : OperatingSystem.IsAndroid() ? "android"
        : OperatingSystem.IsIOS() ? "ios"
        : OperatingSystem.IsTvOS() ? "tvos"
        : OperatingSystem.IsMacCatalyst() ? "maccatalyst"
        : OperatingSystem.IsFreeBSD() ? "freebsd"
        : OperatingSystem.IsBrowser() ? "browser"
        : "unknown";

    /// <summary>
    /// Reports the operating system's architecture, not the process's. Any value not listed becomes
    /// "unknown".
    /// </summary>
    private static string DetectArch() =>
        RuntimeInformation.OSArchitecture switch
        {
            Architecture.X64 => "x64",
            Architecture.X86 => "x86",
            Architecture.Arm64 => "arm64",
            Architecture.Arm => "arm",
            _ => "unknown",
        };
}
