/*
 * Edits one account row, either a new one added to the shared account table or an existing one
 * found by ID, and applies or discards the changes when the window closes. Both constructors call
 * Global.AcceptChanges first, so a later Global.RejectChanges falls back to that point. FillBoxes
 * copies the row into the controls and subscribes to the setup control. Window_Closing then
 * validates, settles the password protection and writes the form back through AccountProperties
 * and the setup control. For a new account the changes are saved on every close that is not kept
 * open.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using calraFen;
using static calraFen.Data;
using calraFen.Logic;
using valbeZa.Controls;

namespace valbeZa.Dialogs
{
	public partial class AccountPropertiesWindow : Window
	{
		public enum Tab { Account, Download, Extended }

		/// <summary>
		/// Shown in both password boxes until the user types; a password equal to this text counts
		/// as unchanged.
		/// </summary>
		private const string PWDChar = "***************";

		private AccountsRow currentAccount;
		private bool isNewAccount;
		/// <summary>
		/// Updated by TbInitialValue_LostFocus and read by BtnSave_Click and Window_Closing to
		/// refuse saving.
		/// </summary>
		private bool initialValueValid = true;

		public bool CloseAccountRequested { get; private set; }

		public void SelectTab(Tab tab)
		{
			switch (tab)
			{
				case Tab.Download: tabs.SelectedItem = tabDownload; break;
				case Tab.Extended: tabs.SelectedItem = tabExtended; break;
				default: tabs.SelectedItem = tabAccount; break;
			}
		}

		public AccountPropertiesWindow(bool addNew)
		{
			InitializeComponent();
			Global.AcceptChanges();
			// The new row is added to the table at once, so it exists before the user saves.
			currentAccount = Global.dataStorage.Accounts.NewAccountsRow();
			currentAccount.Accountname = Global.GetNewAccountName();
			currentAccount.Currency = System.Globalization.RegionInfo.CurrentRegion.ISOCurrencySymbol;
			currentAccount.Owner = Global.UserName;
			currentAccount.Position = Global.dataStorage.Accounts.MaxPosition + 1;
			Global.dataStorage.Accounts.AddAccountsRow(currentAccount);
			isNewAccount = true;
			// A new account can't be cancelled, because Window_Closing treats isNewAccount like a
			// confirmed result.
			btnCancel.IsEnabled = false;
			tbCloseAccountContainer.Visibility = Visibility.Collapsed;
			FillBoxes();
		}

		public AccountPropertiesWindow(System.Guid id)
		{
			InitializeComponent();
			Global.AcceptChanges();
			currentAccount = Global.dataStorage.Accounts.FindByID(id);
			isNewAccount = false;
			FillBoxes();
		}

		private void FillBoxes()
		{
			AccountProperties props = AccountProperties.FromAccount(currentAccount);

			tbName.Text = props.Name;
			tbArt.Text = props.Type;
			tbInhaber.Text = props.Owner;
			tbWaehrung.Text = props.Currency;
			tbFilename.Text = currentAccount.IsFilenameNull() ? "<" + Properties.Resources.DeterminedBySaving + ">" : currentAccount.Filename;
			tbInitialValue.Text = props.InitialValue;
			tbPosition.Text = props.Position;
			// The checkbox reflects whether a key is stored for the account, not any row field.
			cbUsePWD.IsChecked = Global.AccountKeys.HasKey(currentAccount.ID);
			cbClosed.IsChecked = props.Closed;

			setupControl.Fill(currentAccount);
			// Removed again at the end of Window_Closing.
			setupControl.CurrencyDetermined += SetupControl_CurrencyDetermined;

			pbPWD.Password = PWDChar;
			pbPWDRetype.Password = PWDChar;

			UpdatePasswordFields();
		}

		private void SetupControl_CurrencyDetermined(object sender, string currency)
		{
			if (!string.IsNullOrWhiteSpace(currency))
			{
				tbWaehrung.Text = currency;
			}
		}

		private void Window_Closing(object sender, CancelEventArgs e)
		{
			// Cancelling an existing account takes the else branch and rolls back to the
			// AcceptChanges made in the constructor.
			bool SaveChanges = DialogResult.GetValueOrDefault() || isNewAccount;

			if (SaveChanges)
			{
				if (!initialValueValid)
				{
					SelectTab(Tab.Account);
					KeepOpen(e);
					return;
				}

				string setupProblem = setupControl.Validate();
				// The user may save anyway by answering Yes; any other answer returns to the
				// Download tab.
				if (setupProblem != null && MessageBox.Show(this, setupProblem, Properties.Resources.Information, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
				{
					SelectTab(Tab.Download);
					KeepOpen(e);
					return;
				}

				// Set before the password checks; each failing check resets it through KeepOpen.
				DialogResult = true;

				// The last argument is false while the box still holds PWDChar, so an untouched
				// box does not count as a new password.
				ProtectionChange change = AccountProtection.ChangeOf(currentAccount.ID, cbUsePWD.IsChecked.GetValueOrDefault(), pbPWD.Password != PWDChar);
				if (change == ProtectionChange.Set && pbPWD.Password != pbPWDRetype.Password)
				{
					MessageBox.Show(Properties.Resources.PasswortMissmatchEnterTwice, Properties.Resources.WrongInput, MessageBoxButton.OK, MessageBoxImage.Warning);
					KeepOpen(e);
					return;
				}
				string currentPassword = null;
				if (AccountProtection.NeedsCurrentPassword(currentAccount.ID, change))
				{
					// If DialogService is null, currentPassword stays null and is passed to Check
					// as is.
					currentPassword = Global.DialogService?.RequestPassword(change == ProtectionChange.Remove ? PasswordRequest.RemovePassword : PasswordRequest.ChangePassword, currentAccount.Accountname);
				}
				if (AccountProtection.Check(currentAccount.ID, change, pbPWD.Password, pbPWDRetype.Password, currentPassword) == ProtectionProblem.WrongCurrentPassword)
				{
					MessageBox.Show(Properties.Resources.PasswordMissmatch, Properties.Resources.WrongInput, MessageBoxButton.OK, MessageBoxImage.Warning);
					KeepOpen(e);
					return;
				}

				if (change == ProtectionChange.Remove)
				{
					Global.AccountKeys.Remove(currentAccount.ID);
				}
				else if (change == ProtectionChange.Set)
				{
					MessageBox.Show(this, Properties.Resources.PasswortWarning, Properties.Resources.SecurityWarning, MessageBoxButton.OK, MessageBoxImage.Warning);
					Global.AccountKeys.SetPassword(currentAccount.ID, pbPWD.Password);
				}
				// Form values and setup are written only after every check has passed, so a
				// kept-open window leaves the row unchanged.
				FormProperties().ApplyTo(currentAccount);
				setupControl.ApplyTo(currentAccount);
				NewItemID = currentAccount.ID;
				Global.MarkAsModified(currentAccount.ID);
				Global.AcceptChanges();
			}
			else
			{
				Global.RejectChanges();
			}

			setupControl.CurrencyDetermined -= SetupControl_CurrencyDetermined;
		}

		private void KeepOpen(CancelEventArgs e)
		{
			// Clears the result and cancels the close, so a later close runs all checks again.
			DialogResult = null;
			e.Cancel = true;
		}

		private void BtnSave_Click(object sender, RoutedEventArgs e)
		{
			// Runs the focus-loss check directly, so the current text is validated even if the box
			// never lost focus.
			TbInitialValue_LostFocus(tbInitialValue, null);
			if (!initialValueValid)
			{
				SelectTab(Tab.Account);
				return;
			}
			DialogResult = true;
		}

		private void CbUsePWD_CheckedChanged(object sender, RoutedEventArgs e)
		{
			UpdatePasswordFields();
		}

		private void UpdatePasswordFields()
		{
			bool enable = cbUsePWD.IsChecked.GetValueOrDefault();
			pbPWD.IsEnabled = enable;
			pbPWDRetype.IsEnabled = enable;
		}

		private void TbInitialValue_LostFocus(object sender, RoutedEventArgs e)
		{
			initialValueValid = FormProperties().InitialValueIsValid;
			if (!initialValueValid)
			{
				tbInitialValueError.Text = Properties.Resources.EnterValidValue;
			}
			tbInitialValueError.Visibility = initialValueValid ? Visibility.Collapsed : Visibility.Visible;
		}

		private AccountProperties FormProperties()
		{
			return new AccountProperties()
			{
				Name = tbName.Text,
				Owner = tbInhaber.Text,
				Type = tbArt.Text,
				Currency = tbWaehrung.Text,
				InitialValue = tbInitialValue.Text,
				Position = tbPosition.Text,
				Closed = cbClosed.IsChecked.GetValueOrDefault()
			};
		}

		private void LnkCloseAccount_Click(object sender, RoutedEventArgs e)
		{
			if (isNewAccount) return;

			if (MessageBox.Show(Properties.Resources.CloseAccountConfirmation, Properties.Resources.CloseAccount, MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.No) == MessageBoxResult.Yes)
			{
				CloseAccountRequested = true;
				// A false result with isNewAccount false makes Window_Closing reject the pending
				// changes; the caller reads CloseAccountRequested.
				DialogResult = false;
				Close();
			}
		}

		public System.Guid NewItemID { get; private set; } = System.Guid.Empty;

		private void TbPosition_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
		{
			// Blocks any typed text that doesn't parse as an int, e.g. "7" passes but "x" or "-"
			// is rejected.
			e.Handled = !int.TryParse(e.Text, out _);
		}
	}
}
