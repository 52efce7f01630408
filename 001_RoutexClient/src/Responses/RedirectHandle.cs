using System.Text.Json;
using Alnerel.Routex.Client.Internal;
using Alnerel.Routex.Client.Models;

namespace Alnerel.Routex.Client.Responses;

/// <summary>
/// The ticket needs the user to follow a redirect, identified by a handle, to receive further
/// instructions.
/// </summary>
public sealed class RedirectHandle : OBResponse
{
    /// <summary>
    /// A handle that can be provided to routex to proceed with the ticket.
    /// </summary>
    public string Handle { get; }
    /// <summary>
    /// The context for responding to this step.
    /// </summary>
    public ConfirmationContext Context { get; }

    private RedirectHandle(JsonElement json) : base(json)
    {
        // The body must contain a RedirectHandle object with string handle and context properties;
        // a missing property throws.
        var redirect = json.GetProperty("RedirectHandle");
        Handle = redirect.GetProperty("handle").GetString()!;
        // The context is standard base64, decoded the same way as for Redirect.
        Context = new ConfirmationContext(Base64Helpers.Decode(redirect.GetProperty("context").GetString()!));
    }

    internal static RedirectHandle FromJson(JsonElement json) => new(json);
}
