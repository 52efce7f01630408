/*
 * Builds one small household straight into the shared Global.dataStorage and runs each statistics
 * service over it, checking results against sums worked out by hand. The services covered are the
 * dashboard, the charts, the older chart builder, the workbook export and the advisor report.
 * Account, Category and Entry add rows directly to the tables. Some tests add their own rows on
 * top of the constructor's before calling a service. Values and Points flatten a chart series into
 * its Y values or (label, Y) pairs. Membership in the "Global" xUnit collection keeps these tests
 * from running in parallel with others that touch the same static state.
 */
using calraFen.Export;
using calraFen.Statistics;
using OfficeOpenXml;
using static calraFen.Data;

namespace calraFen.Tests.Statistics;

/// <summary>
/// The charts of the statistics window, the statistics workbook and the advisor report, each on the same
/// small household: salary, rent (a subcategory of housing) and groceries (with a budget) over the first
/// quarter of 2025 on two accounts.
/// </summary>
[Collection("Global")]
public sealed class StatisticsTests : IDisposable
{
    /// <summary>
    /// With a monthly interval this range gives three points per series, one for each month of the
    /// quarter.
    /// </summary>
    private static readonly DateTime From = new(2025, 1, 1);
    private static readonly DateTime To = new(2025, 3, 31);

    /// <summary>
    /// xUnit creates a new instance for each test, so the fixture and the household below are built
    /// again for every test and released in Dispose.
    /// </summary>
    private readonly GlobalFixture _fixture = new();
    private readonly AccountsRow _giro;
    private readonly CategoriesRow _housing;
    private readonly CategoriesRow _groceries;

    public StatisticsTests()
    {
        // The initial values feed the balance checks: 1000 on Giro and 500 on the savings account
        // are the starting point of every capital and net worth sum.
        _giro = Account("Giro", 1000m);
        AccountsRow savings = Account("Sparkonto", 500m);
        _housing = Category("Wohnen");
        // Rent is a subcategory of housing, so charts that group by top category report it as
        // Wohnen and those that keep subcategories as Wohnen:Miete.
        CategoriesRow rent = Category("Miete", _housing);
        _groceries = Category("Lebensmittel");
        // The budget is per month: over the three months of the range the budget chart expects 3 ×
        // 100 = 300.
        _groceries.Budget = 100m;
        CategoriesRow salary = Category("Gehalt");
        // Flagged as income; the Sankey test expects it as the source "+Gehalt" and the comparison
        // chart lists it with 0 expenses.
        salary.Income = true;

        for (int month = 1; month <= 3; month++)
        {
            // Salary on the 15th and rent on the 3rd of each month give 6000 income and 2400 rent
            // over the quarter.
            Entry(_giro, new DateTime(2025, month, 15), 2000m, salary, "Firma");
            Entry(_giro, new DateTime(2025, month, 3), -800m, rent, "Vermieter");
        }
        // Groceries fall in two months on two different accounts (150 from Giro, 50 from savings),
        // so a per-month sum of 950 and 850 proves that expenses are gathered across accounts.
        Entry(_giro, new DateTime(2025, 1, 20), -150m, _groceries, "Markt");
        Entry(savings, new DateTime(2025, 2, 21), -50m, _groceries, "Markt");
    }

    public void Dispose() => _fixture.Dispose();

    private static AccountsRow Account(string name, decimal initialValue)
    {
        AccountsRow account = Global.dataStorage.Accounts.NewAccountsRow();
        account.ID = Guid.NewGuid();
        account.Accountname = name;
        account.InitialValue = initialValue;
        Global.dataStorage.Accounts.AddAccountsRow(account);
        return account;
    }

    private static CategoriesRow Category(string name, CategoriesRow? parent = null)
    {
        CategoriesRow category = Global.dataStorage.Categories.NewCategoriesRow();
        category.ID = Guid.NewGuid();
        category.Name = name;
        if (parent != null)
            category.ParentID = parent.ID;
        Global.dataStorage.Categories.AddCategoriesRow(category);
        return category;
    }

    private static EntriesRow Entry(AccountsRow account, DateTime date, decimal value, CategoriesRow? category, string recipient, string type = "")
    {
        EntriesRow entry = Global.dataStorage.Entries.NewEntriesRow();
        entry.ID = Guid.NewGuid();
        entry.AccountID = account.ID;
        entry.Date = date;
        entry.Recipient = recipient;
        entry.Value = value;
        entry.Type = type;
        entry.Sorter = Global.dataStorage.Entries.NextSorter();
        // The category is optional: the split entry and the fuel entries pass null and carry their
        // categories or object data elsewhere.
        if (category != null)
            entry.CategoryID = category.ID;
        Global.dataStorage.Entries.AddEntriesRow(entry);
        return entry;
    }

