/*
 * Value sets for usage analytics: whether an entry's category is set, missing or not needed, how
 * it was chosen, where an entry came from, and the platform tag name with its values.
 */
namespace calraFen.Analytics;

public enum CategoryState
{
    Set = 0,
    Missing = 1,
    NotNeeded = 2,
}

public enum CategoryWay
{
    Other = 0,
    Manual = 1,
    Suggestion = 2,
}

public enum EntrySource
{
    Other = 0,
    Manual = 1,
    Copy = 2,
    Import = 3,
    Hbci = 4,
    Alnerel = 5,
    OrderAuto = 6,
    OrderManual = 7,
    MobileSync = 8,
    Demo = 9,
}

public static class Platform
{
    public const string TagName = "platform";
    public const string Windows = "windows";
    public const string Web = "web";
    public const string Ios = "ios";
    public const string MacOs = "macos";
}
