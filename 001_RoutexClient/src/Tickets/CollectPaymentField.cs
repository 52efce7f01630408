using System.Text.Json.Serialization;

namespace Alnerel.Routex.Client.Tickets;

/// <summary>
/// Field of the Collect Payment service that can be encrypted.
/// </summary>
[JsonConverter(typeof(SnakeCaseStringEnumConverter<CollectPaymentField>))]
public enum CollectPaymentField
{
    /// <summary>
    /// Implicit values from zero; JSON conversion goes through SnakeCaseStringEnumConverter, not
    /// the default.
    /// </summary>
    DebtorIban,
    DebtorName,
    EncryptedDebtorName,
    EncryptedDebtorIban,
}
