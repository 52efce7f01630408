using static calraFen.Data;
using calraFen.Cloud;
using calraFen.Storage;
using CloudDriveServer;

namespace calraFen.Tests.Storage;

[Collection("Global")]
public class CloudStorageTests
{
    private const string Token = "test-token";

    private static OneDriveStorageProvider Drive(HttpClient http)
        => new(new OneDriveClient(http), () => Task.FromResult<string?>(Token), CloudDataFolder.OneDrive(""));

    [Fact]
    public async Task AccountFileIsStoredInOneDriveAndReadBack()
    {
        using var fixture = new GlobalFixture();
        using var server = new DriveServer(Token);
        using var http = new HttpClient();
        Global.Settings!.OneDriveApiUrl = server.GraphUrl;
        Global.StorageProvider = Drive(http);
        AccountsRow account = Global.CreateAccount("Giro", 10m);
        EntriesRow entry = Global.NewEntry(account.ID);
        entry.Recipient = "Buchhandlung";
        entry.Value = -20m;
        Global.CommitEntry(entry, true);
        Global.SaveAllModified();
        Assert.True(Global.HasUnflushedChanges);
        await Global.FlushStorageAsync();
        Assert.False(Global.HasUnflushedChanges);

        OneDriveStorageProvider other = Drive(http);
        await other.LoadAsync();
        Global.Initialize(new AppState(other, fixture.Dialogs));
        Guid id = Global.OpenAccount(Path.GetFileName(account.Filename));

        AccountsRow read = Global.dataStorage.Accounts.FindByID(id)!;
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
        Assert.Equal(folderId, await CloudDataFolder.GoogleAsync("", google, () => Task.FromResult(Token)));
        Global.StorageProvider = new GoogleDriveStorageProvider(google, () => Task.FromResult<string?>(Token), folderId);
        AccountsRow account = Global.CreateAccount("Depot");
        Global.SaveAllModified();
        await Global.FlushStorageAsync();

        var other = new GoogleDriveStorageProvider(google, () => Task.FromResult<string?>(Token), folderId);
        await other.LoadAsync();
        Global.Initialize(new AppState(other, fixture.Dialogs));

        Assert.Equal(account.ID, Global.OpenAccount(Path.GetFileName(account.Filename)));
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
        second.WriteAllText("Notiz.koracc", "3");

        await Assert.ThrowsAsync<StorageConflictException>(second.FlushAsync);
        Assert.True(second.IsPending("Notiz.koracc"));
    }
}
