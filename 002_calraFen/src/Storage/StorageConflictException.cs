using System;
using System.Collections.Generic;

namespace calraFen.Storage
{
	/// <summary>
	/// A storage conflict involving the listed files.
	/// </summary>
	public class StorageConflictException : Exception
	{
		public StorageConflictException(IEnumerable<string> files, string message)
			: base(message)
		{
			// The files are copied once, so later changes to the caller's sequence are not seen.
			this.Files = new List<string>(files);
		}

		public IReadOnlyList<string> Files { get; }
	}
}
