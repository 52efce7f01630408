using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Threading.Tasks;

namespace calraFen.Cloud {
  /// <summary>
  /// The files of a folder in OneDrive, over Microsoft Graph: listing, downloading, uploading and
  /// deleting them.
  /// </summary>
  public class OneDriveClient {
    /// <summary>OneDrive's own name for the drive's application folder.</summary>
    private const string AppFolderId = "approot";

    private readonly HttpClient _http;

    public OneDriveClient(HttpClient http) {
      _http = http;
      ApiUrl = Global.Settings?.OneDriveApiUrl ?? CloudConfig.OneDriveApiUrl;
    }

    /// <summary>Where Microsoft Graph answers (the setting <see cref="calraFenSettings.OneDriveApiUrl"/>).</summary>
    public string ApiUrl { get; }

    /// <summary>
    /// A folder inside the application folder that holds the files instead of the application folder
    /// itself; null for the application folder.
    /// </summary>
    public string AppSubfolder { get; set; }

    /// <summary>Every item in the folder, all pages of the listing.</summary>
    public async Task<List<GraphDriveItem>> ListChildrenAsync(string folderId, string accessToken) {
      var items = new List<GraphDriveItem>();
      string url = Url(FolderPath(folderId) + "/children");
      while (url != null) {
        string page = url;
        using HttpResponseMessage resp = await _http.SendAsync(() => Request(HttpMethod.Get, page, accessToken));
        await resp.ThrowIfFailedAsync();
        GraphItemCollection collection = JsonSerializer.Deserialize<GraphItemCollection>(await resp.Content.ReadAsStringAsync())
          ?? throw new JsonException("The folder listing is empty.");
        items.AddRange(collection.Value);
        url = collection.NextLink;
      }
      return items;
    }

    /// <summary>The content behind an item's download address; null when the address no longer answers with it.</summary>
    public async Task<byte[]> DownloadByUrlAsync(string downloadUrl) {
      using HttpResponseMessage resp = await _http.SendAsync(() => new HttpRequestMessage(HttpMethod.Get, downloadUrl));
      return resp.IsSuccessStatusCode ? await resp.Content.ReadAsByteArrayAsync() : null;
    }

    /// <summary>The content of an item.</summary>
    public async Task<byte[]> DownloadFileAsync(string itemId, string accessToken) {
      using HttpResponseMessage resp = await _http.SendAsync(() => Request(HttpMethod.Get, Url(ItemPath(itemId) + "/content"), accessToken));
      await resp.ThrowIfFailedAsync();
      return await resp.Content.ReadAsByteArrayAsync();
    }

    /// <summary>
    /// Writes a file into the folder. With <paramref name="expectedVersion"/> the file is only replaced
    /// while its content is still of that version; with <paramref name="createOnly"/> only when no file
    /// of the name exists - otherwise the answer is a conflict.
    /// </summary>
    public async Task<CloudUploadResult> UploadFileAsync(string folderId, string name, byte[] content, string accessToken,
        string expectedVersion, bool createOnly) {
      string url = Url(UploadPath(folderId, name)) + (createOnly ? "?@microsoft.graph.conflictBehavior=fail" : "");
      using HttpResponseMessage resp = await _http.SendAsync(() => {
        HttpRequestMessage req = Request(HttpMethod.Put, url, accessToken);
        req.Content = new ByteArrayContent(content);
        req.Content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
        if (!string.IsNullOrEmpty(expectedVersion))
          req.Headers.TryAddWithoutValidation("If-Match", expectedVersion);
        return req;
      });
      if (resp.StatusCode == HttpStatusCode.PreconditionFailed || resp.StatusCode == HttpStatusCode.Conflict)
        return CloudUploadResult.Conflicted;
      await resp.ThrowIfFailedAsync();
      GraphDriveItem item = JsonSerializer.Deserialize<GraphDriveItem>(await resp.Content.ReadAsStringAsync());
      return item == null ? CloudUploadResult.Failed : new CloudUploadResult(item.Id, item.CTag, false);
    }

    /// <summary>Removes an item; false when it was not there.</summary>
    public async Task<bool> DeleteFileAsync(string itemId, string accessToken) {
      using HttpResponseMessage resp = await _http.SendAsync(() => Request(HttpMethod.Delete, Url(ItemPath(itemId)), accessToken));
      if (resp.StatusCode == HttpStatusCode.NotFound)
        return false;
      await resp.ThrowIfFailedAsync();
      return true;
    }

    private string Url(string path) => ApiUrl.TrimEnd('/') + "/" + path;

    private static HttpRequestMessage Request(HttpMethod method, string url, string accessToken) {
      var req = new HttpRequestMessage(method, url);
      req.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
      return req;
    }

    private static string ItemPath(string itemId) => "me/drive/items/" + Uri.EscapeDataString(itemId);

    private string FolderPath(string folderId) {
      if (folderId != AppFolderId)
        return ItemPath(folderId);
      return string.IsNullOrEmpty(AppSubfolder)
        ? "me/drive/special/approot"
        : "me/drive/special/approot:/" + Uri.EscapeDataString(AppSubfolder) + ":";
    }

    private string UploadPath(string folderId, string name) {
      string relative = Uri.EscapeDataString(name);
      if (folderId == AppFolderId && !string.IsNullOrEmpty(AppSubfolder))
        relative = Uri.EscapeDataString(AppSubfolder) + "/" + relative;
      string folder = folderId == AppFolderId ? "me/drive/special/approot" : ItemPath(folderId);
      return folder + ":/" + relative + ":/content";
    }
  }
}
