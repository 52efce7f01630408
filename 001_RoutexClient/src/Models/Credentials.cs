namespace Alnerel.Routex.Client.Models;

/// <summary>
/// Credentials of a connection. The fields depend on the <see cref="ConnectionInfo.Credentials"/>
/// that a connection requires.
/// </summary>
public sealed class Credentials
{
    public required string ConnectionId { get; init; }
    public string? UserId { get; init; }
    public string? Password { get; init; }
    /// <summary>
    /// Raw bytes, the same form as Result.ConnectionData, not base64 text.
    /// </summary>
    public byte[]? ConnectionData { get; init; }
}
