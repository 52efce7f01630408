/*
 * Tests how entries come to exist on a fresh data folder. The cases cover a saved rule setting a
 * category after a restart, the auto-categorizer learning from a recipient's earlier entries, and
 * a transfer with its contra entry through delete and restore. They also cover standing orders
 * booked at start, amounts typed as formulas, and the entry list's two-year filter. Each test
 * instance gets its own GlobalFixture and a current giro account. Tests that call _fixture.Start
 * reload Global from the files, so rows created earlier are looked up or created again.
 */
using System.Globalization;
using calraFen.Categorizing;
using calraFen.Logic;
using calraFen.Rules;
using static calraFen.Data;

namespace calraFen.Tests.Entries;

/// <summary>
/// Entries as the entry dialog, the rules, the categorizer and the standing orders make them, on a
/// fresh data folder with a giro account.
/// </summary>
[Collection("Global")]
public sealed class EntryJobsTests : IDisposable
{
    /// <summary>
    /// A new fixture for each test, since xUnit builds a new instance per test. Dispose deletes the
    /// fixture's folder.
    /// </summary>
    private readonly GlobalFixture _fixture = new();
    /// <summary>
    /// Not readonly, because a test that restarts Global creates the account again and stores it
    /// here.
    /// </summary>
    private AccountsRow _giro;

    public EntryJobsTests()
    {
        _giro = Global.CreateAccount("Giro");
        Global.CurrentAccount = _giro;
    }

    public void Dispose() => _fixture.Dispose();

    /// <summary>
    /// Adds a category row with a new ID to the in-memory table only. Nothing is written to disk.
    /// </summary>
    private static CategoriesRow Category(string name)
    {
        CategoriesRow category = Global.dataStorage.Categories.NewCategoriesRow();
        category.ID = Guid.NewGuid();
        category.Name = name;
        Global.dataStorage.Categories.AddCategoriesRow(category);
        return category;
    }

    /// <summary>
    /// Puts the row straight into the Entries table with the next sort key instead of going through
    /// Global.CommitEntry. The category stays unset when none is given.
    /// </summary>
    private EntriesRow Entry(DateTime date, decimal value, string recipient, CategoriesRow? category = null)
    {
        EntriesRow entry = Global.NewEntry(_giro.ID);
        entry.Date = date;
        entry.Value = value;
        entry.Recipient = recipient;
        entry.Sorter = Global.dataStorage.Entries.NextSorter();
        if (category != null)
            entry.CategoryID = category.ID;
        Global.dataStorage.Entries.AddEntriesRow(entry);
        return entry;
    }

    [Fact]
    public void SavedRuleSetsTheCategoryOfANewEntry()
    {
        Category("Energie");
        Rule rule = new("Strom");
        rule.Conditions.Add(new RuleConditionValueCompare(["Stadtwerke"], "Recipient", CompareType.Contains, false));
        rule.Actions.Add(new RuleActionSetValue("Energie", "CategoryName"));
        Global.SetRules([rule]);
        // The rules are saved to the data folder so that the restart below can read them back.
        Assert.True(Global.SaveRules());

        // The next start reads the rules and categories back from the data folder.
        _fixture.Start();
        // Rows from before the restart belong to the old state, so the account is created anew.
        _giro = Global.CreateAccount("Giro");
        EntriesRow entry = Global.NewEntry(_giro.ID);
        entry.Recipient = "Stadtwerke München";
        entry.Value = -80m;
        // Committing runs the rule: "Stadtwerke München" contains "Stadtwerke", so the category
        // name Energie is set and the origin becomes Rule.
        Global.CommitEntry(entry, true);

        Assert.Equal("Energie", entry.GetCategoryName());
        Assert.Equal(CategoryOrigin.Rule, CategoryOrigin.Of(entry));
    }

    [Fact]
    public void NewEntryTakesTheCategoryOfTheRecipientsEarlierEntries()
    {
        CategoriesRow food = Category("Lebensmittel");
        for (int month = 1; month <= 3; month++)
            Entry(new DateTime(2025, month, 5), -30m, "REWE Markt GmbH", food);
        // The same recipient in different letter case. Its three earlier entries in Lebensmittel
        // should give it that category.
        EntriesRow fresh = Entry(new DateTime(2025, 4, 5), -42m, "REWE MARKT GMBH");

        AutoCategorizerResult result = AutoCategorizer.RunOnNew([fresh]);

        Assert.Equal(1, result.Categorized);
        Assert.Equal(food.ID, fresh.CategoryID);
        Assert.Equal(CategoryOrigin.History, CategoryOrigin.Of(fresh));
    }

    [Fact]
    public void TransferCreatesItsContraEntryAndDeletingItLeavesTheContraEntryUnlinked()
    {
        AccountsRow savings = Global.CreateAccount("Sparkonto");
        EntriesRow transfer = Global.NewEntry(_giro.ID);
        transfer.Recipient = "Umbuchung";
        transfer.Value = -500m;
        transfer.TransferAccountID = savings.ID;
        // CommitTransfer also creates the contra entry in the savings account. That entry has the
        // opposite value (-500 becomes 500), type "u", the giro account as its transfer account
        // and the given date.
        Global.CommitTransfer(transfer, new DateTime(2025, 3, 4));

        EntriesRow contra = transfer.GetContraEntry();
        Assert.Equal((savings.ID, 500m, _giro.ID, "u"), (contra.AccountID, contra.Value, contra.TransferAccountID, contra.Type));
        Assert.Equal(new DateTime(2025, 3, 4), contra.Date);

        Guid id = transfer.ID;
        // Delete returns what Restore needs. The contra entry stays, but it loses its type and its
        // link.
        DeletedEntries deleted = EntryActions.Delete([transfer]);
        Assert.Equal("", contra.Type);
        Assert.True(contra.IsContraEntryIDNull());

        EntryActions.Restore(deleted);
        Assert.Equal(savings.ID, Global.dataStorage.Entries.FindByID(id).GetContraEntry().AccountID);
    }

