using System.Net.Http;
using System.Text.Json;

using calraFen.Cloud;

namespace valbeZa.Cloud;

// Persists the tokens of all providers as one JSON document through injected
// load/save functions, and keeps them in memory after the first load.
public class WpfCloudTokenStore {
    private readonly HttpClient _http;
    private readonly Func<string> _load;
    private readonly Action<string> _save;

    // null = not loaded yet; a missing/empty/corrupt store loads as empty.
    private Dictionary<string, CloudToken>? _tokens;

    public WpfCloudTokenStore(HttpClient http, Func<string> load, Action<string> save) {
        _http = http;
        _load = load;
        _save = save;
    }

    private Dictionary<string, CloudToken> Tokens {
        get {
            if (_tokens != null) {
                return _tokens;
            }

            // Keys are CloudProvider names and are compared ignoring case. If _load throws, the
            // exception reaches the caller, but this empty dictionary is already set, so later
            // calls never load again.
            _tokens = new Dictionary<string, CloudToken>(StringComparer.OrdinalIgnoreCase);
            try {
                var json = _load();
                if (!string.IsNullOrEmpty(json)) {
                    var loaded = JsonSerializer.Deserialize<Dictionary<string, CloudToken>>(json);
                    if (loaded != null) {
                        // The deserializer builds its dictionary with the default comparer, so the
                        // entries are copied into a case-insensitive one.
                        _tokens = new Dictionary<string, CloudToken>(loaded, StringComparer.OrdinalIgnoreCase);
                    }
                }
            } catch (JsonException) {
                // corrupt store: start empty, like a missing token file
            }
            return _tokens;
        }
    }

    private void Save() {
        // Every change rewrites the whole document with all providers.
        _save(JsonSerializer.Serialize(Tokens));
    }

    public CloudToken? GetToken(CloudProvider provider) {
        Tokens.TryGetValue(provider.ToString(), out var token);
        return token;
    }

    public void SaveToken(CloudToken token) {
        Tokens[token.Provider.ToString()] = token;
        Save();
    }

    public void ClearToken(CloudProvider provider) {
        Tokens.Remove(provider.ToString());
        Save();
    }

    // Returns access token if still valid, else refreshes; null if not
    // authenticated or the refresh is definitively rejected.
    public async Task<string?> GetValidAccessTokenAsync(CloudProvider provider) {
        var access = await CheckAccessAsync(provider);
        // The token is read again after the check, because a refresh may have replaced it. With a
        // forced Ready in the sandbox, this can still be null.
        return access == CloudAccess.Ready ? GetToken(provider)?.AccessToken : null;
    }

    // Refreshes an expired token; a rejected refresh clears the stored token.
    // In the sandbox, CALRAFEN_TEST_CLOUD_ACCESS forces the result.
    public async Task<CloudAccess> CheckAccessAsync(CloudProvider provider) {
        // The sandbox override comes first, so it also skips refreshing and clearing.
        if (calraFen.Global.Folders.IsSandbox && Enum.TryParse<CloudAccess>(Environment.GetEnvironmentVariable("CALRAFEN_TEST_CLOUD_ACCESS"), out var forced)) {
            return forced;
        }

        var token = GetToken(provider);
        if (token is null) {
            return CloudAccess.SignInNeeded;
        }

        // A token without an access token is refreshed like an expired one.
        if (!token.IsExpired && !string.IsNullOrEmpty(token.AccessToken)) {
            return CloudAccess.Ready;
        }

        // Without a refresh token the token cannot be renewed, so it is dropped.
        if (string.IsNullOrEmpty(token.RefreshToken)) {
            ClearToken(provider);
            return CloudAccess.SignInNeeded;
        }

        var (refreshed, result) = await CloudTokenEndpoint.RefreshAsync(_http, provider, WpfCloudAuthService.DesktopClientId(provider), token.RefreshToken);
        // Only a refusal clears the token. Unreachable keeps it, so a later call can retry.
        if (result == CloudAccess.SignInNeeded) {
            ClearToken(provider);
        }

        if (refreshed is null) {
            return result;
        }

        // The stored token is updated in place. The refresh token is only replaced when the
        // provider sends a new one.
        token.AccessToken = refreshed.AccessToken;
        if (!string.IsNullOrEmpty(refreshed.RefreshToken)) {
            token.RefreshToken = refreshed.RefreshToken;
        }

        // Counted from now: expires_in 3600 makes it valid for one hour. A missing expires_in (0)
        // gives the moment of the refresh.
        token.ExpiresAt = DateTime.UtcNow.AddSeconds(refreshed.ExpiresIn);
        SaveToken(token);

        return CloudAccess.Ready;
    }
}
