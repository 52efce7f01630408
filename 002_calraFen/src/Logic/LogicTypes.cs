/*
 * Results and choices for category checks and for setting, removing or verifying password
 * protection.
 */
namespace calraFen.Logic;

public enum CategoryProblem
{
    None = 0,
    SelfReference = 1,
}

public enum ProtectionChange
{
    None = 0,
    Set = 1,
    Remove = 2,
}

public enum ProtectionProblem
{
    None = 0,
    Mismatch = 1,
    WrongCurrentPassword = 2,
}
