/*
 * Holds an account's download values detached from any dialog: FromAccount copies them out of an
 * AccountsRow, with the method, login, user id and connection id read through
 * AccountDownloadSettings, and ApplyTo writes them back. Which columns ApplyTo writes is chosen by
 * Method through the Uses predicates. MissingHbciFields is the check DownloadReadiness uses before
 * an HBCI download.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace calraFen.Download;

/// <summary>
/// The download values of an account, independent of any dialog showing them.
/// </summary>
public sealed class DownloadSetup
{
    public DownloadMethod Method { get; set; }

    public string ConnectionName { get; set; }

    public string AccountNumber { get; set; } = string.Empty;

    public string BankName { get; set; } = string.Empty;

    public string BankCode { get; set; } = string.Empty;

    public string Bic { get; set; } = string.Empty;

    public string Iban { get; set; } = string.Empty;

    public string HbciUrl { get; set; } = string.Empty;

    public string HbciVersion { get; set; } = string.Empty;

    public string HbciUserId { get; set; } = string.Empty;

    public string ConnectionId { get; set; } = string.Empty;

    public string LoginName { get; set; } = string.Empty;

    /// <summary>
    /// Art der Anmeldung.
    /// </summary>
    public Alnerel.AlnerelLogin Login { get; set; }

    /// <summary>
    /// Vom Abruf zugeordnetes Konto; liefert IBAN, Waehrung und Kontonummer.
    /// </summary>
    public Alnerel.AlnerelAccountInfo VerifiedAccount { get; set; }

    public static bool UsesHbciFields(DownloadMethod method) => method == DownloadMethod.Hbci;

    public static bool UsesBankFields(DownloadMethod method) => method == DownloadMethod.Hbci;

    /// <summary>
    /// The IBAN is written for FileImport, Alnerel and Hbci, but not for PayPal or NotConfigured.
    /// </summary>
    public static bool UsesIbanField(DownloadMethod method)
        => method != DownloadMethod.PayPal && method != DownloadMethod.NotConfigured;

    /// <summary>
    /// Unlike ApplyTo, this has no null guard, because the direct column reads need a row.
    /// </summary>
    public static DownloadSetup FromAccount(Data.AccountsRow account)
        => new()
        {
            Method = AccountDownloadSettings.GetMethod(account),
            AccountNumber = account.Accountnumber,
            BankName = account.Bank,
            BankCode = account.BankCode,
            Bic = account.Bic,
            Iban = account.Iban,
            HbciUrl = account.HbciUrl,
            HbciVersion = account.HbciVersion,
            HbciUserId = account.HbciUserId,
            ConnectionId = AccountDownloadSettings.GetConnectionId(account) ?? string.Empty,
            LoginName = AccountDownloadSettings.GetAlnerelUserId(account) ?? string.Empty,
            Login = AccountDownloadSettings.GetAlnerelLogin(account)
        };

    /// <summary>
    /// Empty fields a HBCI connection cannot be established without.
    /// </summary>
    public IReadOnlyList<HbciField> MissingHbciFields()
    {
        // Each unmet requirement adds one entry. An empty list means HBCI is ready.
        var missing = new List<HbciField>();
        if (IsBlank(AccountNumber))
            missing.Add(HbciField.AccountNumber);
        // Bank code and BIC are alternatives. For example, an empty BankCode with a filled Bic
        // adds nothing.
        if (IsBlank(BankCode) && IsBlank(Bic))
            missing.Add(HbciField.BankCodeOrBic);
        if (IsBlank(Iban))
            missing.Add(HbciField.Iban);
        if (IsBlank(HbciUrl))
            missing.Add(HbciField.HbciUrl);
        if (IsBlank(HbciVersion))
            missing.Add(HbciField.HbciVersion);
        if (IsBlank(HbciUserId))
            missing.Add(HbciField.HbciUserId);
        return missing;
    }

    public void ApplyTo(Data.AccountsRow account)
    {
        if (account == null)
            return;

        // NotConfigured clears the stored method, and then none of the blocks below writes
        // anything.
        AccountDownloadSettings.SetMethod(account, Method);

        // Columns that do not belong to the current method are left as they are rather than
        // cleared, so switching methods keeps the earlier values.
        if (UsesHbciFields(Method))
        {
            account.Accountnumber = Trim(AccountNumber);
            account.HbciUrl = Trim(HbciUrl);
            account.HbciVersion = Trim(HbciVersion);
            account.HbciUserId = Trim(HbciUserId);
        }

        if (UsesBankFields(Method))
        {
            account.Bank = Trim(BankName);
            account.BankCode = Trim(BankCode);
            account.Bic = Trim(Bic);
        }

        if (UsesIbanField(Method))
            account.Iban = Trim(Iban);

        // Connection id, login, user id, bank name and verified account data are written only for
        // Alnerel.
        if (Method != DownloadMethod.Alnerel)
            return;

        // Blank values clear the column instead of storing an empty string.
        AccountDownloadSettings.SetConnectionId(account, ConnectionId);
        AccountDownloadSettings.SetAlnerelLogin(account, Login);
        // Ohne Eingabe bleibt das Feld leer.
        AccountDownloadSettings.SetAlnerelUserId(account, Trim(LoginName));
        // ConnectionName fills in the bank name only when none is stored, so a bank the user
        // entered is kept.
        if (!IsBlank(ConnectionName) && IsBlank(account.IsBankNull() ? null : account.Bank))
            account.Bank = ConnectionName;

        // Das vom Abruf zugeordnete Konto liefert IBAN, Waehrung und, ohne IBAN, die Kontonummer.
        if (VerifiedAccount != null)
        {
            // This runs after the IBAN written above, so a verified account replaces the typed
            // IBAN, even with an empty one.
            account.Iban = VerifiedAccount.Iban ?? string.Empty;
            account.Currency = VerifiedAccount.Currency ?? string.Empty;
            // Example: a verified account with Iban null and Number "123" stores Iban "" and
            // Accountnumber "123".
            if (string.IsNullOrWhiteSpace(VerifiedAccount.Iban))
                account.Accountnumber = VerifiedAccount.Number ?? string.Empty;
        }
    }

    private static bool IsBlank([NotNullWhen(false)] string value) => string.IsNullOrWhiteSpace(value);

    /// <summary>
    /// Null becomes empty, so the columns written through Trim never receive null.
    /// </summary>
    private static string Trim(string value) => (value ?? string.Empty).Trim();
}
