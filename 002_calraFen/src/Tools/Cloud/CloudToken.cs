using System;
using System.Text.Json.Serialization;

namespace calraFen.Cloud {
  /// <summary>The tokens of a provider and their expiry date.</summary>
  public class CloudToken {
    /// <summary>Which provider the tokens are for.</summary>
    public CloudProvider Provider { get; set; }

    public string AccessToken { get; set; } = "";
    public string RefreshToken { get; set; } = "";
    public DateTime ExpiresAt { get; set; }

    /// <summary>
    /// This is computed, not stored. For example, ExpiresAt 12:00 counts as expired from 11:55 on.
    /// ExpiresAt is compared with UTC.
    /// </summary>
    [JsonIgnore]
    public bool IsExpired =>
      DateTime.UtcNow >= ExpiresAt.AddMinutes(-5);
  }
}
