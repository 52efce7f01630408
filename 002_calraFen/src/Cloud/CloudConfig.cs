using System;

namespace calraFen.Cloud {
  /// <summary>
  /// The application-wide constants for cloud synchronization: the providers' client ids, endpoints
  /// and scopes.
  /// </summary>
  public static class CloudConfig {

    private const string OneDriveReleaseClientId = "00000000-0000-0000-0000-000000000000";
    private const string GoogleReleaseClientIdDesktop = "YOUR_GOOGLE_DESKTOP_CLIENT_ID";
    private const string GoogleReleaseClientIdWeb = "YOUR_GOOGLE_WEB_CLIENT_ID";
    private const string OneDriveDebugClientId = "YOUR_ONEDRIVE_DEBUG_CLIENT_ID";
    private const string GoogleDebugClientIdDesktop = "YOUR_GOOGLE_DEBUG_DESKTOP_CLIENT_ID";
    private const string GoogleDebugClientIdWeb = "YOUR_GOOGLE_DEBUG_WEB_CLIENT_ID";

    /// <summary>
    /// Whether Google Drive is offered as a provider. While it is not, Google counts as not
    /// configured.
    /// </summary>
    public const bool GoogleDriveOffered = false;

    /// <summary>
    /// The folder the application owns in the account's drive.
    /// </summary>
    public const string DataFolderName = "calraFen";

    /// <summary>Where Microsoft Graph and the Google Drive API answer, unless the settings name another address.</summary>
    public const string OneDriveApiUrl = "https://graph.microsoft.com/v1.0/";
    /// <summary>
    /// Both base addresses end in a slash. Relative URI resolution would otherwise drop their last
    /// segment ("v1.0", "v3") when a relative path is combined with them.
    /// </summary>
    public const string GoogleDriveApiUrl = "https://www.googleapis.com/drive/v3/";

    /// <summary>The OneDrive sign-in and token endpoints.</summary>
    public const string OneDriveAuthEndpoint = "https://login.microsoftonline.com/common/oauth2/v2.0/authorize";
    /// <summary>
    /// The "common" tenant lets both personal and work or school Microsoft accounts sign in, rather
    /// than one organisation's accounts only.
    /// </summary>
    public const string OneDriveTokenEndpoint = "https://login.microsoftonline.com/common/oauth2/v2.0/token";

    /// <summary>
    /// The consent the application asks for: the application folder in the drive and offline_access.
    /// </summary>
    public const string OneDriveScopes = "Files.ReadWrite.AppFolder offline_access";

    /// <summary>
    /// OneDriveConfigured reads this field, not the private constants above, to decide whether
    /// OneDrive is offered.
    /// </summary>
    public static readonly string OneDriveClientId = "00000000-0000-0000-0000-000000000000";
    /// <summary>
    /// Even with real ids here, Google stays unconfigured while GoogleDriveOffered is false.
    /// </summary>
    public static readonly string GoogleClientIdDesktop = "YOUR_GOOGLE_DESKTOP_CLIENT_ID";
    public static readonly string GoogleClientIdWeb = "YOUR_GOOGLE_WEB_CLIENT_ID";

    /// <summary>The OAuth authority's endpoint the desktop application asks Google with.</summary>
    public const string GoogleAuthEndpoint = "https://accounts.google.com/o/oauth2/v2/auth";
    public const string GoogleTokenEndpoint = "https://oauth2.googleapis.com/token";

    /// <summary>
    /// The consent the desktop application asks with: only the files the application opened or created
    /// itself, not the whole drive, so the application can neither read nor list the user's other
    /// files.
    /// </summary>
    public const string GoogleScopes = "https://www.googleapis.com/auth/drive.file";

    /// <summary>The path of the redirect URI.</summary>
    public const string CallbackPath = "/auth";

    public static readonly TimeSpan RequestTimeout = TimeSpan.FromSeconds(30);

    private static string Prefer(string preferred, string fallback) =>
        IsPlaceholder(preferred) ? fallback : preferred;

    /// <summary>
    /// Null, empty, or anything beginning with "YOUR_" counts as unset, so an id left at such a
    /// value keeps its provider from being linked.
    /// </summary>
    private static bool IsPlaceholder(string value) =>
        string.IsNullOrEmpty(value) || value.StartsWith("YOUR_");

    /// <summary>OneDrive can be linked when a real client id is configured.</summary>
    public static bool OneDriveConfigured => !IsPlaceholder(OneDriveClientId);

    /// <summary>Google over the interactive browser flow, only while <see cref="GoogleDriveOffered"/>.</summary>
    public static bool GoogleDesktopConfigured => GoogleDriveOffered && !IsPlaceholder(GoogleClientIdDesktop);

    /// <summary>Google over the web client, only while <see cref="GoogleDriveOffered"/>.</summary>
    public static bool GoogleWebConfigured => GoogleDriveOffered && !IsPlaceholder(GoogleClientIdWeb);
  }
}
