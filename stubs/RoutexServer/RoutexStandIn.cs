// Stands in for the open-banking service (the Routex API of ALNEREL) that the program's download reaches through
// 001_RoutexClient. It listens on the address it is started with and answers the client's calls from the bank data
// of the run: key settlement, search, info, redirects and the accounts, balances and transactions services with their
// response and confirmation steps, sealed as the service seals them. See README.md for the bank data.
using System.Globalization;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using Alnerel.Routex.Client.Internal;
using Org.BouncyCastle.Crypto.Parameters;

namespace RoutexServer;

/// <summary>
/// The stand-in server. The bank data is a JSON object:
/// <c>apiKeys</c> (key id → base64 secret) checks the tickets; <c>connections</c> are the banks, each with the fields
/// of a connection info (<c>id</c>, <c>displayName</c>, <c>countries</c>, <c>credentials</c>, <c>userId</c>,
/// <c>password</c>, <c>advice</c>, <c>bics</c>, <c>bankCodes</c>), the <c>login</c> it accepts (<c>userId</c>,
/// <c>password</c>), the <c>steps</c> a service goes through before its result (dialogs and redirects as the service
/// sends them; a field may name the answer it <c>expect</c>s, a confirmation how many <c>polls</c> it waits) and its
/// <c>accounts</c> (account fields with their <c>balances</c> and <c>transactions</c> as the service sends them);
/// <c>failures</c> are error answers that the next request to their <c>path</c> gets, once each.
/// </summary>
public sealed class RoutexStandIn : IDisposable
{
    private static readonly Dictionary<string, string> s_services = new()
    {
        ["accounts"] = "Accounts",
        ["balances"] = "Balances",
        ["transactions"] = "Transactions",
    };

    private readonly JsonObject _bank;
    private readonly HttpListener _listener = new();
    private readonly X25519PrivateKeyParameters _key = Box.NewKey();
    private readonly Attestation _attestation = new();
    private readonly byte[] _resultKey = RandomNumberGenerator.GetBytes(32);
    private readonly object _lock = new();
    // settlement session id → the client's public key
    private readonly Dictionary<string, byte[]> _settlements = new();
    private readonly Dictionary<string, Flow> _flows = new();
    // connection data and sessions handed out → the connection they belong to
    private readonly Dictionary<string, string> _consents = new();
    private readonly Dictionary<string, string> _sessions = new();

    public RoutexStandIn(JsonObject bankData) => _bank = bankData;

    public static RoutexStandIn FromFile(string path) =>
        new(JsonNode.Parse(File.ReadAllText(path))?.AsObject() ?? throw new InvalidDataException(path + " holds no bank data"));

    /// <summary>The address it listens on, with a trailing slash.</summary>
    public string Url { get; private set; } = string.Empty;

    public void Start(string url)
    {
        Url = url.EndsWith('/') ? url : url + "/";
        _listener.Prefixes.Add(Url);
        _listener.Start();
        _ = Task.Run(ServeAsync);
    }

    public void Dispose() => _listener.Close();

