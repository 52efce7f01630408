/*
 * Account usability states, read and written in JSON through SnakeCaseStringEnumConverter.
 */
using System.Text.Json.Serialization;

namespace Alnerel.Routex.Client.Models;

/// <summary>
/// Account usability status.
/// </summary>
[JsonConverter(typeof(SnakeCaseStringEnumConverter<AccountStatus>))]
public enum AccountStatus
{
    Available,
    Terminated,
    Blocked,
}
