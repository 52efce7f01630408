using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using calraFen.Cloud;

namespace calraFen.Storage
{
	// File operations on a folder at a cloud provider: the files are held in memory
	// and sent to the provider when the storage is flushed.
	public abstract class CloudFolderStorage : IStorageProvider, IFlushableStorage
	{
		/// <summary>
		/// At most twelve downloads run at the same time.
		/// </summary>
		protected const int ParallelDownloads = 12;
		/// <summary>
		/// Three attempts in all, with pauses of one and two seconds between them.
		/// </summary>
		protected const int DownloadAttempts = 3;

		// Reads the files of the remote folder into memory.
		public abstract Task LoadAsync();

		// Obtains an access token for the provider.
		protected abstract Task<string> GetAccessTokenAsync();

		// Sends a single file up. remoteId/expectedVersion identify the copy that was
		// known there; createOnly is set when it did not exist yet, so that a name
		// used concurrently on another device is noticed.
		protected abstract Task<CloudUploadResult> UploadAsync(string name, byte[] content,
			string remoteId, string expectedVersion, bool createOnly, string accessToken);

		// Removes a file from the remote folder. False when the file was not there.
		protected abstract Task<bool> DeleteAsync(string remoteId, string accessToken);

		/// <summary>
		/// Each entry owns the bytes last stored; a write replaces the array, never fills it in
		/// place.
		/// </summary>
		protected sealed class CachedFile
		{
			public byte[] Content = System.Array.Empty<byte>();
			// How the copy in the remote folder was found; null while it is not known.
			public string RemoteId;
			public string Version;
			/// <summary>
			/// The content has not reached the provider yet.
			/// </summary>
			public bool Dirty;
			// Next upload takes the name on the provider back by force.
			public bool Overwrite;

			// From this device only: whether the name exists at all is not known yet.
			public bool IsNew => RemoteId == null && Version == null && !Overwrite;
		}

		/// <summary>
		/// Names that differ only in case are the same file.
		/// </summary>
		private readonly Dictionary<string, CachedFile> _files
			= new Dictionary<string, CachedFile>(System.StringComparer.OrdinalIgnoreCase);

		// Removed here but not yet at the provider, with the identity it was known under.
		private readonly Dictionary<string, string> _deleted
			= new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);

		// One flush at a time: the version of a file must not be read again while an
		// upload of the same file is still in flight.
		private readonly SemaphoreSlim _flushLock = new SemaphoreSlim(1, 1);

		// Whether there is anything that the last flush could not deliver.
		public bool HasDirtyFiles => _deleted.Count > 0 || _files.Values.Any(f => f.Dirty);

		// Whether a change or deletion of the named file has not reached the provider yet.
		public bool IsPending(string path)
		{
			// Only the file name counts; any folder in the path is ignored.
			string name = FileName(path);
			return _deleted.ContainsKey(name)
				|| (_files.TryGetValue(name, out CachedFile file) && file.Dirty);
		}

		// Raised when files are changed or deleted locally and after each flush.
		public event System.Action PendingChanged;

		// Keeps a copy just read from the provider.
		protected void Remember(string name, byte[] content, string remoteId, string version)
			=> _files[name] = new CachedFile { Content = content, RemoteId = remoteId, Version = version };

		// Tries a download again on an error, with growing pauses: the provider's
		// servers fail occasionally on their own.
		protected static async Task<(byte[] content, System.Exception error)> DownloadAsync(
			string name, System.Func<Task<byte[]>> download)
		{
			System.Exception error = null;
			for (int attempt = 1; attempt <= DownloadAttempts; attempt++)
			{
				try
				{
					// An answer without content counts as a failure and is tried again.
					if (await download() is byte[] content)
						return (content, null);
					error = new System.Net.Http.HttpRequestException(name + ": the provider answered without the file.");
				}
				catch (System.Exception exc) when (!(exc is System.OutOfMemoryException))
				{
					error = exc;
				}
				// No pause after the last attempt.
				if (attempt < DownloadAttempts)
					await CloudHttp.Delay(System.TimeSpan.FromSeconds(attempt));
			}
			return (null, error);
		}

		// How many account files were downloaded so far out of how many there will be.
		public event System.Action<int, int> FilesLoaded;

		// Downloads several files at once.
		// One file failing does not fail the others; each item carries its own error.
		protected async Task<(T Item, byte[] Content, System.Exception Error)[]> DownloadAllAsync<T>(
			System.Collections.Generic.IReadOnlyList<T> items,
			System.Func<T, string> name,
			System.Func<T, Task<byte[]>> download)
		{
			int done = 0;
			// Only account files are counted, matching the increments below, so done ends at
			// total.
			int total = items.Count(item => Global.IsAccountFileName(name(item)));
			FilesLoaded?.Invoke(0, total);
			return await CloudHttp.ForEachLimitedAsync(items, ParallelDownloads, async item =>
			{
				var (content, error) = await DownloadAsync(name(item), () => download(item));
				// Only account files count towards the progress.
				if (Global.IsAccountFileName(name(item)))
					FilesLoaded?.Invoke(Interlocked.Increment(ref done), total);
				return (item, content, error);
			});
		}

