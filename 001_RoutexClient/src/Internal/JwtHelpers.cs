/*
 * Reads the unverified payload of a compact JWT. DecodePayload base64url-decodes the middle of
 * three dot-separated segments into UTF-8 text, and ExtractTicketId reads data.id from that text.
 */
using System.Text;
using System.Text.Json;

namespace Alnerel.Routex.Client.Internal;

internal static class JwtHelpers
{
    internal static string ExtractTicketId(string jwt)
    {
        using var document = JsonDocument.Parse(DecodePayload(jwt));
        var root = document.RootElement;
        var data = root.GetProperty("data");
        var id = data.GetProperty("id");
        return id.GetString() ?? throw new InvalidOperationException("Ticket ID not found in JWT payload");
    }

    internal static string DecodePayload(string jwt)
    {
        var parts = jwt.Split('.');
        // Exactly three segments are required (header, payload and signature), and the signature
        // is never checked.
        if (parts.Length != 3)
        {
            throw new ArgumentException("Invalid JWT format", nameof(jwt));
        }
        return Encoding.UTF8.GetString(Base64Helpers.UrlDecode(parts[1]));
    }
}
