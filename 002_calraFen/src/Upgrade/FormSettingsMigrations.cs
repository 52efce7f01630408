using System;
using System.Data;
using System.Linq;

namespace calraFen.Upgrade;

/// <summary>
/// Brings form settings written by earlier versions up to the keys this version reads.
/// </summary>
public static class FormSettingsMigrations {
    /// <summary>
    /// The import wizard's settings from before they were kept per account: the key holds the
    /// wizard's "1" where it now holds the account's id.
    /// </summary>
    private const string SharedImportPrefix = "ImportWizard.1.";

    /// <summary>
    /// Runs every migration over <paramref name="settings"/>; run on settings already up to date it
    /// changes nothing.
    /// </summary>
    public static void Run(FormSettings settings) {
        ImportSettingsPerAccount(settings);
    }

    /// <summary>
    /// Gives every loaded account the import settings that were shared by all accounts, where it
    /// has none of its own, and drops the shared ones.
    /// </summary>
    private static void ImportSettingsPerAccount(FormSettings settings) {
        // A snapshot of the keys, because keys are added and removed below.
        var shared = settings.Keys.Where(k => k.StartsWith(SharedImportPrefix, StringComparison.Ordinal)).ToList();
        // Without shared keys nothing changes, which is what makes a second run a no-op.
        if (shared.Count == 0) {
            return;
        }

        foreach (Data.AccountsRow account in Global.dataStorage.Accounts.Rows) {
            // Reading a column of a deleted row throws, so such rows are skipped.
            if (account.RowState == DataRowState.Deleted) {
                continue;
            }

            string prefix = Global.ImportSettingsPrefix(account.ID);
            foreach (string key in shared) {
                // The part after "ImportWizard.1." is kept, so "ImportWizard.1.X" becomes the
                // account's prefix followed by "X".
                string accountKey = prefix + key.Substring(SharedImportPrefix.Length);
                // An account's own setting wins over the shared one.
                if (!settings.HasSetting(accountKey)) {
                    settings.StoreSetting(accountKey, settings.GetSetting<object?>(key, null));
                }
            }
        }

        // Dropped even when no account was loaded, in which case the shared settings are lost.
        settings.RemoveSettings(SharedImportPrefix);
    }
}
