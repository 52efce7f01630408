using System.Net;
using System.Text.Json;
using Alnerel.Routex.Client.Exceptions;
using Alnerel.Routex.Client.Internal;
using Alnerel.Routex.Client.Results;
using Alnerel.Routex.Client.Tickets;

namespace Alnerel.Routex.Client.Responses;

/// <summary>
/// The result of the ticket.
/// </summary>
public sealed class Result : OBResponse
{
    /// <summary>
    /// A JWT that contains the result data.
    /// </summary>
    public string Jwt { get; }

    /// <summary>
    /// The session, if any. Null if the response carries no session.
    /// </summary>
    public byte[]? Session { get; }

    /// <summary>
    /// The connection data, if any.
    /// </summary>
    public byte[]? ConnectionData { get; }

    /// <summary>
    /// Decodes the result inside the JWT structure without verifying it and returns a decoded
    /// <see cref="RoutexResult{TData}"/>.
    /// </summary>
    public RoutexResult<TData> DecodeUnverified<TData>()
    {
        // Decodes the payload only; the JWT signature is not checked.
        using var document = JsonDocument.Parse(JwtHelpers.DecodePayload(Jwt));
        if (!document.RootElement.TryGetProperty("data", out var data))
        {
            // The HTTP exchange itself succeeded, so the error carries status 200.
            throw new ResponseException("Result is missing its data claim", HttpStatusCode.OK);
        }
        return RoutexJson.Deserialize<RoutexResult<TData>>(data);
    }

    /// <summary>
    /// Decodes the result of the given ticket without verifying it. The ticket must not be null.
    /// </summary>
    public RoutexResult<TData> DecodeUnverified<TData>(Ticket<TData> ticket)
    {
        // The ticket only fixes TData and must be non-null; its contents are never read.
        Guard.NotNull(ticket);
        return DecodeUnverified<TData>();
    }

    private Result(JsonElement json) : base(json)
    {
        // Result is an array of jwt, session and connection data. The last two may be absent or
        // null.
        var result = json.GetProperty("Result");
        Jwt = result[0].GetString()!;
        if (result.GetArrayLength() > 1)
        {
            if (result[1].ValueKind != JsonValueKind.Null)
            {
                // Standard base64, not base64url.
                Session = Convert.FromBase64String(result[1].GetString()!);
            }
        }
        if (result.GetArrayLength() > 2)
        {
            if (result[2].ValueKind != JsonValueKind.Null)
            {
                ConnectionData = Convert.FromBase64String(result[2].GetString()!);
            }
        }
    }

    internal static Result FromJson(JsonElement json) => new(json);
}