    private async Task ServeAsync()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await _listener.GetContextAsync();
            }
            catch (Exception e) when (e is HttpListenerException or ObjectDisposedException or InvalidOperationException)
            {
                return;
            }
            _ = Task.Run(() => Answer(context));
        }
    }

    private void Answer(HttpListenerContext context)
    {
        var path = context.Request.Url!.AbsolutePath.Substring(new Uri(Url).AbsolutePath.Length);
        using var body = new MemoryStream();
        context.Request.InputStream.CopyTo(body);

        byte[]? clientKey = null;
        Reply reply;
        try
        {
            lock (_lock)
            {
                reply = TakeFailure(path) ?? Route(context.Request, path, body.ToArray(), out clientKey);
            }
        }
        catch (ServiceError error)
        {
            reply = error.Reply;
        }
        catch (Exception e)
        {
            // A request the service cannot read.
            reply = Error(HttpStatusCode.BadRequest, "UnexpectedValue", new JsonObject { ["error"] = e.Message });
        }

        var response = context.Response;
        response.StatusCode = (int)reply.Status;
        if (reply.Location != null)
            response.RedirectLocation = reply.Location;
        byte[] bytes = reply.Html != null ? Encoding.UTF8.GetBytes(reply.Html)
            : reply.Json != null ? Encoding.UTF8.GetBytes(reply.Json.ToJsonString()) : Array.Empty<byte>();
        response.ContentType = reply.Html != null ? "text/html; charset=utf-8" : "application/json";
        if (clientKey != null)
        {
            // After the key settlement every answer is sealed to the client, its trace id as well.
            response.Headers["alnerel-trace-id"] = Convert.ToBase64String(Box.Seal(clientKey, RandomNumberGenerator.GetBytes(16)));
            if (bytes.Length > 0)
                bytes = Box.Seal(clientKey, bytes);
        }
        response.ContentLength64 = bytes.Length;
        response.OutputStream.Write(bytes);
        response.Close();
    }

    /// <summary>The first failure given for the path, taken out of the bank data.</summary>
    private Reply? TakeFailure(string path)
    {
        if (_bank["failures"] is not JsonArray failures)
            return null;
        var failure = failures.OfType<JsonObject>().FirstOrDefault(f => (string?)f["path"] == path);
        if (failure == null)
            return null;
        failures.Remove(failure);
        return new Reply((HttpStatusCode)(int)failure["status"]!, failure["error"]?.DeepClone());
    }

    private Reply Route(HttpListenerRequest request, string path, byte[] body, out byte[]? clientKey)
    {
        clientKey = null;
        if (path == "key-settlement")
            return Settle(body);
        if (path.StartsWith("approve/", StringComparison.Ordinal))
            return Approve(path.Substring("approve/".Length));

        var sessionId = request.Headers["alnerel-session-id"];
        if (sessionId == null || !_settlements.TryGetValue(sessionId, out clientKey))
            throw new ServiceError(Error(HttpStatusCode.Unauthorized, "Unauthorized", new JsonObject()));
        var ticket = ReadTicket(Box.Unseal(_key, Convert.FromBase64String(request.Headers["alnerel-ticket"] ?? "")),
            request.Headers["alnerel-ticket-id"]);
        var json = body.Length > 0 ? JsonNode.Parse(Box.Unseal(_key, body))!.AsObject() : new JsonObject();

        if (path == "search")
            return Ok(Search(json));
        if (path.StartsWith("info/", StringComparison.Ordinal))
            return Ok(Info(Connection(path.Substring("info/".Length))));
        if (path == "redirects")
            return Ok(RegisterRedirect(json));

        var parts = path.Split('/');
        if (parts.Length != 2 || !s_services.TryGetValue(parts[0], out var service))
            return new Reply(HttpStatusCode.NotFound, null);
        if ((string?)ticket["service"] != service)
            throw TicketError("Mismatch", $"The ticket is not for the {service} service");
        return parts[1] switch
        {
            "service" => Ok(Begin(service, ticket, json)),
            "response" => Ok(Respond(json)),
            "confirmation" => Ok(Confirm(json)),
            _ => new Reply(HttpStatusCode.NotFound, null),
        };
    }

    /// <summary>Settles the keys: the box with the service's key and the session id, sealed to the client's key.</summary>
    private Reply Settle(byte[] body)
    {
        var clientKey = Convert.FromBase64String((string)JsonNode.Parse(body)!["publicKey"]!);
        var sessionId = Convert.ToBase64String(RandomNumberGenerator.GetBytes(16));
        _settlements[sessionId] = clientKey;
        var box = Box.Seal(clientKey, Encoding.UTF8.GetBytes(new JsonObject
        {
            ["publicKey"] = Convert.ToBase64String(_key.GeneratePublicKey().GetEncoded()),
            ["sessionId"] = sessionId,
        }.ToJsonString()));
        return Ok(new JsonObject
        {
            ["chachaBox"] = Convert.ToBase64String(box),
            ["systemVersion"] = _attestation.SystemVersion.DeepClone(),
            ["attestationReport"] = Convert.ToBase64String(_attestation.Report(box)),
            ["vcek"] = _attestation.VcekPem,
        });
    }

    /// <summary>
    /// Checks the ticket (a JWT signed with one of the API keys) and returns its data: service, id and parameters.
    /// </summary>
    private JsonObject ReadTicket(byte[] ticket, string? ticketId)
    {
        var parts = Encoding.UTF8.GetString(ticket).Split('.');
        if (parts.Length != 3)
            throw TicketError("Invalid", "The ticket is not a JWT");
        var header = JsonNode.Parse(Base64Helpers.UrlDecode(parts[0]))!;
        var payload = JsonNode.Parse(Base64Helpers.UrlDecode(parts[1]))!;
        var keyId = (string?)header["kid"];
        if (keyId == null)
            throw TicketError("MissingKey", "The ticket names no key");
        if (_bank["apiKeys"]?[keyId] is not JsonValue secret)
            throw TicketError("UnknownKey", $"The key {keyId} is unknown");
        var signature = HMACSHA256.HashData(Convert.FromBase64String((string)secret!), Encoding.UTF8.GetBytes(parts[0] + "." + parts[1]));
        if (!CryptographicOperations.FixedTimeEquals(signature, Base64Helpers.UrlDecode(parts[2])))
            throw TicketError("Invalid", "The ticket's signature is wrong");
        if (DateTimeOffset.FromUnixTimeSeconds((long)payload["exp"]!) < DateTimeOffset.UtcNow)
            throw TicketError("Expired", "The ticket has expired");
        var data = payload["data"]!.AsObject();
        if ((string?)data["id"] != ticketId)
            throw TicketError("Mismatch", "The ticket id does not match the ticket");
        return data;
    }

    private JsonArray Search(JsonObject request)
    {
        var filters = request["filters"]?.AsArray().OfType<JsonObject>().ToList() ?? new List<JsonObject>();
        var ibanDetection = (bool?)request["ibanDetection"] ?? false;
        var limit = (int?)request["limit"] ?? int.MaxValue;
        var details = request["details"]?.AsArray().Select(d => (string?)d).ToList() ?? new List<string?>();

        var found = new JsonArray();
        foreach (var connection in Connections().Where(c => filters.All(f => Matches(c, f, ibanDetection))).Take(limit))
        {
            var info = Info(connection);
            if (!details.Contains("bics")) info.Remove("bics");
            if (!details.Contains("bankCodes")) info.Remove("bankCodes");
            found.Add(info);
        }
        return found;
    }

    private static bool Matches(JsonObject connection, JsonObject filter, bool ibanDetection)
    {
        var (kind, value) = filter.Single();
        var bics = Strings(connection["bics"]);
        var bankCodes = Strings(connection["bankCodes"]);
        switch (kind)
        {
            case "Countries":
                return Strings(value).Intersect(Strings(connection["countries"]), StringComparer.OrdinalIgnoreCase).Any();
            case "Bic":
                var bic = (string)value!;
                return bics.Any(b => string.Equals(b.PadRight(11, 'X'), bic.PadRight(11, 'X'), StringComparison.OrdinalIgnoreCase));
            case "BankCode":
                return bankCodes.Contains((string)value!);
            case "Name":
                return ((string?)connection["displayName"] ?? "").StartsWith((string)value!, StringComparison.OrdinalIgnoreCase);
            case "Term":
                var term = ((string)value!).Replace(" ", "");
                return ((string?)connection["displayName"] ?? "").Contains(term, StringComparison.OrdinalIgnoreCase)
                       || string.Equals((string?)connection["id"], term, StringComparison.OrdinalIgnoreCase)
                       || bics.Contains(term, StringComparer.OrdinalIgnoreCase)
                       || bankCodes.Contains(term)
                       // The bank code of an IBAN leads its national part, behind country and check digits.
                       || ibanDetection && term.Length > 4 && char.IsLetter(term[0]) && char.IsLetter(term[1])
                          && Strings(connection["countries"]).Contains(term.Substring(0, 2), StringComparer.OrdinalIgnoreCase)
                          && bankCodes.Any(code => term.Substring(4).StartsWith(code, StringComparison.Ordinal));
            default:
                return true;
        }
    }

    /// <summary>The connection info of a bank, as the service describes it.</summary>
    private static JsonObject Info(JsonObject connection)
    {
        var info = new JsonObject();
        foreach (var field in new[] { "id", "countries", "displayName", "credentials", "userId", "password", "advice", "logoId", "bics", "bankCodes" })
            if (connection[field] != null)
                info[field] = connection[field]!.DeepClone();
        return info;
    }

    /// <summary>
    /// Starts a service: a known session or connection data of the connection lead straight to the result; without
    /// them the login is checked and the connection's steps follow. Connection data that the service does not know
    /// (any more) is refused as unauthorized: the consent has run out.
    /// </summary>
    private JsonObject Begin(string service, JsonObject ticket, JsonObject request)
    {
        var credentials = request["credentials"]!.AsObject();
        var connection = Connection((string)credentials["connectionId"]!);
        var connectionId = (string)connection["id"]!;
        var flow = new Flow(Guid.NewGuid().ToString("N"), service, connection, ticket, request);

        if (request["session"] is JsonValue session && _sessions.GetValueOrDefault((string)session!) == connectionId)
            return Finish(flow);
        if (credentials["connectionData"] is JsonValue consent)
        {
            if (_consents.GetValueOrDefault((string)consent!) == connectionId)
                return Finish(flow);
            throw new ServiceError(Error(HttpStatusCode.Unauthorized, "Unauthorized",
                new JsonObject { ["userMessage"] = "Die Zustimmung zum Kontozugriff ist abgelaufen." }));
        }

        var login = connection["login"];
        if (login?["userId"] is JsonValue userId && (string?)credentials["userId"] != (string)userId!
            || login?["password"] is JsonValue password && (string?)credentials["password"] != (string)password!)
            throw new ServiceError(Error(HttpStatusCode.Unauthorized, "InvalidCredentials",
                new JsonObject { ["userMessage"] = "Anmeldename oder PIN sind falsch." }));

        return Next(flow);
    }

    /// <summary>The flow's current step, or its result when no step is left.</summary>
    private JsonObject Next(Flow flow)
    {
        var steps = flow.Connection["steps"] as JsonArray;
        if (steps == null || flow.Step >= steps.Count)
            return Finish(flow);

        _flows[flow.Id] = flow;
        var step = steps[flow.Step]!.DeepClone().AsObject();
        var context = Convert.ToBase64String(Encoding.UTF8.GetBytes(flow.Id + ":" + flow.Step));
        if (step["Dialog"]?["input"] is JsonObject input)
        {
            var (_, kind) = input.Single();
            kind!["context"] = context;
            kind.AsObject().Remove("expect");
            kind.AsObject().Remove("polls");
        }
        else if (step.ContainsKey("Redirect"))
            step["Redirect"] = new JsonObject { ["url"] = Url + "approve/" + flow.Id, ["context"] = context };
        else if (step.ContainsKey("RedirectHandle"))
            step["RedirectHandle"] = new JsonObject { ["handle"] = flow.Id, ["context"] = context };
        return step;
    }

    /// <summary>The answer to a selection or a field: checked against the step, then the next step.</summary>
    private JsonObject Respond(JsonObject request)
    {
        var (flow, step) = FlowOf(request);
        var answer = (string)request["response"]!;
        var input = step["Dialog"]?["input"];
        if (input?["Selection"] is JsonObject selection
            && !selection["options"]!.AsArray().Any(o => (string?)o?["key"] == answer))
            throw new ServiceError(Error(HttpStatusCode.BadRequest, "UnexpectedValue", new JsonObject { ["error"] = "Unknown option " + answer }));
        if (input?["Field"]?["expect"] is JsonValue expected && (string)expected! != answer)
            throw new ServiceError(Error(HttpStatusCode.Unauthorized, "InvalidCredentials",
                new JsonObject { ["userMessage"] = "Die Eingabe ist falsch." }));
        flow.Step++;
        return Next(flow);
    }

    /// <summary>
    /// A confirmation: a polled approval answers with itself until its polls are used up; a redirect goes on once its
    /// page was opened.
    /// </summary>
    private JsonObject Confirm(JsonObject request)
    {
        var (flow, step) = FlowOf(request);
        var polls = (int?)step["Dialog"]?["input"]?["Confirmation"]?["polls"] ?? 0;
        var waiting = step.ContainsKey("Dialog") ? flow.Polls++ < polls : !flow.Approved;
        if (!waiting)
        {
            flow.Step++;
            flow.Polls = 0;
            flow.Approved = false;
        }
        return Next(flow);
    }

    private (Flow Flow, JsonObject Step) FlowOf(JsonObject request)
    {
        var context = Encoding.UTF8.GetString(Convert.FromBase64String((string)request["context"]!)).Split(':');
        if (!_flows.TryGetValue(context[0], out var flow) || flow.Step.ToString() != context[1])
            throw new ServiceError(Error(HttpStatusCode.BadRequest, "UnexpectedValue", new JsonObject { ["error"] = "Unknown context" }));
        return (flow, flow.Connection["steps"]![flow.Step]!.AsObject());
    }

    private JsonObject RegisterRedirect(JsonObject request)
    {
        var flow = _flows.GetValueOrDefault((string)request["shortcutHandle"]!)
                   ?? throw new ServiceError(new Reply(HttpStatusCode.NotFound, null));
        flow.ReturnTo = (string?)request["redirectUri"];
        return new JsonObject { ["redirectUrl"] = Url + "approve/" + flow.Id };
    }

    /// <summary>The bank's page behind a redirect: opening it approves the access.</summary>
    private Reply Approve(string flowId)
    {
        if (!_flows.TryGetValue(flowId, out var flow))
            return new Reply(HttpStatusCode.NotFound, null);
        flow.Approved = true;
        return flow.ReturnTo != null
            ? new Reply(HttpStatusCode.Found, null) { Location = flow.ReturnTo }
            : new Reply(HttpStatusCode.OK, null) { Html = "<!DOCTYPE html><html lang=\"de\"><body><p>Der Zugriff ist freigegeben. "
                                                         + "Sie können zum Programm zurückkehren.</p></body></html>" };
    }

    /// <summary>The result: the service's data in a JWT, a session for the next service and, if asked for, connection data.</summary>
    private JsonObject Finish(Flow flow)
    {
        _flows.Remove(flow.Id);
        var connectionId = (string)flow.Connection["id"]!;
        JsonNode data = flow.Service switch
        {
            "Transactions" => Transactions(flow.Connection, flow.Ticket["data"]!.AsObject()),
            "Accounts" => Accounts(flow.Connection, Strings(flow.Request["fields"])),
            _ => Balances(flow.Connection, flow.Request["accounts"]!.AsArray()),
        };

        var session = Convert.ToBase64String(RandomNumberGenerator.GetBytes(16));
        _sessions[session] = connectionId;
        string? consent = null;
        if ((bool?)flow.Request["recurringConsents"] == true)
        {
            consent = flow.Request["credentials"]?["connectionData"] is JsonValue given
                ? (string)given!
                : Convert.ToBase64String(RandomNumberGenerator.GetBytes(24));
            _consents[consent] = connectionId;
        }

        var jwt = Jwt(new JsonObject
        {
            ["data"] = new JsonObject
            {
                ["ticketId"] = (string?)flow.Ticket["id"],
                ["timestamp"] = DateTimeOffset.UtcNow.ToString("O"),
                ["data"] = data,
            },
        });
        return new JsonObject { ["Result"] = new JsonArray(jwt, session, consent) };
    }

    /// <summary>The account's transactions in the ticket's range, by booking date (else value date).</summary>
    private static JsonArray Transactions(JsonObject connection, JsonObject ticketData)
    {
        var account = FindAccount(connection, ticketData["account"]!.AsObject())
                      ?? throw new ServiceError(Error(HttpStatusCode.BadRequest, "UnexpectedValue",
                          new JsonObject { ["error"] = "The account is unknown" }));
        var range = ticketData["range"]!.AsObject();
        var all = account["transactions"]?.AsArray().OfType<JsonObject>().ToList() ?? new List<JsonObject>();
        IEnumerable<JsonObject> selected;
        if (range["reference"] is JsonValue reference)
            selected = all.SkipWhile(t => (string?)t["entryReference"] != (string)reference!).Skip(1);
        else
        {
            var from = DateTime.Parse((string)range["from"]!, CultureInfo.InvariantCulture);
            var to = range["to"] is JsonValue end ? DateTime.Parse((string)end!, CultureInfo.InvariantCulture) : DateTime.MaxValue;
            selected = all.Where(t =>
            {
                var date = DateTime.Parse((string?)t["bookingDate"] ?? (string)t["valueDate"]!, CultureInfo.InvariantCulture);
                return date >= from && date <= to;
            });
        }
        return new JsonArray(selected.Select(t => t.DeepClone()).ToArray());
    }

    /// <summary>The connection's accounts with the fields asked for.</summary>
    private static JsonArray Accounts(JsonObject connection, IReadOnlyList<string> fields)
    {
        var accounts = new JsonArray();
        foreach (var account in connection["accounts"]?.AsArray().OfType<JsonObject>() ?? Enumerable.Empty<JsonObject>())
        {
            var listed = new JsonObject();
            foreach (var field in fields.Select(JsonNamingPolicy.CamelCase.ConvertName))
                if (account[field] != null)
                    listed[field] = account[field]!.DeepClone();
            accounts.Add(listed);
        }
        return accounts;
    }

    /// <summary>The balances of the accounts asked for; the accounts the connection lacks are named as missing.</summary>
    private static JsonObject Balances(JsonObject connection, JsonArray references)
    {
        var balances = new JsonArray();
        var missing = new JsonArray();
        foreach (var reference in references.OfType<JsonObject>())
        {
            var account = FindAccount(connection, reference);
            if (account == null)
                missing.Add(reference.DeepClone());
            else
                balances.Add(new JsonObject
                {
                    ["account"] = reference.DeepClone(),
                    ["balances"] = account["balances"]?.DeepClone() ?? new JsonArray(),
                });
        }
        return new JsonObject { ["balances"] = balances, ["missingAccounts"] = missing };
    }

    private static JsonObject? FindAccount(JsonObject connection, JsonObject reference) =>
        connection["accounts"]?.AsArray().OfType<JsonObject>().FirstOrDefault(a =>
            reference["iban"] is JsonValue iban
                ? string.Equals((string?)a["iban"], (string)iban!, StringComparison.OrdinalIgnoreCase)
                : (string?)a["number"] == (string?)reference["number"]);

    private IEnumerable<JsonObject> Connections() =>
        _bank["connections"]?.AsArray().OfType<JsonObject>() ?? Enumerable.Empty<JsonObject>();

    private JsonObject Connection(string id) =>
        Connections().FirstOrDefault(c => (string?)c["id"] == id) ?? throw new ServiceError(new Reply(HttpStatusCode.NotFound, null));

    private string Jwt(JsonObject payload)
    {
        var signingInput = Base64Helpers.UrlEncodeUnpadded(Encoding.UTF8.GetBytes("{\"alg\":\"HS256\",\"typ\":\"JWT\"}"))
                           + "." + Base64Helpers.UrlEncodeUnpadded(Encoding.UTF8.GetBytes(payload.ToJsonString()));
        return signingInput + "." + Base64Helpers.UrlEncodeUnpadded(HMACSHA256.HashData(_resultKey, Encoding.UTF8.GetBytes(signingInput)));
    }

    private static List<string> Strings(JsonNode? array) =>
        array?.AsArray().Select(v => (string?)v).OfType<string>().ToList() ?? new List<string>();

    private static Reply Ok(JsonNode json) => new(HttpStatusCode.OK, json);

    /// <summary>An error answer as the service words it: one property named after the error.</summary>
    private static Reply Error(HttpStatusCode status, string kind, JsonObject detail) =>
        new(status, new JsonObject { [kind] = detail });

    private static ServiceError TicketError(string code, string error) =>
        new(Error(HttpStatusCode.Unauthorized, "TicketError", new JsonObject { ["error"] = error, ["code"] = code }));

    private sealed record Reply(HttpStatusCode Status, JsonNode? Json)
    {
        public string? Html { get; init; }
        public string? Location { get; init; }
    }

    private sealed class ServiceError(Reply reply) : Exception
    {
        public Reply Reply { get; } = reply;
    }

    /// <summary>A service on its way to the result: which step it is at and what the steps have seen.</summary>
    private sealed class Flow(string id, string service, JsonObject connection, JsonObject ticket, JsonObject request)
    {
        public string Id { get; } = id;
        public string Service { get; } = service;
        public JsonObject Connection { get; } = connection;
        public JsonObject Ticket { get; } = ticket;
        public JsonObject Request { get; } = request;
        public int Step { get; set; }
        public int Polls { get; set; }
        public bool Approved { get; set; }
        public string? ReturnTo { get; set; }
    }
}
