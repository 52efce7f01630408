/*
 * Pairs a decimal value with a required currency code and serialises it as an object whose amount
 * is always a string. Reading accepts the amount as a JSON number or a string. Either way it goes
 * through the string constructor, so both forms share one invariant-culture parse.
 */
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;
using Alnerel.Routex.Client.Internal;

namespace Alnerel.Routex.Client.Models;

/// <summary>
/// A monetary amount with an ISO currency code.
/// </summary>
[JsonConverter(typeof(AmountConverter))]
public sealed class Amount
{
    public decimal Value { get; }
    public string Currency { get; }

    public Amount(decimal value, string currency)
    {
        Value = value;
        Currency = Guard.NotNull(currency);
    }

    /// <summary>
    /// Parses with the invariant culture and NumberStyles.Number, so "1,234.50" gives 1234.50
    /// whatever the machine's locale, and malformed text throws FormatException.
    /// </summary>
    public Amount(string value, string currency) : this(Parse(Guard.NotNull(value)), currency) { }

    /// <summary>
    /// Prints the value and then the currency: new Amount(12.5m, "EUR") gives "12.5 EUR".
    /// </summary>
    public override string ToString() => $"{ToWireFormat()} {Currency}";

    internal string ToWireFormat() => Value.ToString(CultureInfo.InvariantCulture);

    private static decimal Parse(string value)
        => decimal.Parse(value, NumberStyles.Number, CultureInfo.InvariantCulture);

    private sealed class AmountConverter : JsonConverter<Amount>
    {
        public override Amount Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            if (reader.TokenType != JsonTokenType.StartObject)
            {
                throw new JsonException($"Expected an object, got {reader.TokenType}");
            }
            string? amount = null;
            string? currency = null;
            while (reader.Read() && reader.TokenType != JsonTokenType.EndObject)
            {
                var name = reader.GetString();
                reader.Read();
                switch (name)
                {
                    case "amount":
                        // Numbers are turned back into invariant strings here so that the single
                        // parse path below handles both forms; 12.5 becomes "12.5".
                        amount = reader.TokenType == JsonTokenType.Number
                            ? reader.GetDecimal().ToString(CultureInfo.InvariantCulture)
                            : reader.GetString();
                        break;
                    case "currency":
                        currency = reader.GetString();
                        break;
                    default:
                        reader.Skip();
                        break;
                }
            }
            // Both fields are required, and a JSON null currency reads as null, so it is rejected
            // too.
            if (amount == null || currency == null)
            {
                throw new JsonException("Amount requires an amount and a currency");
            }
            try
            {
                return new Amount(amount, currency);
            }
            catch (FormatException exception)
            {
                // A malformed amount string surfaces as JsonException, with the original
                // FormatException kept as its inner exception.
                throw new JsonException($"Amount '{amount}' is not a decimal number", exception);
            }
        }

        public override void Write(Utf8JsonWriter writer, Amount value, JsonSerializerOptions options)
        {
            writer.WriteStartObject();
            writer.WriteString("amount", value.ToWireFormat());
            writer.WriteString("currency", value.Currency);
            writer.WriteEndObject();
        }
    }
}
