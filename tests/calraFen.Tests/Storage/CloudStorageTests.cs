/*
 * Runs the OneDrive and Google Drive storage providers against a local DriveServer that accepts
 * one fixed token, so writes, flushes and reads go over HTTP without a real cloud account. Each
 * round trip test saves through Global on one provider and flushes. It then loads a second
 * provider on the same cloud folder and hands it to StartSecondDevice, which starts a fresh local
 * state on it. The last two tests use two OneDrive providers as two devices that change or delete
 * the same file.
 */
using static calraFen.Data;
using calraFen.Cloud;
using calraFen.Storage;
using CloudDriveServer;

namespace calraFen.Tests.Storage;

[Collection("Global")]
public class CloudStorageTests
{
    /// <summary>
    /// Must match the token the DriveServer is created with, since every provider here supplies it
    /// for each request.
    /// </summary>
    private const string Token = "test-token";

    /// <summary>
    /// Each call makes a new provider with its own state on the same cloud folder, which is how the
    /// tests model a second device.
    /// </summary>
    private static OneDriveStorageProvider Drive(HttpClient http)
        => new(new OneDriveClient(http), () => Task.FromResult<string?>(Token), CloudDataFolder.OneDrive(""));

    /// <summary>
    /// A second device: a new start on another local folder with the same cloud folder, after the first
    /// device saved its accounts, shared data and settings (dark mode on) there.
    /// </summary>
    private static void StartSecondDevice(CloudFolderStorage cloud)
    {
        // The fixture is not started, so nothing is read from the local folder; everything found
        // afterwards must come from the cloud provider set next.
        using var device = new GlobalFixture(start: false);
        Global.StorageProvider = cloud;
        Assert.Equal(DataFolderContent.Current, Global.ReadDataFolder());
        // Settings are opened before the data is loaded, the same order as a normal start.
        Global.OpenSettings();
        Global.LoadData();
        // Dark mode was only ever set on the first device, so seeing it here shows the settings
        // file itself came from the cloud.
        Assert.True(Global.Settings!.DarkMode);
    }

    [Fact]
    public async Task AccountFileIsStoredInOneDriveAndReadBack()
    {
        using var fixture = new GlobalFixture();
        using var server = new DriveServer(Token);
        using var http = new HttpClient();
        // Points the OneDrive client at the local server instead of the real service.
        Global.Settings!.OneDriveApiUrl = server.GraphUrl;
        Global.StorageProvider = Drive(http);
        AccountsRow account = Global.CreateAccount("Giro", 10m);
        EntriesRow entry = Global.NewEntry(account.ID);
        entry.Recipient = "Buchhandlung";
        entry.Value = -20m;
        Global.CommitEntry(entry, true);
        Global.Settings.DarkMode = true;
        Global.SaveAllModified();
        Assert.True(Global.SaveSharedData() && Global.SaveSettings());
        // Saving only marks changes for the cloud; they stay unflushed until FlushStorageAsync
        // uploads them.
        Assert.True(Global.HasUnflushedChanges);
        await Global.FlushStorageAsync();
        Assert.False(Global.HasUnflushedChanges);

        OneDriveStorageProvider other = Drive(http);
        // The second provider has to load the folder before use so it knows the files and their
        // state on the server.
        await other.LoadAsync();
        StartSecondDevice(other);

        AccountsRow read = Global.dataStorage.Accounts.FindByID(account.ID)!;
        Assert.Equal("Giro", read.Accountname);
        Assert.Equal("Buchhandlung", Assert.Single(read.GetEntriesRowsByAccount()).Recipient);
    }

    [Fact]
    public async Task AccountFileIsStoredInGoogleDriveAndReadBack()
    {
        using var fixture = new GlobalFixture();
        using var server = new DriveServer(Token);
        using var http = new HttpClient();
        Global.Settings!.GoogleDriveApiUrl = server.GoogleUrl;
        var google = new GoogleDriveClient(http);
        string folderId = await CloudDataFolder.ResolveAsync(CloudProvider.Google, "", google, () => Task.FromResult(Token));
        // Resolving the folder a second time must find the folder created the first time, not make
        // another one.
        Assert.Equal(folderId, await CloudDataFolder.GoogleAsync("", google, () => Task.FromResult(Token)));
        Global.StorageProvider = new GoogleDriveStorageProvider(google, () => Task.FromResult<string?>(Token), folderId);
        AccountsRow account = Global.CreateAccount("Depot");
        Global.Settings.DarkMode = true;
        Global.SaveAllModified();
        Assert.True(Global.SaveSharedData() && Global.SaveSettings());
        await Global.FlushStorageAsync();

        var other = new GoogleDriveStorageProvider(google, () => Task.FromResult<string?>(Token), folderId);
        await other.LoadAsync();
        StartSecondDevice(other);

        Assert.Equal("Depot", Global.dataStorage.Accounts.FindByID(account.ID)!.Accountname);
    }

    [Fact]
    public async Task FileChangedOnAnotherDeviceIsNotOverwritten()
    {
        using var fixture = new GlobalFixture();
        using var server = new DriveServer(Token);
        using var http = new HttpClient();
        Global.Settings!.OneDriveApiUrl = server.GraphUrl;
        OneDriveStorageProvider first = Drive(http);
        first.WriteAllText("Notiz.koracc", "1");
        await first.FlushAsync();
        OneDriveStorageProvider second = Drive(http);
        await second.LoadAsync();

        first.WriteAllText("Notiz.koracc", "2");
        await first.FlushAsync();
        // The second device writes on top of content it loaded before the first device's second
        // change.
        second.WriteAllText("Notiz.koracc", "3");

        // Flushing detects that the file changed on the server since it was loaded and throws
        // instead of overwriting it.
        await Assert.ThrowsAsync<StorageConflictException>(second.FlushAsync);
        // The rejected write stays pending, so the local change is kept rather than lost.
        Assert.True(second.IsPending("Notiz.koracc"));
    }

    [Fact]
    public async Task FileDeletedOnBothDevicesIsGoneWithoutError()
    {
        using var fixture = new GlobalFixture();
        using var server = new DriveServer(Token);
        using var http = new HttpClient();
        Global.Settings!.OneDriveApiUrl = server.GraphUrl;
        OneDriveStorageProvider first = Drive(http);
        first.WriteAllText("Notiz.koracc", "1");
        await first.FlushAsync();
        OneDriveStorageProvider second = Drive(http);
        await second.LoadAsync();

        first.DeleteFile("Notiz.koracc");
        await first.FlushAsync();
        second.DeleteFile("Notiz.koracc");
        // Deleting a file that the other device already deleted on the server completes without an
        // exception.
        await second.FlushAsync();
        Assert.False(second.FileExists("Notiz.koracc"));
    }
}
