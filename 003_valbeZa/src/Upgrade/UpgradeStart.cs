using calraFen;
using calraFen.Upgrade;
using valbeZa.Storage;

namespace valbeZa.Upgrade;

/// <summary>
/// The upgrade steps of the start: the first start on this computer gathers the data of earlier
/// versions into the data folder, and a data folder of version 6 is converted before it is opened.
/// Each step that needs the person opens the upgrade assistant.
/// </summary>
internal static class UpgradeStart
{
    /// <summary>Whether the person chose in the assistant to go on with administrator rights.</summary>
    public static bool ElevationAccepted { get; private set; }

    /// <summary>
    /// The first start on this computer. Where there is nothing to bring along the default data folder
    /// is recorded as the location; otherwise the assistant gathers the data. False when the start
    /// goes no further (cancelled, or started again after the conversion).
    /// </summary>
    public static bool FirstStart()
    {
        // An elevated start always opens the assistant, even with nothing to convert. Only a start
        // without UAC elevation and without older data records the default folder directly.
        var inventory = TakeInventory(Global.DefaultDataFolderPath);
        if (!inventory.HasDataToConvert && !Elevation.IsElevatedByUac)
            return StorageBootstrap.TryRecordLocation(StorageBootstrap.LocalLocation(Global.DefaultDataFolderPath));

        return RunAssistant(firstStart: true);
    }

    /// <summary>Converts the opened data folder when it holds data of version 6. False when the start goes no further.</summary>
    public static bool ConvertIfNeeded()
        => Global.ReadDataFolder() != DataFolderContent.Version6 || RunAssistant(firstStart: false);

    /// <summary>
    /// What there is to bring into <paramref name="target"/>: the data folders of earlier versions and
    /// the copy of the Windows Store version.
    /// </summary>
    public static UpgradeInventory TakeInventory(string target)
        => UpgradeInventory.Take(target, UpgradeInventory.EarlierDataFolders(Global.Folders).Append(StoreCopy.Folder));

    private static bool RunAssistant(bool firstStart)
    {
        var assistant = new UpgradeAssistantWindow(firstStart);
        assistant.ShowDialog();
        // The flag is combined with |= so that an acceptance from an earlier assistant in the same
        // start is kept.
        ElevationAccepted |= assistant.ContinuedElevated;

        switch (assistant.Outcome)
        {
            case UpgradeOutcome.Continue:
                return true;
            case UpgradeOutcome.Restart:
                // The converted data is read afresh by a new process.
                StorageBootstrap.StartAgain();
                // This process stops here, and the new process continues the start.
                return false;
            // Any other outcome, such as a cancel, ends the start.
            default:
                return false;
        }
    }
}
