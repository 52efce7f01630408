using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;

namespace calraFen.Cloud {
  /// <summary>
  /// The application's folder in Google Drive and its files, over the Drive API (version 3): listing,
  /// downloading, uploading and deleting them.
  /// </summary>
  public class GoogleDriveClient {
    private const string FolderMimeType = "application/vnd.google-apps.folder";

    private readonly HttpClient _http;

    public GoogleDriveClient(HttpClient http) {
      _http = http;
      ApiUrl = Global.Settings?.GoogleDriveApiUrl ?? CloudConfig.GoogleDriveApiUrl;
    }

    /// <summary>Where the Drive API answers (the setting <see cref="calraFenSettings.GoogleDriveApiUrl"/>).</summary>
    public string ApiUrl { get; }

    /// <summary>
    /// The id of the folder <see cref="CloudConfig.DataFolderName"/> in the drive: the one there, or a
    /// new one when there is none.
    /// </summary>
    public async Task<string> GetOrCreateAppFolderAsync(string accessToken) {
      string query = $"name = '{CloudConfig.DataFolderName}' and mimeType = '{FolderMimeType}' and trashed = false";
      string listUrl = Url("files") + "?q=" + Uri.EscapeDataString(query) + "&spaces=drive&fields=files(id)";
      using (HttpResponseMessage resp = await _http.SendAsync(() => Request(HttpMethod.Get, listUrl, accessToken))) {
        await resp.ThrowIfFailedAsync();
        using JsonDocument found = JsonDocument.Parse(await resp.Content.ReadAsStringAsync());
        if (found.RootElement.TryGetProperty("files", out JsonElement files)) {
          foreach (JsonElement file in files.EnumerateArray()) {
            if (file.TryGetProperty("id", out JsonElement id) && id.GetString() is { Length: > 0 } folderId)
              return folderId;
          }
        }
      }

      string body = JsonSerializer.Serialize(new { name = CloudConfig.DataFolderName, mimeType = FolderMimeType });
      using (HttpResponseMessage resp = await _http.SendAsync(() => {
        HttpRequestMessage req = Request(HttpMethod.Post, Url("files") + "?fields=id", accessToken);
        req.Content = new StringContent(body, Encoding.UTF8, "application/json");
        return req;
      })) {
        await resp.ThrowIfFailedAsync();
        using JsonDocument created = JsonDocument.Parse(await resp.Content.ReadAsStringAsync());
        return created.RootElement.GetProperty("id").GetString();
      }
    }

    /// <summary>Every file in the folder, all pages of the listing.</summary>
    public async Task<List<GoogleDriveFile>> ListFilesAsync(string folderId, string accessToken) {
      var files = new List<GoogleDriveFile>();
      string query = $"'{folderId}' in parents and trashed = false";
      string pageToken = null;
      do {
        string url = Url("files") + "?q=" + Uri.EscapeDataString(query) + "&spaces=drive&pageSize=1000"
          + "&fields=" + Uri.EscapeDataString("nextPageToken,files(id,name,size,version,mimeType)")
          + (pageToken == null ? "" : "&pageToken=" + Uri.EscapeDataString(pageToken));
        using HttpResponseMessage resp = await _http.SendAsync(() => Request(HttpMethod.Get, url, accessToken));
        await resp.ThrowIfFailedAsync();
        GoogleDriveFileList page = JsonSerializer.Deserialize<GoogleDriveFileList>(await resp.Content.ReadAsStringAsync())
          ?? throw new JsonException("The folder listing is empty.");
        files.AddRange(page.Files);
        pageToken = page.NextPageToken;
      } while (pageToken != null);
      return files;
    }

    /// <summary>The content of a file.</summary>
    public async Task<byte[]> DownloadFileAsync(string fileId, string accessToken) {
      using HttpResponseMessage resp = await _http.SendAsync(() =>
        Request(HttpMethod.Get, Url("files/" + Uri.EscapeDataString(fileId)) + "?alt=media", accessToken));
      await resp.ThrowIfFailedAsync();
      return await resp.Content.ReadAsByteArrayAsync();
    }

