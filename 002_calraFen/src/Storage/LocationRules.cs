using System;
using System.Collections.Generic;
using System.Linq;

namespace calraFen.Storage
{
	/// <summary>
	/// What is wrong with keeping data in a folder, if anything.
	/// </summary>
	public static class LocationRules
	{
		/// <summary>
		/// Decides the verdict from the known folders the given folder lies in.
		/// </summary>
		public static LocationVerdict Classify(string folder, KnownFolders known)
		{
			// The first list that contains the folder decides the verdict, so the order matters. A
			// folder that is both redirected and inside a system folder reports Redirected.
			if (IsUnderAny(folder, known.Redirected))
				return LocationVerdict.Redirected;

			if (IsUnderAny(folder, known.System))
				return LocationVerdict.SystemFolder;

			if (IsUnderAny(folder, known.Temporary))
				return LocationVerdict.Temporary;

			if (IsUnderAny(folder, known.Protected))
				return LocationVerdict.Protected;

			if (IsUnderAny(folder, known.OneDrive))
				return LocationVerdict.OneDrive;

			return LocationVerdict.Allowed;
		}

		/// <summary>
		/// True when <paramref name="folder"/> is <paramref name="root"/> or is
		/// inside it. Comparing the prefixes alone would treat "C:\Temp2" as
		/// being inside "C:\Temp".
		/// </summary>
		public static bool IsUnder(string folder, string root)
		{
			string left = Normalize(folder);
			string right = Normalize(root);

			// A null, blank or slash-only path normalises to empty, and then it never matches
			// anything.
			if (left.Length == 0 || right.Length == 0)
				return false;

			return left.Equals(right, StringComparison.OrdinalIgnoreCase)
				|| left.StartsWith(right + "\\", StringComparison.OrdinalIgnoreCase);
		}

		private static bool IsUnderAny(string folder, IEnumerable<string> roots)
		{
			return roots.Any(root => !string.IsNullOrWhiteSpace(root) && IsUnder(folder, root));
		}

		private static string Normalize(string path)
		{
			// Example: " C:/Temp/ " becomes "C:\Temp", so trailing separators and forward slashes
			// do not affect the comparison.
			return (path ?? "").Trim().Replace('/', '\\').TrimEnd('\\');
		}
	}
}
