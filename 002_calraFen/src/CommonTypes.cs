/*
 * Shared enums and keys: comparison kinds, what a data folder holds, keys for written data, order
 * day and type codes, password requests and the settings host.
 */
namespace calraFen;

public enum CompareType
{
    Equals = 0,
    Contains = 1,
    Empty = 2,
    LowerThan = 3,
    GreaterThan = 4,
}

public enum DataFolderContent
{
    Empty = 0,
    Version6 = 1,
    Current = 2,
    Newer = 3,
}

public static class DataWrittenKeys
{
    public const string Entries = "entries";
    public const string EntriesInPlace = "entriesInPlace";
}

/// <summary>
/// Days are powers of two, so they combine bitwise, e.g. Monday and Friday together give 2 + 32 =
/// 34.
/// </summary>
internal enum OrderDays
{
    Sunday = 1,
    Monday = 2,
    Tuesday = 4,
    Wednesday = 8,
    Thursday = 16,
    Friday = 32,
    Saturday = 64,
}

internal enum OrderTypes
{
    Daily = 1,
    Weekly = 2,
    Monthly = 3,
    Yearly = 4,
}

public enum PasswordRequest
{
    Default = 0,
    ChangePassword = 1,
    RemovePassword = 2,
}

public enum SettingsHost
{
    Desktop = 0,
    Web = 1,
}