		protected static async Task<System.Collections.Generic.IReadOnlyList<T>> ListFolderAsync<T>(
			string providerName, System.Func<Task<System.Collections.Generic.List<T>>> list)
		{
			try
			{
				return await list();
			}
			catch (System.Exception exc) when (exc is HttpRequestException || exc is JsonException)
			{
				// The server failed or the answer could not be read: the folder may well
				// exist. Going on from here would treat the account as present but empty.
				throw new StorageLoadException(System.Array.Empty<string>(),
					"Der Ordner in " + providerName + " konnte nicht gelesen werden. " +
					"Bitte versuchen Sie es später erneut.", exc);
			}
		}

		protected static void ThrowIfIncomplete(string providerName,
			System.Collections.Generic.IEnumerable<(string item, System.Exception failure)> failed)
		{
			var list = failed.ToList();
			if (list.Count == 0)
				return;
			// Items without an exception are left out; when none has one, there is no inner
			// exception.
			var errors = list.Select(f => f.failure).OfType<System.Exception>().ToList();
			throw new StorageLoadException(list.Select(f => f.item),
				list.Count == 1
					? list[0].item + " konnte nicht aus " + providerName + " geladen werden. Bitte versuchen Sie es später erneut."
					: $"{list.Count} Dateien konnten nicht aus {providerName} geladen werden. Bitte versuchen Sie es später erneut.",
				errors.Count == 0 ? null : new System.AggregateException(errors));
		}

		public async Task FlushAsync()
		{
			await _flushLock.WaitAsync();
			try
			{
				string accessToken = await GetAccessTokenAsync();
				System.Exception failure = null;
				var conflicts = new System.Collections.Generic.List<string>();
				// Deletions go first, over a copy because entries are removed while iterating; one
				// failure does not stop the rest, and only the first is kept.
				foreach (var (name, identity) in _deleted.ToList())
				{
					try
					{
						// False means the file was no longer in the remote folder: gone either way.
						await DeleteAsync(identity, accessToken);
						// Removed only once the provider answered, so a failed deletion is tried
						// again on the next flush.
						_deleted.Remove(name);
					}
					catch (System.Exception exc)
					{
						if (failure == null)
							failure = exc;
					}
				}
				// A copy, because Store and DeleteFile can change the dictionary while an upload
				// is awaited.
				foreach (var (name, file) in _files.Where(f => f.Value.Dirty).ToList())
				{
					try
					{
						// The array sent is kept by reference: a write during the upload stores a
						// new array, which keeps the file dirty.
						byte[] sent = file.Content;
						var result = await UploadAsync(name, sent,
							file.RemoteId, file.Version, file.IsNew, accessToken);
						if (result.Conflict)
						{
							// Changed on another device in the meantime: leaving it dirty
							// makes the next flush stop before that device's copy is lost.
							conflicts.Add(name);
						}
						else if (result.Succeeded)
						{
							file.RemoteId = result.ItemId;
							file.Version = result.Version;
							file.Overwrite = false;
							// Only the content that was actually sent is now known remotely.
							file.Dirty = !ReferenceEquals(file.Content, sent);
							AdoptUploadedIdentity(name, file, result.ItemId);
						}
						else if (failure == null)
						{
							// Neither conflict nor success: the file stays dirty and is sent again
							// on the next flush.
							failure = new System.IO.IOException(name + " konnte nicht hochgeladen werden.");
						}
					}
					catch (System.Exception exc)
					{
						if (failure == null)
							failure = exc;
					}
				}
				// Conflicts are reported before any other failure.
				if (conflicts.Count > 0)
					throw new StorageConflictException(conflicts,
						conflicts.Count == 1
							? conflicts[0] + " wurde zwischenzeitlich auf einem anderen Gerät geändert."
							: $"{conflicts.Count} Dateien wurden zwischenzeitlich auf einem anderen Gerät geändert.");
				if (failure != null)
					throw failure;
			}
			finally
			{
				_flushLock.Release();
				// Raised after every flush, failed or not, once the lock is released.
				PendingChanged?.Invoke();
			}
		}

