using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace calraFen.Cloud {
  /// <summary>The children page in Graph's paging format, with the continuation link when more follow.</summary>
  public class GraphItemCollection {
    /// <summary>
    /// The list starts empty, so a page without "value" gives no items rather than null.
    /// </summary>
    [JsonPropertyName("value")]
    public List<GraphDriveItem> Value { get; set; } = new List<GraphDriveItem>();

    /// <summary>
    /// Absent on the last page, which leaves this null and ends the paging.
    /// </summary>
    [JsonPropertyName("@odata.nextLink")]
    public string NextLink { get; set; }
  }

  /// <summary>The folder facet of a driveItem; its presence is what makes an item a folder.</summary>
  public class GraphFolderFacet {
    [JsonPropertyName("childCount")]
    public int ChildCount { get; set; }
  }
}
