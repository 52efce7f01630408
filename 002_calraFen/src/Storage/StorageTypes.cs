/*
 * Storage abstractions: a provider for reading, writing, moving, deleting and listing files and
 * folders, plus load phases, location verdicts and storage location kinds.
 */
namespace calraFen.Storage;

public interface IStorageProvider
{
    Stream OpenRead(string path);

    /// <summary>
    /// Callers write the contents into the supplied stream through the callback instead of passing
    /// the data in.
    /// </summary>
    void WriteFile(string path, Action<Stream> writeContents);

    bool FileExists(string path);

    void DeleteFile(string path);

    void MoveFile(string source, string destination);

    void WriteAllText(string path, string contents);

    void AppendAllText(string path, string contents);

    bool DirectoryExists(string path);

    void CreateDirectory(string path);

    IEnumerable<string> GetFiles(string directory, string searchPattern);
}

public enum LoadPhase
{
    SigningIn = 0,
    Downloading = 1,
    Reading = 2,
}

public enum LocationVerdict
{
    Allowed = 0,
    Redirected = 1,
    SystemFolder = 2,
    Temporary = 3,
    Protected = 4,
    OneDrive = 5,
}

public enum StorageLocationKind
{
    Local = 0,
    OneDrive = 1,
    GoogleDrive = 2,
}
