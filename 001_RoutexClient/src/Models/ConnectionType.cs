using System.Text.Json.Serialization;

namespace Alnerel.Routex.Client.Models;

/// <summary>
/// The type of connection/authentication.
/// </summary>
[JsonConverter(typeof(SnakeCaseStringEnumConverter<ConnectionType>))]
public enum ConnectionType
{
    /// <summary>
    /// Values follow declared order from zero; JSON conversion uses SnakeCaseStringEnumConverter.
    /// </summary>
    Production,
    Sandboxes,
}
