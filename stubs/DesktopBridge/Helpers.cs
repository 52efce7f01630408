// Stands in for DesktopBridge.Helpers of the DesktopBridge.Helpers library, which no package registry here serves.
using System.Runtime.InteropServices;

namespace DesktopBridge;

/// <summary>Tells whether the program runs as a packaged (Store) app.</summary>
public class Helpers
{
    private const int AppModelErrorNoPackage = 15700;

    [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
    private static extern int GetCurrentPackageFullName(ref int packageFullNameLength, char[]? packageFullName);

    /// <summary>
    /// Whether the process runs with a package identity. A program installed the usual way, and any
    /// program outside Windows 8 or later, has none.
    /// </summary>
    public bool IsRunningAsUwp()
    {
        if (!OperatingSystem.IsWindowsVersionAtLeast(6, 2))
        {
            return false;
        }

        int length = 0;
        return GetCurrentPackageFullName(ref length, null) != AppModelErrorNoPackage;
    }
}
