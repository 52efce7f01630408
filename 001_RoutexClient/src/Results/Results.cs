/*
 * Init-only result types for the Accounts, Balances, CollectPayment and Transfer services; the
 * ticket types in Tickets.cs name them as their TData. System.Text.Json honours `required`, so a
 * JSON object that lacks one of those keys fails to deserialize. Keys that are not required and
 * are absent stay null.
 */
using System.Text.Json.Serialization;
using Alnerel.Routex.Client.Models;

namespace Alnerel.Routex.Client.Results;

/// <summary>One account as listed for an Accounts request.</summary>
public sealed class Account
{
    public string? Iban { get; init; }
    public string? Number { get; init; }
    public string? Bic { get; init; }
    public string? BankCode { get; init; }
    public string? Currency { get; init; }
    public string? Name { get; init; }
    public string? DisplayName { get; init; }
    public string? OwnerName { get; init; }
    public string? ProductName { get; init; }
    public AccountStatus? Status { get; init; }
    public AccountType? Type { get; init; }
    public IReadOnlyList<AccountCapability>? Capabilities { get; init; }
}

/// <summary>Account balances as returned for a Balances request.</summary>
public sealed class Balances
{
    /// <summary>
    /// The JSON key is "balances", but the C# property is named AccountBalances, so this attribute
    /// does the mapping.
    /// </summary>
    [JsonPropertyName("balances")]
    public required IReadOnlyList<AccountBalances> AccountBalances { get; init; }
    /// <summary>
    /// Defaults to an empty array, so a response without this key still yields a non-null list.
    /// </summary>
    public IReadOnlyList<AccountReference> MissingAccounts { get; init; } = Array.Empty<AccountReference>();
}

/// <summary>The balances of one account.</summary>
public sealed class AccountBalances
{
    public required AccountReference Account { get; init; }
    public required IReadOnlyList<Balance> Balances { get; init; }
}

/// <summary>One balance of an account.</summary>
public sealed class Balance
{
    /// <summary>
    /// Decimal keeps the amount exact instead of rounding it to binary floating point.
    /// </summary>
    public required decimal Amount { get; init; }
    public required string Currency { get; init; }
    public required BalanceType BalanceType { get; init; }
    /// <summary>
    /// Nullable, so "not sent" stays distinct from false.
    /// </summary>
    public bool? CreditLimitIncluded { get; init; }
    public DateTimeOffset? DateTime { get; init; }
}

/// <summary>Initiation state of a collectible payment.</summary>
public sealed class PaymentInitiation
{
    public PaymentStatus? Status { get; init; }
    public string? DebtorName { get; init; }
    public string? DebtorIban { get; init; }
    public byte[]? EncryptedDebtorName { get; init; }
    public byte[]? EncryptedDebtorIban { get; init; }
}

/// <summary>The state of an initiated transfer.</summary>
public sealed class Transfer
{
    public PaymentStatus? Status { get; init; }
}
