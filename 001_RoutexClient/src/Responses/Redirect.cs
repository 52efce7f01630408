using System.Text.Json;
using Alnerel.Routex.Client.Internal;
using Alnerel.Routex.Client.Models;

namespace Alnerel.Routex.Client.Responses;

/// <summary>
/// The ticket needs the user to open a URL to receive further instructions.
/// </summary>
public sealed class Redirect : OBResponse
{
    public Uri Url { get; }
    public ConfirmationContext Context { get; }

    private Redirect(JsonElement json) : base(json)
    {
        var redirect = json.GetProperty("Redirect");
        // The URL must be absolute; a relative one throws UriFormatException.
        Url = new Uri(redirect.GetProperty("url").GetString()!);
        // The context arrives as standard base64 and is kept as raw bytes.
        Context = new ConfirmationContext(Base64Helpers.Decode(redirect.GetProperty("context").GetString()!));
    }

    internal static Redirect FromJson(JsonElement json) => new(json);
}
