using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Alnerel.Routex.Client.Internal;
using Alnerel.Routex.Client.Models;

namespace Alnerel.Routex.Client.Tickets;

/// <summary>
/// Issues Routex tickets.
///
/// A ticket is a JWT signed with the Routex API key secret. It carries the service it may be
/// used against and the service-specific parameters the operation has been prepared with.
/// Creation is <b>local</b>: no network request is made and no credentials leave this
/// process.
/// </summary>
/// <remarks>
/// Every create method takes an optional <c>ticketId</c>; pass the id of a previous ticket to
/// issue a new ticket with the same id.
/// </remarks>
public sealed class RoutexTicketIssuer
{
    private static readonly TimeSpan s_defaultTtl = TimeSpan.FromMinutes(10);

    private readonly string _apiKeyId;
    private readonly byte[] _apiKeySecret;
    private readonly TimeSpan _ttl;
    private readonly Func<DateTimeOffset> _now;

    /// <param name="apiKeyId">The API key identifier (kid).</param>
    /// <param name="apiKeySecret">The raw API key secret.</param>
    /// <param name="ttl">Lifetime of issued tickets. Defaults to 10 minutes.</param>
    public RoutexTicketIssuer(string apiKeyId, byte[] apiKeySecret, TimeSpan? ttl = null)
        : this(Guard.NotNull(apiKeyId, nameof(apiKeyId)), Guard.NotNull(apiKeySecret, nameof(apiKeySecret)), ttl, null) { }

    /// <param name="apiKeyId">The API key identifier (kid).</param>
    /// <param name="base64ApiKeySecret">The API key secret, standard-Base64 encoded.</param>
    public RoutexTicketIssuer(string apiKeyId, string base64ApiKeySecret, TimeSpan? ttl = null)
        : this(apiKeyId, Base64Helpers.Decode(Guard.NotNull(base64ApiKeySecret, nameof(base64ApiKeySecret))), ttl) { }

    /// <summary>
    /// now supplies the clock for exp. Null means DateTimeOffset.UtcNow.
    /// </summary>
    internal RoutexTicketIssuer(string apiKeyId, byte[] apiKeySecret, TimeSpan? ttl, Func<DateTimeOffset>? now)
    {
        Guard.NotNull(apiKeyId, nameof(apiKeyId));
        Guard.NotNull(apiKeySecret, nameof(apiKeySecret));
        if (apiKeyId.Length == 0)
            throw new ArgumentException("API key identifier must not be empty", nameof(apiKeyId));
        if (apiKeySecret.Length == 0)
            throw new ArgumentException("API key secret must not be empty", nameof(apiKeySecret));
        // A given ttl must be above zero. Null selects the ten-minute default.
        if (ttl is { } t && t <= TimeSpan.Zero)
            throw new ArgumentException($"Time to live must be positive, got {t}", nameof(ttl));

        _apiKeyId = apiKeyId;
        // Copies the secret, so later changes to the caller's array do not alter signatures.
        _apiKeySecret = apiKeySecret.ToArray();
        _ttl = ttl ?? s_defaultTtl;
        _now = now ?? (() => DateTimeOffset.UtcNow);
    }

    public AccountsTicket Accounts(Guid? ticketId = null, TimeSpan? ttl = null) =>
        new(Issue("Accounts", null, ticketId, ttl));

    public BalancesTicket Balances(Guid? ticketId = null, TimeSpan? ttl = null) =>
        new(Issue("Balances", null, ticketId, ttl));

    public TransferTicket Transfer(Guid? ticketId = null, TimeSpan? ttl = null) =>
        new(Issue("Transfer", null, ticketId, ttl));

    public TransactionsTicket Transactions(AccountReference account, TransactionsRange range, string? webhook = null,
        Guid? ticketId = null, TimeSpan? ttl = null)
    {
        Guard.NotNull(account, nameof(account));
        Guard.NotNull(range, nameof(range));
        return new(Issue("Transactions", new Dictionary<string, object?>
        {
            ["account"] = account,
            ["range"] = range.ToJson(),
            ["webhook"] = webhook,
        }, ticketId, ttl));
    }

    public CollectPaymentTicket CollectPayment(Amount amount, CreditorAccount creditorAccount, string creditorName,
        string remittance, bool? instant = null, CollectPaymentField[]? fields = null,
        Guid? ticketId = null, TimeSpan? ttl = null)
    {
        Guard.NotNull(amount, nameof(amount));
        Guard.NotNull(creditorAccount, nameof(creditorAccount));
        Guard.NotNull(creditorName, nameof(creditorName));
        Guard.NotNull(remittance, nameof(remittance));
        return new(Issue("CollectPayment", new Dictionary<string, object?>
        {
            ["amount"] = amount,
            ["creditorAccount"] = creditorAccount,
            ["creditorName"] = creditorName,
            ["remittance"] = remittance,
            ["instant"] = instant,
            ["fields"] = fields?.Select(f => EnumMapping.ToWireFormat(f)).ToArray(),
        }, ticketId, ttl));
    }

    private string Issue(string service, object? data, Guid? ticketId, TimeSpan? ttl)
    {
        // A per-call ttl overrides the instance lifetime and follows the same positivity rule.
        if (ttl is { } t && t <= TimeSpan.Zero)
            throw new ArgumentException($"Time to live must be positive, got {t}", nameof(ttl));
        // Passing an earlier ticket's id keeps the id. Otherwise each ticket gets a fresh Guid.
        var id = ticketId ?? Guid.NewGuid();

        var payload = new Dictionary<string, object?>
        {
            ["data"] = new Dictionary<string, object?>
            {
                ["service"] = service,
                ["id"] = id.ToString(),
                ["data"] = data,
            },
            ["exp"] = _now().Add(ttl ?? _ttl).ToUnixTimeSeconds(),
        };

        // JWT compact form: unpadded base64url of the header and payload joined by a dot. The
        // signature covers exactly these UTF-8 bytes, and kid names the key to check it with.
        var signingInput = Encode(new Dictionary<string, object?> { ["alg"] = "HS256", ["typ"] = "JWT", ["kid"] = _apiKeyId })
                           + "." + Encode(payload);

        // A new HMACSHA256 per call, disposed afterwards, so concurrent Issue calls share no hash
        // state.
        using var hmac = new HMACSHA256(_apiKeySecret);
        var signature = hmac.ComputeHash(Encoding.UTF8.GetBytes(signingInput));
        return signingInput + "." + Base64Helpers.UrlEncodeUnpadded(signature);
    }

    /// <summary>
    /// Uses RoutexJson.SerializeOptions, so property names and enum forms match the rest of the
    /// client.
    /// </summary>
    private static string Encode(object value) =>
        Base64Helpers.UrlEncodeUnpadded(Encoding.UTF8.GetBytes(JsonSerializer.Serialize(value, RoutexJson.SerializeOptions)));
}
