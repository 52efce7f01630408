/*
 * Names who bears charges: debtor, creditor, shared or per service level; JSON uses
 * SnakeCaseStringEnumConverter.
 */
using System.Text.Json.Serialization;

namespace Alnerel.Routex.Client.Models;

/// <summary>
/// Charge bearer.
/// </summary>
[JsonConverter(typeof(SnakeCaseStringEnumConverter<ChargeBearer>))]
public enum ChargeBearer
{
    BorneByDebtor,
    BorneByCreditor,
    Shared,
    FollowingServiceLevel,
}
