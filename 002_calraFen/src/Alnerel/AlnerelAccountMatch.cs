namespace calraFen.Alnerel;

/// <summary>
/// Ordnet ein lokales Konto den vom Zugang gemeldeten Konten über IBAN oder Kontonummer zu.
/// </summary>
public static class AlnerelAccountMatch
{
    /// <summary>
    /// IBAN ohne Leerzeichen, in Großbuchstaben.
    /// </summary>
    public static string NormalizeIban(string? iban) => (iban ?? string.Empty).Replace(" ", string.Empty).ToUpperInvariant();

    public static string NormalizeNumber(string? number) => (number ?? string.Empty).Replace(" ", string.Empty);

    public static string IbanOf(Data.AccountsRow account) => account.IsIbanNull() ? string.Empty : NormalizeIban(account.Iban);

    public static string NumberOf(Data.AccountsRow account) => account.IsAccountnumberNull() ? string.Empty : NormalizeNumber(account.Accountnumber);

    /// <summary>
    /// Ob das Konto eine IBAN oder eine Kontonummer trägt.
    /// </summary>
    public static bool CanAddress(Data.AccountsRow account) => IbanOf(account).Length > 0 || NumberOf(account).Length > 0;

    /// <summary>
    /// Der Index des passenden Kontos: nach IBAN, ohne IBAN nach der Kontonummer eines
    /// Kontos ohne IBAN. Ein Treffer in gleicher Währung geht vor, sonst gilt der erste;
    /// ohne Treffer -1.
    /// </summary>
    public static int IndexOfCurrent(IReadOnlyList<AlnerelAccountInfo> accounts, string? iban, string currency, string? number = null)
    {
        var sought = NormalizeIban(iban);
        var soughtNumber = NormalizeNumber(number);
        // Without this guard an empty search would match every account that has neither IBAN nor
        // number.
        if (sought.Length == 0 && soughtNumber.Length == 0)
            return -1;

        var fallback = -1;
        for (var i = 0; i < accounts.Count; i++)
        {
            var info = accounts[i];
            var held = NormalizeIban(info.Iban);
            // An IBAN, when given, decides alone; a number is compared only against accounts that
            // report no IBAN.
            var matches = sought.Length > 0
                ? string.Equals(held, sought, StringComparison.OrdinalIgnoreCase)
                : held.Length == 0 && string.Equals(NormalizeNumber(info.Number), soughtNumber, StringComparison.OrdinalIgnoreCase);
            if (matches)
            {
                // A missing currency on either side counts as empty, so two missing currencies
                // match.
                if (string.Equals(info.Currency ?? string.Empty, currency ?? string.Empty, StringComparison.OrdinalIgnoreCase))
                    return i;
                // Only the first hit in another currency is kept; a later hit in the same currency
                // still wins.
                if (fallback < 0)
                    fallback = i;
            }
        }
        return fallback;
    }
}
