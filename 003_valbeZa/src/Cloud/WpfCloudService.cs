using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using calraFen.Cloud;
using calraFen.Storage;
using valbeZa.Storage;

namespace valbeZa.Cloud
{
    /// <summary>
    /// Connects the WPF application to cloud storage: sign-in, stored credentials and
    /// opening data folders in OneDrive or Google Drive.
    /// </summary>
    public class CloudStorageConnector : System.IDisposable
    {
        readonly WpfCloudTokenStore _store;
        readonly WpfCloudAuthService _auth;
        /// <summary>
        /// This one HttpClient is shared by the token store, the auth service and both drive
        /// clients, and Dispose releases it, so none of them may be used after this connector is
        /// disposed.
        /// </summary>
        readonly HttpClient _http = new HttpClient { Timeout = CloudConfig.RequestTimeout };

        public CloudStorageConnector() {
            _store = new WpfCloudTokenStore(_http,
                load: StorageBootstrap.LoadCloudTokens,
                save: StorageBootstrap.SaveCloudTokens);
            _auth = new WpfCloudAuthService(_http, _store);
            OneDrive = new OneDriveClient(_http) { AppSubfolder = null };
            Google = new GoogleDriveClient(_http);
        }

        public OneDriveClient OneDrive {
            get;
        }

        public GoogleDriveClient Google {
            get;
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="CloudStorageConnector"/> integration
        /// with the cloud is properly configured (a client or application ID is known). A
        /// provider the client is not registered for answers <c>False</c>, which is what
        /// lets the UI simply not show it.
        /// </summary>
        public static bool IsAvailable(CloudProvider provider) {
            return WpfCloudAuthService.IsAvailable(provider);
        }

        /// <summary>
        /// Gets the stored user credentials for a cloud storage.
        /// </summary>
        public CloudToken GetToken(CloudProvider provider) {
            return _store.GetToken(provider);
        }

        /// <summary>
        /// Returns a valid access token for cloud storage.
        /// </summary>
        public Task<string> GetAccessTokenAsync(CloudProvider provider) {
            return _store.GetValidAccessTokenAsync(provider);
        }

        /// <summary>
        /// Forget signed in user.
        /// </summary>
        public void SignOut(CloudProvider provider) {
            _store.ClearToken(provider);
        }

        /// <summary>
        /// Checks the state of access to the cloud storage.
        /// </summary>
        public Task<CloudAccess> CheckAccessAsync(CloudProvider provider) {
            return _store.CheckAccessAsync(provider);
        }

        /// <summary>
        /// Ensure that access to the cloud is granted.
        /// </summary>
        public async Task<bool> EnsureSignedInAsync(CloudProvider provider, CancellationToken cancel = default) {
            // Not configured: there is nothing to sign in to.
            if (!IsAvailable(provider))
                return false;

            switch (await _store.CheckAccessAsync(provider)) {
                // Access already granted
                case CloudAccess.Ready:
                    return true;

                // Provider not reachable
                case CloudAccess.Unreachable:
                    // When the provider is offline, this throws rather than starting a sign-in
                    // that could not complete.
                    throw new CloudUnreachableException(provider);

                default:
                    // No or expired credentials: sign in now
                    return await SignInAsync(provider, cancel);
            }
        }

        async Task<bool> SignInAsync(CloudProvider provider, CancellationToken cancel) {
            var tags = new System.Collections.Generic.Dictionary<string, string> { ["Provider"] = provider.ToString() };
            CloudToken token;
            try {
                token = await _auth.AuthenticateAsync(provider, cancel);
            } catch (OperationCanceledException) {
                AnalyticsHelper.Current.LogStorage("CloudSignIn", "Cancelled", tags, null);
                // Cancellation is logged, then rethrown so the caller still sees it, not a false
                // result.
                throw;
            }
            if (token == null)
                tags["Reason"] = _auth.LastFailure ?? "";
            AnalyticsHelper.Current.LogStorage("CloudSignIn", token != null ? "SignedIn" : "Failed", tags, null);
            return token != null;
        }

        /// <summary>
        /// Forgets the stored credentials of a sign-in whose folder access was refused.
        /// </summary>
        public void ForgetRefusedSignIn(CloudProvider provider) {
            // This has the same effect as SignOut. It is kept separate so callers can state why
            // the credentials are dropped.
            _store.ClearToken(provider);
        }

        public async Task<IFlushableStorage> OpenFolderAsync(
            CloudProvider provider, string folderId, Action<int, int> filesLoaded = null) {
            // A folder that cannot be resolved (null) ends the open with
            // InvalidOperationException, and no storage is created.
            folderId = await CloudDataFolder.ResolveAsync(provider, folderId, Google, () => GetAccessTokenAsync(provider))
                ?? throw new System.InvalidOperationException(
                    "Der Ordner in " + StorageBootstrap.ProviderName(provider) + " konnte nicht geöffnet werden.");
            // Any provider other than OneDrive gets Google Drive storage. A token delegate is
            // passed instead of a token, so the storage asks the store for an access token on each
            // use.
            CloudFolderStorage storage = provider != CloudProvider.OneDrive
                ? new GoogleDriveStorageProvider(Google, () => GetAccessTokenAsync(provider), folderId)
                : (CloudFolderStorage)new OneDriveStorageProvider(OneDrive, () => GetAccessTokenAsync(provider), folderId);
            // The handler is attached before LoadAsync so that progress reported during the
            // initial load reaches the caller.
            if (filesLoaded != null)
                storage.FilesLoaded += filesLoaded;
            await storage.LoadAsync();
            return storage;
        }

        public void Dispose() {
            _http.Dispose();
        }
    }

    /// <summary>
    /// Thrown when the cloud storage provider cannot be reached.
    /// </summary>
    public sealed class CloudUnreachableException : System.Exception
    {
        public CloudUnreachableException(CloudProvider provider)
            : base(string.Format(Properties.Resources.CloudOffline, StorageBootstrap.ProviderName(provider))) {
            Provider = provider;
        }

        public CloudProvider Provider {
            get;
        }
    }
}
