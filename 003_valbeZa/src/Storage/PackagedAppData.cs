/*
 * Detects whether a folder under AppData Roaming or Local is redirected into the package's local
 * cache. It does this by writing an empty, uniquely named file into the folder and then looking
 * for that file at the matching path in the cache. Results are cached per folder string under a
 * lock, and only for folders that existed before the probe. ActualPath turns the result into the
 * folder that really receives writes.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace valbeZa.Storage
{
    /// <summary>
    /// When running as a packaged app, writes under AppData <i>Roaming</i> or <i>Local</i>
    /// may be redirected into the package’s private area.
    /// </summary>
    internal static class PackagedAppData
    {
        /// <summary>
        /// Maps a folder string, compared without case and not normalized, to its probe result. A
        /// stored null means the folder is known not to be redirected.
        /// </summary>
        private static readonly Dictionary<string, string> _checked = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public static bool IsPackaged
        {
            get
            {
                try
                {
                    // Any exception from the detection is treated as not packaged.
                    return new DesktopBridge.Helpers().IsRunningAsUwp();
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// The private folder the package really writes into instead of <paramref name="folder"/>,
        /// or <c>null</c> if writes go where they appear to go.
        /// </summary>
        /// <remarks>
        /// The probe writes inside <paramref name="folder"/> itself rather than beside it.
        /// </remarks>
        public static string RedirectedTo(string folder)
        {
            if (string.IsNullOrEmpty(folder) || !IsPackaged)
                return null;

            lock (_checked)
            {
                if (!_checked.TryGetValue(folder, out string actual))
                {
                    bool existed = Directory.Exists(folder);
                    actual = Probe(folder);
                    // The result is cached only when the folder existed beforehand. Probe returns
                    // null for a missing folder, and that answer could change once the folder is
                    // created.
                    if (existed)
                        _checked[folder] = actual;
                }
                return actual;
            }
        }

        /// <summary>The folder that is genuinely written to for <paramref name="folder"/>.</summary>
        public static string ActualPath(string folder)
        {
            return RedirectedTo(folder) ?? folder;
        }

        /// <summary>
        /// Returns null when the folder is outside Roaming or Local AppData, does not exist, or the
        /// probe write fails with an I/O or access error.
        /// </summary>
        private static string Probe(string folder)
        {
            string privateFolder = PrivateCopyOf(folder);
            if (privateFolder == null)
                return null;

            if (!Directory.Exists(folder))
                return null;

            try
            {
                return WritesLandIn(folder, privateFolder) ? privateFolder : null;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                return null;
            }
        }

        internal static bool WritesLandIn(string folder, string privateFolder)
        {
            // The GUID in N format keeps the probe name from clashing with real files or with
            // concurrent probes.
            string probeName = ".redirect-probe-" + Guid.NewGuid().ToString("N");
            string probePath = Path.Combine(folder, probeName);
            File.WriteAllText(probePath, "");
            try
            {
                // A redirected write shows up under privateFolder. Either way, the probe file is
                // then deleted through the original path, and delete failures are ignored.
                return File.Exists(Path.Combine(privateFolder, probeName));
            }
            finally
            {
                try
                {
                    File.Delete(probePath);
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                {
                }
            }
        }

        /// <summary>
        /// Returns null when ApplicationData.Current cannot be read, as outside a package.
        /// Otherwise a path under Roaming maps to LocalCache\Roaming plus the same relative part.
        /// For example, Roaming\App\Data maps to LocalCache\Roaming\App\Data.
        /// </summary>
        private static string PrivateCopyOf(string folder)
        {
            string localCache;
            try
            {
                localCache = Windows.Storage.ApplicationData.Current.LocalCacheFolder.Path;
            }
            catch
            {
                return null;
            }

            string full = Path.GetFullPath(folder);
            foreach ((string real, string kind) in new[]
            {
                (Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Roaming"),
                (Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Local"),
            })
            {
                // The trailing separator stops a sibling such as RoamingX from matching Roaming.
                // It also means the AppData root itself does not match.
                string prefix = real.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                if (full.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                    return Path.Combine(localCache, kind, full.Substring(prefix.Length));
            }
            return null;
        }
    }
}
