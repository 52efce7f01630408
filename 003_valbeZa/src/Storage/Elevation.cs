using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Windows;
using valbeZa.Dialogs;

namespace valbeZa.Storage;

/// <summary>
/// A start with administrator rights: its folders are the administrator's, so the data would land
/// where an ordinary start does not look. Asks to start again without them.
/// </summary>
internal static class Elevation
{
    /// <summary>
    /// Values of the Windows TOKEN_INFORMATION_CLASS and TOKEN_ELEVATION_TYPE enums.
    /// </summary>
    private const int TokenElevationType = 18;
    private const int TokenElevationTypeFull = 2;

    [DllImport("advapi32.dll", SetLastError = true)]
    private static extern bool GetTokenInformation(IntPtr token, int informationClass, out int information, int length, out int returnLength);

    /// <summary>Whether UAC raised this process to administrator rights.</summary>
    public static bool IsElevatedByUac { get; } = ReadElevation();

    private static bool ReadElevation()
    {
        // Off Windows there is no UAC token to ask, so this counts as not raised.
        if (!OperatingSystem.IsWindows())
            return false;
        using var identity = WindowsIdentity.GetCurrent();
        // Only the Full type counts. The Default and Limited types, and a call that fails, all
        // give false.
        return GetTokenInformation(identity.Token, TokenElevationType, out var type, sizeof(int), out _)
               && type == TokenElevationTypeFull;
    }

    /// <summary>
    /// Asks whether to start again without administrator rights. True when the person goes on as
    /// administrator; false when this process should end (restarted, or the restart failed).
    /// </summary>
    public static bool AskToRestartNormally()
    {
        // Any answer other than Yes, including closing the box, goes on as administrator. Yes is
        // the default button.
        if (MessageBox.Show(Properties.Resources.ElevatedQuestion, Properties.Resources.ElevatedTitle,
                MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.Yes) != MessageBoxResult.Yes)
            return true;

        if (!RestartUnelevated())
            MessageBox.Show(Properties.Resources.ElevatedRestartFailed, Properties.Resources.ElevatedTitle,
                MessageBoxButton.OK, MessageBoxImage.Warning);
        // The process should end whether or not the restart worked. When it failed, the person has
        // already been told.
        return false;
    }

    /// <summary>True, after saying why, when the data folder must not be changed in this process.</summary>
    public static bool RefuseLocationChange(Window? owner = null)
    {
        if (!IsElevatedByUac)
            return false;

        OwnedMessageBox.Show(owner, Properties.Resources.ElevatedLocationChange, Properties.Resources.ElevatedTitle,
            MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
        return true;
    }

    /// <summary>
    /// Starts the program again through the desktop's shell, which runs it with the ordinary rights of
    /// the signed-in user. True when it was started.
    /// </summary>
    public static bool RestartUnelevated()
    {
        try
        {
            var exe = Process.GetCurrentProcess().MainModule!.FileName;
            // Starting through explorer.exe gives the new process the shell's rights instead of
            // this process's. The path is quoted because it may hold spaces. True only means
            // explorer started.
            Process.Start(new ProcessStartInfo("explorer.exe", "\"" + exe + "\"") { UseShellExecute = false });
            return true;
        }
        catch (Win32Exception)
        {
            return false;
        }
    }
}
