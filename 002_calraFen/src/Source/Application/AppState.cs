/*
 * AppState gathers the application's shared mutable state: storage and dialog services, the Data
 * store with the change-tracking and payee services built on it, quick-entry history, settings,
 * and a set of cross-cutting events, each raised through an internal Fire helper. Swapping the
 * storage provider and any change to ModifiedAccounts both raise StoredStateChanged, so listeners
 * can track unsaved state from one place. CompatibleVersion2 imports a legacy account XML stream,
 * plus objects and categories sidecar files, into the tables of Global.dataStorage, mapping legacy
 * element and attribute names to current column names. bralevoComboBoxItem is a list item carrying
 * an ID, item type, display names, keywords and a type-based ARGB colour.
 */
using calraFen.Analytics;
using calraFen.Payees;
using calraFen.Rules;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using calraFen.Storage;
using calraFen.Dialogs;

namespace calraFen
{
	// Holds all mutable application state.
	// Shared infrastructure lives here; module-specific state stays in its own services.
	public class AppState
	{
        /// <summary>
        /// Backing field for StorageProvider; it is only written through that setter, so the
        /// PendingChanged subscription always follows the current provider.
        /// </summary>
        private IStorageProvider _storageProvider;

        public IStorageProvider StorageProvider
		{
			get { return _storageProvider; }
			// The old provider is unsubscribed before the new one is subscribed, so assigning the
			// same flushable provider twice still leaves exactly one handler attached. Providers
			// that are not flushable are stored but never raise PendingChanged.
			set
			{
				if (_storageProvider is Cloud.IFlushableStorage prevFlushable)
					prevFlushable.PendingChanged -= OnStoredStateChanged;

				_storageProvider = value;

				if (_storageProvider is Cloud.IFlushableStorage newFlushable)
					newFlushable.PendingChanged += OnStoredStateChanged;

				// Initial notify: fires even when nothing was pending, and also
				// covers swaps between storage providers.
				OnStoredStateChanged();
			}
    	}

		/// <summary>
		/// Raised on provider swaps, on the flushable provider's PendingChanged, and on any add,
		/// remove or clear in ModifiedAccounts. It carries no arguments, so listeners must query
		/// the state themselves.
		/// </summary>
		public event System.Action StoredStateChanged;
		private void OnStoredStateChanged() => StoredStateChanged?.Invoke();
        public IDialogService DialogService { get; set; }
		public Data DataStorage { get; }
        public SettingsHost Host { get; set; }

        public calraFenSettings Settings { get; set; }
        /// <summary>
        /// AutomatedRules, Settings, Host and the quick-entry StringCollections below have no
        /// initializer and stay null until something assigns them.
        /// </summary>
        public List<Rule> AutomatedRules { get; set; }
        public FormSettings FormSettings { get; set; } = new FormSettings();
        /// <summary>
        /// FormSettings and AppSettings are separate instances of the same type, so changes to one
        /// are not seen in the other.
        /// </summary>
        public FormSettings AppSettings { get; set; } = new FormSettings();

        // Smart-quick-entry history.
        public StringCollection Recipient { get; set; }
        public StringCollection Purpose { get; set; }
        public StringCollection Tags { get; set; }

        public EntryColors EntryColors { get; } = new EntryColors();
        public bralevoFilter Filter { get; set; } = new bralevoFilter();
        /// <summary>
        /// Read-only reference, but its contents are live: the constructor hooks CollectionChanged,
        /// so each mutation raises StoredStateChanged.
        /// </summary>
        public ObservableCollection<Guid> ModifiedAccounts { get; } = new ObservableCollection<Guid>();
		public RecordChanges RecordChanges { get; }
		public EntryActivity EntryActivity { get; }

		// Payee type associations.
		public PayeeGroups Payees { get; }

