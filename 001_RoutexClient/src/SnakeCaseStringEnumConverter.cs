using System.Text.Json.Serialization;

namespace Alnerel.Routex.Client;

/// <summary>
/// Reads and writes a service enum by its member names as written, the service's wire names (the
/// hand-written mappings, <see cref="Internal.EnumMapping.ParseEnum{T}"/> and <c>ToString()</c>, use the same).
/// </summary>
public sealed class SnakeCaseStringEnumConverter<TEnum>() : JsonStringEnumConverter<TEnum>(null, false)
    where TEnum : struct, Enum;
