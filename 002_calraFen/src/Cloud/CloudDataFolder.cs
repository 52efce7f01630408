using System;
using System.Threading.Tasks;

namespace calraFen.Cloud {
  /// <summary>
  /// The folder the data file lives in: a folder id already known, else OneDrive's application folder
  /// or, for Google Drive, the application's folder there, created when missing.
  /// </summary>
  public static class CloudDataFolder {

    /// <summary>
    /// Any provider other than OneDrive is handled as Google Drive. The OneDrive branch completes
    /// at once and never asks for a token.
    /// </summary>
    public static Task<string> ResolveAsync(CloudProvider provider, string folderId,
      GoogleDriveClient google, Func<Task<string>> getAccessToken) =>
      provider == CloudProvider.OneDrive
        ? Task.FromResult(OneDrive(folderId))
        : GoogleAsync(folderId, google, getAccessToken);

    /// <summary>The drive's application folder as OneDrive's own name for it, unless a folder id is known.</summary>
    public static string OneDrive(string folderId) =>
      string.IsNullOrEmpty(folderId) ? "approot" : folderId;

    /// <summary>
    /// The known folder id, else the application's folder, looked up or created; null when no access
    /// token is available.
    /// </summary>
    public static async Task<string> GoogleAsync(string folderId, GoogleDriveClient google,
      Func<Task<string>> getAccessToken) {
      // A folder id already known is returned without fetching a token, so no network call is
      // made.
      if (!string.IsNullOrEmpty(folderId))
        return folderId;

      // A token is fetched only when the folder has to be looked up or created.
      string accessToken = await getAccessToken();
      return accessToken == null
        ? null
        : await google.GetOrCreateAppFolderAsync(accessToken);
    }
  }
}