		// Cross-cutting events
        public event EventHandler<AutoCompleteEventArgs> RefreshAutocomplete;
        public event EventHandler AccountCreated;
        public event EventHandler<SelectedAccountChagnedEventArgs> AccountSelected;
        public event EventHandler EntryModified;
        public event EventHandler<StringEventArgs> OldAccoundSelected;
        public event EventHandler<StringEventArgs> FormShown;
        public event EventHandler<StringEventArgs> SelectBankDetails;
        public event EventHandler<Exception> ExceptionOccured;
        public event EventHandler<StorageExceptionEventArgs> StorageExceptionOccured;
        public event EventHandler<StringArrayEventArgs> EventOccured;
        public event EventHandler<StringArrayEventArgs> DataWritten;
        public event EventHandler<StringArrayEventArgs> BankDetailsSelected;

        // Fire helpers
        internal void FireDataWritten(string[] entities) => DataWritten?.Invoke(null, new StringArrayEventArgs(entities, null));
        /// <summary>
        /// Every helper raises its event with a null sender, except FireEntryModified, which passes
        /// its caller's sender through. Each is a no-op when nothing is subscribed.
        /// </summary>
        internal void FireBankDetailsSelected(string[] properties) => BankDetailsSelected?.Invoke(null, new StringArrayEventArgs(properties, null));
        internal void FireExceptionOccured(Exception e) => ExceptionOccured?.Invoke(null, e);
        internal void FireEventOccured(string[] args, IReadOnlyDictionary<string, string> tags) => EventOccured?.Invoke(null, new StringArrayEventArgs(args, tags));
        internal void FireSelectBankDetails() => SelectBankDetails?.Invoke(null, null);
        internal void FireFormShown(string name) => FormShown?.Invoke(null, new StringEventArgs(name));
        internal void FireEntryModified(object sender) => EntryModified?.Invoke(sender, new EventArgs());
        internal void FireAccountSelected(Guid id) => AccountSelected?.Invoke(null, new SelectedAccountChagnedEventArgs { Id = id });
        internal void FireAccountCreated() => AccountCreated?.Invoke(null, new EventArgs());
        internal void FireOldAccoundSelected(StringEventArgs args) => OldAccoundSelected?.Invoke(null, args);
        internal void FireRefreshAutocomplete(bool force) => RefreshAutocomplete?.Invoke(null, new AutoCompleteEventArgs(force));
        internal void FireStorageExceptionOccured(string path, Exception e) => StorageExceptionOccured?.Invoke(null, new StorageExceptionEventArgs(path, e));

        public AccountKeys AccountKeys { get; } = new AccountKeys();

		/// <summary>
		/// Both arguments are optional. Passing null for storage still runs the setter, which then
		/// raises StoredStateChanged while no one can be listening yet.
		/// </summary>
		public AppState(IStorageProvider storageProvider = null, IDialogService dialogService = null)
		{
			StorageProvider = storageProvider;
            DialogService = dialogService;

            // Mark-as-modified notifies the stored-state listeners.
            ModifiedAccounts.CollectionChanged += (s, e) => OnStoredStateChanged();

			// DataStorage must be created before the services that take it. EntryActivity also
			// needs RecordChanges, so these four lines must keep this order.
			DataStorage = new Data();
			DataStorage.Locale = CultureInfo.CurrentCulture;
			RecordChanges = new RecordChanges(DataStorage);
			EntryActivity = new EntryActivity(DataStorage, RecordChanges);
			Payees = new PayeeGroups(DataStorage);
		}
	}

