using System.Net;
using Alnerel.Routex.Client.Internal;

namespace Alnerel.Routex.Client.Models;

/// <summary>
/// Identifies the connection of a user's device, in order to associate it with a ticket: either the
/// current connection or a given IP address.
/// </summary>
public sealed class UserInSession
{
    /// <summary>
    /// See <see cref="UserInSession"/>.
    /// </summary>
    public static UserInSession OnThisConnection { get; } = new("connection");

    /// <summary>
    /// See <see cref="UserInSession"/>.
    /// </summary>
    public static UserInSession At(IPAddress ipAddress)
        => new(Guard.NotNull(ipAddress).ToString());

    private readonly string _value;

    private UserInSession(string value)
    {
        _value = value;
    }

    public override string ToString() => _value;

    internal string ToWireFormat() => _value;
}
