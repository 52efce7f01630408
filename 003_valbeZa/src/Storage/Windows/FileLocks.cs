using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace valbeZa.Storage;

/// <summary>
/// Asks the Restart Manager which processes have a file open, so a message can name the
/// program to close rather than the bare "The process cannot access the file". Restart
/// Manager is in rstrtmgr.dll since Windows Vista; where it is missing, or a file has no
/// holder, nothing is named and the caller keeps its existing words.
/// </summary>
internal static class FileLocks
{
    private const int ErrorMoreData = 234;
    private const int SessionKeyLength = 32;
    private const int MaxAppNameLength = 255;
    private const int MaxServiceNameLength = 63;

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    private struct RM_PROCESS_INFO
    {
        public RM_UNIQUE_PROCESS Process;

        /// <summary>
        /// The plus one leaves room for the terminating null inside the fixed-size field.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MaxAppNameLength + 1)]
        public string strAppName;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MaxServiceNameLength + 1)]
        public string strServiceShortName;

        public int ApplicationType;
        public uint AppStatus;
        public uint TSSessionId;

        /// <summary>
        /// Win32 BOOL is four bytes, not the one-byte default for bool.
        /// </summary>
        [MarshalAs(UnmanagedType.Bool)]
        public bool bRestartable;
    }

    private struct RM_UNIQUE_PROCESS
    {
        public int dwProcessId;
        public System.Runtime.InteropServices.ComTypes.FILETIME ProcessStartTime;
    }

    [DllImport("rstrtmgr.dll", CharSet = CharSet.Unicode)]
    private static extern int RmStartSession(out uint pSessionHandle, int dwSessionFlags, StringBuilder strSessionKey);

    [DllImport("rstrtmgr.dll")]
    private static extern int RmEndSession(uint pSessionHandle);

    [DllImport("rstrtmgr.dll", CharSet = CharSet.Unicode)]
    private static extern int RmRegisterResources(uint pSessionHandle, uint nFiles,
        string[] rgsFilenames, uint nApplications, RM_UNIQUE_PROCESS[]? rgApplications,
        uint nServices, string[]? rgsServiceNames);

    [DllImport("rstrtmgr.dll")]
    private static extern int RmGetList(uint dwSessionHandle, out uint pnProcInfoNeeded,
        ref uint pnProcInfo, [In, Out] RM_PROCESS_INFO[]? rgAffectedApps, ref uint lpdwRebootReasons);

    /// <summary>
    /// The processes holding a file open, by name, other than this program itself.
    /// Empty when nothing holds it, when the lookup is not possible, or when this program is
    /// the only holder: a message should not tell the user to close the program they are using.
    /// </summary>
    public static IReadOnlyList<string> FindHolders(string path)
    {
        try
        {
            // The key buffer holds 32 characters plus the terminating null.
            if (RmStartSession(out var session, 0, new StringBuilder(SessionKeyLength + 1)) != 0)
            {
                return Array.Empty<string>();
            }

            try
            {
                if (RmRegisterResources(session, 1, new[] { path }, 0, null, 0, null) != 0)
                {
                    return Array.Empty<string>();
                }

                var needed = 0u;
                var count = 0u;
                var reasons = 0u;
                // With a zero count and no array, this only asks how many holders there are.
                // ErrorMoreData means at least one; zero means none.
                var status = RmGetList(session, out needed, ref count, null, ref reasons);
                if (status != ErrorMoreData || needed == 0)
                {
                    return Array.Empty<string>();
                }

                var infos = new RM_PROCESS_INFO[needed];
                // Count tells the second call how many entries the array holds.
                count = needed;
                // If a new holder appears between the two calls, this fails and nothing is named.
                if (RmGetList(session, out needed, ref count, infos, ref reasons) != 0)
                {
                    return Array.Empty<string>();
                }

                // Count may come back smaller than needed, so only that many entries are filled.
                return infos.Take((int)count)
                    .Where(p => p.Process.dwProcessId != Environment.ProcessId)
                    .Select(p => p.strAppName)
                    .Where(name => !string.IsNullOrWhiteSpace(name))
                    .Distinct(StringComparer.OrdinalIgnoreCase)
                    .ToList();
            }
            finally
            {
                // Runs on every early return as well, so the session is never left open.
                RmEndSession(session);
            }
        }
        catch (Exception exception) when (exception is DllNotFoundException or EntryPointNotFoundException or ExternalException)
        {
            return Array.Empty<string>();
        }
    }
}