	// Reads the version 2 account format and converts it to the current Data model.
	// The folder holding the objects/categories sidecar files is obtained
	// through the OldAccoundSelected event.
	internal static class CompatibleVersion2
	{
		/// <summary>
		/// Returns the ID of the account read from the stream. It returns Guid.Empty when no folder
		/// is supplied, when the user declines to continue without categories, or when the account
		/// ID already exists. Rows are built as elements open, filled from Text nodes, and added to
		/// the tables when the elements close.
		/// </summary>
		internal static Guid OpenAccountVersion2(System.Xml.XmlTextReader reader)
		{
			Guid modifiedID = Guid.Empty;
			Data.AccountsRow V3row = null;
			Data.EntriesRow V3subrow = null;
			Data.SplitEntriesRow V3subsubrow = null;
			string nodeName = null;
			Guid? categoryID = null;
			StringEventArgs e = new StringEventArgs("");
			// Listeners fill e.Value with the folder that holds the sidecar files. If it is left
			// empty, nothing is read.
			Global.DoOldAccoundSelected(e);
			string path = e.Value;
			if (string.IsNullOrEmpty(path))
				return Guid.Empty;
			// The objects file is loaded unconditionally; LoadObjectsVersion2 simply skips reading
			// when the file is missing.
			LoadObjectsVersion2(Path.Combine(path, "objekte.xml"));
			// A missing or failing categories file only aborts when Confirm returns false. With no
			// DialogService the comparison is null == false, which is false, so the import
			// continues.
			if (!LoadCategoriesVersion2(Path.Combine(path, "kategorien.xml")))
				if (Global.DialogService?.Confirm(Properties.Resources.NoCategoryFile, Properties.Resources.FileNotFound) == false)
					return Guid.Empty;

			while (reader.Read())
			{
				switch (reader.NodeType)
				{
					case System.Xml.XmlNodeType.Element:
						switch (reader.Name)
						{
							// An account element supplies the ID attribute or gets a fresh Guid.
							// If an account with that ID already exists, the import stops before
							// adding this row.
							case "konto":
								V3row = Global.dataStorage.Accounts.NewAccountsRow();
								if (reader.GetAttribute("ID") != null)
									modifiedID = new Guid(reader.GetAttribute("ID"));
								else
									modifiedID = Guid.NewGuid();
								if (Global.dataStorage.Accounts.FindByID(modifiedID) != null)
									return Guid.Empty;
								V3row.ID = modifiedID;
								// Attributes are mapped to current names and copied only when the
								// Accounts table has that column and the value is non-empty.
								// MoveToElement returns the reader to the element so the next Read
								// continues after it.
								if (reader.HasAttributes)
								{
									while (reader.MoveToNextAttribute())
									{
										if (Global.dataStorage.Accounts.Columns.IndexOf(ConvertColumNameFrom2To3(reader.Name)) > -1)
											if (!string.IsNullOrEmpty(reader.Value))
												V3row[ConvertColumNameFrom2To3(reader.Name)] = reader.Value;
									}
									reader.MoveToElement();
								}
								break;
							// An entry belongs to the account opened last. CreatedAt is set to now
							// here, but a later Text node mapped to that column overwrites it.
							case "vorgang":
								V3subrow = Global.dataStorage.Entries.NewEntriesRow();
								V3subrow.AccountID = V3row.ID;
								V3subrow.Sorter = Global.dataStorage.Entries.NextSorter();
								V3subrow.CreatedAt = DateTime.Now;
								break;
							// A split links to the current entry's ID and turns that entry into a
							// split entry. While V3subsubrow is set, Text nodes fill the split
							// instead of the entry.
							case "Split":
								V3subsubrow = Global.dataStorage.SplitEntries.NewSplitEntriesRow();
								V3subsubrow.EntryID = V3subrow.ID;
								V3subrow.Type = "s";
								break;
							// The transfer marker copies its attributes onto the entry row and
							// sets the entry type.
							case "Umbuchung":
								V3subrow.Type = "u";
								if (reader.HasAttributes)
								{
									while (reader.MoveToNextAttribute())
									{
										if (Global.dataStorage.Entries.Columns.IndexOf(ConvertColumNameFrom2To3(reader.Name)) > -1)
											if (!string.IsNullOrEmpty(reader.Value))
												V3subrow[ConvertColumNameFrom2To3(reader.Name)] = reader.Value;
									}
									reader.MoveToElement();
								}
								nodeName = reader.Name;
								break;
							// The name attribute is resolved to a category ID and kept as a
							// fallback for the element's text below.
							case "KategorieID":
								if (reader.HasAttributes)
								{
									while (reader.MoveToNextAttribute())
									{
										if (reader.Name == "name")
											if (!string.IsNullOrEmpty(reader.Value))
												categoryID = Global.dataStorage.Categories.FindByName(reader.Value, 0);
									}
									reader.MoveToElement();
								}
								nodeName = reader.Name;
								break;
							// Any other element only records its name, so the following Text node
							// is written to the column it maps to.
							default:
								nodeName = reader.Name;
								break;
						}
						break;
					case System.Xml.XmlNodeType.Text:
						if (V3subsubrow != null)
						{
							if (Global.dataStorage.SplitEntries.Columns.IndexOf(ConvertColumNameFrom2To3(nodeName)) > -1)
							{
								V3subsubrow[ConvertColumNameFrom2To3(nodeName)] = reader.Value;
								// When the text fills the split's value column, that value is
								// added to the parent entry's Value. For example, splits of 10 and
								// 15 raise the entry's Value by 25.
								if (Global.dataStorage.SplitEntries.Columns[ConvertColumNameFrom2To3(nodeName)].ColumnName == Global.dataStorage.SplitEntries.ValueColumn.ColumnName)
									V3subrow.Value += V3subsubrow.Value;
							}
						}
						else
						{
							if (Global.dataStorage.Entries.Columns.IndexOf(ConvertColumNameFrom2To3(nodeName)) > -1)
							{
								// The text is first looked up as a category name. If no category
								// matches, the ID from the name attribute is used. The fallback is
								// cleared afterwards so it cannot leak into a later entry.
								if (nodeName == "KategorieID")
								{
									if (Global.dataStorage.Categories.FindByName(reader.Value, 0).HasValue)
										V3subrow[ConvertColumNameFrom2To3(nodeName)] = Global.dataStorage.Categories.FindByName(reader.Value, 0).Value;
									else
										if (categoryID.HasValue)
											V3subrow[ConvertColumNameFrom2To3(nodeName)] = categoryID.Value;
									categoryID = null;
								}
								else
									V3subrow[ConvertColumNameFrom2To3(nodeName)] = reader.Value;
							}
						}
						break;
					// The account row is added only at its closing tag, after its entries were
					// added at their own closing tags. MarkAsModified then records the account,
					// which also triggers StoredStateChanged through ModifiedAccounts.
					case System.Xml.XmlNodeType.EndElement:
						switch (reader.Name)
						{
							case "konto":
								Global.dataStorage.Accounts.AddAccountsRow(V3row);
								Global.MarkAsModified(V3row.ID);
								break;
							case "vorgang":
								Global.dataStorage.Entries.AddEntriesRow(V3subrow);
								break;
							case "Split":
								Global.dataStorage.SplitEntries.AddSplitEntriesRow(V3subsubrow);
								// Clearing the split makes later Text nodes go back to the entry
								// row.
								V3subsubrow = null;
								break;
						}
						break;
				}
			}
			// With several account elements in one stream, this is the ID of the last one read.
			return modifiedID;
		}

