using System.Text.Json.Serialization;

namespace Alnerel.Routex.Client.Models;

/// <summary>
/// Finer grained information about failed payment reasons.
/// </summary>
[JsonConverter(typeof(SnakeCaseStringEnumConverter<PaymentFailedCode>))]
public enum PaymentFailedCode
{
    /// <summary>
    /// Implicit values start at zero; JSON conversion uses SnakeCaseStringEnumConverter.
    /// </summary>
    LimitExceeded,
    InsufficientFunds,
}
