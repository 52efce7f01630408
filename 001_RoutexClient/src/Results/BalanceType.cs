/*
 * Balance kinds, booked, available or expected, converted in JSON by SnakeCaseStringEnumConverter.
 */
using System.Text.Json.Serialization;

namespace Alnerel.Routex.Client.Results;

/// <summary>
/// Balance type.
/// </summary>
[JsonConverter(typeof(SnakeCaseStringEnumConverter<BalanceType>))]
public enum BalanceType
{
    Booked,
    Available,
    Expected,
}
