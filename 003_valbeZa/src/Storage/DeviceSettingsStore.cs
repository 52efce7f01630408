using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using calraFen;
using calraFen.Storage;

namespace valbeZa.Storage;

/// <summary>
/// The file that keeps <see cref="DeviceSettings"/> and the cloud sign-in of this computer: in the
/// computer's own folder, or beside the data of a portable install.
/// </summary>
internal sealed class DeviceSettingsStore
{
    /// <summary>
    /// This file name is combined with the folder the store was made for, which is the local folder
    /// or a portable data folder.
    /// </summary>
    private const string FileName = "Device.config";

    public DeviceSettingsStore(string folder)
    {
        FilePath = Path.Combine(folder, FileName);
    }

    /// <summary>This computer's own folder, never synced to another one.</summary>
    public static string LocalConfigFolder => Global.Folders.Local;

    /// <summary>The store of a portable install: its device file lies in the data folder.</summary>
    public static DeviceSettingsStore ForPortable(string dataFolder) => new(dataFolder);

    public string FilePath { get; }

    /// <summary>The cloud sign-in tokens, as the token store writes them; saved with the settings.</summary>
    public string? CloudTokensJson { get; set; }

    /// <summary>Why the last <see cref="Save"/> failed; null after one that worked.</summary>
    public Exception? SaveError { get; private set; }

    /// <summary>Identifies this computer and its user, without naming either.</summary>
    public static string ComputerKey()
    {
        // Machine and user name are joined, so two users of one computer get different keys. Only
        // a hash is kept, so the file names neither.
        var hash = SHA256.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "\\" + Environment.UserName));
        // Takes the first 16 of the 32 hash bytes, giving 32 upper-case hex characters.
        return Convert.ToHexString(hash, 0, 16);
    }

    /// <summary>
    /// The settings kept on this computer, or null when there is no file yet - the first start here.
    /// A file that cannot be read throws (IOException, UnauthorizedAccessException, XmlException).
    /// </summary>
    public DeviceSettings? Load()
    {
        // A missing file means a first start and gives null. A file that is present but unreadable
        // throws instead.
        if (!File.Exists(FilePath))
            return null;

        XElement root;
        using (var stream = File.OpenRead(FilePath))
            root = XDocument.Load(stream).Root ?? throw new XmlException("No root element: " + FilePath);

        // A missing attribute or element reads as null, so ApplyTo keeps the folder's value for
        // it. An Id that does not parse becomes Guid.Empty, which EnsureDeviceIdentity replaces.
        var device = new DeviceSettings
        {
            DeviceId = Guid.TryParse((string?)root.Attribute("Id"), out var id) ? id : Guid.Empty,
            ComputerKey = (string?)root.Attribute("Computer") ?? "",
            WindowMaximized = (bool?)root.Element("Window")?.Attribute("Maximized"),
            WindowX = (int?)root.Element("Window")?.Attribute("X"),
            WindowY = (int?)root.Element("Window")?.Attribute("Y"),
            WindowWidth = (int?)root.Element("Window")?.Attribute("Width"),
            WindowHeight = (int?)root.Element("Window")?.Attribute("Height"),
            ExportFolder = (string?)root.Element("ExportFolder"),
            DarkMode = (bool?)root.Element("DarkMode"),
            Diagnostic = (bool?)root.Element("Diagnostic"),
        };

        // Without a Location element, the default config stays in place. A Kind that does not
        // parse falls back to Local.
        var location = root.Element("Location");
        if (location != null)
        {
            device.Location = new StorageLocationConfig
            {
                Kind = Enum.TryParse<StorageLocationKind>((string?)location.Attribute("Kind"), out var kind) ? kind : StorageLocationKind.Local,
                FolderId = (string?)location.Attribute("FolderId") ?? "",
                FolderName = (string?)location.Attribute("FolderName") ?? "",
            };
        }

        foreach (var systemId in root.Elements("FinTs").Elements("SystemId"))
        {
            var key = (string?)systemId.Attribute("Key");
            // Entries without a Key are skipped. When a key repeats, the last entry wins.
            if (key != null)
                device.FinTsSystemIds[key] = systemId.Value;
        }

        // The tokens are kept on the store, not on DeviceSettings, so Save writes back whatever
        // was loaded unless it has been changed.
        CloudTokensJson = (string?)root.Element("CloudTokens");
        return device;
    }

    /// <summary>Writes the settings and the sign-in. False when the file could not be written (<see cref="SaveError"/>).</summary>
    public bool Save(DeviceSettings device)
    {
        // Id and Computer are always written. Guid's default text form is one that Guid.TryParse
        // reads back.
        var root = new XElement("Device",
            new XAttribute("Id", device.DeviceId),
            new XAttribute("Computer", device.ComputerKey),
            new XElement("Location",
                new XAttribute("Kind", device.Location.Kind),
                new XAttribute("FolderId", device.Location.FolderId ?? ""),
                new XAttribute("FolderName", device.Location.FolderName ?? "")));

        // The Window element is always written, even when it is empty. Only the attributes that
        // have values are added.
        var window = new XElement("Window");
        AddAttribute(window, "Maximized", device.WindowMaximized);
        AddAttribute(window, "X", device.WindowX);
        AddAttribute(window, "Y", device.WindowY);
        AddAttribute(window, "Width", device.WindowWidth);
        AddAttribute(window, "Height", device.WindowHeight);
        root.Add(window);

        if (device.ExportFolder != null) root.Add(new XElement("ExportFolder", device.ExportFolder));
        if (device.DarkMode.HasValue) root.Add(new XElement("DarkMode", device.DarkMode.Value));
        if (device.Diagnostic.HasValue) root.Add(new XElement("Diagnostic", device.Diagnostic.Value));
        // FinTs is always written, and is empty when no bank has given an id.
        root.Add(new XElement("FinTs", device.FinTsSystemIds.Select(p =>
            new XElement("SystemId", new XAttribute("Key", p.Key), p.Value))));
        if (CloudTokensJson != null) root.Add(new XElement("CloudTokens", CloudTokensJson));

        try
        {
            // The folder may not exist yet on the first save here.
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath)!);
            new WindowsStorageProvider().WriteFile(FilePath, stream => new XDocument(root).Save(stream));
            SaveError = null;
            return true;
        }
        catch (Exception problem) when (problem is IOException or UnauthorizedAccessException)
        {
            SaveError = problem;
            return false;
        }
    }

    /// <summary>
    /// Null values are left out, so they read back as null rather than as a default.
    /// </summary>
    private static void AddAttribute(XElement element, string name, object? value)
    {
        if (value != null)
            element.Add(new XAttribute(name, value));
    }
}
