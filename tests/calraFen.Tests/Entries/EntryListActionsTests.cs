using calraFen.Logic;
using static calraFen.Data;

namespace calraFen.Tests.Entries;

/// <summary>What the entry list does with the selected entries ("Verschieben"), on a fresh data folder.</summary>
[Collection("Global")]
public sealed class EntryListActionsTests : IDisposable
{
    private readonly GlobalFixture _fixture = new();

    public void Dispose() => _fixture.Dispose();

    [Fact]
    public void MovedTransferTakesItsContraEntryAlongButNeverIntoTheContraAccount()
    {
        AccountsRow giro = Global.CreateAccount("Giro");
        AccountsRow savings = Global.CreateAccount("Sparkonto");
        AccountsRow cash = Global.CreateAccount("Bargeld");
        EntriesRow transfer = Global.NewEntry(giro.ID);
        transfer.Recipient = "Umbuchung";
        transfer.Value = -500m;
        transfer.TransferAccountID = savings.ID;
        Global.CommitTransfer(transfer, new DateTime(2025, 3, 4));
        EntriesRow contra = transfer.GetContraEntry();

        // Into the account of its own contra entry it would be a transfer to itself.
        Assert.Equal(0, EntryActions.Move([transfer], savings.ID));

        // The transfer moves, and its contra entry stays in savings but points to the new account.
        Assert.Equal(1, EntryActions.Move([transfer], cash.ID));
        Assert.Equal((cash.ID, cash.ID), (transfer.AccountID, contra.TransferAccountID));
        // The target account is marked modified, so the next save writes it.
        Assert.Contains(cash.ID, Global.ModifiedAccounts);
    }
}
