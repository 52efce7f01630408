using System;
using System.Collections.Generic;
using System.Linq;
using static calraFen.Data;

namespace calraFen.FirstStart
{
	/// <summary>
	/// An account to create on first start: its name and an optional initial value.
	/// </summary>
	public sealed record PlannedAccount(string Name, decimal InitialValue = 0m);

	/// <summary>
	/// Creates the first accounts on first start, optionally with an example account holding example
	/// bookings. Deleted rows are ignored throughout.
	/// </summary>
	public static class FirstAccounts
	{
		/// <summary>
		/// Only needed when no non-deleted entry exists and there is at most one account, which
		/// must be empty.
		/// </summary>
		public static bool AreNeeded(Data data)
		{
			if (data.Entries.Rows.Cast<System.Data.DataRow>().Any(row => row.RowState != System.Data.DataRowState.Deleted))
			{
				return false;
			}
			List<AccountsRow> accounts = Present(data).ToList();
			return accounts.Count == 0 || (accounts.Count == 1 && IsEmpty(accounts[0]));
		}

		/// <summary>
		/// Reuses the single empty account if there is one, otherwise creates the first account, names it
		/// after <paramref name="accounts"/>[0] and creates one account per remaining
		/// <see cref="PlannedAccount"/>. When <paramref name="exampleAccountName"/> is given, an example
		/// account with example bookings is created last. Makes the first account current and tracks the
		/// event.
		/// </summary>
		public static AccountsRow Create(IReadOnlyList<PlannedAccount> accounts, string exampleAccountName, bool english, DateTime today)
		{
			if (accounts.Count == 0)
			{
				throw new ArgumentException("The first start needs at least the main account.", nameof(accounts));
			}
			// Holds every present account. One is reused only when it is the sole account and
			// empty.
			List<AccountsRow> emptyAccounts = Present(Global.dataStorage).ToList();
			AccountsRow account;
			if (emptyAccounts.Count == 1 && IsEmpty(emptyAccounts[0]))
			{
				account = emptyAccounts[0];
				account.Accountname = accounts[0].Name;
				// A zero planned value leaves the reused account's value as it is; IsEmpty already
				// limits it to null or zero.
				if (accounts[0].InitialValue != decimal.Zero)
				{
					account.InitialValue = accounts[0].InitialValue;
				}
				Global.MarkAsModified(account.ID);
			}
			else
			{
				account = Global.CreateAccount(accounts[0].Name, accounts[0].InitialValue);
			}

			foreach (PlannedAccount extra in accounts.Skip(1))
			{
				Global.CreateAccount(extra.Name, extra.InitialValue);
			}

			if (!string.IsNullOrWhiteSpace(exampleAccountName))
			{
				// The example account is created after all planned accounts and always starts at
				// 0.
				AccountsRow example = Global.CreateAccount(exampleAccountName, 0);
				ExampleEntries.AddTo(example, english, today, new Random());
			}

			// The first planned account becomes current, never the example account.
			Global.CurrentAccount = account;
			// The tracked count includes the example account: two planned plus example gives "3".
			Global.TrackEvent("FirstStart", "AccountsCreated",
				(accounts.Count + (string.IsNullOrWhiteSpace(exampleAccountName) ? 0 : 1)).ToString());
			return account;
		}

		private static IEnumerable<AccountsRow> Present(Data data)
		{
			return data.Accounts.Rows.Cast<AccountsRow>()
				.Where(row => row.RowState != System.Data.DataRowState.Deleted);
		}

		/// <summary>
		/// Empty means no initial value other than zero and no filename.
		/// </summary>
		private static bool IsEmpty(AccountsRow account)
		{
			return (account.IsInitialValueNull() || account.InitialValue == 0)
				&& (account.IsFilenameNull() || string.IsNullOrEmpty(account.Filename));
		}
	}
}
