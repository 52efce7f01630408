/*
 * Holds an account identified by an IBAN or by an account number, with an optional currency, and
 * maps it to a JSON object keyed "iban" or "number". The private constructor is only reached
 * through the factories, each of which sets one identifier.
 */
using System.Text.Json.Serialization;
using Alnerel.Routex.Client.Internal;

namespace Alnerel.Routex.Client.Models;

/// <summary>
/// A reference to an account at a provider.
/// </summary>
[JsonConverter(typeof(AccountReferenceConverter))]
public sealed class AccountReference
{
    public string? Iban { get; }
    public string? Number { get; }
    public string? Currency { get; }

    private AccountReference(string? iban, string? number, string? currency)
    {
        Iban = iban;
        Number = number;
        Currency = currency;
    }

    public static AccountReference FromIban(string iban, string? currency = null)
        => new(Guard.NotNull(iban), null, currency);

    public static AccountReference FromNumber(string number, string? currency = null)
        => new(null, Guard.NotNull(number), currency);

    /// <summary>
    /// FromNumber("123", "EUR") prints "123 (EUR)", and without a currency only the identifier is
    /// printed.
    /// </summary>
    public override string ToString() => (Iban ?? Number) + (Currency != null ? $" ({Currency})" : "");

    private sealed class AccountReferenceConverter : JsonConverter<AccountReference>
    {
        public override AccountReference Read(
            ref System.Text.Json.Utf8JsonReader reader,
            Type typeToConvert,
            System.Text.Json.JsonSerializerOptions options)
        {
            var (iban, number, currency) = AccountReferenceJson.Read(ref reader, "iban", "number");
            // If the JSON carries both keys, the IBAN wins and the number is dropped.
            if (iban != null)
            {
                return FromIban(iban, currency);
            }
            if (number != null)
            {
                return FromNumber(number, currency);
            }
            // A currency on its own, or an empty object, is rejected.
            throw new System.Text.Json.JsonException("Account reference has neither an IBAN nor an account number");
        }

        /// <summary>
        /// The key written follows whichever identifier is set, so a reference read from JSON is
        /// written back under the key it was chosen from.
        /// </summary>
        public override void Write(
            System.Text.Json.Utf8JsonWriter writer,
            AccountReference value,
            System.Text.Json.JsonSerializerOptions options)
            => AccountReferenceJson.Write(
                writer, value.Iban != null ? "iban" : "number", value.Iban ?? value.Number, value.Currency);
    }
}
