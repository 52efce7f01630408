/*
 * Four payment progress states, from accepted to completed on the debtor or creditor side,
 * serialized through SnakeCaseStringEnumConverter.
 */
using System.Text.Json.Serialization;

namespace Alnerel.Routex.Client.Results;

/// <summary>
/// Payment status.
/// </summary>
[JsonConverter(typeof(SnakeCaseStringEnumConverter<PaymentStatus>))]
public enum PaymentStatus
{
    Accepted,
    PartiallyAccepted,
    CompletedDebtor,
    CompletedCreditor,
}
