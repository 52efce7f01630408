/*
 * Converts bytes to and from standard base64 and two URL-safe variants: one strips the padding,
 * the other keeps it percent-encoded.
 */
namespace Alnerel.Routex.Client.Internal;

internal static class Base64Helpers
{
    internal static string Encode(byte[] bytes) => Convert.ToBase64String(bytes);

    internal static byte[] Decode(string base64) => Convert.FromBase64String(base64);

    /// <summary>
    /// Used for jwt header and claims.
    /// </summary>
    internal static string UrlEncodeUnpadded(byte[] bytes)
    {
        return Convert.ToBase64String(bytes)
            .TrimEnd('=')
            .Replace('+', '-')
            .Replace('/', '_');
    }

    internal static byte[] UrlDecode(string base64Url)
    {
        var base64 = base64Url.Replace('-', '+').Replace('_', '/');
        // Restores stripped padding to a multiple of four: a 6-character input gets (4 - 2) % 4 =
        // 2 '=' signs, and an 8-character input gets none.
        return Convert.FromBase64String(base64.PadRight(base64.Length + (4 - base64.Length % 4) % 4, '='));
    }

    /// <summary>
    /// URL-safe base64 with percent-encoded padding.
    /// </summary>
    internal static string UrlEncode(byte[] bytes)
    {
        return Convert.ToBase64String(bytes)
            .Replace('+', '-')
            .Replace('/', '_')
            .Replace("=", "%3d", StringComparison.Ordinal);
    }
}
