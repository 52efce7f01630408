using System.Text.Json.Serialization;

namespace Alnerel.Routex.Client.Models;

/// <summary>
/// Finer grained information about why the banking service is blocked.
/// </summary>
[JsonConverter(typeof(SnakeCaseStringEnumConverter<ServiceBlockedCode>))]
public enum ServiceBlockedCode
{
    /// <summary>
    /// Values start at zero; JSON conversion goes through SnakeCaseStringEnumConverter, not the
    /// default.
    /// </summary>
    MissingSetup,
    ActionRequired,
}
