using System;
using System.Collections.Generic;

namespace calraFen.Download;

/// <summary>
/// Typed access to the dynamic download columns of <see cref="Data.AccountsRow"/>.
/// </summary>
public static class AccountDownloadSettings
{
    /// <summary>
    /// A null account, an unset column and any stored text that does not parse as a DownloadMethod
    /// all read as NotConfigured.
    /// </summary>
    public static DownloadMethod GetMethod(Data.AccountsRow account)
    {
        if (account == null || account.IsDownloadMethodNull())
            return DownloadMethod.NotConfigured;

        // Enum.TryParse also accepts numeric text, so a stored number parses even if it names no
        // defined member.
        return Enum.TryParse(account.DownloadMethod, out DownloadMethod method)
            ? method
            : DownloadMethod.NotConfigured;
    }

    /// <summary>
    /// Uebernimmt die Methode des Versionssprungs 6 &#8594; 7: dort folgte sie aus den
    /// belegten HBCI-Feldern, oeffnete sich also, sobald eine davon gesetzt war.
    /// </summary>
    internal static void TakeOverMethodOfVersion6(Data.AccountsRow account)
    {
        // A method that is already set is never overwritten. Only rows without one are derived
        // from their HBCI fields.
        if (!account.IsDownloadMethodNull())
            return;

        // Values that are only whitespace count as unset, so a blank user id or URL does not
        // switch the row to HBCI.
        bool used = (!account.IsHbciUserIdNull() && !string.IsNullOrWhiteSpace(account.HbciUserId))
                 || (!account.IsHbciUrlNull() && !string.IsNullOrWhiteSpace(account.HbciUrl));
        if (used)
            SetMethod(account, DownloadMethod.Hbci);
    }

    public static void SetMethod(Data.AccountsRow account, DownloadMethod method)
    {
        if (account == null)
            return;

        // NotConfigured is stored as a null column rather than by name, which GetMethod reads back
        // as NotConfigured.
        if (method == DownloadMethod.NotConfigured)
            account.SetDownloadMethodNull();
        else
            account.DownloadMethod = method.ToString();
    }

    public static bool IsConfigured(Data.AccountsRow account)
        => GetMethod(account) != DownloadMethod.NotConfigured;

    /// <summary>
    /// Vom Bankserver vergebene Verbindungs-ID. Sie gehoert zur jeweiligen
    /// <see cref="GetAlnerelUserId">Benutzerkennung</see>.
    /// </summary>
    public static string GetConnectionId(Data.AccountsRow account)
        => account == null || account.IsAlnerelConnectionIdNull() ? null : NullIfEmpty(account.AlnerelConnectionId);

    public static void SetConnectionId(Data.AccountsRow account, string connectionId)
    {
        if (account == null)
            return;

        // Blank input clears the column, and the getter also returns null for blank text, so null
        // and "" behave the same.
        if (string.IsNullOrWhiteSpace(connectionId))
            account.SetAlnerelConnectionIdNull();
        else
            account.AlnerelConnectionId = connectionId;
    }

    /// <summary>
    /// Benutzerkennung, mit der die Buchungen des Kontos abgerufen werden. Leer
    /// heisst: keine eigene Kennung.
    /// </summary>
    public static string GetAlnerelUserId(Data.AccountsRow account)
        => account == null || account.IsAlnerelUserIdNull() ? null : NullIfEmpty(account.AlnerelUserId);

    public static void SetAlnerelUserId(Data.AccountsRow account, string userId)
    {
        if (account == null)
            return;

        if (string.IsNullOrWhiteSpace(userId))
            account.SetAlnerelUserIdNull();
        else
            account.AlnerelUserId = userId;
    }

    /// <summary>
    /// Art der Anmeldung. <see cref="Alnerel.AlnerelLogin.Unknown"/> heisst: es wurde
    /// noch nicht gewaehlt.
    /// </summary>
    public static Alnerel.AlnerelLogin GetAlnerelLogin(Data.AccountsRow account)
        => account != null && !account.IsAlnerelCredentialsNull()
           && Enum.TryParse(account.AlnerelCredentials, out Alnerel.AlnerelLogin login)
            ? login
            : Alnerel.AlnerelLogin.Unknown;

    public static void SetAlnerelLogin(Data.AccountsRow account, Alnerel.AlnerelLogin login)
    {
        if (account == null)
            return;

        if (login == Alnerel.AlnerelLogin.Unknown)
            account.SetAlnerelCredentialsNull();
        else
            account.AlnerelCredentials = login.ToString();
    }

    /// <summary>
    /// Bestaetigung je Konto fuer die laufende Sitzung. Wird nirgends gespeichert.
    /// </summary>
    private static readonly Dictionary<Guid, string> SessionConsent = new();

    public static string GetConsent(Guid accountId)
        => SessionConsent.TryGetValue(accountId, out string consent) ? consent : null;

    /// <summary>
    /// A blank consent removes the entry, so GetConsent never returns blank text. Entries live only
    /// in this static dictionary and are gone after a restart.
    /// </summary>
    public static void SetConsent(Guid accountId, string consent)
    {
        if (string.IsNullOrWhiteSpace(consent))
            SessionConsent.Remove(accountId);
        else
            SessionConsent[accountId] = consent;
    }

    public static void ClearConsent(Guid accountId) => SessionConsent.Remove(accountId);

    /// <summary>
    /// Whitespace-only counts as empty here.
    /// </summary>
    private static string NullIfEmpty(string value) => string.IsNullOrWhiteSpace(value) ? null : value;
}
