using System;

namespace calraFen.Logic;

/// <summary>
/// Whether a change of an account's password is permitted, and for what reason it is not.
/// </summary>
public static class AccountProtection
{
    /// <summary>
    /// How an account's protection changes, given what the dialog's controls say now.
    /// </summary>
    public static ProtectionChange ChangeOf(Guid accountId, bool usePassword, bool newPasswordEntered)
    {
        // Turning protection off only removes a key that exists; on an unprotected account it
        // changes nothing.
        if (!usePassword)
            return Global.AccountKeys.HasKey(accountId) ? ProtectionChange.Remove : ProtectionChange.None;

        // With protection on and no new password typed, the existing key stays as it is.
        return newPasswordEntered ? ProtectionChange.Set : ProtectionChange.None;
    }

    /// <summary>
    /// Whether proving the present password is among what <see cref="Check"/> would demand.
    /// </summary>
    public static bool NeedsCurrentPassword(Guid accountId, ProtectionChange change)
    {
        // Setting a first password on an unprotected account needs no current password.
        return change != ProtectionChange.None && Global.AccountKeys.HasKey(accountId);
    }

    /// <summary>
    /// The reason, if any, that the change must not be made.
    /// </summary>
    /// <remarks>
    /// The current password is demanded whenever the account is being protected already: a password
    /// that can be changed or removed without one is no protection.
    /// </remarks>
    public static ProtectionProblem Check(Guid accountId, ProtectionChange change,
        string newPassword, string repetition, string currentPassword)
    {
        // The mismatch is reported first, even when the current password is wrong as well.
        if (change == ProtectionChange.Set && newPassword != repetition)
            return ProtectionProblem.Mismatch;

        if (NeedsCurrentPassword(accountId, change)
            && !Global.AccountKeys.KeyEquals(accountId, currentPassword))
        {
            return ProtectionProblem.WrongCurrentPassword;
        }

        return ProtectionProblem.None;
    }
}
