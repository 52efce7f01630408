using static calraFen.Data;
using calraFen.Properties;

namespace calraFen.Logic;

/// <summary>
/// The full set of properties a user can give an account.
/// </summary>
/// <remarks>
/// All values are kept as the strings the dialog edits; the typed properties convert on demand.
/// </remarks>
public sealed class AccountProperties
{
    public string Name { get; set; } = string.Empty;

    public string Owner { get; set; } = string.Empty;

    public string Type { get; set; } = string.Empty;

    public string Currency { get; set; } = string.Empty;

    public string InitialValue { get; set; } = string.Empty;

    public string Position { get; set; } = string.Empty;

    public bool Closed { get; set; }

    public static AccountProperties FromAccount(AccountsRow account)
    {
        return new AccountProperties
        {
            Name = account.Accountname,
            Owner = account.IsOwnerNull() ? string.Empty : account.Owner,
            Type = account.IsAccountTypeNull() ? string.Empty : account.AccountType,
            Currency = account.IsCurrencyNull() ? string.Empty : account.Currency,
            InitialValue = account.IsInitialValueNull() ? string.Empty : account.InitialValue.ToString(Global.NumberFormat),
            Position = account.Position.ToString(),
            Closed = account.Closed,
        };
    }

    /// <summary>
    /// An empty field counts as valid here; it clears the initial value on apply.
    /// </summary>
    public bool InitialValueIsValid => AmountInput.TryReadNumber(InitialValue, out _);

    /// <summary>
    /// Writes the properties onto an existing account row.
    /// </summary>
    public void ApplyTo(AccountsRow account)
    {
        // Parsed before any field is written, so an unreadable initial value throws and leaves the
        // row unchanged.
        if (!AmountInput.TryReadNumber(InitialValue, out decimal? initialValue))
            throw new System.FormatException(Resources.EnterValidValue);

        account.Accountname = Trim(Name);
        account.AccountType = Trim(Type);
        account.Owner = Trim(Owner);
        account.Currency = Trim(Currency);
        // An empty field reads as no number at all, which clears the initial value rather than
        // storing zero.
        if (initialValue.HasValue)
            account.InitialValue = initialValue.Value;
        else
            account.SetInitialValueNull();
        // A position that is not an integer keeps the row's current position instead of failing
        // the save.
        account.Position = int.TryParse(Position, out int position) ? position : account.Position;
        account.Closed = Closed;
    }

    /// <summary>
    /// Null reads as empty, so a cleared text field is written as an empty string.
    /// </summary>
    private static string Trim(string value) => (value ?? string.Empty).Trim();
}
