/*
 * Enumerates the ten account kinds, such as current, card or loan, serialized in JSON through
 * SnakeCaseStringEnumConverter.
 */
using System.Text.Json.Serialization;

namespace Alnerel.Routex.Client.Models;

/// <summary>
/// Account type.
/// </summary>
[JsonConverter(typeof(SnakeCaseStringEnumConverter<AccountType>))]
public enum AccountType
{
    Current,
    Card,
    Savings,
    CallMoney,
    TimeDeposit,
    Loan,
    Securities,
    Insurance,
    Commerce,
    Rewards,
}