		private static string ConvertColumNameFrom2To3(string columnNameV2) =>
			ConvertColumNameFrom2To3(columnNameV2, "");

		/// <summary>
		/// table selects which mapping applies; anything other than the two named values uses the
		/// default mapping, which spans entry, split and account columns. Matching is
		/// case-insensitive. Unknown names are returned unchanged, so callers' Columns.IndexOf
		/// checks decide whether they are used.
		/// </summary>
		private static string ConvertColumNameFrom2To3(string columnNameV2, string table)
		{
			switch (table)
			{
				case "categories":
					switch (columnNameV2.ToLowerInvariant())
					{
						case "id": return Global.dataStorage.Categories.IDColumn.ColumnName;
						case "name": return Global.dataStorage.Categories.NameColumn.ColumnName;
						case "income": return Global.dataStorage.Categories.IncomeColumn.ColumnName;
						case "parentid": return Global.dataStorage.Categories.ParentIDColumn.ColumnName;
					}
					break;
				case "objects":
					switch (columnNameV2.ToLowerInvariant())
					{
						case "einheit": return Global.dataStorage.Objects.UnitColumn.ColumnName;
						case "verbrauchseinheit": return Global.dataStorage.Objects.UsageUnitColumn.ColumnName;
						case "teiler": return Global.dataStorage.Objects.FactorColumn.ColumnName;
						case "name": return Global.dataStorage.Objects.NameColumn.ColumnName;
						case "id": return Global.dataStorage.Objects.IDColumn.ColumnName;
					}
					break;
				default:
					switch (columnNameV2.ToLowerInvariant())
					{
						case "id": return Global.dataStorage.Entries.IDColumn.ColumnName;
						case "datum": return Global.dataStorage.Entries.DateColumn.ColumnName;
						case "empfaenger": return Global.dataStorage.Entries.RecipientColumn.ColumnName;
						case "zweck": return Global.dataStorage.Entries.PurposeColumn.ColumnName;
						case "betrag": return Global.dataStorage.Entries.ValueColumn.ColumnName;
						case "erstellt": return Global.dataStorage.Entries.CreatedAtColumn.ColumnName;
						case "objektid": return Global.dataStorage.Entries.ObjectIDColumn.ColumnName;
						case "objektstand": return Global.dataStorage.Entries.ObjectValueColumn.ColumnName;
						case "objektmenge": return Global.dataStorage.Entries.ObjectAmountColumn.ColumnName;
						case "objektpreis": return Global.dataStorage.Entries.ObjectCostColumn.ColumnName;
						case "favorit": return Global.dataStorage.Entries.FavoritColumn.ColumnName;
						case "buchungid": return Global.dataStorage.SplitEntries.EntryIDColumn.ColumnName;
						case "text": return Global.dataStorage.SplitEntries.TextColumn.ColumnName;
						case "kategorieid": return Global.dataStorage.SplitEntries.CategoryIDColumn.ColumnName;
						case "kontoname": return Global.dataStorage.Accounts.AccountnameColumn.ColumnName;
						case "kontonummer": return Global.dataStorage.Accounts.AccountnumberColumn.ColumnName;
						case "bank": return Global.dataStorage.Accounts.BankColumn.ColumnName;
						case "blz": return Global.dataStorage.Accounts.BankCodeColumn.ColumnName;
						case "inhaber": return Global.dataStorage.Accounts.OwnerColumn.ColumnName;
						case "kontoart": return Global.dataStorage.Accounts.AccountTypeColumn.ColumnName;
						case "waehrung": return Global.dataStorage.Accounts.CurrencyColumn.ColumnName;
						case "gebucht": return Global.dataStorage.Entries.BookedAtColumn.ColumnName;
						case "kontoid": return Global.dataStorage.Entries.TransferAccountIDColumn.ColumnName;
					}
					break;
			}
			return columnNameV2;
		}

