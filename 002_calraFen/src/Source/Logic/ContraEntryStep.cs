using System;
using static calraFen.Data;

namespace calraFen.Logic;

/// <summary>
/// What saving a transfer does to its contra entry, decided while the dialog is still open.
/// </summary>
public sealed class ContraEntryStep
{
    /// <summary>
    /// Only Create uses the date, and only Bind and Refresh use the contra row.
    /// </summary>
    private readonly Kind _kind;
    private readonly EntriesRow _contra;
    private readonly DateTime _date;

    private ContraEntryStep(Kind kind, EntriesRow contra, DateTime date)
    {
        _kind = kind;
        _contra = contra;
        _date = date;
    }

    /// <summary>
    /// Saving changes nothing about the contra entry.
    /// </summary>
    public static ContraEntryStep None { get; } = new(Kind.None, null, default);

    public static ContraEntryStep Create(DateTime date) => new(Kind.Create, null, date);

    public static ContraEntryStep Bind(EntriesRow contra) => new(Kind.Bind, contra, default);

    public static ContraEntryStep Refresh(EntriesRow contra) => new(Kind.Refresh, contra, default);

    /// <summary>
    /// Whether the user should be asked before an existing transfer's contra entry is refreshed.
    /// </summary>
    public static bool AsksToRefresh(EntriesRow existing, bool isTransfer)
        => isTransfer && existing is not null && existing.HasContraEntry();

    /// <summary>
    /// Performs the step against the transfer that is being saved.
    /// </summary>
    internal void ApplyTo(EntriesRow transfer)
    {
        // None matches no case and leaves the transfer as it is.
        switch (_kind)
        {
            case Kind.Create:
                Global.dataStorage.CreateContraEntry(transfer, _date);
                break;
            case Kind.Bind:
                // Bind and Refresh call the same update and differ only in its last argument.
                Global.dataStorage.UpdateContraEntry(transfer, _contra, true);
                break;
            case Kind.Refresh:
                Global.dataStorage.UpdateContraEntry(transfer, _contra, false);
                break;
        }
    }

    private enum Kind { None, Create, Bind, Refresh }
}
