using calraFen.Dialogs;
using calraFen.Storage;

namespace calraFen.Tests;

/// <summary>Every test class that uses the static <see cref="Global"/> belongs to this collection, so none run at once.</summary>
[CollectionDefinition("Global")]
public sealed class GlobalCollection
{
}

/// <summary>
/// <see cref="Global"/> as the program starts it, on a fresh temp folder: the local-disk storage, the
/// host folders inside the temp folder, the data folder checked, the settings opened and the data loaded.
/// Dispose deletes the folder.
/// </summary>
public sealed class GlobalFixture : IDisposable
{
    /// <param name="start">false to leave the start to the test, e.g. to write the data folder first.</param>
    public GlobalFixture(bool start = true)
    {
        // A GUID in "N" form makes each fixture's folder unique, so runs never share files.
        Root = Path.Combine(Path.GetTempPath(), "calraFen-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Root);
        if (start)
        {
            Start();
        }
        else
        {
            Prepare();
        }
    }

    /// <summary>The temp folder every host folder lies in.</summary>
    public string Root { get; }

    /// <summary>The data folder.</summary>
    public string DataFolder => Global.ProjectFolderPath;

    public TestDialogs Dialogs { get; private set; } = new();

    /// <summary>
    /// Starts again on the same folders, as the program does on its next launch: a new state, the
    /// settings and the data read from the files.
    /// </summary>
    public void Start()
    {
        // Prepare first: the settings and the data are read from the folders it sets.
        Prepare();
        Global.OpenSettings();
        Global.LoadData();
    }

    /// <summary>A new state on the folders, the data folder checked - nothing read yet.</summary>
    public void Prepare()
    {
        // New answers for each start, so queued passwords and kept messages do not carry over a
        // restart.
        Dialogs = new TestDialogs();
        // Replaces the whole static state. Rows held from before belong to the old state.
        Global.Initialize(new AppState(new WindowsStorageProvider(), Dialogs));
        // The folders are set on the new state, before CheckBasePath checks the data folder inside
        // Root.
        Global.Folders = HostFolders.Inside(Root);
        Global.CheckBasePath();
    }

    public void Dispose()
    {
        try
        {
            // Recursive, to remove the data folder and the written files with the root.
            Directory.Delete(Root, true);
        }
        catch (IOException)
        {
            // a file still open is left to the temp folder's cleanup
        }
    }
}

/// <summary>
/// The answers a person would give: the passwords queued in <see cref="Passwords"/> (null once they are
/// used up, as if the dialog was cancelled), <see cref="ConfirmAnswer"/> to every question; every message is kept.
/// </summary>
public sealed class TestDialogs : IDialogService
{
    public Queue<string?> Passwords { get; } = new();

    public bool ConfirmAnswer { get; set; } = true;

    public List<string> Messages { get; } = new();

    public bool Confirm(string message, string title) => ConfirmAnswer;

    public string RequestPassword(PasswordRequest request, string accountName)
        => Passwords.Count > 0 ? Passwords.Dequeue()! : null!;

    public void ShowMessage(string message, string title) => Messages.Add(title + ": " + message);
}
