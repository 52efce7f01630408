/*
 * Reads and writes the small JSON objects that account-reference converters share: one identifying
 * key named by the caller, plus an optional currency. Read collects both candidate keys and the
 * currency and leaves the choice between them to its caller, while Write emits a single key.
 */
using System.Text.Json;

namespace Alnerel.Routex.Client.Internal;

internal static class AccountReferenceJson
{
    internal static (string? Value, string? AlternativeValue, string? Currency) Read(
        ref Utf8JsonReader reader, string firstKey, string secondKey)
    {
        // The reader must already be on the object's opening brace, which is where a converter's
        // Read receives it.
        if (reader.TokenType != JsonTokenType.StartObject)
        {
            throw new JsonException($"Expected an object, got {reader.TokenType}");
        }
        string? first = null;
        string? second = null;
        string? currency = null;
        while (reader.Read() && reader.TokenType != JsonTokenType.EndObject)
        {
            var name = reader.GetString();
            reader.Read();
            if (name == firstKey)
            {
                first = reader.GetString();
            }
            else if (name == secondKey)
            {
                second = reader.GetString();
            }
            else if (name == "currency")
            {
                currency = reader.TokenType == JsonTokenType.Null ? null : reader.GetString();
            }
            else
            {
                // Unrecognised properties are skipped whole, including nested objects or arrays,
                // so the loop stays on property names.
                reader.Skip();
            }
        }
        return (first, second, currency);
    }

    internal static void Write(Utf8JsonWriter writer, string key, string value, string? currency)
    {
        writer.WriteStartObject();
        writer.WriteString(key, value);
        if (currency != null)
        {
            writer.WriteString("currency", currency);
        }
        writer.WriteEndObject();
    }
}
