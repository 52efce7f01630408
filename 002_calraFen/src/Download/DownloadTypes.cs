/*
 * Enums for fetching bank data: why a connection failed, how an account downloads, which HBCI
 * field is meant, and whether a TAN medium is needed.
 */
namespace calraFen.Download;

public enum BankConnectionFailure
{
    None = 0,
    NoAnswer = 1,
    Refused = 2,
}

public enum DownloadMethod
{
    NotConfigured = 0,
    FileImport = 1,
    Hbci = 2,
    Alnerel = 3,
    PayPal = 4,
}

public enum HbciField
{
    AccountNumber = 0,
    BankCodeOrBic = 1,
    Iban = 2,
    HbciUrl = 3,
    HbciVersion = 4,
    HbciUserId = 5,
}

public enum TanMediumRequirement
{
    Unknown = 0,
    NotAllowed = 1,
    Optional = 2,
    Required = 3,
}
