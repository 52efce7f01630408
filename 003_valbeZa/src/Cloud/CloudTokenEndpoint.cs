using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Serialization;
using calraFen.Cloud;

namespace valbeZa.Cloud;

/// <summary>The answer of a provider's token endpoint (OAuth 2.0).</summary>
public sealed class TokenResponse
{
    [JsonPropertyName("access_token")]
    public string AccessToken { get; set; } = "";

    [JsonPropertyName("refresh_token")]
    public string? RefreshToken { get; set; }

    [JsonPropertyName("expires_in")]
    public int ExpiresIn { get; set; }

    [JsonPropertyName("error")]
    public string? Error { get; set; }
}

/// <summary>Renews an expired access token with the refresh token at the provider's token endpoint.</summary>
internal static class CloudTokenEndpoint
{
    /// <summary>
    /// The renewed tokens and <see cref="CloudAccess.Ready"/>; no tokens and
    /// <see cref="CloudAccess.SignInNeeded"/> when the provider refused the refresh token; no tokens and
    /// <see cref="CloudAccess.Unreachable"/> when it could not be asked.
    /// </summary>
    public static async Task<(TokenResponse? Token, CloudAccess Access)> RefreshAsync(
        HttpClient http, CloudProvider provider, string? clientId, string refreshToken)
    {
        // Without a client id nothing can be refreshed, so this counts as a needed sign-in rather
        // than an unreachable provider.
        if (string.IsNullOrEmpty(clientId))
            return (null, CloudAccess.SignInNeeded);

        var form = new Dictionary<string, string>
        {
            ["grant_type"] = "refresh_token",
            ["refresh_token"] = refreshToken,
            ["client_id"] = clientId,
        };
        // Only OneDrive is sent its scopes again with the refresh.
        if (provider == CloudProvider.OneDrive)
            form["scope"] = CloudConfig.OneDriveScopes;

        var endpoint = provider == CloudProvider.OneDrive ? CloudConfig.OneDriveTokenEndpoint : CloudConfig.GoogleTokenEndpoint;
        try
        {
            using var response = await http.PostAsync(endpoint, new FormUrlEncodedContent(form));
            // A 5xx is the provider's trouble, not a verdict on the refresh token. Unreachable
            // lets the caller keep the stored token.
            if ((int)response.StatusCode >= 500)
                return (null, CloudAccess.Unreachable);

            // The body is read before the status is judged. A non-5xx failure, an "error" field or
            // an empty access token all count as a refused refresh.
            var token = await response.Content.ReadFromJsonAsync<TokenResponse>();
            if (!response.IsSuccessStatusCode || token is null || !string.IsNullOrEmpty(token.Error) || string.IsNullOrEmpty(token.AccessToken))
                return (null, CloudAccess.SignInNeeded);
            return (token, CloudAccess.Ready);
        }
        catch (Exception problem) when (problem is HttpRequestException or TaskCanceledException or JsonException)
        {
            return (null, CloudAccess.Unreachable);
        }
    }
}
