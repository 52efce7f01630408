// Stands in for bralevoUpdate of bralevoLib, the product maker's library, which no package registry serves.
using System.Net.Http;
using System.Reflection;
using System.Text.Json;

namespace bralevoLib;

/// <summary>
/// Asks the maker's update service which version of the program is the current one.
/// </summary>
/// <remarks>
/// The service answers a GET of <see cref="Address"/> with a JSON object such as
/// <c>{"version": "7.2.0.0", "link": "https://…"}</c>: the current version and where to get it.
/// </remarks>
public class bralevoUpdate
{
    /// <summary>Where the update service answers.</summary>
    public static string Address { get; set; } = "https://vendor.example/calrafen/update/current.json";

    /// <summary>Whether the last request brought a version.</summary>
    public bool isValidResponse { get; private set; }

    /// <summary>Whether the last request failed; <see cref="ResponseText"/> then says why.</summary>
    public bool HasError { get; private set; }

    /// <summary>The answer of the service, or the reason the request failed.</summary>
    public string ResponseText { get; private set; } = "";

    /// <summary>The current version as the service names it.</summary>
    public string ResponseAppVersion { get; private set; } = "";

    /// <summary>Where the current version can be downloaded, as the service names it.</summary>
    public string ResponseLink { get; private set; } = "";

    /// <summary>Whether the current version is later than the running program.</summary>
    public bool ResponseHasNewVersion { get; private set; }

    /// <summary>
    /// Asks the service for the current version; blocks until it has answered.
    /// </summary>
    public void RequestCurrentAppVersion()
    {
        isValidResponse = false;
        HasError = false;
        ResponseHasNewVersion = false;
        ResponseAppVersion = "";
        ResponseLink = "";
        try
        {
            using var client = new HttpClient();
            using var response = client.Send(new HttpRequestMessage(HttpMethod.Get, Address));
            response.EnsureSuccessStatusCode();
            using (var reader = new StreamReader(response.Content.ReadAsStream()))
            {
                ResponseText = reader.ReadToEnd();
            }

            using var answer = JsonDocument.Parse(ResponseText);
            if (answer.RootElement.ValueKind != JsonValueKind.Object
                || !answer.RootElement.TryGetProperty("version", out var version)
                || version.ValueKind != JsonValueKind.String)
            {
                return;
            }
            ResponseAppVersion = version.GetString() ?? "";
            if (answer.RootElement.TryGetProperty("link", out var link) && link.ValueKind == JsonValueKind.String)
            {
                ResponseLink = link.GetString() ?? "";
            }

            Version running = Assembly.GetEntryAssembly()?.GetName().Version ?? new Version(0, 0, 0, 0);
            ResponseHasNewVersion = Version.TryParse(ResponseAppVersion, out var current) && current > running;
            isValidResponse = ResponseAppVersion.Length > 0;
        }
        catch (Exception exception) when (exception is HttpRequestException or TaskCanceledException
            or JsonException or InvalidOperationException or IOException)
        {
            HasError = true;
            ResponseText = exception.Message;
        }
    }
}
