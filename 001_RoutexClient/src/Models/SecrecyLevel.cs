using System.Text.Json.Serialization;

namespace Alnerel.Routex.Client.Models;

/// <summary>
/// Input field secrecy.
/// </summary>
[JsonConverter(typeof(SnakeCaseStringEnumConverter<SecrecyLevel>))]
public enum SecrecyLevel
{
    /// <summary>
    /// Implicit values from zero in order; JSON conversion uses SnakeCaseStringEnumConverter.
    /// </summary>
    Plain,
    Otp,
    Password,
}