		// The entry may have been replaced or removed while the upload was in flight:
		// the identity just obtained goes to the new entry, or is queued for deletion.
		private void AdoptUploadedIdentity(string name, CachedFile uploaded, string itemId)
		{
			if (itemId == null)
				return;
			if (_files.TryGetValue(name, out CachedFile current))
			{
				// A replacement entry that already has its own remote id keeps it.
				if (!ReferenceEquals(current, uploaded) && current.RemoteId == null)
					current.RemoteId = itemId;
			}
			else
			{
				// Removed during the upload: the copy just created at the provider is queued for
				// deletion; an identity queued already is kept.
				_deleted.TryAdd(name, itemId);
			}
		}

		// The next flush sends the files not yet delivered by force,
		// without checking what was stored there before.
		public void OverwriteOnNextFlush()
		{
			foreach (CachedFile file in _files.Values.Where(f => f.Dirty))
			{
				// Without a version and with Overwrite set, IsNew is false, so the upload neither
				// checks nor fails on an existing copy.
				file.Version = null;
				file.Overwrite = true;
			}
		}

		private static string FileName(string path)
			=> Path.GetFileName(path) ?? path;

		public Stream OpenRead(string path)
		{
			string name = FileName(path);
			if (_files.TryGetValue(name, out CachedFile file))
				return new MemoryStream(file.Content, writable: false);
			// Only files loaded from the provider or written here exist.
			throw new FileNotFoundException("File not found in cloud storage: " + name, name);
		}

		public void WriteFile(string path, System.Action<Stream> writeContents)
		{
			var buffer = new MemoryStream();
			writeContents(buffer);
			// A new array on every write, which lets FlushAsync tell by reference that content
			// changed during an upload.
			Store(FileName(path), buffer.ToArray());
		}

		public void WriteAllText(string path, string contents)
			=> Store(FileName(path), System.Text.Encoding.UTF8.GetBytes(contents));

		public void AppendAllText(string path, string contents)
		{
			string name = FileName(path);
			// The whole file is stored again with the text appended; a missing file starts empty.
			string current = _files.TryGetValue(name, out CachedFile file)
				? System.Text.Encoding.UTF8.GetString(file.Content)
				: "";
			Store(name, System.Text.Encoding.UTF8.GetBytes(current + contents));
		}

		public void MoveFile(string source, string destination)
		{
			string sourceName = FileName(source);
			if (!_files.TryGetValue(sourceName, out CachedFile file))
				return;
			string destinationName = FileName(destination);
			// Storing and then deleting under the same name would remove the file just stored.
			if (string.Equals(sourceName, destinationName, System.StringComparison.OrdinalIgnoreCase))
				return;
			// The new name is uploaded as a file of its own and the old one is queued for
			// deletion.
			Store(destinationName, file.Content);
			DeleteFile(sourceName);
		}

		public bool FileExists(string path)
			=> _files.ContainsKey(FileName(path));

		public void DeleteFile(string path)
		{
			string name = FileName(path);
			if (!_files.Remove(name, out CachedFile file))
				return;
			// A file never uploaded needs nothing done at the provider.
			if (file.RemoteId != null)
				_deleted[name] = file.RemoteId;
			PendingChanged?.Invoke();
		}

		// Folders exist where the provider does not have any: a file's path is what
		// names it there, and a folder is only part of that name.
		public bool DirectoryExists(string path) => true;

		public void CreateDirectory(string path)
		{
			// Nothing to create: see DirectoryExists.
		}

		/// <summary>
		/// The directory is ignored: all files form one flat set.
		/// </summary>
		public IEnumerable<string> GetFiles(string directory, string searchPattern)
			=> _files.Keys.Where(name => MatchesPattern(name, searchPattern));

		internal static bool MatchesPattern(string name, string searchPattern)
		{
			if (string.IsNullOrEmpty(searchPattern) || searchPattern == "*" || searchPattern == "*.*")
				return true;
			// "*" matches any run of characters and "?" one character, across the whole name:
			// "*.acc" matches "Giro.acc" but not "Giro.acc.bak".
			string pattern = "^" + System.Text.RegularExpressions.Regex.Escape(searchPattern)
				.Replace("\\*", ".*").Replace("\\?", ".") + "$";
			return System.Text.RegularExpressions.Regex.IsMatch(name, pattern,
				System.Text.RegularExpressions.RegexOptions.IgnoreCase);
		}

		private void Store(string name, byte[] content)
		{
			// A new entry has no remote id, so it counts as new unless it takes one from a
			// deletion below.
			if (!_files.TryGetValue(name, out CachedFile file))
				_files[name] = file = new CachedFile();
			// Writing a file back may put one removed earlier back under the same name:
			// the identity known from before is carried over instead of deleting the
			// provider's copy by accident.
			if (_deleted.Remove(name, out string identity) && file.RemoteId == null)
				file.RemoteId = identity;
			file.Content = content;
			// Dirty even when the content is unchanged.
			file.Dirty = true;
			PendingChanged?.Invoke();
		}
	}
}