    /// <summary>
    /// Maps every account's ID to its name; the capital chart is given all of them so its balance
    /// covers both accounts.
    /// </summary>
    private static Dictionary<Guid, string> AllAccounts()
        => Global.dataStorage.Accounts.ToDictionary(a => a.ID, a => a.Accountname);

    private static decimal[] Values(Series series) => series.ValuePairs.Select(p => p.Y).ToArray();

    /// <summary>
    /// Labels use the monthly format; for category charts the label is the category name, as the
    /// expected pairs show.
    /// </summary>
    private static (string, decimal)[] Points(Series series)
        => series.ValuePairs.Select(p => (p.GetLabel(Intervall.Monthly), p.Y)).ToArray();

    /// <summary>
    /// A row filter on the category ID, passed as the value of the category dictionary the trend
    /// and budget services take.
    /// </summary>
    private static string CategoryQuery(CategoriesRow category) => $"CategoryID='{category.ID}'";

    [Fact]
    public async Task DashboardSumsThePeriodAndTheExpensesPerTopCategory()
    {
        DashboardData data = await new DashboardDataService().GetDataAsync(From, To, Intervall.Monthly, null!, []);

        // Income is 3 × 2000 = 6000; expenses are 3 × 800 + 150 + 50 = 2600, with the rent counted
        // under its top category Wohnen.
        Assert.Equal(6000m, data.TotalIncome);
        Assert.Equal(2600m, data.TotalExpenses);
        Assert.Equal([("Wohnen", 2400m), ("Lebensmittel", 200m)], data.Categories.Select(c => (c.Name, c.Amount)));
    }

    [Fact]
    public async Task DashboardNetWorthIsTheBalanceAtThePeriodEndAndObligationsItsDebts()
    {
        // A credit card with no initial value and one 300 purchase in the second month leaves a
        // negative balance at that month's end.
        Entry(Account("Kreditkarte", 0m), new DateTime(2025, 2, 10), -300m, _groceries, "Markt");

        DashboardData data = await new DashboardDataService().GetDataAsync(new DateTime(2025, 2, 1), new DateTime(2025, 2, 28), Intervall.Monthly, null!, []);

        // Balance at the end of the second month: Giro 1000 + 2 × (2000 − 800) − 150 = 3250,
        // savings 500 − 50 = 450, card −300, so 3250 + 450 − 300 = 3400.
        Assert.Equal(3400m, data.NetWorth);
        // The card's −300 balance is the only debt and is reported as a positive 300.
        Assert.Equal(300m, data.Obligations);
        // Counts all entries, not just the period: Giro 1000 + 6000 − 2400 − 150 = 4450, plus 450
        // and −300, gives 4600.
        Assert.Equal(4600m, data.NetWorthToday);
    }

    [Fact]
    public async Task IncomeAndExpensesArePerMonth()
    {
        bralevoStatistics chart = await IncomeAndExpenses();

        Assert.Equal([2000m, 2000m, 2000m], Values(chart.Series[0]));
        // Expenses come out positive: first month 800 + 150 = 950, second 800 + 50 = 850, third
        // rent alone 800.
        Assert.Equal([950m, 850m, 800m], Values(chart.Series[1]));
        // Each monthly point is dated to the first day of its month.
        Assert.Equal(From.AddMonths(1), chart.Series[1].ValuePairs[1].Date);
    }

    private static Task<bralevoStatistics> IncomeAndExpenses()
        => new DebitCreditDataService().GetDataAsync(false, DebitCreditBreakup.None, false, 1000, false,
            (int)Intervall.Monthly, null!, From, To, [], null!);

    [Fact]
    public async Task CapitalIsTheBalanceOfAllAccountsAtEachMonth()
    {
        bralevoStatistics chart = await new CapitalDataService().GetDataAsync(false, false, (int)Intervall.Monthly,
            null, AllAccounts(), From, To, []);

        // Month-end balances of both accounts: 2050 + 500 = 2550, then 3250 + 450 = 3700, then
        // 4450 + 450 = 4900.
        Assert.Equal([2550m, 3700m, 4900m], Values(chart.Series.Single()));
    }

