/*
 * Transaction states from pending and booked to invoiced, paid or canceled, serialized through
 * SnakeCaseStringEnumConverter.
 */
using System.Text.Json.Serialization;

namespace Alnerel.Routex.Client.Results;

/// <summary>
/// Transaction status.
/// </summary>
[JsonConverter(typeof(SnakeCaseStringEnumConverter<TransactionStatus>))]
public enum TransactionStatus
{
    Pending,
    Booked,
    Invoiced,
    Paid,
    Canceled,
}
