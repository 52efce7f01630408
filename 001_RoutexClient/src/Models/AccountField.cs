using System.Text.Json.Serialization;

namespace Alnerel.Routex.Client.Models;

/// <summary>
/// Additional account information, included with accounts when they are paged.
/// </summary>
[JsonConverter(typeof(SnakeCaseStringEnumConverter<AccountField>))]
public enum AccountField
{
    /// <summary>
    /// Implicit values start at zero in declared order; JSON conversion goes through
    /// SnakeCaseStringEnumConverter.
    /// </summary>
    Iban,
    Number,
    Bic,
    BankCode,
    Currency,
    Name,
    DisplayName,
    OwnerName,
    ProductName,
    Status,
    Type,
}
