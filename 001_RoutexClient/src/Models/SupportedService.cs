using System.Text.Json.Serialization;

namespace Alnerel.Routex.Client.Models;

/// <summary>
/// Banking service that can be used with the tokenizer.
/// </summary>
[JsonConverter(typeof(SnakeCaseStringEnumConverter<SupportedService>))]
public enum SupportedService
{
    /// <summary>
    /// The only member, so its value is zero; JSON conversion uses SnakeCaseStringEnumConverter.
    /// </summary>
    CollectPayment,
}
