/*
 * Loads and saves data files in one OneDrive folder by pairing a OneDriveClient with a token
 * function supplied by the caller. LoadAsync lists the folder, downloads every data file and
 * records each one with its item id and CTag. Uploads and deletes pass the access token straight
 * to the client, scoped by the folder id given at construction.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using calraFen.Cloud;

namespace calraFen.Storage
{
	/// <summary>
	/// <see cref="IStorageProvider"/> backed by a OneDrive folder.
	/// Requires a signed-in account: the token is obtained through
	/// <see cref="GetAccessTokenAsync"/> from the caller-supplied function,
	/// which throws <see cref="CloudSignInRequiredException"/> when there is
	/// no account.
	/// </summary>
	public class OneDriveStorageProvider : CloudFolderStorage
	{
		private readonly OneDriveClient _client;
		private readonly Func<Task<string?>> _getAccessToken;
		private readonly string _folderId;

		public OneDriveStorageProvider(OneDriveClient client, Func<Task<string?>> getAccessToken, string folderId)
		{
			this._client = client;
			this._getAccessToken = getAccessToken;
			this._folderId = folderId;
		}

		protected override async Task<string> GetAccessTokenAsync()
		{
			var token = await this._getAccessToken().ConfigureAwait(false);
			// A null token means there is no signed-in account, so the method throws instead of
			// returning null, and LoadAsync always works with a non-null token.
			return token ?? throw new CloudSignInRequiredException(CloudProvider.OneDrive);
		}

		public override async Task LoadAsync()
		{
			var token = await this.GetAccessTokenAsync();
			var items = await ListFolderAsync("OneDrive", () => this._client.ListChildrenAsync(this._folderId, token));
			// Only non-folder items whose names pass Global.IsDataFileName are kept, ordered
			// largest first before they are downloaded.
			var files = items
				.Where(i => !i.IsFolder && Global.IsDataFileName(i.Name))
				.OrderByDescending(i => i.Size)
				.ToList();

			var results = await DownloadAllAsync(files, item => item.Name, async item =>
			{
				// The item's direct download URL is tried first. When it is missing or that call
				// yields null, the file is downloaded by item id with the token.
				if (!string.IsNullOrEmpty(item.DownloadUrl))
				{
					var url = await this._client.DownloadByUrlAsync(item.DownloadUrl!);
					if (url != null)
						return url;
				}

				return await this._client.DownloadFileAsync(item.Id, token);
			});

			ThrowIfIncomplete("OneDrive", results
				.Where(r => r.Content == null)
				.Select(r => (r.Item.Name, r.Error)));

			// Results with null content were already handed to ThrowIfIncomplete, so this loop
			// takes content as non-null.
			foreach (var (item, content, _) in results)
				Remember(item.Name, content!, item.Id, item.CTag);
		}

		protected override Task<CloudUploadResult> UploadAsync(string name, byte[] content, string? remoteId, string? expectedVersion, bool createOnly, string accessToken)
		{
			// The remote id is not used: the file is addressed by folder id and name, and
			// expectedVersion and createOnly are passed on to the client.
			return this._client.UploadFileAsync(this._folderId, name, content, accessToken, expectedVersion, createOnly);
		}

		protected override Task<bool> DeleteAsync(string remoteId, string accessToken)
		{
			return this._client.DeleteFileAsync(remoteId, accessToken);
		}
	}
}