    [Fact]
    public async Task ComparisonGathersTheExpensesByTopCategory()
    {
        bralevoStatistics chart = await new ComparisonDataService().GetDataAsync(SubChartTypeEnum.Category,
            false, false, true, 8, DiagramType.Bar, (int)Intervall.Monthly, null!, From, To, []);

        // Rent rolls up into Wohnen; the income category still appears, with 0 as its expense.
        Assert.Equal([("Wohnen", 2400m), ("Lebensmittel", 200m), ("Gehalt", 0m)], Points(chart.Series.Single()));
    }

    [Fact]
    public async Task SankeyLeadsTheIncomeToTheCategoriesAndSubcategories()
    {
        IEnumerable<SankeyBaseData> links = await new SankeyDataService().GetDataAsync(0, From, To, null!, []);

        Assert.Equal(
            [("+Gehalt", "Einnahmen", 6000d), ("Einnahmen", "Lebensmittel", 200d), ("Einnahmen", "Wohnen", 2400d), ("Wohnen", "Miete", 2400d)],
            links.Select(l => (l.From, l.To, l.Weight)).OrderBy(l => l.From + ">" + l.To, StringComparer.Ordinal));
    }

    [Fact]
    public async Task WaterfallStepsThroughIncomeThenExpensesByCategory()
    {
        bralevoStatistics chart = await new WaterfallDataService().GetDataAsync(0, From, To, null!, []);

        // Income is stepped first as a positive value, then each expense category as a negative
        // one; subcategories keep their full path joined by a colon.
        Assert.Equal([("Gehalt", 6000m), ("Wohnen:Miete", -2400m), ("Lebensmittel", -200m)], Points(chart.Series.Single()));
    }

    [Fact]
    public async Task TrendOfOneCategoryIsPerMonthWithItsAverage()
    {
        bralevoStatistics chart = await new TrendDataService().GetDataByCategoryAsync(
            new Dictionary<Guid, string> { [_groceries.ID] = CategoryQuery(_groceries) },
            (int)Intervall.Monthly, null!, From, To, []);

        // The grocery series sums both accounts per month and shows 0 for the month without any
        // purchase.
        Assert.Equal([-150m, -50m, 0m], Values(chart.Series.Single(s => s.Name == "Lebensmittel")));
        // The first series is the running average of the months so far: −150, (−150 − 50) / 2 =
        // −100, then −200 / 3.
        Assert.Equal([-150m, -100m, -200m / 3], Values(chart.Series[0]));
    }

    [Fact]
    public async Task BudgetComparesTheSpendingWithTheMonthlyBudgetIncludingSplitLines()
    {
        // A split entry with no category of its own; its value is divided among the split lines
        // added below.
        EntriesRow split = Entry(_giro, new DateTime(2025, 3, 10), -60m, null, "Kaufhaus", "s");
        foreach ((decimal value, CategoriesRow category) in new[] { (-40m, _groceries), (-20m, _housing) })
        {
            SplitEntriesRow line = Global.dataStorage.SplitEntries.NewSplitEntriesRow();
            line.ID = Guid.NewGuid();
            line.EntryID = split.ID;
            line.Value = value;
            line.CategoryID = category.ID;
            Global.dataStorage.SplitEntries.AddSplitEntriesRow(line);
        }

        bralevoStatistics chart = await new BudgetDataService().GetDataAsync(
            new Dictionary<Guid, string> { [_groceries.ID] = CategoryQuery(_groceries) },
            (int)Intervall.Monthly, null, From, To, []);

        // The budget series is the monthly budget times three months: 300.
        Assert.Equal([("Lebensmittel", 300m)], Points(chart.Series[0]));
        // Spending is 150 + 50 from plain entries plus the 40 grocery split line = 240; the 20
        // housing line is outside the queried category.
        Assert.Equal([("Lebensmittel", 240m)], Points(chart.Series[1]));

        // The older chart builder on the settings of the statistics window gives the same sums.
        var settings = new BaseGraphViewModel { FromYear = 2025, FromMonth = 1, ToYear = 2025, ToMonth = 3, SelectedGroupType = Intervall.Monthly };
        // The view model's settings have to be refreshed before the budget view model reads them
        // and before GraphBudget builds the chart from both.
        settings.Refresh();
        var budget = new BudgetViewModel(settings, new BudgetDataService());
        budget.Refresh();
        bralevoStatistics built = new GraphBudget(settings, budget).Create();
        Assert.Equal(["Lebensmittel"], built.Labels);
        Assert.Equal([300m], Values(built.Series[0]));
        Assert.Equal([240m], Values(built.Series[1]));
    }

