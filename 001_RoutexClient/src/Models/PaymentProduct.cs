/*
 * Payment products covering SEPA, SEPA instant, cross-border and domestic transfers, with JSON
 * conversion through SnakeCaseStringEnumConverter; member order fixes their integer values.
 */
using System.Text.Json.Serialization;

namespace Alnerel.Routex.Client.Models;

/// <summary>
/// Payment product.
/// </summary>
[JsonConverter(typeof(SnakeCaseStringEnumConverter<PaymentProduct>))]
public enum PaymentProduct
{
    SepaCreditTransfer,
    SepaInstantCreditTransfer,
    DefaultSepaCreditTransfer,
    CrossBorderCreditTransfer,
    DomesticCreditTransfer,
    DomesticInstantCreditTransfer,
}
