/*
 * A WPF form for entering or editing one booking entry, which may be a normal entry, a transfer to
 * another account or a split entry, with tags, object readings and a colour. Fill loads an
 * existing entry into the controls, or copies one as a template. Submit validates the input and
 * hands it to SaveEntry, which writes the row, its tags and split rows into Global.dataStorage and
 * settles any contra entry. The private properties read and write the controls directly and
 * tolerate controls that are still null. editItemID marks edit mode, and AllowCancel(false) resets
 * it, so the next save creates a new row.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using calraFen;
using calraFen.Analytics;
using calraFen.Categorizing;
using calraFen.Logic;
using valbeZa.Providers;
using calraFen.Payees;
using bralevoHelper;
using valbeZa.Dialogs;
using valbeZa.ViewModels;

namespace valbeZa.Controls;

public partial class EditControl
{
	/// <summary>
	/// View model used as the DataContext; its SelectedOption switches the visible tab when
	/// validation fails, and CancelEnabled follows the edit mode.
	/// </summary>
	internal ViewModels.EditControlViewModel EditControlViewModel { get; } = new ViewModels.EditControlViewModel();
	/// <summary>
	/// Raised after a successful save, carrying the ID of the written entry row.
	/// </summary>
	public event EventHandler<korEventArgs<Guid>> DataWritten;

	/// <summary>
	/// Guid.Empty means a new entry is being entered; any other value is the ID of the entry being
	/// edited.
	/// </summary>
	private Guid editItemID = Guid.Empty;
	/// <summary>
	/// Working copy of the split lines; it is replaced by the split dialog, filled by Fill and
	/// emptied by ClearBoxes.
	/// </summary>
	private SplitEntryList SplitItems = new SplitEntryList();
	/// <summary>
	/// Stays false while InitializeComponent runs, so change handlers that fire during XAML loading
	/// return early.
	/// </summary>
	private bool _isInitialized;
	/// <summary>
	/// Set by every text change and cleared only after a category suggestion is applied, so a
	/// suggestion is attempted once per round of edits.
	/// </summary>
	private bool rePredrict = true;
	private readonly StringListSuggestionProvider _recipientProvider = new();
	private readonly StringListSuggestionProvider _purposeProvider = new();
	private readonly StringListSuggestionProvider _tagsProvider = new();

	public EditControl()
	{

		InitializeComponent();
		// Set only after InitializeComponent, because the XAML may fire checked and selection
		// events before every named control exists.
		_isInitialized = true;

		DataContext = EditControlViewModel;

        Global.RefreshAutocomplete += Global_RefreshAutocomplete;
		Loaded += EditControl_Loaded;

		// Each provider starts from the current global lists, and a null list becomes an empty
		// source. Global_RefreshAutocomplete refreshes them later.
		_recipientProvider.SetSource(Global.recipient?.Cast<string>() ?? System.Array.Empty<string>());
		_purposeProvider.SetSource(Global.purpose?.Cast<string>() ?? System.Array.Empty<string>());
		_tagsProvider.SetSource(Global.tags?.Cast<string>() ?? System.Array.Empty<string>());
		tbEmpfaenger.Provider = _recipientProvider;
		tbZweck.Provider = _purposeProvider;
		tbTags.Provider = _tagsProvider;
	}

	/// <summary>
	/// Gives the date picker a value once the control is loaded; Init and ClearBoxes repeat the
	/// same step.
	/// </summary>
	private void EditControl_Loaded(object sender, RoutedEventArgs e)
	{
		EnsureDateSet();
	}


	private void tbDatum_SelectedDateChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
	{
		// Stops the date from becoming empty: clearing the picker puts back today's date at once.
		if (tbDatum != null && !tbDatum.SelectedDate.HasValue)
		{
			tbDatum.SelectedDate = DateTime.Today;
		}
	}


	/// <summary>
	/// Hands the control to the view model, then enables Cancel only when an entry is already being
	/// edited.
	/// </summary>
	internal void Setup()
	{

		EditControlViewModel.Setup(this);

		this.AllowCancel(this.editItemID != Guid.Empty);
	}

	private void BralevoComboBox1_Submit(object sender, System.EventArgs e)
	{
		this.Submit();
	}

	private void EditControl_Submit(object sender, System.EventArgs e)
	{
		this.Submit();
	}

	/// <summary>
	/// Direction of the amount as set by the two radio buttons; setting it checks one and clears
	/// the other.
	/// </summary>
	private bool isExpense
	{
		get => rbAus?.IsChecked ?? false;

		set
		{
			if (rbAus != null)
			{
				rbAus.IsChecked = value;
			}
			if (rbEin != null)
			{
				rbEin.IsChecked = !value;
			}
		}
	}

	private DateTime Date
	{
		// Falls back to the current date and time when the picker or its value is missing.
		get => tbDatum?.SelectedDate ?? DateTime.Now;
		set
		{
			if (tbDatum != null)
			{
				tbDatum.SelectedDate = value;
			}
		}
	}

	private string Recipient
	{
		get => tbEmpfaenger?.Text ?? "";
		set
		{
			if (tbEmpfaenger != null)
			{
				tbEmpfaenger.Text = value;
			}
		}
	}

	private string Record
	{
		get => tbRecord?.Text ?? "";
		set
		{
			if (tbRecord != null)
			{
				tbRecord.Text = value;
			}
		}
	}

	private bool isTransfer
	{
		get => rbTransfer?.IsChecked ?? false;
		set
		{
			if (rbTransfer != null)
			{
				rbTransfer.IsChecked = value;
			}
		}
	}

	private bool isSplitEntry
	{
		get => rbSplit?.IsChecked ?? false;
		set
		{
			if (rbSplit != null)
			{
				rbSplit.IsChecked = value;
			}
		}
	}

	/// <summary>
	/// ID of the chosen contra account; the empty first item from ShowAccounts reads as Guid.Empty.
	/// </summary>
	private Guid TransferAccountID
	{
		get => cbAccounts?.SelectedItem is bralevoHelper.bralevoItem<Guid> item ? item.ID : Guid.Empty;
		set
		{
			// The setter looks the ID up among the loaded items; when the list is not loaded or
			// holds no match, the selection stays as it was.
			if (cbAccounts?.ItemsSource == null)
			{
				return;
			}

			foreach (bralevoHelper.bralevoItem<Guid> item in cbAccounts.ItemsSource)
			{
				if (item.ID == value)
				{
					cbAccounts.SelectedItem = item;
					return;
				}
			}
		}
	}

	public bool isNewCategory
	{
		// True when the user typed a name that matches no item: nothing is selected but the text
		// is not blank. Submit then offers to create the category.
		get => bralevoComboBox1 != null && bralevoComboBox1.SelectedIndex == -1 && !string.IsNullOrWhiteSpace(bralevoComboBox1.Text);
	}

	public string CategoryName
	{
		get
		{
			if (bralevoComboBox1 == null)
			{
				return "";
			}

			// A selected item gives its stored name; otherwise the raw typed text is used, which
			// is the name for a new category.
			return bralevoComboBox1.SelectedItem is bralevoComboBoxItem item ? item.Name : bralevoComboBox1.Text ?? "";
		}
	}

	public Guid CategoryID
	{
		get => bralevoComboBox1?.SelectedItem is bralevoComboBoxItem item ? item.ID : Guid.Empty;
		set
		{
			if (bralevoComboBox1 == null)
			{
				return;
			}

			// Guid.Empty clears both the selection and the typed text; any other ID is passed to
			// SelectItem.
			if (value == Guid.Empty)
			{
				bralevoComboBox1.SelectedItem = null;
				bralevoComboBox1.Text = "";
			}
			else
			{
				bralevoComboBox1.SelectItem(value);
			}
		}
	}

	public bool hasCategory
	{
		get => bralevoComboBox1?.SelectedItem != null;
	}

	public string Purpose
	{
		get => tbZweck?.Text ?? "";
		set
		{
			if (tbZweck != null)
			{
				tbZweck.Text = value;
			}
		}
	}

	public string ValueString
	{
		get
		{
			// An amount of zero, including an unreadable amount, gives an empty formula; otherwise
			// the formula is taken from the amount text.
			if (tbBetrag == null || this.Value == 0)
			{
				return "";
			}

			return AmountInput.FormulaOf(tbBetrag.Text);
		}
	}

	/// <summary>
	/// Date used to evaluate amount formulas: the value date when its box is checked and a date is
	/// picked, otherwise the current time.
	/// </summary>
	private DateTime FormulaDate => (dtpValueDateCheck?.IsChecked ?? false)
		? (dtpValueDate?.SelectedDate ?? DateTime.Now)
		: DateTime.Now;

	public decimal Value
	{
		get
		{
			// In split mode the amount is the sum of the split lines; otherwise it is parsed from
			// the amount box with FormulaDate, and stays 0 when parsing fails.
			decimal amount = 0;
			if (this.isSplitEntry)
			{
				amount = this.SplitItems.Sum;
			}
			else if (tbBetrag != null)
			{
				AmountInput.TryReadAmount(tbBetrag.Text, this.FormulaDate, out amount);
			}

			// With separate direction input, or with no settings loaded, the sign comes from the
			// radio buttons and not from the typed text. For example, "-12.50" gives 12.50 with
			// the expense button clear and -12.50 with it checked.
			if (Global.Settings == null || Global.Settings.SplitInput)
			{
				amount = Math.Abs(amount);
				if (rbAus?.IsChecked ?? false)
				{
					amount *= -1;
				}
			}

			return amount;
		}

		set
		{
			if (tbBetrag != null)
			{
				// The setter only writes the text; the direction buttons are set separately, as
				// Fill does through isExpense.
				tbBetrag.Text = AmountInput.ForEditing(value);
			}
		}
	}

	/// <summary>
	/// Reloads all three suggestion lists whenever the global autocomplete data changes.
	/// </summary>
	private void Global_RefreshAutocomplete(object sender, AutoCompleteEventArgs e)
	{
		_recipientProvider?.SetSource(Global.recipient?.Cast<string>() ?? System.Array.Empty<string>());
		_purposeProvider?.SetSource(Global.purpose?.Cast<string>() ?? System.Array.Empty<string>());
		_tagsProvider?.SetSource(Global.tags?.Cast<string>() ?? System.Array.Empty<string>());
	}

	private IEnumerable<string> GetTagValues()
	{
		if (tbTags?.Text == null)
		{
			return Array.Empty<string>();
		}

		// Splits the tag box on commas, trims the parts, drops empty ones and removes duplicates
		// case-insensitively. For example, "Food, food , ,Car" gives "Food" and "Car".
		return tbTags.Text.Split(',')
			.Select(s => s.Trim())
			.Where(s => !string.IsNullOrEmpty(s))
			.Distinct(StringComparer.OrdinalIgnoreCase);
	}

	private void cbKategorie_SelectedIndexChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
	{
		if (!_isInitialized || bralevoComboBox1 == null)
		{
			return;
		}

		// With the ChangeByCategory setting, choosing a category sets the direction: Income
		// categories check the income button, and every other type checks the expense button.
		if (bralevoComboBox1.SelectedItem is bralevoComboBoxItem category && (Global.Settings?.ChangeByCategory ?? false))
		{
			if (rbEin != null)
			{
				rbEin.IsChecked = category.Type == bralevoComboBoxItem.ItemType.Income;
			}
			if (rbAus != null)
			{
				rbAus.IsChecked = category.Type != bralevoComboBoxItem.ItemType.Income;
			}
		}
	}


	/// <summary>
	/// Called by each type radio button. Only the button that became checked does any work, so the
	/// unchecked partner does not apply the layout a second time.
	/// </summary>
	private void TypeChanged(object sender, RoutedEventArgs e)
	{
		if (!_isInitialized || sender == null)
		{
			return;
		}

		if (sender is RadioButton button)
		{
			if (button.IsChecked ?? false)
			{
				if (lblCategory != null)
				{
					// A transfer swaps the category combo for the account list and relabels it,
					// since the contra account takes the place of the category.
					lblCategory.Content = this.isTransfer ? Properties.Resources.ContraAccount : Properties.Resources.Category;
				}
				if (bralevoComboBox1 != null)
				{
					bralevoComboBox1.Visibility = this.isTransfer ? Visibility.Collapsed : Visibility.Visible;
				}
				if (cbAccounts != null)
				{
					cbAccounts.Visibility = this.isTransfer ? Visibility.Visible : Visibility.Collapsed;
				}
				if (tbBetrag != null)
				{
					// In split mode the amount comes from the split lines, so the box is
					// read-only, the split button is shown and the category combo is disabled.
					tbBetrag.IsReadOnly = this.isSplitEntry;
				}

				if (btnSplit != null)
				{
					btnSplit.Visibility = this.isSplitEntry ? Visibility.Visible : Visibility.Collapsed;
				}
				if (lblCategory != null)
				{
					lblCategory.IsEnabled = !this.isSplitEntry;
				}
				if (bralevoComboBox1 != null)
				{
					bralevoComboBox1.IsEnabled = !this.isSplitEntry;
				}
			}
		}
	}

	private void DirectionChanged(object sender, RoutedEventArgs e)
	{
		if (!this._isInitialized)
		{
			return;
		}

		if (lblRecipient != null)
		{
			// A zero or negative amount labels the party as recipient, a positive one as orderer.
			lblRecipient.Content = Value <= 0 ? Properties.Resources.Recipient : Properties.Resources.Orderer;
		}
	}

	private void Control_KeyDown(object sender, KeyEventArgs e)
	{
		if (e.Key == Key.Enter)
		{
			this.Submit();
			e.Handled = true;
		}
	}

	/// <summary>
	/// In a TextBox, Enter submits only when the whole non-empty text is selected, and otherwise
	/// falls through to the box. Any other control submits at once.
	/// </summary>
	private void Submit_PreviewKeyDown(object sender, KeyEventArgs e)
	{
		if (e.Key == Key.Enter)
		{
			if (sender is TextBox box)
			{
				if (box.SelectionLength > 0 && box.SelectionLength == box.Text.Length)
				{
					this.Submit();
					e.Handled = true;
				}
			}
			else
			{
				this.Submit();
				e.Handled = true;
			}
		}
	}

	private void field_TextChanged(object sender, TextChangedEventArgs e)
	{
		rePredrict = true;
	}

	/// <summary>
	/// Runs when a field is validated. It asks for a category only for plain entries, and
	/// CategorySuggester.SuggestsInForm decides from the amount, the recipient and whether a
	/// category is already chosen or typed.
	/// </summary>
	private void field_Validated(object sender, RoutedEventArgs e)
	{
		if (!rePredrict)
		{
			return;
		}

		if (!CategorySuggester.SuggestsInForm(!isTransfer && !isSplitEntry, Value, Recipient, hasCategory || isNewCategory))
		{
			return;
		}

		// Global.CurrentAccount is read without a null check, so an account must be current when
		// this runs.
		Guid? suggestedID = CategorySuggester.Suggest(Global.CurrentAccount.ID, Date, Value, Recipient, Purpose);
		if (!suggestedID.HasValue)
		{
			return;
		}

		// The suggested ID is applied only if that category still exists in storage.
		Data.CategoriesRow suggested = Global.dataStorage.Categories.FindByID(suggestedID.Value);
		if (suggested != null)
		{
			CategoryID = suggested.ID;
		}

		// Cleared even when the suggested category is missing, so the next attempt waits for
		// another text change.
		rePredrict = false;
	}

	private void cbObjekte_SelectedIndexChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
	{
		// A real object (non-empty ID) puts its units into the three labels; the empty placeholder
		// or a missing row restores the generic labels.
		if (cbObjekte.SelectedItem is bralevoItem<Guid> item && item.ID != Guid.Empty)
		{
			Data.ObjectsRow obj = Global.dataStorage.Objects.FindByID(item.ID);
			if (obj != null)
			{
				if (lblStand != null)
				{
					lblStand.Content = string.Format(Properties.Resources.UnitStatus, obj.Unit);
				}
				if (lblMenge != null)
				{
					lblMenge.Content = string.Format(Properties.Resources.QuantityUnit, obj.UsageUnit);
				}
				if (lblPreis != null)
				{
					lblPreis.Content = string.Format(Properties.Resources.PricePerUnit, obj.UsageUnit);
				}
			}
		}
		else
		{
			if (lblStand != null)
			{
				lblStand.Content = Properties.Resources.Status;
			}
			if (lblMenge != null)
			{
				lblMenge.Content = Properties.Resources.Quantity;
			}
			if (lblPreis != null)
			{
				lblPreis.Content = Properties.Resources.Price;
			}
		}
	}

	private void ShowCategories()
	{
		if (bralevoComboBox1 == null)
		{
			return;
		}

		// Text and selection are cleared before refilling, so a stale typed name cannot survive as
		// a new category.
		this.bralevoComboBox1.Text = "";
		this.bralevoComboBox1.SelectedIndex = -1;

		// BeginUpdate and EndUpdate bracket FillComboBox so the refill happens as one update of
		// the combo box.
		this.bralevoComboBox1.BeginUpdate();
		this.bralevoComboBox1.FillComboBox();
		this.bralevoComboBox1.EndUpdate();
	}

	internal void ShowAccounts()
	{
		if (cbAccounts == null)
		{
			return;
		}

		// The first item is an empty entry with Guid.Empty, which lets the account be left
		// unselected. The real accounts follow in display order.
		List<bralevoHelper.bralevoItem<Guid>> items = new List<bralevoHelper.bralevoItem<Guid>>();
		items.Add(new bralevoHelper.bralevoItem<Guid>("", Guid.Empty));
		foreach (Data.AccountsRow accountRow in Global.dataStorage.Accounts.InDisplayOrder())
		{
			items.Add(new bralevoHelper.bralevoItem<Guid>(accountRow.Accountname, accountRow.ID));
		}
		cbAccounts.ItemsSource = items;
	}

	internal void SetInputMode()
	{
		if (rbEin != null && rbAus != null)
		{
			// The income and expense buttons are shown only when the settings ask for separate
			// direction input. Global.Settings must not be null here.
			rbEin.Visibility = rbAus.Visibility = Global.Settings.SplitInput ? Visibility.Visible : Visibility.Collapsed;
		}
	}

	private void CalculateSplitSum()
	{
		if (this.isSplitEntry && tbBetrag != null)
		{
			// Shows the split total in the read-only amount box; the Value getter itself reads the
			// sum straight from SplitItems.
			tbBetrag.Text = this.SplitItems.Sum.ToString();
		}
	}

	/// <summary>
	/// Loads the lists, the colours and the autocomplete data, then makes sure a date is set.
	/// </summary>
	public void Init()
	{
		this.Refresh();

		if (cbColors != null)
		{
			cbColors.ItemsSource = Global.entryColors;
		}

		Global.DoRefreshAutocomplete(false);

		EnsureDateSet();
	}

	private void EnsureDateSet()
	{
		if (tbDatum != null && !tbDatum.SelectedDate.HasValue)
		{
			tbDatum.SelectedDate = DateTime.Today;
		}
	}


	public void Refresh()
	{
		// Each fill step is timed in its own PerfTrace section. The input mode is applied before
		// the accounts and categories are filled.
		using (PerfTrace.Section("    ShowObjects"))
		{
			this.ShowObjects();
		}

		this.SetInputMode();
		using (PerfTrace.Section("    ShowAccounts"))
		{
			this.ShowAccounts();
		}
		using (PerfTrace.Section("    ShowCategories"))
		{
			this.ShowCategories();
		}
	}

	private void ShowObjects()
	{
		if (cbObjekte == null)
		{
			return;
		}

		// As with the accounts, index 0 is an empty placeholder with Guid.Empty. Submit and
		// selectObjektFromList depend on that position, and the rest are sorted by name.
		List<bralevoHelper.bralevoItem<Guid>> items = new List<bralevoHelper.bralevoItem<Guid>>();
		items.Add(new bralevoHelper.bralevoItem<Guid>("", Guid.Empty));
		foreach (Data.ObjectsRow row in Global.dataStorage.Objects.Select("", Global.dataStorage.Objects.NameColumn.ColumnName))
		{
			items.Add(new bralevoHelper.bralevoItem<Guid>(row.Name, row.ID));
		}
		cbObjekte.ItemsSource = items;
	}

	public bool Submit()
	{
		// Resolves the combo's typed search text before the category checks below read hasCategory
		// and isNewCategory.
		bralevoComboBox1.CommitSearch();

		decimal betrag = this.Value;
		// A zero amount is rejected. This also covers text that cannot be parsed, since Value
		// stays 0. The entry tab is shown and the amount box focused.
		if (betrag == 0)
		{
			this.DisplayError(Properties.Resources.InvalidAmout, Properties.Resources.InvalidInput);
			this.EditControlViewModel.SelectedOption = "entry";
			tbBetrag?.Focus();
			return false;
		}

		// Rejects a transfer whose contra account is the current account.
		if (this.isTransfer && Global.CurrentAccount.ID == this.TransferAccountID)
		{
			this.DisplayError(Properties.Resources.InvalidTransferAccount, Properties.Resources.InvalidInput);
			return false;
		}

		// Object readings are checked only when a real object is picked (index above the
		// placeholder). Each box must evaluate without throwing, and a failure names the field by
		// its label and switches to the object tab.
		if (cbObjekte.SelectedIndex > 0)
		{
			try
			{
				decimal unknwonValue = Global.Evaluate(tbStand.Text);
			}
			catch
			{
				this.DisplayError(string.Format(Properties.Resources.InvalidNumericConversion, lblStand?.Content ?? ""), Properties.Resources.InvalidInput);
				this.EditControlViewModel.SelectedOption = "object";
				return false;
			}

			try
			{
				decimal unknownValue = Global.Evaluate(tbMenge.Text);
			}
			catch
			{
				this.DisplayError(string.Format(Properties.Resources.InvalidNumericConversion, lblMenge?.Content ?? ""), Properties.Resources.InvalidInput);
				this.EditControlViewModel.SelectedOption = "object";
				return false;
			}

			try
			{
				decimal unknwonValue = Global.Evaluate(tbPreis.Text);
			}
			catch
			{
				this.DisplayError(string.Format(Properties.Resources.InvalidNumericConversion, lblPreis?.Content ?? ""), Properties.Resources.InvalidInput);
				this.EditControlViewModel.SelectedOption = "object";
				return false;
			}
		}

		Guid categoryId = Guid.Empty;
		if (this.hasCategory)
		{
			categoryId = this.CategoryID;
		}

		// A typed, unknown category can be created on the spot. Its income flag follows the sign,
		// so 0 or more counts as income. It is saved and pending uploads are flushed before its ID
		// is used. If the user declines, the entry is saved without it.
		if (this.isNewCategory)
		{
			if (MessageBox.Show(Properties.Resources.CategoryNotFoundCreate, Properties.Resources.CreateNewCategory, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
			{
				Data.CategoriesRow category = Global.dataStorage.Categories.NewCategoriesRow();
				category.Name = this.CategoryName;
				category.Income = betrag >= 0;
				Global.dataStorage.Categories.AddCategoriesRow(category);
				Global.SaveCategories();
				valbeZa.Storage.StorageBootstrap.FlushPendingUploads(Window.GetWindow(this), false);
				categoryId = category.ID;
			}
		}

		// The form is cleared only when SaveEntry reports that it wrote the entry. The return
		// value reports only that validation passed, so a cancelled transfer dialog still returns
		// true.
		if (this.SaveEntry(betrag, categoryId))
		{
			ClearBoxes();
		}
		return true;
	}

	private void DisplayError(string message, string title)
	{
		MessageBox.Show(message, title, MessageBoxButton.OK, MessageBoxImage.Information);
	}

	private bool SaveEntry(decimal betrag, Guid categoryId)
	{
		// An edit whose row no longer exists in storage falls back to creating a new entry.
		bool renameRecipient = false;
		bool isEditing = this.editItemID != Guid.Empty;
		Data.EntriesRow entryRow = isEditing ? Global.dataStorage.Entries.FindByID(this.editItemID) : null;
		if (entryRow == null)
		{
			isEditing = false;
		}

		DateTime entryDate = this.Date;
		// Placeholders in recipient and purpose are resolved with the entry date, before the
		// transfer lookup and before writing.
		string enteredRecipient = Global.ReplacePlaceholders(this.Recipient, entryDate);
		string enteredPurpose = Global.ReplacePlaceholders(this.Purpose, entryDate);
		// An edited entry keeps its own account; a new one goes to the current account.
		Guid accountId = isEditing ? entryRow.AccountID : Global.CurrentAccount.ID;

		Guid? contraAccountID = this.isTransfer ? this.TransferAccountID : (Guid?)null;
		TransferLookup lookup = new TransferLookup(
			entryDate, enteredRecipient, enteredPurpose, betrag,
			accountId,
			contraAccountID,
			this.isTransfer ? "" : this.CategoryName);

		Data.EntriesRow contraEntryToHandle = null;
		bool contraEntryIsNew = false;
		bool relinkContraEntry = false;
		DateTime contraDate = entryDate;

		if (this.isTransfer)
		{
			// When ContraEntryStep.AsksToRefresh is true for this row, the user may choose to
			// refresh its existing contra entry. Otherwise the transfer dialog picks an existing
			// counterpart or asks for a new one.
			if (ContraEntryStep.AsksToRefresh(isEditing ? entryRow : null, this.isTransfer))
			{
				if (MessageBox.Show(Properties.Resources.RefreshContraEntry, Properties.Resources.RefreshContraEntryTitle, MessageBoxButton.YesNo, MessageBoxImage.Information) == MessageBoxResult.Yes)
				{
					contraEntryToHandle = entryRow.GetContraEntry();
					relinkContraEntry = true;
				}
			}
			else
			{
				FindTransferWindow findTransfer = new FindTransferWindow(lookup);
				findTransfer.Owner = Window.GetWindow(this);
				// Cancelling the transfer dialog ends the save before anything is written.
				if (!findTransfer.ShowDialog().GetValueOrDefault())
				{
					return false;
				}

				contraEntryToHandle = findTransfer.SelectedRow;
				// No selected row means a new contra entry must be created on the date chosen in
				// the dialog.
				contraEntryIsNew = contraEntryToHandle == null;
				contraDate = findTransfer.ContraDate;
			}
		}

		// Both scopes stay open until the method returns, so every row change below and the settle
		// step run as a manual entry with suggested categorization.
		using var entryCreation = Global.CreatingEntries(EntrySource.Manual);
		using var categorization = Global.CategorizingEntries(CategoryWay.Suggestion);

		Data.EntriesRow row;
		if (isEditing)
		{
			row = entryRow;
		}
		else
		{
			row = Global.dataStorage.Entries.NewEntriesRow();
			row.AccountID = accountId;
			row.CreatedAt = DateTime.Now;
		}

		row.Date = entryDate;
		row.Recipient = PayeeEdit.RecipientToWrite(isEditing ? entryRow : null, enteredRecipient, out renameRecipient);
		row.Record = Global.ReplacePlaceholders(this.Record, entryDate);

		if (cbColors?.SelectedItem is bralevoColor color)
		{
			EntryColors.SetName(row, color.Name);
		}
		// The category is always cleared first and set again below only for a plain entry with a
		// category, so switching an entry to split or transfer removes its old category.
		row.SetCategoryIDNull();
		row.Purpose = enteredPurpose;
		row.Favorit = cbFavorit?.IsChecked ?? false;
		row.NonRecurring = cbNonRecurring?.IsChecked ?? false;
		row.SpecialComment = tbSpecialComment?.Text ?? "";
		row.Notes = tbNotes?.Text ?? "";

		// The booked date is stored only when its box is checked and a date is picked; otherwise
		// it is set to null.
		if ((dtpValueDateCheck?.IsChecked ?? false) && (dtpValueDate?.SelectedDate).HasValue)
		{
			row.BookedAt = dtpValueDate.SelectedDate.Value;
		}
		else
		{
			row.SetBookedAtNull();
		}

		row.Value = betrag;
		// The type code is "s" for split, "u" for transfer and empty for a plain entry. Split
		// entries store no formula because their value comes from the lines.
		if (this.isSplitEntry)
		{
			row.Formula = "";
			row.Type = "s";
		}
		else
		{
			row.Formula = this.ValueString;
			if (this.isTransfer)
			{
				row.Type = "u";
				row.TransferAccountID = this.TransferAccountID;
				// A transfer carries no category.
				CategoryOrigin.Set(row, null, null);
			}
			else
			{
				if (categoryId != Guid.Empty)
				{
					row.CategoryID = categoryId;
				}
				row.Type = "";
			}
		}
		// Any entry that is not a transfer loses its contra link and transfer account, which
		// covers an edited transfer turned into another type.
		if (!this.isTransfer)
		{
			row.SetContraEntryIDNull();
			row.SetTransferAccountIDNull();
		}

		this.AddObjectInfo(row);

		// A new row is added only after all its fields are set; an edited row is already in the
		// table.
		if (!isEditing)
		{
			Global.dataStorage.Entries.AddEntriesRow(row);
		}

		// Tags are replaced wholesale: the row's old tags are removed, then one row is added for
		// each distinct value from GetTagValues.
		foreach (Data.TagsRow tag in row.GetTagsRows())
		{
			Global.dataStorage.Tags.Rows.Remove(tag);
		}
		foreach (string value in this.GetTagValues())
		{
			if (!string.IsNullOrEmpty(value))
			{
				Data.TagsRow tag = Global.dataStorage.Tags.NewTagsRow();
				tag.EntryID = row.ID;
				tag.TagName = value;
				Global.dataStorage.Tags.AddTagsRow(tag);
			}
		}

		// When editing, the old split lines are removed before the current SplitItems are written,
		// even if the entry is no longer a split.
		if (isEditing)
		{
			foreach (Data.SplitEntriesRow splitRow in row.GetSplitEntriesRows())
			{
				Global.dataStorage.SplitEntries.Rows.Remove(splitRow);
			}
		}

		if (this.isSplitEntry)
		{
			foreach (SplitEntry splitEntry in this.SplitItems)
			{
				Data.SplitEntriesRow splitEntryRow = Global.dataStorage.SplitEntries.NewSplitEntriesRow();
				// With separate direction input, each line takes the sign of the whole entry from
				// the expense button. For example, lines of 10 and 5 with expense checked are
				// stored as -10 and -5, matching the total of -15.
				if (Global.Settings.SplitInput)
				{
					splitEntryRow.Value = Math.Abs(splitEntry.Value);
					if (rbAus?.IsChecked ?? false)
					{
						splitEntryRow.Value *= -1;
					}
				}
				else
				{
					splitEntryRow.Value = splitEntry.Value;
				}
				splitEntryRow.EntryID = row.ID;
				splitEntryRow.ID = Guid.NewGuid();

				if (splitEntry.CategoryID.HasValue)
				{
					splitEntryRow.CategoryID = splitEntry.CategoryID.Value;
				}
				splitEntryRow.Text = splitEntry.Purpose;
				Global.dataStorage.SplitEntries.AddSplitEntriesRow(splitEntryRow);
			}
		}

		// A new contra entry is created only if the chosen account exists. A picked row is bound,
		// and a row the user agreed to refresh is refreshed.
		ContraEntryStep linkStep = ContraEntryStep.None;
		if (this.isTransfer)
		{
			if (contraEntryIsNew && Global.dataStorage.Accounts.FindByID(this.TransferAccountID) != null)
			{
				linkStep = ContraEntryStep.Create(contraDate);
			}
			else if (contraEntryToHandle != null)
			{
				linkStep = relinkContraEntry ? ContraEntryStep.Refresh(contraEntryToHandle) : ContraEntryStep.Bind(contraEntryToHandle);
			}
		}

		Global.SettleManualEntry(row, linkStep);

		// Clearing editItemID after an edit makes the next save create a new entry instead of
		// overwriting this one.
		if (isEditing)
		{
			this.AllowCancel(false);
		}

		// The recipient rename runs after settling, with the recipient as the user typed it.
		if (renameRecipient)
		{
			PayeeEdit.Rename(row, enteredRecipient);
		}

		DataWritten?.Invoke(this, new korEventArgs<Guid>(row.ID));
		return true;
	}

	private void AddObjectInfo(Data.EntriesRow vorgang)
	{
		// A real object stores its ID and the three evaluated readings. If evaluation fails, an
		// error is shown, the readings set before the failure are kept, and the save goes on.
		if (cbObjekte.SelectedItem is bralevoItem<Guid> item && item.ID != Guid.Empty)
		{
			vorgang.ObjectID = item.ID;
			try
			{
				vorgang.ObjectValue = Global.Evaluate(tbStand.Text);
				vorgang.ObjectAmount = Global.Evaluate(tbMenge.Text);
				vorgang.ObjectCost = Global.Evaluate(tbPreis.Text);
			}
			catch
			{
				this.DisplayError(Properties.Resources.InvalidNumbericAutoData, Properties.Resources.InvalidInput);
			}
		}
		else
		{
			vorgang.SetObjectIDNull();
			vorgang.ObjectValue = 0;
			vorgang.ObjectAmount = 0;
			vorgang.ObjectCost = 0;
		}
	}

	private void ShowPayeeHint(Data.EntriesRow row)
	{
		if (txtPayeeHint == null)
		{
			return;
		}

		// A null row is allowed, as when the form is cleared. The hint is shown only when
		// PayeeEdit.Hint returns text.
		string hint = PayeeEdit.Hint(row);
		txtPayeeHint.Text = hint;
		System.Windows.Automation.AutomationProperties.SetName(txtPayeeHint, calraFen.Properties.Resources.PayeeRecognizedName);
		txtPayeeHint.ToolTip = row is null ? null : PayeeEdit.OriginalText(row);
		txtPayeeHint.Visibility = hint is not null ? Visibility.Visible : Visibility.Collapsed;
	}

	private void ClearBoxes()
	{
		if (tbZweck != null)
		{
			tbZweck.Text = "";
		}
		if (tbBetrag != null)
		{
			tbBetrag.Text = "";
		}
		if (tbEmpfaenger != null)
		{
			tbEmpfaenger.Text = "";
		}
		// Resets every input to its empty state, restores a date and moves focus back to the date
		// picker. It does not clear editItemID; that is left to AllowCancel.
		ShowPayeeHint(null);
		if (tbRecord != null)
		{
			tbRecord.Text = "";
		}
		if (cbAccounts != null)
		{
			cbAccounts.SelectedItem = null;
		}
		this.SplitItems.Clear();
		if (tbTags != null)
		{
			tbTags.Text = "";
		}

		if (lblCreatedAt != null)
		{
			lblCreatedAt.Content = "-";
		}
		if (tbNotes != null)
		{
			tbNotes.Text = "";
		}
		if (tbFormula != null)
		{
			tbFormula.Text = "";
		}
		if (dtpValueDateCheck != null)
		{
			dtpValueDateCheck.IsChecked = false;
		}
		if (cbFavorit != null)
		{
			cbFavorit.IsChecked = false;
		}
		if (cbNonRecurring != null)
		{
			cbNonRecurring.IsChecked = false;
		}
		if (tbSpecialComment != null)
		{
			tbSpecialComment.Text = "";
		}
		if (cbColors != null)
		{
			// Index 0 of the colour and object lists is the default or empty choice.
			cbColors.SelectedIndex = 0;
		}

		if (this.cbObjekte != null)
		{
			this.cbObjekte.SelectedIndex = 0;
		}
		if (this.tbStand != null)
		{
			this.tbStand.Text = "";
		}
		if (this.tbMenge != null)
		{
			this.tbMenge.Text = "";
		}
		if (this.tbPreis != null)
		{
			this.tbPreis.Text = "";
		}

		EnsureDateSet();
		tbDatum?.Focus();
	}

	/// <summary>
	/// Disallowing cancel also ends edit mode by resetting editItemID, so Setup, Cancel and a
	/// finished edit all rely on this.
	/// </summary>
	private void AllowCancel(bool allow)
	{
		if (!allow)
		{
			this.editItemID = Guid.Empty;
		}

		this.EditControlViewModel.CancelEnabled = allow;
	}

	/// <summary>
	/// Loads entry val into the form. With edit the entry is overwritten on save; without it the
	/// entry only serves as a template for a new one. A missing entry leaves the form cleared.
	/// </summary>
	public void Fill(Guid val, bool edit)
	{
		this.ClearBoxes();

		if (edit)
		{
			editItemID = val;
			AllowCancel(true);
		}
		else
		{
			AllowCancel(false);
		}

		var VKU = Global.dataStorage.Entries.FindByID(val);
		if (VKU == null)
		{
			return;
		}

		if (edit)
		{
			// Only an edit copies the date, favourite flag, created time and object readings; a
			// template keeps today's date and starts these fields empty.
			Date = VKU.Date;
		}

		Recipient = PayeeEdit.FormText(VKU);
		ShowPayeeHint(edit ? VKU : null);
		Record = VKU.Record;
		Purpose = VKU.Purpose;
		if (tbNotes != null)
		{
			tbNotes.Text = VKU.Notes;
		}
		if (tbFormula != null)
		{
			tbFormula.Text = VKU.Formula;
		}
		if (cbNonRecurring != null)
		{
			cbNonRecurring.IsChecked = VKU.NonRecurring;
		}
		if (tbSpecialComment != null)
		{
			tbSpecialComment.Text = VKU.SpecialComment;
		}

		// Type "u" is a transfer. ClearBoxes has already cleared the account selection, so an ID
		// not found in the list reads back as Guid.Empty and triggers the missing contra account
		// message.
		if (VKU.Type == "u")
		{
			this.isTransfer = true;
			if (!VKU.IsTransferAccountIDNull())
			{
				this.TransferAccountID = VKU.TransferAccountID;
			}

			if (this.TransferAccountID == Guid.Empty)
			{
				this.DisplayError(Properties.Resources.NoContraAccountFound, Properties.Resources.ContraAccountNotOpened);
			}
		}
		else if (VKU.IsCategoryIDNull() && VKU.Type == "s")
		{
			this.isSplitEntry = true;

			foreach (Data.SplitEntriesRow splitEntry in VKU.GetSplitEntriesRows())
			{
				decimal splitEntryValue = splitEntry.Value;
				if (splitEntry.IsCategoryIDNull())
				{
					this.SplitItems.Add(new SplitEntry(splitEntry.Text, null, Global.Settings.SplitInput ? Math.Abs(splitEntryValue) : splitEntryValue));
				}
				else
				{
					this.SplitItems.Add(new SplitEntry(splitEntry.Text, splitEntry.CategoryID, Global.Settings.SplitInput ? Math.Abs(splitEntryValue) : splitEntryValue));
				}

			}
		}
		else
		{
			if (VKU.IsCategoryIDNull())
			{
				this.CategoryID = Guid.Empty;
			}
			else
			{
				this.CategoryID = VKU.CategoryID;
			}

			if (rbEntry != null)
			{
				rbEntry.IsChecked = true;
			}
		}

		StringCollection tags = new StringCollection();
		foreach (Data.TagsRow tag in VKU.GetTagsRows())
		{
			tags.Add(tag.TagName);
		}
		if (tbTags != null)
		{
			tbTags.Text = tags != null && tags.Count > 0 ? string.Join(", ", tags.Cast<string>()) : "";
		}

		decimal valueInEdit = VKU.Value;
		// The direction comes from the stored sign. With separate direction input the box shows
		// only the magnitude, so -20 shows as 20 with expense checked.
		this.isExpense = valueInEdit < 0;
		if (Global.Settings.SplitInput)
		{
			this.Value = Math.Abs(valueInEdit);
		}
		else
		{
			this.Value = valueInEdit;
		}

		if (cbColors != null)
		{
			cbColors.SelectedIndex = 0;
			// Falls back to the first colour when no colour name matches the entry's stored name.
			foreach (bralevoColor color in cbColors.ItemsSource ?? Array.Empty<bralevoColor>())
			{
				if (color.Name == EntryColors.NameOf(VKU))
				{
					cbColors.SelectedItem = color;
					break;
				}
			}
		}

		// dtpValueDateCheck and dtpValueDate are used here without null checks.
		if (VKU.IsBookedAtNull())
		{
			dtpValueDateCheck.IsChecked = false;
			dtpValueDate.SelectedDate = null;
		}
		else
		{
			dtpValueDateCheck.IsChecked = true;
			dtpValueDate.SelectedDate = VKU.BookedAt;
		}

		if (edit)
		{
			if (cbFavorit != null)
			{
				cbFavorit.IsChecked = !VKU.IsFavoritNull() && VKU.Favorit;
			}
			if (lblCreatedAt != null)
			{
				lblCreatedAt.Content = VKU.IsCreatedAtNull() ? "" : VKU.CreatedAt.ToString();
			}
		}
		else if (lblCreatedAt != null)
		{
			lblCreatedAt.Content = "-";
		}

		this.selectObjektFromList(VKU.IsObjectIDNull() ? Guid.Empty : VKU.ObjectID);
		if (edit)
		{
			if (tbStand != null)
			{
				tbStand.Text = VKU.ObjectValue.ToString();
			}
			if (tbMenge != null)
			{
				tbMenge.Text = VKU.ObjectAmount.ToString();
			}
			if (tbPreis != null)
			{
				tbPreis.Text = VKU.ObjectCost.ToString();
			}
		}
	}

	/// <summary>
	/// Selects the first item (the empty placeholder) first, then moves to the item whose ID
	/// matches. Guid.Empty matches the placeholder and stops at once, and an unknown ID leaves the
	/// placeholder selected.
	/// </summary>
	private void selectObjektFromList(Guid o)
	{
		if (cbObjekte?.ItemsSource == null)
		{
			return;
		}

		int index = 0;
		foreach (bralevoItem<Guid> item in cbObjekte.ItemsSource)
		{
			if (index == 0 || item.ID == o)
			{
				cbObjekte.SelectedItem = item;
				if (item.ID == o)
				{
					break;
				}
			}

			index++;
		}
	}

	public void Cancel()
	{
		this.ClearBoxes();
		this.AllowCancel(false);
	}

	/// <summary>
	/// Ends edit mode only when an entry is being edited; a new entry in progress is left as it is.
	/// </summary>
	public void EndEdit()
	{
		if (this.editItemID != Guid.Empty)
		{
			this.Cancel();
		}
	}

	private void btnSplit_Click(object sender, RoutedEventArgs e)
	{
		// The dialog works on the current lines and on FormulaDate. Only OK replaces SplitItems
		// with its result and refreshes the shown total; cancelling leaves the old lines.
		SplitEntryWindow splitEntryWindow = new SplitEntryWindow(this.SplitItems, this.FormulaDate);
		splitEntryWindow.Owner = Window.GetWindow(this);
		if (splitEntryWindow.ShowDialog().GetValueOrDefault())
		{
			this.SplitItems.Clear();
			foreach (SplitEntry splitEntry in splitEntryWindow.SplitItems)
			{
				this.SplitItems.Add(splitEntry);
			}
			this.CalculateSplitSum();
		}
	}
}
