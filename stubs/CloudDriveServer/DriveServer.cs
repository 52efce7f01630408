// Stands in for the OneDrive (Microsoft Graph) and Google Drive servers, which cannot be reached from here:
// it answers, on 127.0.0.1, the requests the program's OneDriveClient and GoogleDriveClient send, from the
// files uploaded to it, and keeps them in memory.
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace CloudDriveServer;

/// <summary>
/// A drive on 127.0.0.1: Microsoft Graph's driveItem requests under <see cref="GraphUrl"/> (the application
/// folder <c>approot</c>, items by id and by path, listing, content, upload with <c>If-Match</c> and
/// <c>conflictBehavior=fail</c>, deletion, download addresses) and Google Drive's file search, folder
/// creation, its file listing by folder, download, upload (new files as multipart, new content as media) and
/// deletion under <see cref="GoogleUrl"/> and its upload address. Every request but a download address must carry the bearer token
/// the server was started with.
/// </summary>
public sealed class DriveServer : IDisposable
{
    private const string AppFolderId = "approot";
    private const string GoogleRootId = "root";

    private readonly HttpListener listener = new();
    private readonly string accessToken;
    private readonly object gate = new();
    private readonly Dictionary<string, Item> items = new(StringComparer.Ordinal);
    private readonly Task loop;
    private int nextId;

    public DriveServer(string accessToken)
    {
        this.accessToken = accessToken;
        items[AppFolderId] = new Item(AppFolderId, "approot", null, true);
        items[GoogleRootId] = new Item(GoogleRootId, "My Drive", null, true);

        int port = FreePort();
        BaseUrl = $"http://127.0.0.1:{port}/";
        listener.Prefixes.Add(BaseUrl);
        listener.Start();
        loop = Task.Run(ServeAsync);
    }

    /// <summary>The server's address.</summary>
    public string BaseUrl { get; }

    /// <summary>Where the Microsoft Graph requests go.</summary>
    public string GraphUrl => BaseUrl + "graph/v1.0/";

    /// <summary>Where the Google Drive requests go.</summary>
    public string GoogleUrl => BaseUrl + "drive/v3/";

    public void Dispose()
    {
        listener.Close();
        try
        {
            loop.Wait(TimeSpan.FromSeconds(5));
        }
        catch (AggregateException)
        {
            // the listener was closed under a request
        }
    }