		/// <summary>
		/// BeginLoadData and EndLoadData wrap the whole method, even when the file does not exist.
		/// Each objekt element starts a row, other elements name the column for the next Text node,
		/// and the closing tag adds the row only if its ID is not already present.
		/// </summary>
		internal static void LoadObjectsVersion2(string objectFilePath)
		{
			Global.dataStorage.Objects.BeginLoadData();
			Data.ObjectsRow objectsVersion2 = null;
			string nodeName = "";
			if (System.IO.File.Exists(objectFilePath))
			{
				using (System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(objectFilePath))
				{
					// With the resolver set to null, external references in the file are not
					// resolved.
					reader.XmlResolver = null;
					while (reader.Read())
					{
						switch (reader.NodeType)
						{
							case System.Xml.XmlNodeType.Element:
								if (reader.Name == "objekt")
									objectsVersion2 = Global.dataStorage.Objects.NewObjectsRow();
								else
									nodeName = reader.Name;
								break;
							case System.Xml.XmlNodeType.Text:
								if (Global.dataStorage.Objects.Columns.IndexOf(ConvertColumNameFrom2To3(nodeName, "objects")) > -1)
									objectsVersion2[ConvertColumNameFrom2To3(nodeName, "objects")] = reader.Value;
								break;
							case System.Xml.XmlNodeType.EndElement:
								if (reader.Name == "objekt")
									if (Global.dataStorage.Objects.FindByID(objectsVersion2.ID) == null)
										Global.dataStorage.Objects.AddObjectsRow(objectsVersion2);
								break;
						}
					}
				}
			}
			Global.dataStorage.Objects.EndLoadData();
		}

