using System.Text.Json.Serialization;

namespace Alnerel.Routex.Client.Models;

/// <summary>
/// The most specific available information about the connection.
/// </summary>
[JsonConverter(typeof(SnakeCaseStringEnumConverter<ConnectionDetails>))]
public enum ConnectionDetails
{
    /// <summary>
    /// Implicit values start at zero; SnakeCaseStringEnumConverter handles the JSON form.
    /// </summary>
    Bics,
    BankCodes,
}
