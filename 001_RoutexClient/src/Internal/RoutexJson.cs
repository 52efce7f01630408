/*
 * Holds the shared System.Text.Json settings and a guarded deserializer. Both settings use
 * camelCase names and a DecimalConverter. Reading also ignores name case and accepts enums as
 * strings. Both public Deserialize overloads go through one helper, which turns a null result or a
 * JsonException into a ResponseException with status OK.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using Alnerel.Routex.Client.Exceptions;

namespace Alnerel.Routex.Client.Internal;

internal static class RoutexJson
{
    internal static readonly JsonSerializerOptions SerializeOptions = new()
    {
        PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
        Converters = { new DecimalConverter() },
    };

    /// <summary>
    /// Only reading has the string enum converter, so an enum written with SerializeOptions would
    /// be emitted as a number. Enum values that go out are converted explicitly, as SearchAsync
    /// does for details.
    /// </summary>
    internal static readonly JsonSerializerOptions DeserializeOptions = new()
    {
        PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
        PropertyNameCaseInsensitive = true,
        Converters = { new JsonStringEnumConverter(), new DecimalConverter() },
    };

    internal static T? Deserialize<T>(string json) =>
        Deserialize<T>(() => JsonSerializer.Deserialize<T>(json, DeserializeOptions));

    internal static T? Deserialize<T>(JsonElement element) =>
        Deserialize<T>(() => JsonSerializer.Deserialize<T>(element, DeserializeOptions));

    private static T? Deserialize<T>(Func<T?> deserialize)
    {
        try
        {
            var value = deserialize();
            // A JSON literal null throws here, so callers may treat the result as non-null. The
            // description is passed in the body slot, so ResponseBody holds that text rather than
            // the raw JSON.
            return value is not null
                ? value
                : throw new ResponseException($"Expected a {typeof(T).Name}, got null", System.Net.HttpStatusCode.OK);
        }
        catch (JsonException e)
        {
            // Only JsonException is converted. Other exceptions from the serializer propagate
            // unchanged.
            throw new ResponseException($"Failed to decode {typeof(T).Name}: {e.Message}", System.Net.HttpStatusCode.OK);
        }
    }
}
