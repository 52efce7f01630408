/*
 * Enums for Alnerel: dialog input kinds, combinable login flags, and the fields a bank search can
 * use.
 */
namespace calraFen.Alnerel;

public enum AlnerelDialogInputKind
{
    None = 0,
    Confirmation = 1,
    Selection = 2,
    Field = 3,
}

[Flags]
public enum AlnerelLogin
{
    Unknown = 0,
    Full = 1,
    UserId = 2,
    NoCredentials = 4,
}

public enum AlnerelSearchTerm
{
    Iban = 0,
    Bic = 1,
    BankCode = 2,
    BankName = 3,
}