    /// <summary>
    /// Writes a file into the folder: the file <paramref name="remoteId"/> when it is known, while it is still
    /// of <paramref name="expectedVersion"/>; else a new one, with <paramref name="createOnly"/> only while the
    /// folder holds no file of the name. Otherwise the answer is a conflict.
    /// </summary>
    public async Task<CloudUploadResult> UploadFileAsync(string folderId, string name, byte[] content, string accessToken,
        string remoteId, string expectedVersion, bool createOnly) {
      if (remoteId == null) {
        GoogleDriveFile existing = (await ListFilesAsync(folderId, accessToken))
          .Find(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
        if (existing != null && createOnly)
          return CloudUploadResult.Conflicted;
        remoteId = existing?.Id;
      }
      else if (expectedVersion != null) {
        using HttpResponseMessage check = await _http.SendAsync(() =>
          Request(HttpMethod.Get, Url("files/" + Uri.EscapeDataString(remoteId)) + "?fields=id,version", accessToken));
        if (check.StatusCode == System.Net.HttpStatusCode.NotFound)
          return CloudUploadResult.Conflicted;
        await check.ThrowIfFailedAsync();
        GoogleDriveFile current = JsonSerializer.Deserialize<GoogleDriveFile>(await check.Content.ReadAsStringAsync());
        if (current?.Version != expectedVersion)
          return CloudUploadResult.Conflicted;
      }

      using HttpResponseMessage resp = await _http.SendAsync(() => remoteId == null
        ? Create(folderId, name, content, accessToken)
        : Update(remoteId, content, accessToken));
      await resp.ThrowIfFailedAsync();
      GoogleDriveFile written = JsonSerializer.Deserialize<GoogleDriveFile>(await resp.Content.ReadAsStringAsync());
      return written == null ? CloudUploadResult.Failed : new CloudUploadResult(written.Id, written.Version, false);
    }

    /// <summary>Removes a file; false when it was not there.</summary>
    public async Task<bool> DeleteFileAsync(string fileId, string accessToken) {
      using HttpResponseMessage resp = await _http.SendAsync(() =>
        Request(HttpMethod.Delete, Url("files/" + Uri.EscapeDataString(fileId)), accessToken));
      if (resp.StatusCode == System.Net.HttpStatusCode.NotFound)
        return false;
      await resp.ThrowIfFailedAsync();
      return true;
    }

    // A new file: its name and folder and its content in one request.
    private HttpRequestMessage Create(string folderId, string name, byte[] content, string accessToken) {
      HttpRequestMessage req = Request(HttpMethod.Post, UploadUrl("files") + "?uploadType=multipart&fields=id,version", accessToken);
      var body = new MultipartContent("related");
      body.Add(new StringContent(JsonSerializer.Serialize(new { name, parents = new[] { folderId } }), Encoding.UTF8, "application/json"));
      var data = new ByteArrayContent(content);
      data.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
      body.Add(data);
      req.Content = body;
      return req;
    }

    // The new content of a file.
    private HttpRequestMessage Update(string fileId, byte[] content, string accessToken) {
      HttpRequestMessage req = Request(HttpMethod.Patch,
        UploadUrl("files/" + Uri.EscapeDataString(fileId)) + "?uploadType=media&fields=id,version", accessToken);
      req.Content = new ByteArrayContent(content);
      req.Content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
      return req;
    }

    private string Url(string path) => ApiUrl.TrimEnd('/') + "/" + path;

    // Content goes to the API's upload address: ".../upload/drive/v3/" beside ".../drive/v3/".
    private string UploadUrl(string path) {
      string api = ApiUrl.TrimEnd('/');
      int drive = api.LastIndexOf("/drive/", StringComparison.Ordinal);
      return api.Substring(0, drive) + "/upload" + api.Substring(drive) + "/" + path;
    }

    private static HttpRequestMessage Request(HttpMethod method, string url, string accessToken) {
      var req = new HttpRequestMessage(method, url);
      req.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
      return req;
    }
  }

  /// <summary>A file of Google Drive, as far as the program reads it.</summary>
  public class GoogleDriveFile {
    [JsonPropertyName("id")]
    public string Id { get; set; } = "";

    [JsonPropertyName("name")]
    public string Name { get; set; } = "";

    [JsonPropertyName("mimeType")]
    public string MimeType { get; set; } = "";

    [JsonPropertyName("size")]
    [JsonNumberHandling(JsonNumberHandling.AllowReadingFromString)]
    public long Size { get; set; }

    /// <summary>The file's version: it grows with every change of the file.</summary>
    [JsonPropertyName("version")]
    public string Version { get; set; }

    [JsonIgnore]
    public bool IsFolder => MimeType == "application/vnd.google-apps.folder";
  }

  /// <summary>A page of a listing, with the token of the next page when more follow.</summary>
  public class GoogleDriveFileList {
    [JsonPropertyName("files")]
    public List<GoogleDriveFile> Files { get; set; } = new List<GoogleDriveFile>();

    [JsonPropertyName("nextPageToken")]
    public string NextPageToken { get; set; }
  }
}
