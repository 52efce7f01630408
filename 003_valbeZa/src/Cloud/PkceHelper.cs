using System.Security.Cryptography;
using System.Text;

namespace valbeZa.Cloud;

/// <summary>
/// The values of a sign-in with PKCE (RFC 7636): the secret verifier, the challenge derived from it,
/// and the state that ties the answer to the request.
/// </summary>
internal static class PkceHelper
{
    /// <summary>A random verifier of 43 URL-safe characters.</summary>
    public static string GenerateCodeVerifier() => Base64Url(RandomNumberGenerator.GetBytes(32));

    /// <summary>The S256 challenge: the verifier's SHA-256, URL-safe Base64 without padding.</summary>
    public static string GenerateCodeChallenge(string verifier) => Base64Url(SHA256.HashData(Encoding.ASCII.GetBytes(verifier)));

    /// <summary>A state that names what it is for and cannot be guessed.</summary>
    public static string GenerateState(string purpose) => purpose + "-" + Base64Url(RandomNumberGenerator.GetBytes(16));

    /// <summary>
    /// Base64 made URL-safe: padding dropped, '+' to '-', '/' to '_'. 32 bytes give 44 characters
    /// ending in one '=', so 43 remain. 16 bytes give 24 with "==", so 22 remain.
    /// </summary>
    private static string Base64Url(byte[] bytes)
        => Convert.ToBase64String(bytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');
}
