namespace Alnerel.Routex.Client.Models;

/// <summary>
/// Describes the required credentials for a connection.
/// </summary>
public sealed class CredentialsModel
{
    /// <summary>
    /// Credentials required.
    /// </summary>
    public bool Full { get; init; }
    /// <summary>
    /// A user id is enough.
    /// </summary>
    public bool UserId { get; init; }
    /// <summary>
    /// No credentials required.
    /// </summary>
    public bool None { get; init; }
}
