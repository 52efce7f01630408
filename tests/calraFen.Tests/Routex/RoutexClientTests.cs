/*
 * Tests the Routex client library without a network. The cases cover tickets issued and parsed
 * back, a result JWT decoded without a signature check, and enums in JSON by member name. They
 * also cover service error bodies mapped to typed exceptions, refusal of an unattested key
 * settlement, and sealing to the settlement key. StubHandler takes the place of the HTTP
 * transport: it answers each request through the given function and records its path, so a test
 * can check which requests were sent.
 */
using System.Net;
using System.Text;
using System.Text.Json;
using Alnerel.Routex.Client;
using Alnerel.Routex.Client.Attestation;
using Alnerel.Routex.Client.Crypto;
using Alnerel.Routex.Client.Exceptions;
using Alnerel.Routex.Client.Models;
using Alnerel.Routex.Client.Responses;
using Alnerel.Routex.Client.Tickets;
using Org.BouncyCastle.Crypto;

namespace calraFen.Tests.Routex;

public class RoutexClientTests
{
    private static readonly Uri ServiceUrl = new("http://localhost/");
    /// <summary>
    /// One issuer with a fixed key id and secret serves every test.
    /// </summary>
    private static readonly RoutexTicketIssuer Issuer = new("key-id", Encoding.UTF8.GetBytes("secret"));

    [Fact]
    public void IssuedTicketParsesBackAsItsService()
    {
        var ticket = Issuer.Transactions(AccountReference.FromIban("DE02120300000000202051"),
            TransactionsRange.FromPeriod(new DateTime(2025, 1, 1)));

        // Ticket.Parse tells the ticket kind from the value alone. A BalancesTicket built from a
        // transactions ticket's value throws.
        var parsed = Ticket.Parse(ticket.Value);

        Assert.IsType<TransactionsTicket>(parsed);
        Assert.Equal(ticket.Id, parsed.Id);
        Assert.Throws<InvalidTicketException>(() => new BalancesTicket(ticket.Value));
    }

    [Fact]
    public void ResultJwtDecodesToTypedResult()
    {
        var ticket = Issuer.Accounts();
        var payload = $$$"""{"data":{"ticketId":"{{{ticket.Id}}}","timestamp":"2025-01-02T03:04:05Z","data":[{"type":"CallMoney"}]}}""";
        // The header and signature are fixed segments, and only the payload is built. It is turned
        // into base64url by dropping the "=" padding and replacing "+" and "/" with "-" and "_".
        var jwt = "e30." + Convert.ToBase64String(Encoding.UTF8.GetBytes(payload)).TrimEnd('=')
            .Replace('+', '-').Replace('/', '_') + ".c2ln";
        // The response's Result is a two-element array: the JWT and the base64 session bytes.
        using var json = JsonDocument.Parse(JsonSerializer.Serialize(new { Result = new[] { jwt, "AQI=" } }));

        var result = Assert.IsType<Result>(OBResponse.FromJson(json.RootElement));
        // DecodeUnverified reads the payload without checking the signature, so the fixed
        // signature segment is enough.
        var decoded = result.DecodeUnverified(ticket);

        Assert.Equal(new byte[] { 1, 2 }, result.Session);
        Assert.Equal(ticket.Id, decoded.TicketId);
        Assert.Equal(AccountType.CallMoney, Assert.Single(decoded.Data).Type);
    }

    [Fact]
    public void EnumsTravelByMemberName()
    {
        Assert.Equal("\"CallMoney\"", JsonSerializer.Serialize(AccountType.CallMoney));
        Assert.Equal(TicketErrorCode.KeyEnvironmentMismatch,
            JsonSerializer.Deserialize<TicketErrorCode>("\"KeyEnvironmentMismatch\""));
        // Only member names are accepted, so a snake-case name fails.
        Assert.Throws<JsonException>(() => JsonSerializer.Deserialize<AccountType>("\"call_money\""));
    }