    [Fact]
    public void StandingOrderBooksEveryDueEntryOnceAtTheStart()
    {
        // The first of the current month. The orders start two months earlier, so three due dates
        // lie up to today: start-2, start-1 and start.
        DateTime start = new(DateTime.Today.Year, DateTime.Today.Month, 1);
        Guid Order(string formula)
        {
            OrdersRow order = Global.dataStorage.Orders.NewOrdersRow();
            order.ID = Guid.NewGuid();
            order.AccountID = _giro.ID;
            order.Name = "Miete";
            order.Recipient = "Vermieter";
            order.ValueFormula = formula;
            order.AutoAdd = true;
            order.OrderType = 3;
            // Due on the first of the month, which matches the monthly dates asserted below.
            order.Month_DayOfMonth = 1;
            order.StartsAt = start.AddMonths(-2);
            order.ValidUntil = start.AddYears(1);
            Global.dataStorage.Orders.AddOrdersRow(order);
            return order.ID;
        }
        Guid rent = Order("-800");
        // An amount formula that doesn't evaluate books nothing and stops nothing.
        Guid broken = Order("-800 Euro");
        // Saved so that the restart reads both orders back from the files.
        Global.SaveAllModified();

        _fixture.Start();
        Global.CreateEntriesForAutomaticOrders();

        List<EntriesRow> Booked(Guid id) => Global.dataStorage.Entries.Where(e => !e.IsOrderIDNull() && e.OrderID == id).OrderBy(e => e.Date).ToList();
        Assert.Equal([start.AddMonths(-2), start.AddMonths(-1), start], Booked(rent).Select(e => e.Date));
        Assert.All(Booked(rent), e => Assert.Equal((-800m, "Vermieter"), (e.Value, e.Recipient)));
        // NextInsertAtNew advances to the first date not yet booked, the first of next month.
        Assert.Equal(start.AddMonths(1), Global.dataStorage.Orders.FindByID(rent).NextInsertAtNew);
        Assert.Empty(Booked(broken));
    }

    [Fact]
    public void AmountTypedAsFormulaIsEvaluated()
    {
        CultureInfo before = CultureInfo.CurrentCulture;
        // de-DE makes the comma the decimal separator and the dot the group separator when amounts
        // are read.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            // Traced: -12,5*2 gives -25, and adding (3-1) gives -23.
            Assert.True(AmountInput.TryReadAmount("-12,5*2+(3-1)", DateTime.Today, out decimal amount));
            Assert.Equal(-23m, amount);
            // March 2025 has 21 working days.
            Assert.True(AmountInput.TryReadAmount("%wd%*-10", new DateTime(2025, 3, 17), out amount));
            // With 21 working days, 21 * -10 gives -210.
            Assert.Equal(-210m, amount);
            Assert.True(AmountInput.TryReadAmount("1.234,50", DateTime.Today, out amount));
            Assert.Equal(1234.50m, amount);

            // The account window shows a saved opening balance with digit groups and reads its own text back.
            _giro.InitialValue = 1234.56m;
            Global.SaveAllModified();
            _fixture.Start();
            AccountsRow giro = Global.dataStorage.Accounts.Single(a => a.Accountname == "Giro");
            AccountProperties shown = AccountProperties.FromAccount(giro);
            Assert.True(shown.InitialValueIsValid);
            // ApplyTo reads the shown, digit-grouped text back, so under de-DE it has to parse to
            // the same 1234.56.
            shown.ApplyTo(giro);
            Assert.Equal(1234.56m, giro.InitialValue);
        }
        finally
        {
            // Restores the culture so later tests in the collection read numbers as before.
            CultureInfo.CurrentCulture = before;
        }
    }

    [Fact]
    public void EntryListShowsTheLastTwoYearsUntilAYearIsChosen()
    {
        Entry(DateTime.Today.AddYears(-3), -5m, "Bäckerei Alt");
        Entry(DateTime.Today, -4m, "Bäckerei Neu");
        Entry(DateTime.Today, -50m, "Tankstelle");
        System.Data.DataView view = new(Global.dataStorage.Entries);
        string[] Shown(bralevoFilter filter)
        {
            // ToRowFilter builds the DataView filter expression from the account and the filter.
            // Recipients are sorted so the comparison does not depend on row order.
            view.RowFilter = EntryFilter.ToRowFilter(_giro.ID, filter);
            return view.Cast<System.Data.DataRowView>().Select(row => ((EntriesRow)row.Row).Recipient).Order().ToArray();
        }

        // The default filter shows only the last two years, so the entry from three years ago is
        // hidden.
        Assert.Equal(["Bäckerei Neu", "Tankstelle"], Shown(new bralevoFilter()));
        // Choosing that entry's year shows it and hides the current entries.
        Assert.Equal(["Bäckerei Alt"], Shown(new bralevoFilter(DateTime.Today.Year - 3)));
        // A search alone keeps the two-year limit.
        Assert.Equal(["Bäckerei Neu"], Shown(new bralevoFilter { SearchString = "bäckerei" }));
    }
}
