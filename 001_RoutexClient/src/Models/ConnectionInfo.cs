namespace Alnerel.Routex.Client.Models;

/// <summary>
/// Describes an available connection (provider).
/// </summary>
public sealed class ConnectionInfo
{
    /// <summary>
    /// The id of the connection. Used to identify the provider in all tickets that take a
    /// connectionId.
    /// </summary>
    public required string Id { get; init; }
    /// <summary>
    /// The list of iso country codes where the connection is available.
    /// </summary>
    public required IReadOnlyList<string> Countries { get; init; }
    /// <summary>
    /// The name of the connection. Optimized for human consumption.
    /// </summary>
    public required string DisplayName { get; init; }
    /// <summary>
    /// Describes which credentials are required for the connection.
    /// </summary>
    public required CredentialsModel Credentials { get; init; }
    /// <summary>
    /// A hint about the user id for this connection, if any.
    /// </summary>
    public string? UserId { get; init; }
    /// <summary>
    /// A hint about the password for this connection, if any.
    /// </summary>
    public string? Password { get; init; }
    /// <summary>
    /// Additional advice for the connection. For example explanations about which user id to take etc.
    /// </summary>
    public string? Advice { get; init; }
    /// <summary>
    /// A logo id pointing to a logo of the connection, if any.
    /// </summary>
    public string? LogoId { get; init; }
    /// <summary>
    /// The list of supported BICs if any.
    /// </summary>
    public IReadOnlyList<string>? Bics { get; init; }
    /// <summary>
    /// The list of supported national banking codes if any.
    /// </summary>
    public IReadOnlyList<string>? BankCodes { get; init; }
}