    [Fact]
    public async Task VehicleConsumptionFollowsTheOdometer()
    {
        ObjectsRow car = Global.dataStorage.Objects.NewObjectsRow();
        car.ID = Guid.NewGuid();
        car.Name = "Auto";
        car.Unit = "km";
        car.UsageUnit = "l";
        // Usage is given per 100 km: litres divided by kilometres driven, times this factor.
        car.Factor = 100m;
        Global.dataStorage.Objects.AddObjectsRow(car);
        foreach ((int month, decimal odometer, decimal litres) in new[] { (1, 10000m, 40m), (2, 10800m, 40m), (3, 11600m, 40m) })
        {
            // Each fill-up is 40 litres at 1.5, booked as an expense of 60 with the odometer
            // reading and amount on the object fields.
            EntriesRow fuel = Entry(_giro, new DateTime(2025, month, 5), -litres * 1.5m, null, "Tankstelle");
            fuel.ObjectID = car.ID;
            fuel.ObjectValue = odometer;
            fuel.ObjectAmount = litres;
            fuel.ObjectCost = 1.5m;
        }

        bralevoStatistics chart = await new VehicleDataService().GetDataUsageTrendAsync(car, (int)Intervall.Monthly, null!, From, To, []);

        // Only two points, since the first reading has no previous one: 40 l over 800 km × 100 = 5
        // for each of the next two months.
        Assert.Equal([5m, 5m], Values(chart.Series.Single()));
        bralevoStatistics prices = await new VehicleDataService().GetDataPriceTrendAsync(car, (int)Intervall.Monthly, null!, From, To, []);
        // The price series is named after the usage unit of the car.
        Assert.Equal("Preis pro l", prices.Series.Single().Name);
        // Readings only inside the one yearly interval: from the first to the last of them.
        bralevoStatistics performance = await new VehicleDataService().GetDataMonthlyCompareAsync(car, false, (int)Intervall.Yearly, null!, From, To, []);
        // From the 5th of the first month to the 5th of the third month is 31 + 28 = 59 days with
        // 1600 km driven, scaled to a 30-day month.
        Assert.Equal([1600m / 59 * 30], Values(performance.Series[0]));
    }

    [Fact]
    public async Task ExcelWorkbookHoldsTheRowsOfTheChart()
    {
        bralevoStatistics chart = await IncomeAndExpenses();
        StatisticsTable table = StatisticsTable.Create(chart, ChartType.Ausgaben, Intervall.Monthly);
        string path = Path.Combine(_fixture.Root, "statistik.xlsx");

        File.WriteAllBytes(path, StatisticsWorkbook.Create(chart.ChartTitle, From, To, "Giro", table));

        using var package = new ExcelPackage(new FileInfo(path));
        ExcelWorksheet sheet = package.Workbook.Worksheets["Export"];
        // The workbook has a sheet named "Export" with the chart title in column B of the first
        // row.
        Assert.Equal(chart.ChartTitle, sheet.Cells[1, 2].GetValue<string>());
        // The header row is row 7 and holds the table's three column names.
        Assert.Equal(table.Columns, Enumerable.Range(1, 3).Select(c => sheet.Cells[7, c].GetValue<string>()));
        Assert.Equal(From.ToString("y"), sheet.Cells[8, 1].GetValue<string>());
        // Data starts in row 8, one row per month with the month in the short year-month format,
        // and the expenses in column 3.
        Assert.Equal([950m, 850m, 800m], Enumerable.Range(8, 3).Select(r => sheet.Cells[r, 3].GetValue<decimal>()));
        // Row 11 stays empty, so nothing follows the three months in the first column.
        Assert.Null(sheet.Cells[11, 1].Value);
    }

    [Fact]
    public void AdvisorReportFindsTheMonthlyRent()
    {
        AdvisorReportData report = AdvisorReport.Build(new AdvisorReportOptions { MonthFrom = From, MonthTo = To });

        CategoryGroup rent = report.CategoryGroups.Single(g => g.CategoryName == "Wohnen:Miete");
        // Rent is the same 800 to the same recipient every month and is classed as regular with an
        // average of 800.
        Assert.Equal(Regularity.Regular, rent.Regularity);
        Assert.Equal(800m, rent.MonthlyAvg);
        Assert.Equal("Vermieter", rent.Recipients.Single().Recipient);
        // Groceries, bought twice with different amounts and one month without a purchase, are
        // classed as irregular.
        Assert.Equal(Regularity.Irregular, report.CategoryGroups.Single(g => g.CategoryName == "Lebensmittel").Regularity);
    }
}