		/// <summary>
		/// Returns false when the file is missing, before the table enters load mode, or when
		/// EndLoadData throws. Category data comes only from the kategorie element's attributes,
		/// and each row is added right at its opening tag unless its ID already exists.
		/// </summary>
		internal static bool LoadCategoriesVersion2(string categoryPath)
		{
			if (!System.IO.File.Exists(categoryPath))
				return false;
			Global.dataStorage.Categories.BeginLoadData();
			Data.CategoriesRow CategoriesVersion2 = null;
			using (System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(categoryPath))
			{
				reader.XmlResolver = null;
				while (reader.Read())
				{
					switch (reader.NodeType)
					{
						case System.Xml.XmlNodeType.Element:
							if (reader.Name == "kategorie")
							{
								CategoriesVersion2 = Global.dataStorage.Categories.NewCategoriesRow();
								if (reader.HasAttributes)
								{
									while (reader.MoveToNextAttribute())
									{
										// An attribute is copied only when it maps to an existing
										// column, has a non-empty value, and its mapped name is
										// not tmpSum in any letter case.
										if (Global.dataStorage.Categories.Columns.IndexOf(ConvertColumNameFrom2To3(reader.Name, "categories")) > -1)
											if (!string.IsNullOrEmpty(reader.Value))
												if (ConvertColumNameFrom2To3(reader.Name, "categories").ToLowerInvariant() != "tmpSum".ToLower())
													CategoriesVersion2[ConvertColumNameFrom2To3(reader.Name, "categories")] = reader.Value;
									}
									reader.MoveToElement();
								}
								if (Global.dataStorage.Categories.FindByID(CategoriesVersion2.ID) == null)
									Global.dataStorage.Categories.AddCategoriesRow(CategoriesVersion2);
							}
							break;
					}
				}
			}
			// EndLoadData re-enables constraints, and a violation raised then is reported as
			// false, which makes the caller ask for confirmation.
			try
			{
				Global.dataStorage.Categories.EndLoadData();
			}
			catch
			{
				return false;
			}
			return true;
		}
	}

    /// <summary>
    /// Item for category-style pick lists. ID, IsSubItem and Count are fixed by the constructor,
    /// while Type, Name, FullName, Keywords, Checked and MatchedKeyword can be changed later.
    /// </summary>
    public class bralevoComboBoxItem
    {
        private int _count;
        private bool _isSubItem;
        private Guid _id;
        private ItemType _type;
        private bool m_Checked = false;
        private string _keywords = null;

        public bralevoComboBoxItem(ItemType type, Guid id, string name, bool isSubItem, int cnt, string keywords)
        {
            _id = id;
            _type = type;
            _name = name;
            _isSubItem = isSubItem;
            _count = cnt;
            _keywords = keywords;
        }

        public string Keywords
        {
            get { return _keywords; }
            set { _keywords = value; }
        }

        /// <summary>
        /// No code here sets this; it stays null until assigned externally.
        /// </summary>
        public string MatchedKeyword { get; set; }

        public bool Checked
        {
            get { return m_Checked; }
            set { m_Checked = value; }
        }

        public int Count => _count;

        public bool IsSubItem => _isSubItem;

        public Guid ID => _id;

        public ItemType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public enum ItemType
        {
            Income,
            Expense,
            Transfer,
            Split,
            None
        }

        private string _name;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        private string _fullName;

        // Optional hierarchical path for display. Falls back to Name when not set.
        public string FullName
        {
            // Setting FullName to null makes it report Name again.
            get { return _fullName ?? _name; }
            set { _fullName = value; }
        }

        #region Overridden object methods

        // ARGB display color by item type.
        public int ArgbColor
        {
            // The colour follows Type at each read, so changing Type changes the colour.
            get
            {
                switch (_type)
                {
                    case ItemType.Expense: return unchecked((int)0xffff0000);   // Red
                    case ItemType.Income: return unchecked((int)0xff008000);    // Green
                    case ItemType.None: return unchecked((int)0xff000000);      // Black
                    default: return unchecked((int)0xffffa500);                  // Orange (Transfer/Split)
                }
            }
        }

        public override string ToString()
        {
            return _name;
        }

        /// <summary>
        /// The hash comes from ID alone, so two items with the same ID hash alike whatever their
        /// names or types.
        /// </summary>
        public override int GetHashCode()
        {
            return _id.GetHashCode();
        }

        #endregion
    }

}
