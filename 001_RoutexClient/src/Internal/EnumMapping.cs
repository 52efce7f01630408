using Alnerel.Routex.Client.Models;
using Alnerel.Routex.Client.Tickets;

namespace Alnerel.Routex.Client.Internal;

/// <summary>
/// Maps closed service enums to their wire strings, and parses service strings back.
/// </summary>
internal static class EnumMapping
{
    /// <summary>
    /// Undefined values, such as integers cast to the enum, throw rather than emit an unknown code.
    /// </summary>
    internal static string ToWireFormat(this ChargeBearer chargeBearer) => chargeBearer switch
    {
        ChargeBearer.BorneByDebtor => "DEBT",
        ChargeBearer.BorneByCreditor => "CRED",
        ChargeBearer.Shared => "SHAR",
        ChargeBearer.FollowingServiceLevel => "SLEV",
        _ => throw new ArgumentOutOfRangeException(nameof(chargeBearer), chargeBearer, null),
    };

    internal static string ToWireFormat(this ConnectionDetails details) => details switch
    {
        ConnectionDetails.Bics => "bics",
        ConnectionDetails.BankCodes => "bankCodes",
        _ => throw new ArgumentOutOfRangeException(nameof(details), details, null),
    };

    /// <summary>
    /// Wire names are camelCase and differ from the C# names, so each new case needs an explicit
    /// arm.
    /// </summary>
    internal static string ToWireFormat(this CollectPaymentField field) => field switch
    {
        CollectPaymentField.DebtorIban => "debtorIban",
        CollectPaymentField.DebtorName => "debtorName",
        CollectPaymentField.EncryptedDebtorName => "encryptedDebtorName",
        CollectPaymentField.EncryptedDebtorIban => "encryptedDebtorIban",
        _ => throw new ArgumentOutOfRangeException(nameof(field), field, null),
    };

    /// <summary>
    /// Parses a service string into the enum case of the same name. Unknown values will throw
    /// <see cref="ArgumentException"/>.
    /// </summary>
    internal static T ParseEnum<T>(string value) where T : struct, Enum
    {
        // Case-sensitive: the service string must match the enum case name exactly.
        if (Enum.TryParse<T>(value, out var parsed))
        {
            return parsed;
        }
        throw new ArgumentException($"Unknown {typeof(T).Name}: {value}", nameof(value));
    }
}
