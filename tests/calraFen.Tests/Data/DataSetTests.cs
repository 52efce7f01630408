/*
 * Each test builds rows in its own calraFen.Data set through the Account, Category and Entry
 * helpers, then checks what the set derives from them: a DiffGram XML round trip, computed columns
 * and the cached account balance, transfer contra entries, removing an account's entries and tags,
 * and a standing order's next date. xUnit creates a new instance of the class for each test, so no
 * rows carry over between tests. The helpers must be called in order: an entry needs its account
 * added first, and a subcategory needs its parent.
 */
using System.Data;
using calraFen;
using static calraFen.Data;

namespace calraFen.Tests.Data;

public class DataSetTests
{
    /// <summary>
    /// The initializer runs once per test instance, so every test starts from an empty set.
    /// </summary>
    private readonly calraFen.Data _data = new();

    private AccountsRow Account(string name, decimal initialValue = 0m)
    {
        AccountsRow account = _data.Accounts.NewAccountsRow();
        account.ID = Guid.NewGuid();
        account.Accountname = name;
        account.InitialValue = initialValue;
        _data.Accounts.AddAccountsRow(account);
        return account;
    }

    private CategoriesRow Category(string name, CategoriesRow? parent = null)
    {
        CategoriesRow category = _data.Categories.NewCategoriesRow();
        category.ID = Guid.NewGuid();
        category.Name = name;
        if (parent != null)
            category.ParentID = parent.ID;
        _data.Categories.AddCategoriesRow(category);
        return category;
    }

    private EntriesRow Entry(AccountsRow account, decimal value, CategoriesRow? category = null, params string[] tags)
    {
        EntriesRow entry = _data.Entries.NewEntriesRow();
        entry.ID = Guid.NewGuid();
        entry.AccountID = account.ID;
        // Every entry gets the same date, so the sums and balances below do not depend on dates.
        entry.Date = new DateTime(2025, 3, 10);
        entry.Recipient = "Tankstelle";
        entry.Value = value;
        entry.Sorter = _data.Entries.NextSorter();
        if (category != null)
            entry.CategoryID = category.ID;
        _data.Entries.AddEntriesRow(entry);
        // Tags are added only after their entry, one row per name, each linked to it by EntryID.
        foreach (string tag in tags)
        {
            TagsRow tagRow = _data.Tags.NewTagsRow();
            tagRow.EntryID = entry.ID;
            tagRow.TagName = tag;
            _data.Tags.AddTagsRow(tagRow);
        }
        return entry;
    }

    [Fact]
    public void AccountWithEntriesCategoriesAndTagsReadsBackEqual()
    {
        AccountsRow account = Account("Giro", 100m);
        CategoriesRow car = Category("Auto");
        EntriesRow fuel = Entry(account, -30m, Category("Tanken", car), "urlaub", "reise");
        Entry(account, 1200m);

        StringWriter xml = new();
        // DiffGram mode writes the rows together with their row state, and reading it in the same
        // mode into a fresh set restores them, so the relations can be checked on the copy.
        _data.WriteXml(xml, XmlWriteMode.DiffGram);
        calraFen.Data read = new();
        read.ReadXml(new StringReader(xml.ToString()), XmlReadMode.DiffGram);

        EntriesRow readFuel = read.Entries.FindByID(fuel.ID);
        Assert.Equal(account.ID, readFuel.AccountID);
        Assert.Equal("Auto:Tanken", readFuel.CategoryFullName);
        // The tags are expected in the order they were given.
        Assert.Equal("urlaub, reise", readFuel.Tags());
        Assert.Equal(2, read.Accounts.FindByID(account.ID).GetEntriesRowsByAccount().Length);
        // 100 initial value, minus 30, plus 1200 gives 1270.
        Assert.Equal(1270m, read.Accounts.FindByID(account.ID).AccountBalance);
        Assert.Equal(car.ID, read.Categories.FindByID(car.ID).GetSubcategories().Single().ParentID);
    }

