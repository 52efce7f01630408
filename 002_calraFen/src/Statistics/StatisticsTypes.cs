/*
 * Enums and contracts for charts: chart and series kinds, how debits and credits are broken up,
 * which entries a selection takes, and whether income or expense is meant.
 */
namespace calraFen.Statistics;

public enum ChartType
{
    None = 0,
    Ausgaben = 1,
    Kapital = 2,
    Vergleich = 3,
    Trend = 4,
    Budget = 5,
    Vehicle = 6,
    Sankey = 7,
    Waterfall = 8,
    Dashboard = 9,
}

public enum DebitCreditBreakup
{
    None = 0,
    Category = 1,
    NonRecurring = 2,
}

public enum DiagramControlType
{
    Pie = 0,
    Cartesian = 1,
    Sankey = 2,
}

/// <summary>
/// Backed by byte, so only values from 0 to 255 fit.
/// </summary>
public enum DiagramType : byte
{
    Bar = 98,
    Pie = 112,
}

public enum EntrySelectionKind
{
    All = 0,
    Category = 1,
    CategoryName = 2,
    FirstLevelCategory = 3,
    SecondLevelCategory = 4,
    Split = 5,
    Recipient = 6,
    Purpose = 7,
    Tag = 8,
    Color = 9,
}

public enum EntrySign
{
    Any = 0,
    Income = 1,
    Expense = 2,
}

/// <summary>
/// Supplies the dashboard's current filter of accounts, ignored tags, date range and grouping, and
/// lets the period be shifted by a delta.
/// </summary>
public interface IDashboardFilterProvider
{
    List<Guid> GetSelectedAccountIds();

    List<string> GetIgnoredTags();

    DateTime GetFrom();

    DateTime GetTo();

    Intervall GetGroupType();

    void ShiftPeriod(int delta);
}

/// <summary>
/// Returns Sankey base data for one value, a date range, accounts keyed by id, and tags to ignore.
/// </summary>
public interface IDataService
{
    Task<IEnumerable<SankeyBaseData>> GetDataAsync(int val, DateTime fromDate, DateTime toDate, Dictionary<Guid, string> accounts, List<string> ignoredTags);
}

public enum Intervall
{
    None = 0,
    Monthly = 1,
    Quater = 3,
    Half = 6,
    Yearly = 12,
}

public enum SeriesType
{
    Bar = 0,
    Line = 1,
    StackedColumn = 2,
    StackArea = 3,
    Row = 4,
    Waterfall = 5,
}

public enum SubChartTypeEnum
{
    Category = 0,
    Purpose = 1,
    Recipient = 2,
    Tags = 3,
    Color = 4,
}