    [Theory]
    [InlineData(HttpStatusCode.Unauthorized, """{"TicketError":{"error":"expired","code":"Expired"}}""", typeof(TicketException))]
    [InlineData(HttpStatusCode.BadGateway, """{"ProviderError":{"code":"Maintenance","userMessage":"later"}}""", typeof(ProviderErrorException))]
    [InlineData(HttpStatusCode.NotFound, "", typeof(NotFoundException))]
    public async Task ServiceErrorBodiesBecomeTypedExceptions(HttpStatusCode status, string body, Type expected)
    {
        // Every request gets the same status and body.
        var handler = new StubHandler(_ => new HttpResponseMessage(status) { Content = new StringContent(body) });
        using var client = new RoutexClient(new HttpClient(handler), new RoutexClientOptions { Url = ServiceUrl });

        // ThrowsAnyAsync accepts any subclass of RoutexException, and IsType then checks the exact
        // type.
        var error = await Assert.ThrowsAnyAsync<RoutexException>(() => client.Info(Issuer.Accounts(), "connection"));

        Assert.IsType(expected, error);
        if (error is TicketException ticketError) Assert.Equal(TicketErrorCode.Expired, ticketError.Code);
        if (error is ProviderErrorException providerError) Assert.Equal(ProviderErrorCode.Maintenance, providerError.Code);
    }

    [Fact]
    public async Task UnattestedServiceIsRefusedBeforeAnyRequest()
    {
        // A key-settlement answer whose report, launch measurement and box are zero-filled and
        // whose vcek is not a certificate, so the attestation check fails.
        var settlement = JsonSerializer.Serialize(new
        {
            attestationReport = Convert.ToBase64String(new byte[1184]),
            vcek = "not a certificate",
            chachaBox = Convert.ToBase64String(new byte[48]),
            systemVersion = new { generation = 1, kind = "release", createdAt = "2025-01-01T00:00:00Z", @ref = "main",
                launchMeasurement = Convert.ToBase64String(new byte[48]),
                signature = new { keyId = "AhrUXsV/XAvIE24RQ/Vt/zXoLodvjXoWD2fhLGuRM7U=", value = "AA==" } },
        });
        var handler = new StubHandler(_ => new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent(settlement) });
        using var client = new RoutexClient(new HttpClient(handler), new RoutexClientOptions { Url = ServiceUrl });

        await Assert.ThrowsAsync<AttestationException>(() => client.Info(Issuer.Accounts(), "connection"));

        // Only the key-settlement request was sent. No request follows the refused attestation.
        Assert.Equal(["/key-settlement"], handler.Paths);
    }

    [Fact]
    public async Task SettlementKeyOpensWhatIsSealedToIt()
    {
        string? clientKey = null;
        // Captures the public key the client posts in its settlement request, then fails that
        // request with 503.
        var handler = new StubHandler(request =>
        {
            clientKey = JsonDocument.Parse(request.Content!.ReadAsStringAsync().Result).RootElement
                .GetProperty("publicKey").GetString();
            return new HttpResponseMessage(HttpStatusCode.ServiceUnavailable);
        });
        using var settlement = new KeySettlement(new Uri(ServiceUrl, "key-settlement"),
            response => throw new HttpRequestException(response.StatusCode.ToString()), null);
        await Assert.ThrowsAsync<HttpRequestException>(
            () => settlement.GetBase64SessionIdAsync(new HttpClient(handler), new(), default));

        var sealedMessage = KeySettlement.Seal(Convert.FromBase64String(clientKey!), "secret"u8.ToArray());

        Assert.Equal("secret"u8.ToArray(), settlement.Unseal(sealedMessage));
        // Flipping the lowest bit of the last byte makes opening fail, so a changed sealed message
        // is rejected.
        sealedMessage[^1] ^= 1;
        Assert.Throws<InvalidCipherTextException>(() => settlement.Unseal(sealedMessage));
    }

    /// <summary>
    /// Wraps a synchronous responder in an already completed task.
    /// </summary>
    private sealed class StubHandler(Func<HttpRequestMessage, HttpResponseMessage> respond) : HttpMessageHandler
    {
        public List<string> Paths { get; } = [];

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken ct)
        {
            // Records only the path, without host or query.
            Paths.Add(request.RequestUri!.AbsolutePath);
            return Task.FromResult(respond(request));
        }
    }
}
