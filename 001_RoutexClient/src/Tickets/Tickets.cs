using System.Text.Json;
using Alnerel.Routex.Client.Internal;

namespace Alnerel.Routex.Client.Tickets;

/// <summary>A Routex ticket: authorization to run one operation against one service.</summary>
/// <remarks>
/// A ticket authorizes a Routex operation against the service (Accounts, Balances,
/// Transactions, CollectPayment, Transfer) it was created for; see
/// <see cref="RoutexTicketIssuer"/> for creation. It embeds the operation's parameters.
/// </remarks>
public abstract class Ticket
{
    /// <summary>The ticket as string (a JWT).</summary>
    public string Value { get; }

    /// <summary>The ticket id.</summary>
    public Guid Id { get; }

    /// <summary>
    /// Rejects a well-formed ticket issued for another service, so a ticket of one type cannot be
    /// wrapped as another.
    /// </summary>
    private protected Ticket(string value, string service)
    {
        Value = Guard.NotNull(value, nameof(value));
        var (issuedService, id) = ReadClaims(value);
        // The comparison is ordinal and case-sensitive, so "accounts" does not match "Accounts".
        if (!string.Equals(issuedService, service, StringComparison.Ordinal))
            throw new InvalidTicketException($"Expected a ticket for the {service} service, but it authorizes {issuedService}");
        Id = id;
    }

    /// <summary>Parses a ticket of any service.</summary>
    /// <exception cref="InvalidTicketException">The string is not a well-formed ticket or names an unknown service.</exception>
    public static Ticket Parse(string value)
    {
        // The claims are read here to pick the type, and then again by the chosen type's
        // constructor.
        var (service, _) = ReadClaims(Guard.NotNull(value, nameof(value)));
        return service switch
        {
            "Accounts" => new AccountsTicket(value),
            "Balances" => new BalancesTicket(value),
            "Transactions" => new TransactionsTicket(value),
            "CollectPayment" => new CollectPaymentTicket(value),
            "Transfer" => new TransferTicket(value),
            _ => throw new InvalidTicketException($"Unknown ticket service '{service}'"),
        };
    }

    public override string ToString() => Value;

    /// <summary>
    /// Lets a ticket be passed wherever a string is expected, as its JWT value.
    /// </summary>
    public static implicit operator string(Ticket ticket) => Guard.NotNull(ticket, nameof(ticket)).Value;

    private static (string Service, Guid Id) ReadClaims(string jwt)
    {
        try
        {
            using var claims = JsonDocument.Parse(JwtHelpers.DecodePayload(jwt));
            var data = claims.RootElement.GetProperty("data");
            var service = data.GetProperty("service").GetString()!;
            var id = Guid.Parse(data.GetProperty("id").GetString()!);
            return (service, id);
        }
        catch (Exception e) when (e is ArgumentException or FormatException or System.Text.Json.JsonException or KeyNotFoundException)
        {
            throw new InvalidTicketException($"Not a well-formed ticket: {e.Message}", e);
        }
    }
}

/// <summary>Ticket for the service producing <typeparamref name="TData"/> in the <c>Result</c>.</summary>
public abstract class Ticket<TData> : Ticket
{
    /// <summary>
    /// The private protected constructor confines ticket types to this assembly, so Parse's switch
    /// covers every subclass.
    /// </summary>
    private protected Ticket(string value, string service) : base(value, service) { }
}

/// <summary>Ticket authorizing the listing of available accounts.</summary>
public sealed class AccountsTicket : Ticket<IReadOnlyList<Results.Account>>
{
    public AccountsTicket(string value) : base(value, "Accounts") { }
}

/// <summary>Ticket authorizing the retrieval of account balances.</summary>
public sealed class BalancesTicket : Ticket<Results.Balances>
{
    public BalancesTicket(string value) : base(value, "Balances") { }
}

/// <summary>
/// Ticket authorizing the retrieval of account statements. Create it with
/// <see cref="RoutexTicketIssuer.Transactions"/>.
/// </summary>
public sealed class TransactionsTicket : Ticket<IReadOnlyList<Results.Transaction>>
{
    public TransactionsTicket(string value) : base(value, "Transactions") { }
}

/// <summary>
/// Ticket authorizing the initiation of a payment to be collected from a payer.
/// Create it with <see cref="RoutexTicketIssuer.CollectPayment"/>.
/// </summary>
public sealed class CollectPaymentTicket : Ticket<Results.PaymentInitiation>
{
    public CollectPaymentTicket(string value) : base(value, "CollectPayment") { }
}

/// <summary>
/// Ticket authorizing the initiation of a transfer. Create it with <see cref="RoutexTicketIssuer.Transfer"/>.
/// </summary>
public sealed class TransferTicket : Ticket<Results.Transfer>
{
    public TransferTicket(string value) : base(value, "Transfer") { }
}
