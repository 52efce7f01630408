using System.Text.Json.Serialization;

namespace Alnerel.Routex.Client.Models;

/// <summary>
/// Finer grained information about the problematic ticket.
/// </summary>
[JsonConverter(typeof(SnakeCaseStringEnumConverter<TicketErrorCode>))]
public enum TicketErrorCode
{
    /// <summary>
    /// Implicit values number from zero in declared order; JSON conversion goes through
    /// SnakeCaseStringEnumConverter.
    /// </summary>
    Missing,
    Invalid,
    MissingKey,
    UnknownKey,
    Mismatch,
    Expired,
    InvalidLifetime,
    ExpiredKey,
    KeyEnvironmentMismatch,
}
