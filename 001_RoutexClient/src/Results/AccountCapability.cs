/*
 * Services an account can support, from balances and transactions to bulk payments and standing
 * orders, converted in JSON by SnakeCaseStringEnumConverter.
 */
using System.Text.Json.Serialization;

namespace Alnerel.Routex.Client.Results;

/// <summary>
/// Banking service capability.
/// </summary>
[JsonConverter(typeof(SnakeCaseStringEnumConverter<AccountCapability>))]
public enum AccountCapability
{
    Balances,
    Documents,
    Securities,
    Transactions,
    SinglePayment,
    BulkPayment,
    StandingOrders,
    ScheduledTransfers,
}
