/*
 * Reads decimals sent either as JSON numbers or as strings, and always writes them back as
 * invariant-culture strings, so 12.50m is written as "12.50".
 */
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Alnerel.Routex.Client.Internal;

/// <summary>
/// Decimal converter that handles decimals from the service, which may come as JSON numbers or strings.
/// </summary>
internal sealed class DecimalConverter : JsonConverter<decimal>
{
    public override decimal Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        if (reader.TokenType == JsonTokenType.Number)
        {
            return reader.GetDecimal();
        }
        var text = reader.GetString() ?? throw new JsonException("Expected a decimal, got null");
        // NumberStyles.Number accepts a sign, surrounding whitespace and thousands separators but
        // no exponent, so "1,000.5" parses as 1000.5.
        if (!decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out var value))
        {
            throw new JsonException($"'{text}' is not a decimal number");
        }
        return value;
    }

    public override void Write(Utf8JsonWriter writer, decimal value, JsonSerializerOptions options)
        => writer.WriteStringValue(value.ToString(CultureInfo.InvariantCulture));
}
