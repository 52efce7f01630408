/*
 * Holds a debtor account as either a plain IBAN or a base64 encrypted IBAN, with an optional
 * currency. Both forms share one key/value pair. The key names which form is held, and each public
 * property exposes the value only for its own key. The converter writes the key straight out as
 * the JSON property name, so a value round-trips under the key it was read with.
 */
using System.Text.Json.Serialization;
using Alnerel.Routex.Client.Internal;

namespace Alnerel.Routex.Client.Models;

/// <summary>
/// A reference to the debtor's account.
/// </summary>
[JsonConverter(typeof(DebtorAccountReferenceConverter))]
public sealed class DebtorAccountReference
{
    /// <summary>
    /// Always one of the two keys below, since only the factories call the constructor.
    /// </summary>
    private readonly string _key;
    private readonly string _value;

    private const string IbanKey = "iban";
    private const string EncryptedIbanKey = "encryptedIban";

    /// <summary>
    /// The IBAN, or null if the reference holds an encrypted IBAN.
    /// </summary>
    public string? Iban => _key == IbanKey ? _value : null;

    /// <summary>
    /// The base64 encrypted IBAN, or null if the reference holds a plain IBAN.
    /// </summary>
    public string? EncryptedIban => _key == EncryptedIbanKey ? _value : null;

    public string? Currency { get; }

    private DebtorAccountReference(string key, string value, string? currency)
    {
        _key = key;
        _value = value;
        Currency = currency;
    }

    /// <summary>
    /// The guard passes the JSON key as the parameter name, so a null argument is reported as
    /// "iban".
    /// </summary>
    public static DebtorAccountReference FromIban(string iban, string? currency = null)
        => new(IbanKey, Guard.NotNull(iban, IbanKey), currency);

    /// <summary>
    /// Encodes the ciphertext as standard padded base64, the same form that the string overload
    /// stores as-is.
    /// </summary>
    public static DebtorAccountReference FromEncryptedIban(byte[] encryptedIban, string? currency = null)
        => new(EncryptedIbanKey, Base64Helpers.Encode(Guard.NotNull(encryptedIban, EncryptedIbanKey)), currency);

    /// <summary>
    /// Takes a server-provided base64 (standard padded) ciphertext as-is.
    /// </summary>
    public static DebtorAccountReference FromEncryptedIban(string base64EncryptedIban, string? currency = null)
        => new(EncryptedIbanKey, Guard.NotNull(base64EncryptedIban), currency);

    private sealed class DebtorAccountReferenceConverter : JsonConverter<DebtorAccountReference>
    {
        public override DebtorAccountReference Read(
            ref System.Text.Json.Utf8JsonReader reader,
            Type typeToConvert,
            System.Text.Json.JsonSerializerOptions options)
        {
            var (iban, encryptedIban, currency) = AccountReferenceJson.Read(ref reader, IbanKey, EncryptedIbanKey);
            // A plain IBAN wins if both keys are present. An encrypted value read from JSON goes
            // to the string overload and is kept without decoding.
            if (iban != null)
            {
                return FromIban(iban, currency);
            }
            if (encryptedIban != null)
            {
                return FromEncryptedIban(encryptedIban, currency);
            }
            throw new System.Text.Json.JsonException(
                "Debtor account reference has neither an IBAN nor an encrypted IBAN");
        }

        public override void Write(
            System.Text.Json.Utf8JsonWriter writer,
            DebtorAccountReference value,
            System.Text.Json.JsonSerializerOptions options)
            => AccountReferenceJson.Write(writer, value._key, value._value, value.Currency);
    }
}
