using calraFen;
using calraFen.Storage;

namespace valbeZa.Storage;

/// <summary>
/// What belongs to this computer and not to the data folder that several computers may share:
/// where the data lies, the window's place, the export folder, the diagnostic and theme choice,
/// this device's identity and the system ids banks gave it for FinTS.
/// </summary>
internal sealed class DeviceSettings
{
    /// <summary>The data folder this computer works in.</summary>
    public StorageLocationConfig Location { get; set; } = new();

    /// <summary>This computer's id, as recorded with its changes.</summary>
    public Guid DeviceId { get; set; }

    /// <summary>The computer the id was made for (<see cref="DeviceSettingsStore.ComputerKey"/>).</summary>
    public string ComputerKey { get; set; } = "";

    /// <summary>
    /// Null means this computer has kept no value of its own. ApplyTo then keeps the value from the
    /// data folder's settings.
    /// </summary>
    public bool? WindowMaximized { get; set; }
    public int? WindowX { get; set; }
    public int? WindowY { get; set; }
    public int? WindowWidth { get; set; }
    public int? WindowHeight { get; set; }
    public string? ExportFolder { get; set; }
    public bool? DarkMode { get; set; }

    /// <summary>Whether this computer sends diagnostics; null until it was asked.</summary>
    public bool? Diagnostic { get; set; }

    /// <summary>The customer system id a bank assigned this computer, per <see cref="FinTsAccessKey"/>.</summary>
    public Dictionary<string, string> FinTsSystemIds { get; set; } = new(StringComparer.Ordinal);

    /// <summary>The key of a bank login among <see cref="FinTsSystemIds"/>.</summary>
    public static string FinTsAccessKey(int bankCode, string userId) => bankCode + "/" + userId;

    /// <summary>Puts the values this computer has kept into the settings read from the data folder.</summary>
    public void ApplyTo(calraFenSettings settings)
    {
        if (WindowMaximized.HasValue) settings.WindowMaximized = WindowMaximized.Value;
        if (WindowX.HasValue) settings.WindowX = WindowX.Value;
        if (WindowY.HasValue) settings.WindowY = WindowY.Value;
        if (WindowWidth.HasValue) settings.WindowWidth = WindowWidth.Value;
        if (WindowHeight.HasValue) settings.WindowHeight = WindowHeight.Value;
        // A null folder keeps the shared default. An empty string still overrides it.
        if (ExportFolder != null) settings.DefaultExportPath = ExportFolder;
        if (DarkMode.HasValue) settings.DarkMode = DarkMode.Value;
        if (Diagnostic.HasValue) settings.Diagnostic = Diagnostic.Value;
    }

    /// <summary>Takes this computer's values from the settings as they are now.</summary>
    public void CaptureFrom(calraFenSettings settings)
    {
        // Every value is taken, so one that the settings hold as null also clears what this
        // computer kept.
        WindowMaximized = settings.WindowMaximized;
        WindowX = settings.WindowX;
        WindowY = settings.WindowY;
        WindowWidth = settings.WindowWidth;
        WindowHeight = settings.WindowHeight;
        ExportFolder = settings.DefaultExportPath;
        DarkMode = settings.DarkMode;
        Diagnostic = settings.Diagnostic;
    }

    /// <summary>
    /// Gives this computer an id of its own when it has none, or when the settings were made on another
    /// computer (copied along with a portable folder). True when the id is new.
    /// </summary>
    public bool EnsureDeviceIdentity(string computerKey)
    {
        // Both conditions are needed. Settings loaded with no id or an unreadable one carry
        // Guid.Empty. Settings copied from another computer carry its key. In either case keeping
        // the id would make two computers record changes under one id.
        if (DeviceId != Guid.Empty && ComputerKey == computerKey)
            return false;

        // The key is stored with the new id, so the next start on this computer keeps the id.
        DeviceId = Guid.NewGuid();
        ComputerKey = computerKey;
        return true;
    }
}