    private static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    private async Task ServeAsync()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await listener.GetContextAsync();
            }
            catch (Exception exc) when (exc is HttpListenerException or ObjectDisposedException or InvalidOperationException)
            {
                return;
            }

            try
            {
                Answer(context);
            }
            catch (Exception exc) when (exc is HttpListenerException or IOException)
            {
                // the client went away
            }
            finally
            {
                context.Response.Close();
            }
        }
    }

    private void Answer(HttpListenerContext context)
    {
        HttpListenerRequest request = context.Request;
        string path = request.Url!.AbsolutePath.TrimStart('/');
        lock (gate)
        {
            if (path.StartsWith("download/", StringComparison.Ordinal))
            {
                // Download addresses here never expire and need no token, whereas Microsoft
                // Graph's download addresses need no token but stay valid only for a short time.
                Download(context.Response, Uri.UnescapeDataString(path["download/".Length..]));
                return;
            }

            if (request.Headers["Authorization"] != "Bearer " + accessToken)
            {
                Send(context.Response, 401, new JsonObject { ["error"] = new JsonObject { ["code"] = "InvalidAuthenticationToken" } });
                return;
            }

            if (path.StartsWith("graph/v1.0/", StringComparison.Ordinal))
            {
                Graph(request, context.Response, path["graph/v1.0/".Length..]);
            }
            else if (path == "drive/v3/files")
            {
                Google(request, context.Response);
            }
            else if (path.StartsWith("drive/v3/files/", StringComparison.Ordinal))
            {
                GoogleFile(request, context.Response, Uri.UnescapeDataString(path["drive/v3/files/".Length..]));
            }
            else if (path == "upload/drive/v3/files" && request.HttpMethod == "POST")
            {
                GoogleCreate(request, context.Response);
            }
            else if (path.StartsWith("upload/drive/v3/files/", StringComparison.Ordinal) && request.HttpMethod == "PATCH")
            {
                GoogleUpdate(request, context.Response, Uri.UnescapeDataString(path["upload/drive/v3/files/".Length..]));
            }
            else
            {
                Send(context.Response, 404, null);
            }
        }
    }

    private void Download(HttpListenerResponse response, string id)
    {
        if (items.TryGetValue(id, out Item? item) && !item.IsFolder)
        {
            SendBytes(response, item.Content);
        }
        else
        {
            Send(response, 404, null);
        }
    }

    // me/drive/special/approot or me/drive/items/{id}, then :/relative/path: and /children or /content
    private static readonly Regex GraphPath = new(
        @"^me/drive/(?:special/(?<id>approot)|items/(?<id>[^/:]+))(?::/(?<path>[^:]*):)?(?<op>/children|/content)?$");

    private void Graph(HttpListenerRequest request, HttpListenerResponse response, string path)
    {
        Match match = GraphPath.Match(path);
        if (!match.Success || !items.TryGetValue(Uri.UnescapeDataString(match.Groups["id"].Value), out Item? start))
        {
            Send(response, 404, null);
            return;
        }

        string[] names = match.Groups["path"].Success
            ? match.Groups["path"].Value.Split('/', StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToArray()
            : [];
        string op = match.Groups["op"].Value;

        if (request.HttpMethod == "PUT" && op == "/content")
        {
            Upload(request, response, start, names);
            return;
        }

        Item? item = Resolve(start, names);
        if (item is null)
        {
            Send(response, 404, null);
            return;
        }

        switch (request.HttpMethod, op)
        {
            case ("GET", "/children"):
                // All children come back in one answer without an @odata.nextLink in this stub,
                // while Microsoft Graph splits long listings into pages that have to be followed.
                var value = new JsonArray(Children(item).Select(ToJson).ToArray<JsonNode?>());
                Send(response, 200, new JsonObject { ["value"] = value });
                break;
            case ("GET", "/content"):
                SendBytes(response, item.Content);
                break;
            case ("GET", ""):
                Send(response, 200, ToJson(item));
                break;
            case ("DELETE", ""):
                // The item and everything under it are removed for good in this stub, whereas
                // Microsoft Graph moves a deleted item to the recycle bin.
                Delete(item);
                Send(response, 204, null);
                break;
            default:
                Send(response, 405, null);
                break;
        }
    }

    private void Upload(HttpListenerRequest request, HttpListenerResponse response, Item start, string[] names)
    {
        if (names.Length == 0)
        {
            Send(response, 400, null);
            return;
        }

        Item folder = start;
        foreach (string name in names[..^1])
        {
            folder = Child(folder, name) ?? Add(new Item(NewId(), name, folder.Id, true));
        }

        Item? existing = Child(folder, names[^1]);
        string? ifMatch = request.Headers["If-Match"];
        if (existing is not null && request.QueryString["@microsoft.graph.conflictBehavior"] == "fail")
        {
            Send(response, 409, new JsonObject { ["error"] = new JsonObject { ["code"] = "nameAlreadyExists" } });
            return;
        }
        if (ifMatch is not null && (existing is null || (ifMatch != existing.CTag && ifMatch != existing.ETag)))
        {
            Send(response, 412, new JsonObject { ["error"] = new JsonObject { ["code"] = "resourceModified" } });
            return;
        }

        using var body = new MemoryStream();
        request.InputStream.CopyTo(body);
        Item item = existing ?? Add(new Item(NewId(), names[^1], folder.Id, false));
        item.Content = body.ToArray();
        item.Version++;
        Send(response, existing is null ? 201 : 200, ToJson(item));
    }

    private void Google(HttpListenerRequest request, HttpListenerResponse response)
    {
        if (request.HttpMethod == "GET")
        {
            // Only the name, mimeType and "in parents" terms of the query are read, and they are
            // treated as if joined by "and". Other terms, such as trashed or "not" and "or", are
            // ignored, and every match comes in one answer with no nextPageToken. Google Drive
            // evaluates its full query language and pages its results.
            string query = request.QueryString["q"] ?? "";
            string? name = Regex.Match(query, @"name\s*=\s*'([^']*)'") is { Success: true } n ? n.Groups[1].Value : null;
            string? mimeType = Regex.Match(query, @"mimeType\s*=\s*'([^']*)'") is { Success: true } m ? m.Groups[1].Value : null;
            string? parent = Regex.Match(query, @"'([^']*)'\s+in\s+parents") is { Success: true } p ? p.Groups[1].Value : null;
            var found = items.Values.Where(i => i.Id != AppFolderId && i.Id != GoogleRootId
                    && (name is null || i.Name == name) && (mimeType is null || i.MimeType == mimeType)
                    && (parent is null || i.ParentId == parent))
                .OrderBy(i => i.Name, StringComparer.Ordinal)
                .Select(i => (JsonNode?)GoogleJson(i));
            Send(response, 200, new JsonObject { ["files"] = new JsonArray(found.ToArray()) });
        }
        else if (request.HttpMethod == "POST")
        {
            using var reader = new StreamReader(request.InputStream, Encoding.UTF8);
            JsonNode? body = JsonNode.Parse(reader.ReadToEnd());
            string mimeType = body?["mimeType"]?.GetValue<string>() ?? "application/octet-stream";
            // The new item always goes under the root here because a parents list in the body is
            // ignored, unlike Google Drive, which places the file in the folders given.
            var item = Add(new Item(NewId(), body?["name"]?.GetValue<string>() ?? "", GoogleRootId,
                mimeType == "application/vnd.google-apps.folder") { MimeType = mimeType });
            Send(response, 200, new JsonObject { ["id"] = item.Id });
        }
        else
        {
            Send(response, 405, null);
        }
    }

    private void GoogleFile(HttpListenerRequest request, HttpListenerResponse response, string id)
    {
        if (!items.TryGetValue(id, out Item? item) || id == AppFolderId || id == GoogleRootId)
        {
            Send(response, 404, null);
        }
        else if (request.HttpMethod == "GET" && request.QueryString["alt"] == "media")
        {
            SendBytes(response, item.Content);
        }
        else if (request.HttpMethod == "GET")
        {
            Send(response, 200, GoogleJson(item));
        }
        else if (request.HttpMethod == "DELETE")
        {
            Delete(item);
            Send(response, 204, null);
        }
        else
        {
            Send(response, 405, null);
        }
    }

    // multipart/related: the file's metadata as JSON, then its content
    private void GoogleCreate(HttpListenerRequest request, HttpListenerResponse response)
    {
        string boundary = Regex.Match(request.ContentType ?? "", "boundary=\"?([^\";]+)").Groups[1].Value;
        using var body = new MemoryStream();
        request.InputStream.CopyTo(body);
        List<byte[]> parts = Parts(body.ToArray(), boundary);
        if (boundary.Length == 0 || parts.Count != 2)
        {
            Send(response, 400, null);
            return;
        }

        JsonNode? metadata = JsonNode.Parse(Encoding.UTF8.GetString(parts[0]));
        string parent = metadata?["parents"]?[0]?.GetValue<string>() ?? GoogleRootId;
        // The metadata's mimeType is ignored and the file is always stored as
        // application/octet-stream, whereas Google Drive keeps the mimeType given in the metadata.
        var item = Add(new Item(NewId(), metadata?["name"]?.GetValue<string>() ?? "", parent, false) { MimeType = "application/octet-stream" });
        item.Content = parts[1];
        Send(response, 200, GoogleJson(item));
    }

    private void GoogleUpdate(HttpListenerRequest request, HttpListenerResponse response, string id)
    {
        if (!items.TryGetValue(id, out Item? item) || item.IsFolder)
        {
            Send(response, 404, null);
            return;
        }

        using var body = new MemoryStream();
        request.InputStream.CopyTo(body);
        item.Content = body.ToArray();
        item.Version++;
        Send(response, 200, GoogleJson(item));
    }

    // The bodies of the parts, without their headers.
    private static List<byte[]> Parts(byte[] body, string boundary)
    {
        var parts = new List<byte[]>();
        byte[] delimiter = Encoding.ASCII.GetBytes("--" + boundary);
        byte[] headerEnd = Encoding.ASCII.GetBytes("\r\n\r\n");
        int start = body.AsSpan().IndexOf(delimiter);
        while (start >= 0)
        {
            int partStart = start + delimiter.Length;
            int next = body.AsSpan(partStart).IndexOf(delimiter);
            if (next < 0)
            {
                break;
            }
            next += partStart;
            int content = body.AsSpan(partStart, next - partStart).IndexOf(headerEnd);
            if (content >= 0)
            {
                int from = partStart + content + headerEnd.Length;
                int to = next - 2; // the line break before the delimiter
                parts.Add(body[from..Math.Max(from, to)]);
            }
            start = next;
        }
        return parts;
    }

    private static JsonObject GoogleJson(Item item) => new()
    {
        ["id"] = item.Id,
        ["name"] = item.Name,
        ["mimeType"] = item.MimeType,
        ["size"] = item.Content.Length.ToString(System.Globalization.CultureInfo.InvariantCulture),
        ["version"] = item.Version.ToString(System.Globalization.CultureInfo.InvariantCulture),
    };

    private Item? Resolve(Item start, IEnumerable<string> names)
    {
        Item? item = start;
        foreach (string name in names)
        {
            item = item is null ? null : Child(item, name);
        }
        return item;
    }

    private IEnumerable<Item> Children(Item folder) => items.Values.Where(i => i.ParentId == folder.Id).OrderBy(i => i.Name, StringComparer.Ordinal);

    private Item? Child(Item folder, string name)
        => items.Values.FirstOrDefault(i => i.ParentId == folder.Id && string.Equals(i.Name, name, StringComparison.OrdinalIgnoreCase));

    private Item Add(Item item)
    {
        items[item.Id] = item;
        return item;
    }

    private void Delete(Item item)
    {
        foreach (Item child in Children(item).ToList())
        {
            Delete(child);
        }
        items.Remove(item.Id);
    }

    private string NewId() => "item" + (++nextId).ToString(System.Globalization.CultureInfo.InvariantCulture);

    private JsonObject ToJson(Item item)
    {
        var json = new JsonObject
        {
            ["id"] = item.Id,
            ["name"] = item.Name,
            ["size"] = item.Content.Length,
            ["eTag"] = item.ETag,
            ["cTag"] = item.CTag,
        };
        if (item.IsFolder)
        {
            json["folder"] = new JsonObject { ["childCount"] = Children(item).Count() };
        }
        else
        {
            json["file"] = new JsonObject();
            json["@microsoft.graph.downloadUrl"] = BaseUrl + "download/" + Uri.EscapeDataString(item.Id);
        }
        return json;
    }

    private static void Send(HttpListenerResponse response, int status, JsonNode? body)
    {
        response.StatusCode = status;
        if (body is null)
        {
            return;
        }
        byte[] bytes = Encoding.UTF8.GetBytes(body.ToJsonString());
        response.ContentType = "application/json";
        response.ContentLength64 = bytes.Length;
        response.OutputStream.Write(bytes);
    }

    private static void SendBytes(HttpListenerResponse response, byte[] content)
    {
        response.StatusCode = 200;
        response.ContentType = "application/octet-stream";
        response.ContentLength64 = content.Length;
        response.OutputStream.Write(content);
    }

    private sealed class Item(string id, string name, string? parentId, bool isFolder)
    {
        public string Id { get; } = id;
        public string Name { get; } = name;
        public string? ParentId { get; } = parentId;
        public bool IsFolder { get; } = isFolder;
        public string MimeType { get; init; } = "";
        public byte[] Content { get; set; } = [];
        public int Version { get; set; } = 1;
        public string CTag => $"\"c:{{{Id}}},{Version}\"";
        public string ETag => $"\"{{{Id}}},{Version}\"";
    }
}