    [Fact]
    public void ComputedColumnsFollowTheEntries()
    {
        AccountsRow account = Account("Giro", 50m);
        EntriesRow expense = Entry(account, -20m, Category("Lebensmittel"));
        Entry(account, -5m, null, "privat");
        Assert.Equal(20m, expense.Debit);
        Assert.True(expense.IsCreditNull());
        Assert.Equal("Lebensmittel", expense.CategoryName);
        // 50 initial value, minus 20, minus 5 gives 25.
        Assert.Equal(25m, account.AccountBalance);
        // The expected -20 is the untagged debit alone, so the -5 entry tagged "privat" is left
        // out of this sum.
        Assert.Equal(-20m, _data.Entries.ComputeSum("Value < 0", ["privat"]));

        expense.Value = 80m;
        Assert.Equal(80m, expense.Credit);
        // With the entry at 80 instead of -20, the balance becomes 50 + 80 - 5 = 125 only after
        // the account is invalidated.
        Assert.Equal(25m, account.AccountBalance); // kept until the account is marked changed
        account.InvalidateAccountBalance();
        Assert.Equal(125m, account.AccountBalance);

        using (_data.DeferComputedColumns())
            Entry(account, 1m, _data.Categories[0]);
        Assert.Equal("Lebensmittel", _data.Entries.Select("Value = 1")[0].CategoryName);
    }

    [Fact]
    public void TransferContraEntryIsCreatedAndKeptInStep()
    {
        AccountsRow giro = Account("Giro");
        AccountsRow savings = Account("Sparbuch");
        EntriesRow transfer = Entry(giro, -500m);
        transfer.Type = "u";
        transfer.TransferAccountID = savings.ID;

        // The contra entry lands on the savings account with the opposite sign, and its category
        // names the source account.
        EntriesRow contra = _data.CreateContraEntry(transfer, new DateTime(2025, 3, 12));
        Assert.Same(contra, transfer.GetContraEntry());
        Assert.Same(transfer, contra.GetContraEntry());
        Assert.Equal(savings.ID, contra.AccountID);
        Assert.Equal(500m, contra.Value);
        Assert.Equal("Umbuchung: Giro", contra.CategoryName);

        transfer.Value = -650m;
        transfer.Purpose = "Rücklage";
        Assert.True(_data.UpdateContraEntry(transfer, contra, false));
        Assert.Equal(650m, contra.Value);
        Assert.Equal("Rücklage", contra.Purpose);
        // The value and purpose are taken over, but the contra entry keeps its own date of 12
        // March, not the transfer's 10 March.
        Assert.Equal(new DateTime(2025, 3, 12), contra.Date);

        // A booking that is the half of another transfer is not taken over.
        EntriesRow other = Entry(giro, 650m);
        Assert.False(_data.UpdateContraEntry(other, contra, true));
    }

    [Fact]
    public void DeletingAnAccountRemovesItsEntriesAndTheirTags()
    {
        AccountsRow giro = Account("Giro");
        AccountsRow cash = Account("Bargeld");
        Entry(giro, -10m, null, "privat");
        EntriesRow kept = Entry(cash, -3m);
        // Accepting first leaves the rows unchanged, so Delete only marks the account; the second
        // AcceptChanges then removes it along with its entry and tag.
        _data.AcceptChanges();

        giro.Delete();
        _data.AcceptChanges();

        Assert.Same(kept, _data.Entries.Single());
        Assert.Empty(_data.Tags);
    }

    [Fact]
    public void MonthlyOrderOnAWeekendBooksOnMonday()
    {
        OrdersRow order = _data.Orders.NewOrdersRow();
        order.ID = Guid.NewGuid();
        order.AccountID = Account("Giro").ID;
        order.StartsAt = new DateTime(2025, 1, 1);
        order.ValidUntil = new DateTime(2026, 1, 1);
        order.OrderType = 3;
        order.Month_DayOfMonth = 1;
        order.WorkdayOnly = true;
        _data.Orders.AddOrdersRow(order);

        order.LastInsertedAt = new DateTime(2025, 5, 1);
        // From the last booking on 1 May, the 1st of the next month is Sunday 1 June, which
        // WorkdayOnly moves to Monday 2 June.
        order.CalculateNextInsertAt();
        Assert.Equal(new DateTime(2025, 6, 2), order.NextInsertAtNew); // 1 June 2025 is a Sunday

        order.OrderType = 4;
        // With Year_Month set to 0, the test expects order type 4 to count as not fully scheduled.
        order.Year_Month = 0;
        Assert.False(order.HasCompleteSchedule);
    }
}
