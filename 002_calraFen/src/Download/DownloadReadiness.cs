namespace calraFen.Download;

/// <summary>
/// Entscheidet, ob der Abruf eines Kontos angestossen werden kann.
/// </summary>
public static class DownloadReadiness
{
    /// <summary>
    /// Ob der Abruf anstossbar ist: HBCI nicht im Browser und mit allen
    /// Zugangsangaben, PSD2 nur eingerichtet und mit zuordenbarem Konto.
    /// </summary>
    public static bool CanRun(Data.AccountsRow account, DownloadMethod method, bool inBrowser)
    {
        // A null account is never runnable, whatever the method.
        if (account == null)
            return false;

        // FileImport and PayPal are always runnable, and NotConfigured or unknown values never
        // are. HBCI is refused in the browser before its fields are checked.
        return method switch
        {
            DownloadMethod.FileImport => true,
            DownloadMethod.Alnerel => Global.Settings.AlnerelConfigured && Alnerel.AlnerelAccountMatch.CanAddress(account),
            DownloadMethod.Hbci => !inBrowser && HbciReady(account),
            DownloadMethod.PayPal => true,
            _ => false
        };
    }

    /// <summary>
    /// Ready only when no required HBCI field is missing.
    /// </summary>
    private static bool HbciReady(Data.AccountsRow account)
        => DownloadSetup.FromAccount(account).MissingHbciFields().Count == 0;
}
