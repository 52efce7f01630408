using System.Text.Json.Serialization;

namespace calraFen.Cloud {
  /// <summary>A driveItem of Microsoft Graph: a file or a folder in OneDrive, as far as the program reads it.</summary>
  public class GraphDriveItem {
    [JsonPropertyName("id")]
    public string Id { get; set; } = "";

    [JsonPropertyName("name")]
    public string Name { get; set; } = "";

    [JsonPropertyName("size")]
    public long Size { get; set; }

    /// <summary>The version of the item's content: it changes with every change of the content.</summary>
    [JsonPropertyName("cTag")]
    public string CTag { get; set; }

    /// <summary>A short-lived address the content can be fetched from without signing in.</summary>
    [JsonPropertyName("@microsoft.graph.downloadUrl")]
    public string DownloadUrl { get; set; }

    [JsonPropertyName("folder")]
    public GraphFolderFacet Folder { get; set; }

    [JsonIgnore]
    public bool IsFolder => Folder != null;
  }
}
