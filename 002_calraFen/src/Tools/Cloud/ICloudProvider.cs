using System;

namespace calraFen.Cloud {
  /// <summary>The result of an upload: the item's id, its version and whether it was refused as a conflict.</summary>
  public record CloudUploadResult(string ItemId, string Version, bool Conflict) {
    /// <summary>The usual failure results of a provider.</summary>
    public static readonly CloudUploadResult Failed = new CloudUploadResult(null, null, false);
    /// <summary>
    /// Conflicted also has no ItemId, so Succeeded is false; Conflict is what tells it apart from
    /// Failed.
    /// </summary>
    public static readonly CloudUploadResult Conflicted = new CloudUploadResult(null, null, true);

    /// <summary>
    /// Success rests on ItemId alone; Version may still be null.
    /// </summary>
    public bool Succeeded =>
      ItemId != null;
  }

  /// <summary>Thrown when the account of a provider needs a new login.</summary>
  public sealed class CloudSignInRequiredException : InvalidOperationException {
    public CloudSignInRequiredException(CloudProvider provider)
      : base($"Die Anmeldung bei {ProviderName(provider)} ist abgelaufen. Bitte melden Sie sich erneut an.") {
      Provider = provider;
    }

    public CloudProvider Provider { get; }

    /// <summary>
    /// Every provider other than OneDrive is named Google Drive.
    /// </summary>
    private static string ProviderName(CloudProvider provider) =>
      provider == CloudProvider.OneDrive ? "OneDrive" : "Google Drive";
  }
}
