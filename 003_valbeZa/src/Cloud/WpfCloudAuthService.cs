/*
 * Signs the user in to OneDrive or Google Drive with the OAuth authorization-code flow, using PKCE
 * and a loopback redirect. AuthenticateAsync picks a free local port, builds the provider's
 * authorize URL, opens it in the browser and waits up to five minutes for one redirect on an
 * HttpListener. It answers the browser with a small HTML page, checks the returned state, then
 * posts the code and verifier to the token endpoint. A successful token is saved to the injected
 * WpfCloudTokenStore; every other outcome returns null and records a short reason in LastFailure.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;

using calraFen;
using calraFen.Cloud;
using valbeZa.Storage;

namespace valbeZa.Cloud;

public class WpfCloudAuthService {
    private readonly HttpClient _http;
    private readonly WpfCloudTokenStore _store;

    public WpfCloudAuthService(HttpClient http, WpfCloudTokenStore store) {
        _http = http;
        _store = store;
    }

    // PKCE with a one-shot loopback listener. The browser launch is skipped via
    // CALRAFEN_TEST_NO_BROWSER when the sandbox folder is active.
    public async Task<CloudToken?> AuthenticateAsync(CloudProvider provider, CancellationToken cancel = default) {
        // Cleared first so that a reason left by an earlier call never survives a later success.
        LastFailure = null;

        // The port is fixed first because the same redirectUri must appear in the authorize
        // request, the listener prefix and the token request.
        var port = FindFreePort();
        var redirectUri = $"http://127.0.0.1:{port}/";
        var verifier = PkceHelper.GenerateCodeVerifier();
        var challenge = PkceHelper.GenerateCodeChallenge(verifier);
        var state = PkceHelper.GenerateState(provider == CloudProvider.OneDrive ? "onedrive" : "google");
        // Null and empty are both rejected below, before any listener starts or browser opens.
        var clientId = DesktopClientId(provider)!;

        if (string.IsNullOrEmpty(clientId)) {
            throw new InvalidOperationException(string.Format(Properties.Resources.CloudProviderNotAvailable, StorageBootstrap.ProviderName(provider)));
        }

        var authUrl = provider == CloudProvider.OneDrive
            ? BuildOneDriveUrl(clientId, redirectUri, challenge, state)
            : BuildGoogleUrl(clientId, redirectUri, challenge, state);

        using var listener = new HttpListener();
        listener.Prefixes.Add(redirectUri);
        listener.Start();

        if (!calraFen.Global.Folders.IsSandbox || Environment.GetEnvironmentVariable("CALRAFEN_TEST_NO_BROWSER") != "1") {
            Process.Start(new ProcessStartInfo(authUrl) { UseShellExecute = true });
        }

        using var cts = CancellationTokenSource.CreateLinkedTokenSource(cancel);
        // The linked source fires on the caller's cancellation or after five minutes, whichever
        // comes first.
        cts.CancelAfter(TimeSpan.FromMinutes(5));

        var contextTask = listener.GetContextAsync();
        // Reads the exception of a faulted GetContextAsync task so it counts as observed, for
        // example when the listener is stopped after a timeout and nobody awaits the task any
        // more.
        _ = contextTask.ContinueWith(t => t.Exception, TaskContinuationOptions.NotOnRanToCompletion | TaskContinuationOptions.NotOnCanceled | TaskContinuationOptions.ExecuteSynchronously);

        HttpListenerContext ctx;
        try {
            ctx = await contextTask.WaitAsync(cts.Token);
        } catch (OperationCanceledException) {
            listener.Stop();
            cancel.ThrowIfCancellationRequested();
            LastFailure = "Timeout";
            return null;
        } catch (Exception ex) {
            listener.Stop();
            LastFailure = "Listener:" + ex.GetType().Name;
            return null;
        }

        var query = ParseQuery(ctx.Request.Url?.Query ?? "");
        try {
            // The page reports success when the redirect carries a code and no error; the state is
            // checked only before the exchange below, not for the page.
            var answer = Encoding.UTF8.GetBytes(AnswerPage(string.IsNullOrEmpty(query.GetValueOrDefault("error")) && !string.IsNullOrEmpty(query.GetValueOrDefault("code")), StorageBootstrap.ProviderName(provider)));
            ctx.Response.ContentType = "text/html; charset=utf-8";
            ctx.Response.ContentLength64 = answer.Length;
            await ctx.Response.OutputStream.WriteAsync(answer);
            ctx.Response.Close();
        } catch { /* answering is best-effort; the exchange below is authoritative */ } finally {
            listener.Stop();
        }

        var error = query.GetValueOrDefault("error");
        var code = query.GetValueOrDefault("code");
        var returnedState = query.GetValueOrDefault("state");
        if (!string.IsNullOrEmpty(error)) {
            LastFailure = "Provider:" + error;
            return null;
        }

        // A missing code, or a state that differs from the one sent, yields "NoCode", so a
        // redirect that does not belong to this request is never exchanged.
        if (string.IsNullOrEmpty(code) || returnedState != state) {
            LastFailure = "NoCode";
            return null;
        }

        var tokenUrl = provider == CloudProvider.OneDrive
            ? "https://login.microsoftonline.com/common/oauth2/v2.0/token"
            : "https://oauth2.googleapis.com/token";

        var form = new Dictionary<string, string> {
            ["grant_type"] = "authorization_code",
            ["code"] = code!,
            ["redirect_uri"] = redirectUri,
            ["client_id"] = clientId,
            ["code_verifier"] = verifier,
        };

        try {
            var resp = await _http.PostAsync(tokenUrl, new FormUrlEncodedContent(form), cancel);
            var t = await resp.Content.ReadFromJsonAsync<TokenResponse>(cancel);
            if (t is null || !string.IsNullOrEmpty(t.Error)) {
                // A body that deserializes to null gives the numeric status instead, for example
                // "TokenExchange:500"; a body that is not JSON throws and ends in the general
                // catch below.
                LastFailure = "TokenExchange:" + (t?.Error ?? ((int)resp.StatusCode).ToString());
                return null;
            }

            var token = new CloudToken {
                Provider = provider,
                AccessToken = t.AccessToken,
                RefreshToken = t.RefreshToken ?? "",
                ExpiresAt = DateTime.UtcNow.AddSeconds(t.ExpiresIn),
            };
            _store.SaveToken(token);
            return token;
        } catch (OperationCanceledException) when (cancel.IsCancellationRequested) {
            throw;
        } catch (Exception ex) {
            LastFailure = "TokenExchange:" + ex.GetType().Name;
            return null;
        }
    }

    // Failure reason of the last authentication.
    public string? LastFailure { get; private set; }

    // The client id registered for desktop sign-in; null when the provider is not configured.
    public static string? DesktopClientId(CloudProvider provider) {
        // Google uses its desktop client id. An unconfigured provider gives null, which
        // AuthenticateAsync turns into an exception and IsAvailable turns into false.
        return provider == CloudProvider.OneDrive
            ? (CloudConfig.OneDriveConfigured ? CloudConfig.OneDriveClientId : null)
            : (CloudConfig.GoogleDesktopConfigured ? CloudConfig.GoogleClientIdDesktop : null);
    }

    public static bool IsAvailable(CloudProvider provider) {
        return DesktopClientId(provider) != null;
    }

    private static string BuildOneDriveUrl(string clientId, string redirectUri, string challenge, string state) {
        var sb = new StringBuilder("https://login.microsoftonline.com/common/oauth2/v2.0/authorize");
        sb.Append("?client_id=").Append(Uri.EscapeDataString(clientId));
        sb.Append("&response_type=code");
        sb.Append("&redirect_uri=").Append(Uri.EscapeDataString(redirectUri));
        // offline_access requests a refresh token. response_mode=query puts code and state in the
        // query string that ParseQuery reads.
        sb.Append("&scope=").Append(Uri.EscapeDataString("Files.ReadWrite.AppFolder offline_access"));
        sb.Append("&state=").Append(Uri.EscapeDataString(state));
        sb.Append("&code_challenge=").Append(Uri.EscapeDataString(challenge));
        sb.Append("&code_challenge_method=S256");
        sb.Append("&response_mode=query");
        return sb.ToString();
    }

    private static string BuildGoogleUrl(string clientId, string redirectUri, string challenge, string state) {
        var sb = new StringBuilder("https://accounts.google.com/o/oauth2/v2/auth");
        sb.Append("?client_id=").Append(Uri.EscapeDataString(clientId));
        sb.Append("&response_type=code");
        sb.Append("&redirect_uri=").Append(Uri.EscapeDataString(redirectUri));
        sb.Append("&scope=").Append(Uri.EscapeDataString("https://www.googleapis.com/auth/drive.file"));
        sb.Append("&state=").Append(Uri.EscapeDataString(state));
        sb.Append("&code_challenge=").Append(Uri.EscapeDataString(challenge));
        sb.Append("&code_challenge_method=S256");
        // access_type=offline asks Google for a refresh token, and prompt=consent shows the
        // consent screen on every sign-in.
        sb.Append("&access_type=offline");
        sb.Append("&prompt=consent");
        return sb.ToString();
    }

    // The page shown in the browser after the redirect, for success or failure.
    private static string AnswerPage(bool success, string providerName) {
        // Resource texts are HTML-encoded because they are inserted straight into the markup.
        var heading = WebUtility.HtmlEncode(string.Format(success ? Properties.Resources.SignInPageSuccess : Properties.Resources.SignInPageFailed, providerName));
        var text = WebUtility.HtmlEncode(success ? Properties.Resources.SignInPageSuccessText : Properties.Resources.SignInPageFailedText);
        // Falls back to the current UI culture when no resource culture is set.
        var lang = (Properties.Resources.Culture ?? System.Globalization.CultureInfo.CurrentUICulture).TwoLetterISOLanguageName;
        // Double braces produce literal CSS braces inside the interpolated string.
        return $"<!doctype html><html lang='{lang}'><head><meta charset='utf-8'><meta name='viewport' content='width=device-width, initial-scale=1'><title>calraFen</title><style>body{{font-family:'Segoe UI',system-ui,sans-serif;margin:0;padding:3rem 1rem;background:#f6f7f9;color:#1f2328}}main{{max-width:32rem;margin:auto;background:#fff;border-radius:8px;padding:2rem;box-shadow:0 1px 3px rgba(0,0,0,.12)}}h1{{font-size:1.4rem;margin:0 0 .75rem}}p{{margin:0;line-height:1.5}}@media (prefers-color-scheme:dark){{body{{background:#1b1d21;color:#e6e6e6}}main{{background:#26292e}}}}</style></head><body><main><h1>{heading}</h1><p>{text}</p></main></body></html>";
    }

    private static int FindFreePort() {
        // Binding to port 0 lets the OS choose an unused loopback port. The socket is released
        // right away so that HttpListener can take the same port.
        using var tcp = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
        tcp.Start();
        var port = ((System.Net.IPEndPoint)tcp.LocalEndpoint).Port;
        tcp.Stop();
        return port;
    }

    private static Dictionary<string, string> ParseQuery(string query) {
        // Keys compare case-insensitively, and a later duplicate key overwrites an earlier one.
        var dict = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        var q = query.TrimStart('?');
        foreach (var pair in q.Split('&', StringSplitOptions.RemoveEmptyEntries)) {
            var idx = pair.IndexOf('=');
            // Pairs without '=' are dropped, and an empty query yields an empty dictionary; for
            // "?code=a%2Fb&state=x", code becomes "a/b".
            if (idx >= 0) {
                dict[Uri.UnescapeDataString(pair[..idx])] = Uri.UnescapeDataString(pair[(idx + 1)..]);
            }
        }
        return dict;
    }
}
