/*
 * Checks that the data folder survives being written to disk and read back: settings, plain and
 * password-protected accounts, backups, a newer copy in another folder and two older formats. Most
 * tests change state through Global and save it. They then call fixture.Start(), or Prepare()
 * followed by OpenSettings and LoadData, to read the folder again as a fresh start would.
 * AccountWithEntry and AddEntry create and commit entries. Recipients lists an account's
 * recipients sorted, so assertions don't depend on row order.
 */
using static calraFen.Data;
using calraFen.Storage;
using calraFen.Upgrade;

namespace calraFen.Tests.Storage;

[Collection("Global")]
public class DataFolderTests
{
    private static AccountsRow AccountWithEntry(string name, string recipient, decimal value)
    {
        AccountsRow account = Global.CreateAccount(name, 100m);
        AddEntry(account, recipient, value);
        return account;
    }

    private static void AddEntry(AccountsRow account, string recipient, decimal value)
    {
        EntriesRow entry = Global.NewEntry(account.ID);
        entry.Recipient = recipient;
        entry.Value = value;
        Global.CommitEntry(entry, true);
    }

    /// <summary>
    /// Finds the account by name rather than by row, since after a restart the rows are new
    /// objects.
    /// </summary>
    private static string[] Recipients(string accountName)
        => Global.dataStorage.Accounts.Cast<AccountsRow>().Single(a => a.Accountname == accountName)
            .GetEntriesRowsByAccount().Select(e => e.Recipient).OrderBy(r => r).ToArray();

    [Fact]
    public void SettingsAreWrittenAndReadBack()
    {
        using var fixture = new GlobalFixture();
        Global.Settings!.DarkMode = true;
        Global.Settings.ListGrouping = false;
        Global.AppSettings.StoreSetting("Statistic.Base.Interval", calraFen.Statistics.Intervall.Quater);
        Assert.True(Global.SaveSettings());
        // A value that this version's enum no longer names is skipped, not the whole file.
        string file = Path.Combine(fixture.DataFolder, new GlobalHelper().FileSettings);
        File.WriteAllText(file, File.ReadAllText(file).Replace(">Quater<", ">Fortnightly<"));

        // Reads the folder back as a new start would.
        fixture.Start();

        Assert.True(Global.Settings.HasFile);
        Assert.True(Global.Settings.DarkMode);
        Assert.False(Global.Settings.ListGrouping);
        // The unknown interval falls back to the default passed in, while dark mode and list
        // grouping from the same file still load.
        Assert.Equal(calraFen.Statistics.Intervall.Monthly, Global.AppSettings.GetSetting("Statistic.Base.Interval", calraFen.Statistics.Intervall.Monthly));
    }

    [Fact]
    public void AccountIsSavedAndOpenedAgain()
    {
        using var fixture = new GlobalFixture();
        AccountsRow account = AccountWithEntry("Giro", "Bäckerei", -3.5m);
        // The category comes from the shared data the fixture starts with; storing its ID checks
        // that the link survives the round trip.
        Guid food = Global.dataStorage.Categories.FindByName("Lebensmittel", -1)!.Value;
        account.GetEntriesRowsByAccount()[0].CategoryID = food;
        Global.SaveAllModified();
        Assert.True(Global.SaveSharedData());
        // Saving the account and the shared data clears the unsaved flag.
        Assert.False(Global.HasUnsavedChanges);

        fixture.Start();

        AccountsRow giro = Global.dataStorage.Accounts.Cast<AccountsRow>().Single(a => a.Accountname == "Giro");
        Assert.Equal(100m, giro.InitialValue);
        EntriesRow entry = Assert.Single(giro.GetEntriesRowsByAccount());
        Assert.Equal(("Bäckerei", -3.5m, food), (entry.Recipient, entry.Value, entry.CategoryID));
    }

