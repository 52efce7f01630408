using System.Text.Json.Serialization;

namespace Alnerel.Routex.Client.Models;

/// <summary>
/// Why a payment product is not supported.
/// </summary>
[JsonConverter(typeof(SnakeCaseStringEnumConverter<UnsupportedProductReason>))]
public enum UnsupportedProductReason
{
    /// <summary>
    /// Values start at zero; SnakeCaseStringEnumConverter handles the JSON form of these reasons.
    /// </summary>
    Limit,
    Recipient,
    Scheduled,
}
