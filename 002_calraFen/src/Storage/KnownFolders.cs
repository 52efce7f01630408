using System.Collections.Generic;

namespace calraFen.Storage
{
	/// <summary>
	/// Folders the data folder location could be pointed at that are never safe
	/// to keep account data in.
	/// </summary>
	public sealed record KnownFolders
	{
		/// <summary>Folders the user has redirected.</summary>
		public IReadOnlyList<string> Redirected { get; init; } = [];

		/// <summary>Windows, Program Files and the like.</summary>
		public IReadOnlyList<string> System { get; init; } = [];

		/// <summary>Temporary folders.</summary>
		public IReadOnlyList<string> Temporary { get; init; } = [];

		/// <summary>Protected folders.</summary>
		public IReadOnlyList<string> Protected { get; init; } = [];

		/// <summary>OneDrive's own folders.</summary>
		public IReadOnlyList<string> OneDrive { get; init; } = [];
	}
}