    [Fact]
    public void AccountOfVersion2IsTakenOverWithItsCategory()
    {
        using var fixture = new GlobalFixture();
        Guid old = Guid.NewGuid();
        string folder = Path.Combine(fixture.Root, "alt");
        Directory.CreateDirectory(folder);
        // The old format keeps categories in a separate file that maps an ID to a name.
        File.WriteAllText(Path.Combine(folder, "kategorien.xml"), $"<kategorien><kategorie id=\"{old}\" name=\"Haushalt\" income=\"false\" /></kategorien>");
        string file = Path.Combine(folder, "konto.xml");
        // The old account refers to its category by name, which has to be matched against the
        // category file to find the ID.
        File.WriteAllText(file, $"<konto kontoname=\"Alt\"><vorgang><ID>{Guid.NewGuid()}</ID><empfaenger>Markt</empfaenger><KategorieID>Haushalt</KategorieID></vorgang></konto>");
        // Opening an old account raises OldAccoundSelected to ask for the folder of its category
        // file; this handler answers with the folder written above.
        EventHandler<StringEventArgs> chosen = (_, e) => e.Value = folder;
        Global.OldAccoundSelected += chosen;
        try
        {
            Global.OpenAccount(file);
        }
        finally
        {
            // Removed in finally so the static event keeps no handler for later tests, even if
            // opening throws.
            Global.OldAccoundSelected -= chosen;
        }

        EntriesRow entry = Assert.Single(Global.dataStorage.Accounts.Cast<AccountsRow>().Single(a => a.Accountname == "Alt").GetEntriesRowsByAccount());
        // The entry ends up with the ID from the category file, found through the name Haushalt.
        Assert.Equal(("Markt", old), (entry.Recipient, entry.CategoryID));
    }

    [Fact]
    public void ProtectedAccountOpensWithItsPasswordOnly()
    {
        using var fixture = new GlobalFixture();
        AccountsRow account = AccountWithEntry("Tagesgeld", "Zinsen", 12m);
        Global.AccountKeys.SetPassword(account.ID, "geheim");
        Global.SaveAllModified();
        // With a password set, the recipient no longer appears as plain text in the account file.
        Assert.DoesNotContain("Zinsen", File.ReadAllText(account.Filename));

        fixture.Prepare();
        Global.OpenSettings();
        // Prepare resets the state; the queued answer is what the password dialog returns during
        // LoadData.
        fixture.Dialogs.Passwords.Enqueue("falsch");
        Global.LoadData();
        // A wrong password leaves the account out of the loaded data and reports an error instead
        // of failing the whole load.
        Assert.DoesNotContain(Global.dataStorage.Accounts.Cast<AccountsRow>(), a => a.Accountname == "Tagesgeld");
        Assert.Contains(fixture.Dialogs.Messages, m => m.StartsWith(Properties.Resources.ErrorOpeningTitle));

        fixture.Prepare();
        Global.OpenSettings();
        fixture.Dialogs.Passwords.Enqueue("geheim");
        Global.LoadData();
        Assert.Equal(["Zinsen"], Recipients("Tagesgeld"));
        // After a successful open, the key for the account matches the password given.
        Assert.True(Global.AccountKeys.KeyEquals(Global.dataStorage.Accounts.Cast<AccountsRow>().Single(a => a.Accountname == "Tagesgeld").ID, "geheim"));
    }

    [Fact]
    public void BackupIsRestored()
    {
        using var fixture = new GlobalFixture();
        AccountsRow account = AccountWithEntry("Giro", "Miete", -800m);
        Global.SaveAllModified();
        Assert.True(Global.SaveSharedData() && Global.SaveSettings());
        string backup = Path.Combine(fixture.Root, "Sicherung", "backup.zip");
        // The backup holds the state with only the rent entry; creating and restoring it both
        // report 3.
        Assert.Equal(3, Global.CreateBackup(backup));

        AddEntry(account, "Strom", -60m);
        Global.SaveAllModified();
        // Restoring puts back the saved folder, so the later Strom entry is gone after the
        // restart.
        Assert.Equal(3, Global.RestoreBackup(backup));

        fixture.Start();
        Assert.Equal(["Miete"], Recipients("Giro"));
    }

