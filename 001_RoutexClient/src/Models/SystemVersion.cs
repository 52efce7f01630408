using System.Text.Json;

namespace Alnerel.Routex.Client.Models;

/// <summary>
/// Information about the type and build of the system, in a format identified by its generation.
/// </summary>
public abstract class SystemVersion
{
    /// <summary>
    /// Generation of the system version format.
    /// </summary>
    public int Generation { get; }

    /// <summary>
    /// The raw JSON element as received from the service. This allows access to fields not known by the
    /// library.
    /// </summary>
    public JsonElement RawJson { get; }

    /// <summary>
    /// Because it is private protected, only types in this assembly can derive.
    /// </summary>
    private protected SystemVersion(int generation, JsonElement rawJson)
    {
        Generation = generation;
        RawJson = rawJson;
    }

    internal static SystemVersion Parse(JsonElement json)
    {
        // Generation must be a JSON integer within Int32 range, otherwise GetInt32 throws.
        var generation = json.GetProperty("generation").GetInt32();
        // Unknown generations are kept rather than rejected, so newer service formats still parse.
        return generation switch
        {
            1 => new SystemVersionV1(json),
            _ => new SystemVersionUnknown(generation, json.Clone()),
        };
    }
}

/// <summary>
/// System version format <c>1</c>.
/// </summary>
public sealed class SystemVersionV1 : SystemVersion
{
    /// <summary>
    /// What kind of build the app is.
    /// </summary>
    public string Kind { get; }
    /// <summary>
    /// The date and time the app was built.
    /// </summary>
    public string CreatedAt { get; }
    /// <summary>
    /// The git ref the app was compiled at.
    /// </summary>
    public string Ref { get; }
    /// <summary>
    /// Launch measurement of the system.
    /// </summary>
    public string LaunchMeasurement { get; }

    /// <summary>
    /// Clone detaches the element from its JsonDocument, so RawJson stays valid after the document
    /// is disposed. Parse clones only on the unknown path, so each path clones once.
    /// </summary>
    internal SystemVersionV1(JsonElement json) : base(1, json.Clone())
    {
        // All four fields are required in generation 1; a missing one throws.
        Kind = json.GetProperty("kind").GetString()!;
        CreatedAt = json.GetProperty("createdAt").GetString()!;
        Ref = json.GetProperty("ref").GetString()!;
        LaunchMeasurement = json.GetProperty("launchMeasurement").GetString()!;
    }
}

/// <summary>
/// A system version of an unknown (newer) generation. The raw JSON is available through the
/// base class.
/// </summary>
public sealed class SystemVersionUnknown : SystemVersion
{
    internal SystemVersionUnknown(int generation, JsonElement json)
        : base(generation, json) { }
}
