using System.Text.Json.Serialization;

namespace Alnerel.Routex.Client.Models;

/// <summary>
/// User input format.
/// </summary>
[JsonConverter(typeof(SnakeCaseStringEnumConverter<InputType>))]
public enum InputType
{
    /// <summary>
    /// Values number from zero in order; SnakeCaseStringEnumConverter handles JSON conversion.
    /// </summary>
    Date,
    Email,
    Number,
    Phone,
    Text,
}