    [Fact]
    public void NewerCopyOfAnAccountReplacesTheOlderOne()
    {
        using var fixture = new GlobalFixture();
        AccountsRow account = AccountWithEntry("Giro", "Miete", -800m);
        Global.SaveAllModified();
        string other = Path.Combine(fixture.Root, "Stick");
        Directory.CreateDirectory(other);
        string olderCopy = Path.Combine(other, Path.GetFileName(account.Filename));
        File.Copy(account.Filename, olderCopy);
        // Waits over a second so the next save has a clearly newer file time than the copy.
        Thread.Sleep(1100);
        AddEntry(account, "Strom", -60m);
        Global.SaveAllModified();

        DataRescue rescue = DataRescue.Compare([other, fixture.DataFolder]);
        DataRescue.Account giro = Assert.Single(rescue.Accounts);
        Assert.False(giro.AllIdentical);
        // For the other folder, the data folder is proposed as the source because its copy is
        // newer.
        Assert.Equal(fixture.DataFolder, rescue.ProposedSource(giro, other));

        IReadOnlyList<string> displaced = rescue.Apply(other, new Dictionary<string, string>(), fixture.DataFolder, DateTime.Today);

        // Applying copies the newer file over the older one in the other folder.
        Assert.Equal(File.ReadAllBytes(account.Filename), File.ReadAllBytes(olderCopy));
        // The replaced older copy is kept aside and returned; it still lacks the Strom entry.
        Assert.DoesNotContain("Strom", File.ReadAllText(Assert.Single(displaced)));
    }

    [Fact]
    public void Version6DataFolderIsTakenOver()
    {
        using var fixture = new GlobalFixture(start: false);
        string folder = fixture.DataFolder;
        Guid accountId = Guid.NewGuid();
        File.WriteAllText(Path.Combine(folder, "calraFen.xml"),
            "<bralevoSettings><DarkMode>true</DarkMode><ListGrouping>false</ListGrouping></bralevoSettings>");
        File.WriteAllText(Path.Combine(folder, "Categories.xml"),
            $"<Categories><Category ID=\"{Guid.NewGuid()}\" Name=\"Haustier\" Income=\"False\" /></Categories>");
        File.WriteAllText(Path.Combine(folder, "Accounts.xml"), "<Accounts><Account FileName=\"Giro.xml\" /></Accounts>");
        // An account file of version 6, with its date in month/day/year order and a dot as decimal
        // separator.
        File.WriteAllText(Path.Combine(folder, "Giro.xml"),
            $"<Account Version=\"6\" ID=\"{accountId}\" Accountname=\"Giro\" InitialValue=\"250\"><Entry><ID>{Guid.NewGuid()}</ID>"
            + "<Date>01/15/2024</Date><Recipient>Tierarzt</Recipient><Value>-45.5</Value></Entry></Account>");
        File.WriteAllText(Path.Combine(folder, "FormSettings.xml"),
            "<FormSettings><Setting Key=\"ImportWizard.1.ColumnSeparator\" Type=\"System.Char\">,</Setting></FormSettings>");
        // The folder is recognised as version 6 before anything is migrated.
        Assert.Equal(DataFolderContent.Version6, Global.ReadDataFolder());

        Version6Migration.Plan plan = Version6Migration.Prepare(DateTime.Now, Path.Combine(fixture.Root, "Backups"), new WindowsStorageProvider());
        Assert.True(plan.CanRun);
        // The callbacks take progress and messages and the confirmation returns true, so the
        // migration runs through without asking.
        Version6Migration.Run(plan, _ => { }, _ => { }, () => true, DateTime.Now);

        Assert.Equal(DataFolderContent.Current, Global.ReadDataFolder());
        Assert.True(File.Exists(plan.BackupPath));
        // After migration the folder reads as current, a backup of the old folder exists and the
        // old account file is removed.
        Assert.False(File.Exists(Path.Combine(folder, "Giro.xml")));
        fixture.Start();
        Assert.True(Global.Settings!.DarkMode);
        Assert.False(Global.Settings.ListGrouping);
        Assert.Equal(["Tierarzt"], Recipients("Giro"));
        Assert.Equal(250m, Global.dataStorage.Accounts.FindByID(accountId)!.InitialValue);
        Assert.NotNull(Global.dataStorage.Categories.FindByName("Haustier", 0));
        // The import column separator moves from its old key to the key prefixed by the account's
        // ID.
        Assert.Equal(',', Global.formSettings!.GetSetting(Global.ImportSettingsPrefix(accountId) + "ColumnSeparator", ';'));
    }
}
