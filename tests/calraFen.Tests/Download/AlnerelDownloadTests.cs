/*
 * Runs AlnerelDownloadService.LoadAsync against a local RoutexStandIn server and checks which
 * AlnerelException the download ends with. StartService builds the server's configuration with one
 * bank connection, one login, one account and one transaction, plus a failures array. It starts
 * the server on a free loopback port and points Global.Settings.AlnerelApiUrl at it. Each test
 * creates its GlobalFixture before starting the server, so the setting is written into the fresh
 * state. Every case asserts a throw, either from a configured key-settlement error or from the
 * attestation check.
 */
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using calraFen.Alnerel;
using RoutexServer;

namespace calraFen.Tests.Download;

/// <summary>
/// The open-banking download against the stand-in service. The stand-in's attestation report is not signed by AMD, so
/// the library refuses the service at the key settlement, before any bank data travels; errors that the service
/// answers the key settlement with are reached, the later steps are not.
/// </summary>
[Collection("Global")]
public class AlnerelDownloadTests
{
    /// <summary>
    /// The same key id and secret go into the server's apiKeys map and into the
    /// AlnerelDownloadService constructor, so both sides hold one key.
    /// </summary>
    private const string KeyId = "calrafen";
    private const string KeySecret = "c2VnizF4AZRtP5DmzS==";

    private static RoutexStandIn StartService(string failures)
    {
        // In the $$ raw string, single braces are JSON and double braces interpolate. The failures
        // argument is inserted as raw JSON, for example "[]" for no failures.
        var bank = JsonNode.Parse($$"""
            {
              "apiKeys": { "{{KeyId}}": "{{KeySecret}}" },
              "connections": [ {
                "id": "demobank", "displayName": "Demobank", "countries": ["DE"], "credentials": { "full": true },
                "bankCodes": ["10020030"], "login": { "userId": "max", "password": "1234" },
                "accounts": [ { "iban": "DE12100200300001234567", "currency": "EUR", "transactions": [
                  { "amount": { "amount": "-42.50", "currency": "EUR" }, "status": "Booked", "bookingDate": "2025-03-02",
                    "creditor": { "name": "Stromwerk GmbH" }, "remittanceInformation": ["Abschlag März"] } ] } ]
              } ],
              "failures": {{failures}}
            }
            """)!.AsObject();
        // Port 0 lets the operating system choose a free port. The listener is stopped right after
        // reading the port so that the server can bind to it.
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        var port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        var service = new RoutexStandIn(bank);
        service.Start($"http://127.0.0.1:{port}/");
        // Written after the GlobalFixture is created, because its start opens the settings anew
        // and would replace an earlier value.
        Global.Settings.AlnerelApiUrl = service.Url;
        return service;
    }

    /// <summary>
    /// Asks for the single seeded account from 1 March 2025, with the login from the server's
    /// configuration. Only the consent differs between calls.
    /// </summary>
    private static Task<AlnerelDownloadResult> Download(AlnerelDownloadService service, string? consent) =>
        service.LoadAsync("demobank", consent, "max", "1234", "DE12100200300001234567", null, "EUR",
            new DateTime(2025, 3, 1), null, includeBalance: true);

    [Fact]
    public async Task DownloadStopsAtTheServicesAttestation()
    {
        using var fixture = new GlobalFixture();
        using var server = StartService("[]");
        using var service = new AlnerelDownloadService(new HttpClient(), KeyId, KeySecret);

        var error = await Assert.ThrowsAsync<AlnerelException>(() => Download(service, null));

        Assert.Equal("Attestation", error.Kind);
        Assert.Equal(Properties.Resources.AlnerelErrorAttestation, error.Message);
    }

    [Theory]
    [InlineData("""{ "InvalidCredentials": {} }""", 401, null, "InvalidCredentials")]
    [InlineData("""{ "ProviderError": { "code": "Maintenance" } }""", 503, null, "ProviderError:Maintenance")]
    // An expired consent is dropped and the download starts again without it, up to the attestation.
    [InlineData("""{ "Unauthorized": {} }""", 401, "c3RhbGU=", "Attestation")]
    public async Task ServiceErrorsBecomeTheDownloadsError(string error, int status, string? consent, string kind)
    {
        using var fixture = new GlobalFixture();
        // Makes the server answer the key-settlement path with the given HTTP status and error
        // body.
        using var server = StartService($$"""[ { "path": "key-settlement", "status": {{status}}, "error": {{error}} } ]""");
        using var service = new AlnerelDownloadService(new HttpClient(), KeyId, KeySecret);

        var thrown = await Assert.ThrowsAsync<AlnerelException>(() => Download(service, consent));

        Assert.Equal(kind, thrown.Kind);
        // ConsentRenewed appears only in the Unauthorized case, the one case that passes a
        // consent. There the consent is dropped and the download is retried.
        Assert.Equal(consent != null, service.Diagnostics.ContainsKey("ConsentRenewed"));
        if (kind == "ProviderError:Maintenance")
            Assert.Equal(Properties.Resources.AlnerelErrorMaintenance, thrown.Message);
    }
}
