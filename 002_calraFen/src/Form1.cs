/*
 * Hosts the main entry list of an account register together with an entry editor, and offers
 * public commands for a surrounding window: opening, saving and closing accounts, options, import,
 * printing, list actions, standing orders and bank download. The list shows the rows of
 * Entries.DefaultView, whose RowFilter is rebuilt from the current account, the global filter and
 * the search text. When that view resets, the list is filled again from it. Changes are announced
 * through Global.DataWritten with string keys, which Global_DataWritten turns into saves and a
 * redisplay. Init must run before LoadForm, because the list only fills through the ListChanged
 * handler that Init attaches.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;

using System.Diagnostics;
using BinaryComponents.SuperList;
using bralevoLib;
using BinaryComponents.SuperList.Sections;
using BinaryComponents.WinFormsUtility.Drawing;
using BinaryComponents.Utility.Collections;
using calraFen.Rules;
using Rule = calraFen.Rules.Rule;
using calraFen.Rules.Forms;
using calraFen.Hbci;
using BinaryComponents.Utility;
using DesktopBridge;

using Microsoft.Win32;
using BinaryComponents.SuperList.ValueProvider;
using BinaryComponents.SuperList.EventArgsTypes;

namespace calraFen
{
    public partial class Form1 : UserControl
    {
        /// <summary>
        /// Raised by ShowStandingOrdersAfterChange after ApplyOrder or an OK from the orders
        /// dialog; the Id in the arguments is left at its default, Guid.Empty.
        /// </summary>
        public event EventHandler<OrdersChagnedEventArgs> OrdersChanged;
        /// <summary>
        /// Raised on every selection change with the number of selected record rows and the total
        /// of their Value.
        /// </summary>
        public event EventHandler<SelectedItemsChagnedEventArgs> SelectedItemsChanged;
        /// <summary>
        /// Shares the selection argument type; RefreshSumAndList sets only Sum, so Count always
        /// arrives as 0.
        /// </summary>
        public event EventHandler<SelectedItemsChagnedEventArgs> TotalSumChanged;

        /// <summary>
        /// Count and Sum describe either the current selection or, for TotalSumChanged, only a
        /// total.
        /// </summary>
        public class SelectedItemsChagnedEventArgs : EventArgs
        {
            public int Count { get; set; }
            public decimal Sum { get; set; }
        }

        public class OrdersChagnedEventArgs : EventArgs
        {
            public Guid Id { get; set; }
        }

        public class AccountsChangedEventArgs : EventArgs
        {
            public int Count { get; set; }
            public int MaxYear { get; set; }
            public int MinYear { get; set; }
        }

        /// <summary>
        /// Index into the list from Global.GetDuplicateEntries for the next "findDuplicates"
        /// action; it persists between calls so that repeated calls step through the duplicates one
        /// by one.
        /// </summary>
        private int duplicateRowIndex;


        /// <summary>
        /// Recomputes count and sum over the selected rows each time the selection changes, rather
        /// than adjusting running totals.
        /// </summary>
        private void SelectedItems_DataChanged(object sender, SelectedItemsChangedEventArgs e)
        {
            decimal sum;

            sum = 0;
            int count = 0;
            foreach (RowIdentifier row in bralevoList1.SelectedItems)
            {
                if (row.LastColumn == null) // wir haben einen Datensatz
                {
                    count++;
                    // Items[0] is the EntriesRow the list was given in RefreshList or when an
                    // entry was added; the cast relies on every record row holding one.
                    Data.EntriesRow entriesRow = (Data.EntriesRow)row.Items[0];
                    sum += entriesRow.Value;
                }
            }
            // The event has no subscribers until some outside code attaches one, so it is only
            // raised when it is non-null.
            if (SelectedItemsChanged != null)
            {
                SelectedItemsChanged(this, new SelectedItemsChagnedEventArgs() { Count = count, Sum = sum });
            }
            // Any pending edit in the entry editor is ended whenever the selection moves.
            entryControl1.EndEdit();
        }


        /// <summary>
        /// Rebuilds every list column from the stored Columns table, so column choice, order, width
        /// and sort survive restarts and option changes.
        /// </summary>
        private void ShowColumns()
        {
            // Grouped and visible collections are cleared before the column collection itself, so
            // no stale column stays grouped or shown.
            bralevoList1.Columns.GroupedItems.Clear();
            bralevoList1.Columns.VisibleItems.Clear();
            bralevoList1.Columns.Clear();


            // Only one column may carry the initial sort; this flag makes the first column with a
            // stored sort mode win and makes later ones be ignored.
            bool haveSort = false;
            if (Global.Settings.UseAlternatingRowColor)
            {
                // A fixed pale yellow is used for alternating rows when the setting is on;
                // Color.Empty turns the striping off.
                bralevoList1.AlternatingRowColor = Color.FromArgb(255, 245, 202);
            }
            else
            {
                bralevoList1.AlternatingRowColor = Color.Empty;
            }
            // Only rows marked Visible are used, in ascending displayorder, which sets the
            // left-to-right order of the columns.
            foreach (Data.ColumnsRow columnsRow in Global.dataStorage.Columns.Select("Visible=true", "displayorder"))
            {
                BinaryComponents.SuperList.Column column = null;
                string columnName = columnsRow.Name;
                // The stored name is the key used to pick the accessors below and to find the row
                // again in Columns_ColumnDataChanged.
                column = new BinaryComponents.SuperList.Column(columnsRow.Name, columnsRow.Text, columnsRow.Width);
                if (columnsRow.Align == "right")
                {
                    column.Alignment = Alignment.Right;
                }
                // SortMode holds "asc", "desc" or an empty string, the same strings
                // Columns_ColumnDataChanged writes back; any non-empty value other than "asc"
                // sorts descending.
                if (!haveSort && columnsRow.SortMode != "")
                {
                    column.SortOrder = (columnsRow.SortMode == "asc" ? SortOrder.Ascending : SortOrder.Descending);
                    column.GroupSortOrder = column.SortOrder;
                    column.IsGrouped = Global.Settings.ListGrouping;
                    haveSort = true;
                }
                if (columnName == Global.dataStorage.Entries.DateColumn.ColumnName)
                {
                    // Each column gets a raw value accessor, and where needed a separate text
                    // accessor and a group key; for Date the key "MMMM yyyy" puts all entries of
                    // one month into a single group.
                    column.ColumnItemAccessor = (item) => ((Data.EntriesRow)item).Date;
                    column.ColumnItemFormattedAccessor = (item) => ((Data.EntriesRow)item).Date.ToShortDateString();
                    column.GroupItemAccessor = (item) => ((Data.EntriesRow)item).Date.ToString("MMMM yyyy");
                }
                else if (columnName == Global.dataStorage.Entries.RecipientColumn.ColumnName)
                {
                    column.ColumnItemAccessor = (item) => ((Data.EntriesRow)item).Recipient;
                }
                else if (columnName == Global.dataStorage.Entries.RecordColumn.ColumnName)
                {
                    column.ColumnItemAccessor = (item) => ((Data.EntriesRow)item).Record;
                }
                else if (columnName == Global.dataStorage.Entries.PurposeColumn.ColumnName)
                {
                    column.ColumnItemAccessor = (item) => ((Data.EntriesRow)item).Purpose;
                }
                else if (columnName == Global.dataStorage.Entries.CategoryNameColumn.ColumnName)
                {
                    // The category text comes from CategoryNameWithParent on the row, not from the
                    // plain CategoryName column.
                    column.ColumnItemAccessor = (item) => ((Data.EntriesRow)item).CategoryNameWithParent();
                }
                else if (columnName == Global.dataStorage.Entries.BookedAtColumn.ColumnName)
                {
                    // A null BookedAt maps to DateTime.MinValue as its value, so it sorts before
                    // every real date in ascending order, while its text is left blank.
                    column.ColumnItemAccessor = (item) => ((Data.EntriesRow)item).IsBookedAtNull() ? DateTime.MinValue : ((Data.EntriesRow)item).BookedAt;
                    column.ColumnItemFormattedAccessor = (item) => ((Data.EntriesRow)item).IsBookedAtNull() ? "" : ((Data.EntriesRow)item).BookedAt.ToShortDateString();
                }
                else if (columnName == Global.dataStorage.Entries.CreatedAtColumn.ColumnName)
                {
                    column.ColumnItemAccessor = (item) => ((Data.EntriesRow)item).IsCreatedAtNull() ? DateTime.MinValue : ((Data.EntriesRow)item).CreatedAt;
                    // CreatedAt shows date and time, but its group key is the short date alone, so
                    // grouping by this column groups per day.
                    column.ColumnItemFormattedAccessor = (item) => ((Data.EntriesRow)item).IsCreatedAtNull() ? "" : ((Data.EntriesRow)item).CreatedAt.ToString("dd.MM.yyyy HH:mm");
                    column.GroupItemAccessor = (item) => ((Data.EntriesRow)item).IsCreatedAtNull() ? "" : ((Data.EntriesRow)item).CreatedAt.ToShortDateString();
                }
                else if (columnName == Global.dataStorage.Entries.ObjectNameColumn.ColumnName)
                {
                    column.ColumnItemAccessor = (item) => ((Data.EntriesRow)item).ObjectName;
                }
                else if (columnName == Global.dataStorage.Entries.ObjectValueColumn.ColumnName)
                {
                    column.ColumnItemAccessor = (item) => ((Data.EntriesRow)item).ObjectValue;
                    // Zero or negative object values show as blank text; for example 0 shows as
                    // empty and 12.5 shows as "12.50", with group separators from the current
                    // culture.
                    column.ColumnItemFormattedAccessor = (item) => ((Data.EntriesRow)item).ObjectValue <= 0 ? "" : ((Data.EntriesRow)item).ObjectValue.ToString("N2");
                }
                else if (columnName == Global.dataStorage.Entries.ObjectAmountColumn.ColumnName)
                {
                    column.ColumnItemAccessor = (item) => ((Data.EntriesRow)item).ObjectAmount;
                    column.ColumnItemFormattedAccessor = (item) => ((Data.EntriesRow)item).ObjectAmount <= 0 ? "" : ((Data.EntriesRow)item).ObjectAmount.ToString("N2");

                }
                else if (columnName == Global.dataStorage.Entries.ObjectCostColumn.ColumnName)
                {
                    column.ColumnItemAccessor = (item) => ((Data.EntriesRow)item).ObjectCost;
                    column.ColumnItemFormattedAccessor = (item) => ((Data.EntriesRow)item).ObjectCost <= 0 ? "" : ((Data.EntriesRow)item).ObjectCost.ToString("N2");
                }
                else if (columnName == Global.dataStorage.Entries.DebitColumn.ColumnName)
                {
                    // A null Debit counts as 0 and is shown blank; every debit cell is drawn in
                    // red.
                    column.ColumnItemAccessor = (item) => ((Data.EntriesRow)item).IsDebitNull() ? 0 : ((Data.EntriesRow)item).Debit;
                    column.ColumnItemFormattedAccessor = (item) => ((Data.EntriesRow)item).IsDebitNull() ? "" : ((Data.EntriesRow)item).Debit.ToString("N2");
                    column.ColumnItemFontColorAccessor = (item) => Color.Red;
                }
                else if (columnName == Global.dataStorage.Entries.CreditColumn.ColumnName)
                {
                    column.ColumnItemAccessor = (item) => ((Data.EntriesRow)item).IsCreditNull() ? 0 : ((Data.EntriesRow)item).Credit;
                    column.ColumnItemFormattedAccessor = (item) => ((Data.EntriesRow)item).IsCreditNull() ? "" : ((Data.EntriesRow)item).Credit.ToString("N2");
                }
                else if (columnName == Global.dataStorage.Entries.ValueColumn.ColumnName)
                {
                    // A null Value counts as 0 and is shown as "0"; a negative value such as -40
                    // is shown as "-40.00" in red, others in the menu text color.
                    column.ColumnItemAccessor = (item) => ((Data.EntriesRow)item).IsValueNull() ? 0 : ((Data.EntriesRow)item).Value;
                    column.ColumnItemFormattedAccessor = (item) => ((Data.EntriesRow)item).IsValueNull() ? "0" : ((Data.EntriesRow)item).Value.ToString("N2");
                    column.ColumnItemFontColorAccessor = (item) => ((Data.EntriesRow)item).IsValueNull() ? SystemColors.MenuText : ((Data.EntriesRow)item).Value < 0 ? Color.Red : SystemColors.MenuText;
                }
                else if (columnName == Global.dataStorage.Entries.SumColumn.ColumnName)
                {
                    // Sum follows the same rules as Value: null shows as "0", and negative totals
                    // are drawn in red.
                    column.ColumnItemAccessor = (item) => ((Data.EntriesRow)item).IsSumNull() ? 0 : ((Data.EntriesRow)item).Sum;
                    column.ColumnItemFormattedAccessor = (item) => ((Data.EntriesRow)item).IsSumNull() ? "0" : ((Data.EntriesRow)item).Sum.ToString("N2");
                    column.ColumnItemFontColorAccessor = (item) => ((Data.EntriesRow)item).IsSumNull() ? SystemColors.MenuText : ((Data.EntriesRow)item).Sum < 0 ? Color.Red : SystemColors.MenuText;
                }
                else if (columnName == Global.dataStorage.Entries.ColorColumn.ColumnName)
                {
                    column.ColumnItemAccessor = (item) => ((Data.EntriesRow)item).Color;
                    // The text and the background both come from looking up the row's color name
                    // in Global.entryColors; the background is only set when the row has a color.
                    column.ColumnItemFormattedAccessor = (item) => Global.entryColors.FindByName(EntryColors.NameOf((Data.EntriesRow)item)).ToString();
                    column.ColumnItemBackgroundColorAccessor = (item) => ((Data.EntriesRow)item).IsColorNull() ? Color.Empty : Color.FromArgb(Global.entryColors.FindByName(EntryColors.NameOf((Data.EntriesRow)item)).DisplayArgb);
                    // This column alone uses a custom cell section type instead of the default
                    // cell drawing.
                    column.CellType = typeof(RowOverrideExample.MyColorCellSection);
                }
                else if (columnName == "Tags")
                {
                    column.ColumnItemAccessor = (item) => ((Data.EntriesRow)item).Tags();
                }
                else if (columnName == Global.dataStorage.Entries.NotesColumn.ColumnName)
                {
                    // Line breaks in notes become spaces so that multi-line notes fit into one
                    // list row.
                    column.ColumnItemAccessor = (item) => ((Data.EntriesRow)item).IsNotesNull() ? string.Empty : ((Data.EntriesRow)item).Notes.Replace(Environment.NewLine, " ");
                }
                else
                {
                    // A visible Columns row whose name matches none of the branches produces no
                    // list column at all.
                    column = null;
                }
                if (column != null)
                {
                    bralevoList1.Columns.Add(column);
                }
            }
            // Without any stored sort, the first added column sorts ascending, and groups in the
            // same order.
            if (!haveSort)
            {
                bralevoList1.Columns[0].SortOrder = SortOrder.Ascending;
                bralevoList1.Columns[0].GroupSortOrder = SortOrder.Ascending;

            }
        }

        /// <summary>
        /// Writes width and sort changes made by the user in the list back to the Columns table,
        /// which ShowColumns reads on the next rebuild.
        /// </summary>
        private void Columns_ColumnDataChanged(object sender, Column.ColumnDataChangedEventArgs eventArgs)
        {
            if (eventArgs.WhatChanged == Column.WhatPropertyChanged.ColumnWidthChanged)
            {
                Data.ColumnsRow columnsRow = Global.dataStorage.Columns.FindByName(eventArgs.Column.Name);
                // Widths are only kept for columns marked Resizable, and for names found in the
                // table.
                if (columnsRow != null && columnsRow.Resizable)
                {
                    columnsRow.Width = eventArgs.Column.Width;
                }
            }
            else if (eventArgs.WhatChanged == Column.WhatPropertyChanged.ColumnSortOrderChanged)
            {
                Data.ColumnsRow columnsRow = Global.dataStorage.Columns.FindByName(eventArgs.Column.Name);
                if (columnsRow != null)
                {
                    // Maps the list's sort order to the strings "asc", "desc" or empty, which
                    // ShowColumns reads back.
                    if (eventArgs.Column.SortOrder == SortOrder.Ascending)
                    {
                        columnsRow.SortMode = "asc";
                    }
                    else if (eventArgs.Column.SortOrder == SortOrder.Descending)
                    {
                        columnsRow.SortMode = "desc";
                    }
                    else
                    {
                        columnsRow.SortMode = "";
                    }

                    // Grouping follows sorting: a sorted column is grouped only when ListGrouping
                    // is on, and a column that loses its sort also stops being grouped.
                    if (eventArgs.Column.SortOrder != SortOrder.None)
                    {
                        eventArgs.Column.IsGrouped = Global.Settings.ListGrouping;
                        eventArgs.Column.GroupSortOrder = eventArgs.Column.SortOrder;
                    }
                    else
                    {
                        eventArgs.Column.IsGrouped = false;
                    }
                }
            }
        }

        /// <summary>
        /// Passes the favorite to the entry editor, which does all the work.
        /// </summary>
        public void ApplyFavorite(Guid favoriteID)
        {
            entryControl1.ApplyFavorite(favoriteID);
        }

        /// <summary>
        /// Either books the standing order as a new entry or skips it, as chosen in the dialog;
        /// nothing happens if the dialog is not confirmed with OK.
        /// </summary>
        public void ApplyOrder(Guid orderID)
        {
            OrderApplyForm applyForm = new OrderApplyForm();
            if (applyForm.ShowDialog() == DialogResult.OK)
            {
                Data.OrdersRow order = Global.dataStorage.Orders.FindByID(orderID);
                if (applyForm.AddOrder)
                {
                    Data.EntriesRow newEntry = order.CreateEntry();
                    if (applyForm.AutoAdd)
                    {
                        // AutoAdd is only ever switched on here, never off.
                        order.AutoAdd = true;
                    }
                    // Only an entry in the current account can appear in the list, so only then is
                    // it passed on as if the editor had written it, which adds and shows it.
                    if (Global.CurrentAccount.ID == newEntry.AccountID)
                    {
                        this.entryControl1_DataWritten(this, new korEventArgs<Guid>(newEntry.ID));
                    }
                }
                else
                {
                    // Skip on the order is used when the user chose not to add the order.
                    order.Skip();
                }
                // Order listeners are told in both the add and the skip case.
                ShowStandingOrdersAfterChange();
            }
        }

        /// <summary>
        /// Shows the account dialog in its new-account mode, and displays the new account only when
        /// the dialog ends with OK.
        /// </summary>
        public Guid NewAccount()
        {
            KontoInfo info = new KontoInfo(true);
            if (info.ShowDialog() == DialogResult.OK)
            {
                ShowAccountLinks();
                ShowAccount(info.newItemID);
            }
            // The event is tracked whether or not the dialog was confirmed.
            Global.TrackEvent("Account", "new");
            return info.newItemID;
        }

        /// <summary>
        /// Guid.Empty means keep the current account; many methods here call
        /// ShowAccount(Guid.Empty) only to redisplay it.
        /// </summary>
        public void ShowAccount(Guid AccountID)
        {
            if (!AccountID.Equals(Guid.Empty))
            {
                Global.CurrentAccount = Global.dataStorage.Accounts.FindByID(AccountID);
            }
            DisplayCurrentAccount();
        }

        /// <summary>
        /// The total is computed first and then the RowFilter is set; setting a DataView RowFilter
        /// resets the view, and through DefaultView_ListChanged that refills the list.
        /// </summary>
        public void DisplayCurrentAccount()
        {
            RefreshSumAndList(DateTime.MinValue);
            // Produces a filter of the form AccountID='id' followed by the fragment from
            // CurrentFilter, which itself starts with " AND ".
            Global.dataStorage.Entries.DefaultView.RowFilter = string.Format("{0}='{1}'{2}", Global.dataStorage.Entries.AccountIDColumn.ColumnName, Global.CurrentAccount.ID, CurrentFilter);

        }

        /// <summary>
        /// Returns a RowFilter fragment that starts with " AND ", or is empty, so it can be
        /// appended to the account clause.
        /// </summary>
        private string CurrentFilter
        {
            get
            {
                // With no active filter, entries are limited to dates from exactly two years
                // before today onward, plus any search clause.
                if (!Global.Filter.IsFilterActive())
                {
                    string defaultFilter = " AND ({0}>='{1}' ) ";
                    string filterSql = string.Format(defaultFilter, Global.dataStorage.Entries.DateColumn.ColumnName, DateTime.Today.AddYears(-2).ToString());
                    return filterSql + CurrentSearch;
                }
                string filter = string.Empty;
                // A Year of 0 adds no date bounds at all, even when the filter is active.
                int year = Global.Filter.Year;
                if (year != 0)
                {
                    DateTime dt = new DateTime(year, 1, 1);
                    DateTime dtEnd = new DateTime(year + 1, 1, 1);
                    if (Global.Filter.Month != 0)
                    {
                        // A month wins over a quarter; for Year Y and Month 3, the range runs from
                        // the first of March of Y up to, but not including, the first of April of
                        // Y.
                        int months = Global.Filter.Month - 1;
                        dt = dt.AddMonths(months);
                        dtEnd = dt.AddMonths(1);
                    }
                    else if (Global.Filter.Quater != 0)
                    {
                        // Quarter 1 hits no case and stays at January; for example Quarter 3 adds
                        // six months, giving a range from the first of July to the first of
                        // October.
                        switch (Global.Filter.Quater)
                        {
                            case 2: dt = dt.AddMonths(3); break;
                            case 3: dt = dt.AddMonths(6); break;
                            case 4: dt = dt.AddMonths(9); break;
                        }
                        dtEnd = dt.AddMonths(3);
                    }
                    // The bounds are written with DateTime.ToString, so they use the current
                    // culture's default date and time format inside the filter expression.
                    filter += string.Format(" AND ({0}>='{1}' AND {0}<'{2}') ", Global.dataStorage.Entries.DateColumn.ColumnName, dt.ToString(), dtEnd.ToString());
                }
                if (Global.Filter.FilterObjects)
                {
                    // Keeps only entries linked to an object, meaning an ObjectID that is not
                    // null.
                    filter += string.Format(" AND ({0} is not null) ", Global.dataStorage.Entries.ObjectIDColumn.ColumnName);
                }
                if (Global.Filter.FilterFavorites)
                {
                    // Keeps only entries whose Favorit column equals true.
                    filter += string.Format(" AND ({0}='{1}') ", Global.dataStorage.Entries.FavoritColumn.ColumnName, true);
                }
                // Even when the filter is active with nothing set, the search clause is still
                // appended.
                return filter + CurrentSearch;
            }
        }

        /// <summary>
        /// Returns an " AND (...)" clause that matches the search text in several entry columns or
        /// through tags, or an empty string when no search is active.
        /// </summary>
        private string CurrentSearch
        {
            get
            {
                if (Global.Filter.IsSearchActive())
                {
                    StringBuilder additionalFilter = new StringBuilder();
                    // Finds every tag whose name contains the search text; the text goes through
                    // Data.EscapeLikeValue before being placed in the LIKE pattern.
                    foreach (DataRow foundRow in Global.dataStorage.Tags.Select(string.Format("{0} LIKE '%{1}%'", Global.dataStorage.Tags.TagNameColumn.ColumnName, Data.EscapeLikeValue(Global.Filter.SearchString))))
                    {
                        // Each matching tag adds an OR clause on its entry ID, so entries are also
                        // found by their tags even if no text column matches.
                        additionalFilter.AppendFormat("OR {0} = '{1}' ", Global.dataStorage.Entries.IDColumn.ColumnName, foundRow[Global.dataStorage.Tags.EntryIDColumn.ColumnName]);

                    }
                    Data.EntriesDataTable entries = Global.dataStorage.Entries;
                    // The placeholders map as follows: 1 is Recipient, 2 is CategoryName, 3 is
                    // ObjectName, 4 is Purpose, 6 is Record and 5 is Notes; 7 adds the tag OR
                    // clauses inside the same parentheses.
                    return string.Format(" AND ({1} LIKE '%{0}%' OR {2} LIKE '%{0}%' OR {3} LIKE '%{0}%' OR {4} LIKE '%{0}%' OR {6} LIKE '%{0}%' OR {5} LIKE '%{0}%' {7})", Data.EscapeLikeValue(Global.Filter.SearchString), entries.RecipientColumn.ColumnName, entries.CategoryNameColumn.ColumnName, entries.ObjectNameColumn.ColumnName, entries.PurposeColumn.ColumnName, entries.NotesColumn.ColumnName, entries.RecordColumn.ColumnName, additionalFilter.ToString());
                }
                return "";
            }
        }


        public Form1()
        {
            // A Graphics object for this control gives the screen DPI; it is disposed right after
            // the two factors are read.
            using (var graphics = this.CreateGraphics())
            {
                // 96 DPI is the baseline; at 120 DPI the factor is 1.25, and at 144 DPI it is 1.5.
                Global.dx = graphics.DpiX / 96;
                Global.dy = graphics.DpiY / 96;
            }

            InitializeComponent();
            Application.DoEvents();
            Global.OpenSettings();// load settings very first, as these are used for paths
        }

        /// <summary>
        /// Loads categories, objects, columns, rules, accounts and tags before ShowColumns, since
        /// ShowColumns reads the Columns table and the cell accessors read the entry rows.
        /// </summary>
        public void Init()
        {
            Global.LoadCategories(string.Empty);
            Global.LoadObjects(string.Empty);
            Global.LoadColumns();
            Global.LoadRules(string.Empty);
            Global.ReadAccounts();
            Global.LoadTags();

            this.ShowColumns();
            // Selection, column edits and double clicks are wired only after the columns exist.
            bralevoList1.SelectedItems.DataChanged += SelectedItems_DataChanged;
            bralevoList1.Columns.ColumnDataChanged += Columns_ColumnDataChanged;
            bralevoList1.RowDoubleClicked += new EventHandler(bralevoList1_ItemDoubleClicked);
            // Sorting the view by ID is what lets entryControl1_DataWritten use DefaultView.Find
            // with an entry ID.
            Global.dataStorage.Entries.DefaultView.Sort = (Global.dataStorage.Entries.IDColumn.ColumnName);
            // From here on, any Reset of the view rebuilds the list through RefreshList.
            Global.dataStorage.Entries.DefaultView.ListChanged += new ListChangedEventHandler(this.DefaultView_ListChanged);
            Global.DataWritten += new EventHandler<StringArrayEventArgs>(Global_DataWritten);
            RowOverrideExample.Activate(bralevoList1);
            SetupBralevoList(bralevoList1);
            // Entries for automatic standing orders are created after the accounts are read.
            Global.CreateEntriesForAutomaticOrders();
            ShowAccountLinks();
            entryControl1.DataWritten += entryControl1_DataWritten;

        }

        /// <summary>
        /// Reacts to the keys in the written-data announcement: "entries" marks the current account
        /// modified and redisplays it, while the other keys save settings, categories or objects.
        /// </summary>
        void Global_DataWritten(object sender, StringArrayEventArgs e)
        {
            if (Array.IndexOf(e.Values, "entries") > -1)
            {
                // Only the current account is marked as modified, whatever the entries belonged
                // to.
                Global.MarkAsModified(Global.CurrentAccount.ID);
                ShowAccount(Guid.Empty);
                entryControl1.Refresh();
                Global.DoRefreshAutocomplete();
            }
            if (Array.IndexOf(e.Values, "formsetting") > -1)
            {
                Global.SaveSettings();
            }
            if (Array.IndexOf(e.Values, "categories") > -1)
            {
                Global.SaveCategories();
            }
            if (Array.IndexOf(e.Values, "objects") > -1)
            {
                Global.SaveObjects();
            }
        }

        /// <summary>
        /// Applies the entry comparer, bold group headers, the header color and the singular and
        /// plural group texts to the given list; it is static and only touches the list passed in.
        /// </summary>
        public static void SetupBralevoList(BinaryComponents.SuperList.ListControl list)
        {
            list.Items.ObjectComparer = new korEntryRowComparer();
            list.GroupSectionFont = new Font(list.Font, FontStyle.Bold);
            list.GroupSectionForeColor = Color.FromArgb(123, 164, 224);
            list.GroupSectionTextPlural = Properties.Resources.Entries;
            list.GroupSectionTextSingular = Properties.Resources.Entry;
            // A GroupIndent of 0 keeps grouped rows aligned with ungrouped ones.
            list.ListSection.GroupIndent = 0;
            list.GroupSectionVerticalAlignment = GdiPlusEx.VAlignment.Center;
        }

        /// <summary>
        /// Opens a double-clicked entry in the editor.
        /// </summary>
        private void bralevoList1_ItemDoubleClicked(object sender, EventArgs e)
        {
            // Only a RowSection sender holding an EntriesRow is handled; any other sender or item
            // is ignored.
            RowSection rowSection = sender as RowSection;
            if (rowSection != null)
            {
                Data.EntriesRow entryRow = rowSection.Item as Data.EntriesRow;
                if (entryRow != null)
                {
                    entryControl1.Fill(entryRow.ID, true);
                }
            }
        }

        /// <summary>
        /// Clears and refills the whole list from the filtered view, so its cost grows with the
        /// number of rows shown.
        /// </summary>
        private void RefreshList()
        {
            this.bralevoList1.Items.Clear();
            foreach (DataRowView rowView in Global.dataStorage.Entries.DefaultView)
            {
                this.bralevoList1.Items.Add(rowView.Row);
            }
        }

        /// <summary>
        /// Only a Reset, such as the one caused by a new RowFilter, triggers a rebuild; single-row
        /// changes do not.
        /// </summary>
        private void DefaultView_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.Reset)
            {
                this.RefreshList();
            }
        }

        /// <summary>
        /// Sets the tool strip renderer, starts the editor, shows the current account and
        /// subscribes to account creation and old-version lookups.
        /// </summary>
        public void LoadForm()
        {
            // ToolStripManager.Renderer is static, so this renderer applies to every tool strip in
            // the application that uses the manager's renderer.
            ToolStripManager.Renderer = new bralevoLib.bralevoRenderer();
            entryControl1.Init();
            ShowAccount(Guid.Empty);
            Global.AccountCreated += new EventHandler(Global_AccountCreated);
            Global.OldAccoundSelected += new EventHandler<StringEventArgs>(Global_OldAccoundSelected);
        }

        /// <summary>
        /// Lets the user pick an old data location and hands the result back through e.Value; a
        /// file gives its directory, a directory is used as is, and anything else leaves e.Value
        /// untouched.
        /// </summary>
        void Global_OldAccoundSelected(object sender, StringEventArgs e)
        {
            FindOldVersionForm finder = new FindOldVersionForm();
            if (finder.ShowDialog() == DialogResult.OK)
            {
                if (!string.IsNullOrEmpty(finder.SelectedPath))
                {
                    if (File.Exists(finder.SelectedPath))
                    {
                        e.Value = Path.GetDirectoryName(finder.SelectedPath);
                    }
                    else if (Directory.Exists(finder.SelectedPath))
                    {
                        e.Value = finder.SelectedPath;
                    }
                }
            }
        }
        /// <summary>
        /// A newly created account is not selected here; the current account is only redisplayed.
        /// </summary>
        private void Global_AccountCreated(object sender, EventArgs e)
        {
            this.ShowAccount(Guid.Empty);
        }

        public void ShowRules()
        {
            OpenOptions(OptionsForm.Tab.Rules);
        }

        public void ShowCategories()
        {
            OpenOptions(OptionsForm.Tab.Categories);
        }
        /// <summary>
        /// Budgets are reached through the Categories tab, the same tab ShowCategories opens.
        /// </summary>
        public void ShowBudgets()
        {
            OpenOptions(OptionsForm.Tab.Categories);
        }

        public void ShowObjects()
        {
            OpenOptions(OptionsForm.Tab.Objects);
        }

        /// <summary>
        /// Replaces the global filter and redisplays, which rebuilds the RowFilter through
        /// CurrentFilter.
        /// </summary>
        public void ApplyFilter(bralevoFilter filter)
        {
            Global.Filter = filter;
            ShowAccount(Guid.Empty);
        }

        private void UpdateHeadline()
        {
        }

        /// <summary>
        /// Shows a warning box with only an OK button.
        /// </summary>
        public static void DisplayError(string Message, string Title)
        {
            MessageBox.Show(Message, Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Returns true only when SaveAccounts succeeds after asking the user, and settings are
        /// saved only in that case.
        /// </summary>
        public bool Exit()
        {
            if (SaveAccounts(true))
            {
                Global.SaveSettings();
                return true;
            }
            return false;
        }

        public void OpenOptions()
        {
            OpenOptions(OptionsForm.Tab.General);
        }

        /// <summary>
        /// After an OK, columns are rebuilt, the account is redisplayed, autocomplete is refreshed
        /// and settings are saved; categories, objects and rules are saved only when the dialog
        /// reports them changed.
        /// </summary>
        public void OpenOptions(OptionsForm.Tab tab)
        {
            OptionsForm optionsForm = new OptionsForm();
            optionsForm.SelectTab(tab);
            if (optionsForm.ShowDialog() == DialogResult.OK)
            {
                ShowColumns();
                ShowAccount(Guid.Empty);
                Global.DoRefreshAutocomplete();
                Global.SaveSettings();
                if (optionsForm.CategoriesChanged)
                {
                    Global.SaveCategories();
                }
                if (optionsForm.ObjectsChanged)
                {
                    Global.SaveObjects();
                }
                if (optionsForm.RulesChanged)
                {
                    Global.SaveRules();
                }
                entryControl1.Refresh();
            }

        }

        public void ShowAbout()
        {
            using (info infoAbout = new info())
            {
                infoAbout.ShowDialog();
            }
        }

        /// <summary>
        /// The open dialog starts in the project folder; the event is tracked even when the dialog
        /// is cancelled.
        /// </summary>
        public void OpenAccount()
        {
            openFile.InitialDirectory = Global.ProjectFolderPath;
            if (openFile.ShowDialog() == DialogResult.OK)
            {
                OpenAccount(openFile.FileName, true);
                Global.DoRefreshAutocomplete();
                entryControl1.Refresh();
            }
            Global.TrackEvent("Account", "Open");
        }

        /// <summary>
        /// Global.OpenAccount returning Guid.Empty means nothing was opened, and then nothing is
        /// refreshed.
        /// </summary>
        private void OpenAccount(string path, bool select)
        {
            Guid tempID = Global.OpenAccount(path);
            if (tempID != Guid.Empty)
            {
                ShowAccountLinks();
                if (select)
                {
                    ShowAccount(tempID);
                }
            }
        }

        /// <summary>
        /// The editor control is refreshed, which is all this method does.
        /// </summary>
        private void ShowAccountLinks()
        {
            entryControl1.Refresh();
        }

        /// <summary>
        /// Returns false to stop the caller, for example Exit, when the user cancels or a save
        /// fails; with nothing to save it returns true at once.
        /// </summary>
        public bool SaveAccounts(bool request)
        {
            SaveFilesDialog dlg = new SaveFilesDialog();

            if (dlg.RequestSave())
            {
                DialogResult dr;
                if (request)
                {
                    dr = dlg.ShowDialog();
                }
                else
                {
                    // With request false the dialog is skipped and the modified accounts are saved
                    // as if the user had answered Yes.
                    dr = DialogResult.Yes;
                }
                switch (dr)
                {
                    case DialogResult.No:
                        break;
                    case DialogResult.Yes:
                        // Saving stops at the first account that fails; accounts saved before it
                        // stay saved.
                        foreach (Data.AccountsRow accountsRow in dlg.modifiedRows)
                        {
                            if (SaveAccount(accountsRow) == false)
                            {
                                return false;
                            }
                        }
                        break;
                    case DialogResult.Cancel:
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Shows the properties dialog for the current account.
        /// </summary>
        public void OpenAccountProperties()
        {
            KontoInfo info = new KontoInfo(Global.CurrentAccount.ID);
            if (info.ShowDialog() == DialogResult.OK)
            {
                ShowAccountLinks();
                ShowAccount(Guid.Empty);
            }
            else if (info.closeAccount)
            {
                CloseAccount();
            }
        }

        public void SaveAccountAs()
        {
            SaveAccount(Global.CurrentAccount, true);
        }

        public bool SaveAccount()
        {
            return SaveAccount(Global.CurrentAccount);
        }

        /// <summary>
        /// Fills in a default file name before saving when the account has a name but no file yet.
        /// </summary>
        public bool SaveAccount(Data.AccountsRow account)
        {
            if (account.IsAccountnameNull() == false
                && string.IsNullOrEmpty(account.Accountname) == false)
            {
                if (account.IsFilenameNull() || string.IsNullOrEmpty(account.Filename))
                {
                    string filename = Global.RemoveInvalidFileChars(account.Accountname);
                    if (!string.IsNullOrEmpty(filename))
                    {
                        // For an account name that cleans to "Household", the proposed file is
                        // Household.xml in the project folder.
                        string selectedFile = Path.Combine(Global.ProjectFolderPath, filename + ".xml");
                        // The proposed name is only used if no such file exists and the folder
                        // exists, so an existing file is never taken over silently; otherwise the
                        // save dialog asks.
                        if (!File.Exists(selectedFile) && Directory.Exists(Path.GetDirectoryName(selectedFile)))
                        {
                            account.Filename = selectedFile;
                        }
                    }
                }
            }
            Global.TrackEvent("Account", "Save");
            return SaveAccount(account, false);
        }

        /// <summary>
        /// Saves straight to the known file unless this is Save As or no file name is set; then the
        /// save dialog chooses the file.
        /// </summary>
        private bool SaveAccount(Data.AccountsRow account, bool isSaveAs)
        {
            if ((isSaveAs == false) && account.IsFilenameNull() == false && string.IsNullOrEmpty(account.Filename) == false)
            {
                Global.SaveAccount(account, isSaveAs);
            }
            else
            {
                saveFile.FileName = account.Accountname;
                saveFile.InitialDirectory = Global.ProjectFolderPath;
                DialogResult result = saveFile.ShowDialog();
                if (result == DialogResult.OK)
                {
                    account.Filename = saveFile.FileName;
                    Global.SaveAccount(account, isSaveAs);
                }
                else if (isSaveAs == false)
                {
                    // Cancelling the dialog on a normal save asks whether to cancel quitting; Yes
                    // returns false so callers stop, while No goes on and returns true with the
                    // account unsaved.
                    if (MessageBox.Show(Properties.Resources.CancelQuitProcess, Properties.Resources.CancelQuit, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                    {
                        return false;
                    }
                }
            }
            ShowAccountLinks();
            return true;
        }

        /// <summary>
        /// Asks before closing a modified account: Yes saves first and stops if saving fails,
        /// Cancel stops, and No closes without saving.
        /// </summary>
        public void CloseAccount()
        {
            if (Global.ModifiedAccounts.Contains(Global.CurrentAccount.ID))
            {
                DialogResult dr = MessageBox.Show(string.Format(Properties.Resources.SaveModifiedAccount, Global.CurrentAccount.Accountname), Properties.Resources.SaveChanges, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Information);
                if (dr == DialogResult.Yes)
                {
                    if (!SaveAccount())
                    {
                        return;
                    }
                }
                else if (dr == DialogResult.Cancel)
                {
                    return;
                }
            }
            // After closing, the view is redisplayed for whatever account is then current.
            Global.CloseCurrentAccount();
            ShowAccountLinks();
            ShowAccount(Guid.Empty);
            // Accepting changes resets the row states after closing.
            Global.AcceptChanges();
            Global.DoRefreshAutocomplete();
            entryControl1.Refresh();
        }

        /// <summary>
        /// Returns true only when the wizard ends with OK and rows were imported; the announcement
        /// then covers entries, categories, objects and form settings.
        /// </summary>
        public bool OpenImport()
        {
            ImportWizard importForm = new ImportWizard();
            if (importForm.ShowDialog() == DialogResult.OK)
            {
                if (importForm.RowsImported)
                {
                    Global.OnDataWritten(new string[] { "entries", "categories", "objects", "formsetting" });
                    return true;
                }
            }
            return false;
        }

        public void Print()
        {
            // Printing works from the list control, so it uses the rows and columns as they are
            // shown.
            Print toPrint = new Print(this.bralevoList1);
            toPrint.ShowDialog();
        }

        /// <summary>
        /// Returns true only when rows were edited; entries and categories are then announced as
        /// written.
        /// </summary>
        public bool OpenMultiEdit()
        {
            Multiedit multiEditForm = new Multiedit();
            if (multiEditForm.ShowDialog() == DialogResult.OK)
            {
                if (multiEditForm.RowsEdited)
                {
                    Global.OnDataWritten(new string[] { "entries", "categories" });
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Raises TotalSumChanged with the total from Global.CalculateSum, then makes the list draw
        /// its pending changes.
        /// </summary>
        private void RefreshSumAndList(DateTime minDate)
        {
            // The view handler is detached while the total is computed, so that any Reset raised
            // meanwhile does not trigger a rebuild, and then it is attached again.
            Global.dataStorage.Entries.DefaultView.ListChanged -= new ListChangedEventHandler(DefaultView_ListChanged);
            if (TotalSumChanged != null)
            {
                TotalSumChanged(this, new SelectedItemsChagnedEventArgs()
                {
                    Sum = Global.CalculateSum()
                });
            }
            Global.dataStorage.Entries.DefaultView.ListChanged += new ListChangedEventHandler(DefaultView_ListChanged);
            // Pushes pending item changes to the screen now, before the list is redrawn.
            bralevoList1.Items.SynchroniseWithUINow();
            bralevoList1.ListSection.Invalidate();
        }

        /// <summary>
        /// Updates the list for one entry written by the editor or by ApplyOrder, given its ID.
        /// </summary>
        private void entryControl1_DataWritten(object sender, korEventArgs<Guid> e)
        {
            Data.EntriesRow entriesRow = Global.dataStorage.Entries.FindByID(e.Value);
            if (entriesRow == null)
            {
                return;
            }
            bool found = false;
            // The row is removed first so it can be added back below at its new place, or left out
            // if it no longer matches the filter.
            if (bralevoList1.Items.IndexOf(entriesRow) > -1)
            {
                bralevoList1.Items.Remove(entriesRow);
            }
            // DefaultView.Find searches only rows that pass the RowFilter, using the ID sort set
            // in Init; -1 means the entry is filtered out, for example when it is dated more than
            // two years back.
            int index = Global.dataStorage.Entries.DefaultView.Find(e.Value);
            if (index > -1)
            {
                bralevoList1.Items.Add(entriesRow);
                found = true;
            }
            // This announcement reaches Global_DataWritten, which marks the account modified and
            // redisplays it.
            Global.OnDataWritten(new string[] { "entries", "categories" });
            if (found)
            {
                this.bralevoList1.EnsureVisible(entriesRow);
            }
            Global.FireEntryModified(this);
        }

        /// <summary>
        /// Check if for Search should be activated
        /// </summary>
        private void CheckForSearch()
        {
            ShowAccount(Guid.Empty);
        }

        /// <summary>
        /// Runs the start-up prompts, and only when a settings file exists.
        /// </summary>
        public void FormShown()
        {
            bool requestForUpdateAlreadyShown = false;
            if (Global.Settings.HasFile)
            {
                Helpers helpers = new Helpers();
                if (!helpers.IsRunningAsUwp())
                {
                    if (Global.Settings.UpdateInfo)
                    {
                        // The update question comes at most every 28 days, and never when running
                        // as a UWP package.
                        if (Global.Settings.LastUpdateInfo < DateTime.Today.AddDays(-28))
                        {
                            if (MessageBox.Show(Properties.Resources.AskForUpdate, Properties.Resources.AskForUpdateTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                            {
                                this.CheckForUpdates();
                            }
                            else
                            {
                                // Declining still records the time, so the question waits another
                                // 28 days; accepting records it inside CheckForUpdates.
                                Global.Settings.LastUpdateInfo = DateTime.Now;
                            }

                            requestForUpdateAlreadyShown = true;
                        }
                    }
                }
                // The donation notice never appears in the same start as the update question.
                if (Global.Settings.DonateInfo && !requestForUpdateAlreadyShown)
                {
                    // The initial stored value is a marker; the first time, it is set to the
                    // project folder's creation time and nothing is shown.
                    if (Global.Settings.LastDonateInfo == new DateTime(1900, 1, 1))
                    {
                        Global.Settings.LastDonateInfo = new DirectoryInfo(Global.ProjectFolderPath).CreationTime;
                        return;
                    }
                    // After that, the notice appears when the last one is more than a month old,
                    // and the time is stored whatever the answer.
                    if (Global.Settings.LastDonateInfo < DateTime.Today.AddMonths(-1))
                    {
                        if (MessageBox.Show(Properties.Resources.FreeNotification, Properties.Resources.SupportcalraFen, MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                        {
                            OpenDonatePage("DonateInfoPopup");
                        }
                        Global.Settings.LastDonateInfo = DateTime.Now;
                    }
                }
            }
        }

        /// <summary>
        /// Adds one demo entry to the current account and to the list directly, without going
        /// through the view.
        /// </summary>
        private void AddDemoEntry(int i, string recipient, string purpose, string category, decimal value, Random r)
        {
            Data.EntriesRow newRow = Global.dataStorage.Entries.NewEntriesRow();
            newRow.ID = Guid.NewGuid();
            newRow.AccountID = Global.CurrentAccount.ID;
            newRow.CreatedAt = DateTime.Now;
            DateTime dtThisMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            // Dates start at the first day of the month two months back, plus i plus a random 0 to
            // 9 days; for i = 2 and a random 5, that is seven days after that first day.
            newRow.Date = dtThisMonth.AddMonths(-2).AddDays(i + r.Next(0, 10));
            newRow.Recipient = Global.ReplacePlaceholders(recipient, newRow.Date);
            newRow.SetCategoryIDNull();
            newRow.Purpose = Global.ReplacePlaceholders(purpose, newRow.Date);
            newRow.SetBookedAtNull();
            newRow.Value = value;
            // If no category has this name, CategoryID stays null.
            Guid? categoryID2 = Global.dataStorage.Categories.FindByName(category);
            if (categoryID2.HasValue)
            {
                newRow.CategoryID = categoryID2.Value;
            }
            newRow.Type = "";
            Global.dataStorage.Entries.AddEntriesRow(newRow);
            bralevoList1.Items.Add(newRow);

        }


        /// <summary>
        /// Adds a fixed set of demo entries in English or German, then announces them in a single
        /// call.
        /// </summary>
        public void ImportDemoData()
        {
            Random r = new Random();
            // Only the exact culture "en" selects the English set; every other culture gets the
            // German set.
            if (Global.Settings.Culture == "en")//Recipient,Purpose,Value,Category
            {
                AddDemoEntry(49, "School", "Extracurricular activities", "Fun", -40, r);
                AddDemoEntry(50, "School", "School fees", "Education", -100, r);
                AddDemoEntry(51, "Ticketsonline", "Concerts", "Fun", -40, r);
                AddDemoEntry(52, "Theater house", "Theater visits", "Fun", -150, r);
                AddDemoEntry(53, "Employer", "Income 2", "Salary", 2300, r);
                AddDemoEntry(54, "City cinema", "Movie theater", "Fun", -28, r);
                AddDemoEntry(55, "Mueller", "Music (CDs, downloads, etc.)", "Fun", -30, r);
                AddDemoEntry(56, "FC Musterhausen", "Sports events", "Fun", -40, r);
                AddDemoEntry(57, "Employer Ag", "Income 1", "Salary", 3800, r);
                AddDemoEntry(58, "Videowelt", "Video / DVD (Purchase)", "Fun", -50, r);
                AddDemoEntry(59, "Mueller", "Video / DVD (rental)", "Fun", -20, r);
                AddDemoEntry(60, "Adeke", "Food", "Nutrition", -120, r);
                AddDemoEntry(61, "Charity", "Donations 1", "Gifts", -100, r);
                AddDemoEntry(62, "Emergency help", "Donations 2", "Gifts", -25, r);
                AddDemoEntry(63, "Satellite Germany", "Cable / satellite television", "Second floor apartment", -100, r);
                AddDemoEntry(64, "House bank", "Mortgage or rent", "Second floor apartment", -1700, r);
                AddDemoEntry(65, "Satellite Germany", "Online / internet service", "Second floor apartment", -100, r);
                AddDemoEntry(66, "Satellite Germany", "Phone (Mobile)", "Second floor apartment", -60, r);
                AddDemoEntry(67, "Satellite Germany", "Telephone (fixed line)", "Second floor apartment", -39, r);
                AddDemoEntry(68, "City Administration of Musterhausen", "Refuse collection and recycling", "Second floor apartment", -22, r);
                AddDemoEntry(69, "Feeding cup", "Food", "Pets are allowed", -75, r);
                AddDemoEntry(70, "Financial Department", "Income tax", "Control", -300, r);
                AddDemoEntry(71, "SV Musterhausen", "Bus / taxi", "Transportation", -150, r);
                AddDemoEntry(72, "Country council", "Vehicle tax", "Transportation", -25, r);
                AddDemoEntry(73, "Workshop Huber", "maintenance", "Transportation", -50, r);
                AddDemoEntry(74, "Workshop Huber", "Vehicle costs", "Transportation", -450, r);
                AddDemoEntry(75, "Bella Napoli", "Dinner", "Nutrition", -53, r);
                AddDemoEntry(76, "Canteen", "Lunch", "Nutrition", -5, r);

            }
            else
            {
                AddDemoEntry(2, "Schule", "Außerschulische Aktivitäten", "Unterhaltung", -40, r);
                AddDemoEntry(3, "Schule", "Schulgebühren", "Ausbildung", -100, r);
                AddDemoEntry(4, "Ticketsonline", "Konzerte", "Unterhaltung", -40, r);
                AddDemoEntry(5, "Theaterhaus", "Theaterbesuche", "Unterhaltung", -150, r);
                AddDemoEntry(6, "Arbeitgeber GmbH", "Einkommen 2", "Gehalt", 2300, r);
                AddDemoEntry(7, "Stadtkino", "Kino", "Unterhaltung", -28, r);
                AddDemoEntry(8, "Müller", "Musik (CDs, Downloads usw.)", "Unterhaltung", -30, r);
                AddDemoEntry(9, "FC Musterhausen", "Sportveranstaltungen", "Unterhaltung", -40, r);
                AddDemoEntry(10, "Arbeitgeber Ag", "Einkommen 1", "Gehalt", 3800, r);
                AddDemoEntry(11, "Videowelt", "Video/DVD (Kauf)", "Unterhaltung", -50, r);
                AddDemoEntry(12, "Müller", "Video/DVD (Verleih)", "Unterhaltung", -20, r);
                AddDemoEntry(14, "Adeke", "Lebensmittel", "Ernährung", -120, r);
                AddDemoEntry(15, "Hilfswerk", "Spenden 1", "Geschenke", -100, r);
                AddDemoEntry(16, "Nothilfe", "Spenden 2", "Geschenke", -25, r);
                AddDemoEntry(17, "Satellit Deutschland", "Kabel-/Satellitenfernsehen", "Nebenk. Wohnung", -100, r);
                AddDemoEntry(21, "Hausbank", "Hypothek oder Miete", "Nebenk. Wohnung", -1700, r);
                AddDemoEntry(22, "Satellit Deutschland", "Online-/Internet-Service", "Nebenk. Wohnung", -100, r);
                AddDemoEntry(23, "Satellit Deutschland", "Telefon (Mobil)", "Nebenk. Wohnung", -60, r);
                AddDemoEntry(24, "Satellit Deutschland", "Telefon (Festnetz)", "Nebenk. Wohnung", -39, r);
                AddDemoEntry(26, "Stadtverwaltung Musterhausen", "Müllabfuhr und Recycling", "Nebenk. Wohnung", -22, r);
                AddDemoEntry(33, "Futternapf", "Essen", "Haustiere", -75, r);
                AddDemoEntry(36, "Finanzamt", "Einkommensteuer", "Steuern", -300, r);
                AddDemoEntry(37, "SV Musterhausen", "Bus/Taxi", "Verkehrsmittel", -150, r);
                AddDemoEntry(40, "Landratsamt", "KFZ-Steuer", "Verkehrsmittel", -25, r);
                AddDemoEntry(41, "Werkstatt Huber", "Wartung", "Verkehrsmittel", -50, r);
                AddDemoEntry(42, "Werkstatt Huber", "Fahrzeugkosten", "Verkehrsmittel", -450, r);
                AddDemoEntry(44, "Bella Napoli", "Abendessen", "Ernährung", -53, r);
                AddDemoEntry(45, "Kantine", "Mittagessen", "Ernährung", -5, r);
            }
            // The "entries" key marks the account modified and redisplays it through
            // Global_DataWritten.
            Global.OnDataWritten(new string[] { "entries" });
            Global.TrackEvent("DemoData", "loaded");
        }



        /// <summary>
        /// Runs the named list action on the selected record rows; only copy, delete and move count
        /// changed rows, and a refresh follows only when that count is above 0.
        /// </summary>
        public void ListItemAction(string action, string[] args = null)
        {
            Stopwatch watch = new Stopwatch();
            watch.Start();

            // Starts at MaxValue and drops to the earliest date among the affected entries.
            DateTime minDate = DateTime.MaxValue;
            int changedRows = 0;
            Global.TrackEvent("ListAction", action);
            switch (action)
            {
                case "copy":

                    foreach (RowIdentifier row in bralevoList1.SelectedItems)
                    {
                        if (row.LastColumn == null) // wir haben einen Datensatz
                        {
                            Data.EntriesRow newRow = Global.dataStorage.Entries.NewEntriesRow();
                            Data.EntriesRow oldRow = (Data.EntriesRow)row.Items[0];
                            // The copy takes every column value, and then gets a new ID, a Sorter
                            // after the current maximum and a fresh creation time.
                            newRow.ItemArray = oldRow.ItemArray;
                            newRow.ID = Guid.NewGuid();
                            newRow.Sorter = Global.dataStorage.Entries.MaxSorter + 1;
                            newRow.CreatedAt = DateTime.Now;
                            // The contra entry link is cleared so the copy is not paired with the
                            // original's counterpart.
                            newRow.SetContraEntryIDNull();
                            Global.dataStorage.Entries.AddEntriesRow(newRow);
                            bralevoList1.Items.Add(newRow);
                            // Split entries are copied with new IDs that point to the copy; tags
                            // are copied by name.
                            foreach (Data.SplitEntriesRow splitEntriesRow in oldRow.GetSplitEntriesRows())
                            {
                                Data.SplitEntriesRow row1 = Global.dataStorage.SplitEntries.NewSplitEntriesRow();
                                row1.ItemArray = splitEntriesRow.ItemArray;
                                row1.EntryID = newRow.ID;
                                row1.ID = Guid.NewGuid();
                                Global.dataStorage.SplitEntries.AddSplitEntriesRow(row1);
                            }
                            foreach (Data.TagsRow tagsRow in oldRow.GetTagsRows())
                            {
                                Data.TagsRow tagsRow2 = Global.dataStorage.Tags.NewTagsRow();
                                tagsRow2.EntryID = newRow.ID;
                                tagsRow2.TagName = tagsRow.TagName;
                                Global.dataStorage.Tags.AddTagsRow(tagsRow2);
                            }
                            changedRows++;
                            if (newRow.Date < minDate)
                            {
                                minDate = newRow.Date;
                            }
                        }
                    }
                    break;
                case "delete":

                    // Nothing is deleted unless the user confirms with Yes.
                    if (MessageBox.Show(Properties.Resources.DeleteSelected, Properties.Resources.Confirm, MessageBoxButtons.YesNo, MessageBoxIcon.Information) == System.Windows.Forms.DialogResult.Yes)
                    {
                        foreach (RowIdentifier row in bralevoList1.SelectedItems)
                        {
                            if (row.LastColumn == null) // wir haben einen Datensatz
                            {
                                Data.EntriesRow entriesRow = (Data.EntriesRow)row.Items[0];
                                if (entriesRow.Date < minDate)
                                {
                                    minDate = entriesRow.Date;
                                }
                                bralevoList1.Items.Remove(entriesRow);
                                // Delete marks the row as deleted in the table after it has been
                                // taken out of the list.
                                entriesRow.Delete();
                                changedRows++;
                            }
                        }
                    }
                    break;

                case "move":
                    {
                        // The dialog is given the current account ID; only an OK with a target set
                        // moves anything.
                        SelectAccount selectAccount = new SelectAccount(Global.CurrentAccount.ID);
                        if (selectAccount.ShowDialog() == DialogResult.OK)
                        {
                            if (selectAccount.TargetAccountID != null)
                            {
                                foreach (RowIdentifier row in bralevoList1.SelectedItems)
                                {
                                    if (row.LastColumn == null) // wir haben einen Datensatz
                                    {
                                        Data.EntriesRow entriesRow = (Data.EntriesRow)row.Items[0];
                                        if (entriesRow.Date < minDate)
                                        {
                                            minDate = entriesRow.Date;
                                        }
                                        bralevoList1.Items.Remove(entriesRow);

                                        // Moving gives the entry a new ID; its split and tag rows
                                        // are found through the current ID, so they are re-pointed
                                        // before the entry's own ID changes.
                                        entriesRow.AccountID = selectAccount.TargetAccountID.Value;
                                        Guid newEntriesID = Guid.NewGuid();
                                        foreach (Data.SplitEntriesRow splitRow in entriesRow.GetSplitEntriesRows())
                                        {
                                            splitRow.EntryID = newEntriesID;
                                        }
                                        foreach (Data.TagsRow tagsRow in entriesRow.GetTagsRows())
                                        {
                                            tagsRow.EntryID = newEntriesID;
                                        }
                                        entriesRow.ID = newEntriesID;
                                        entriesRow.Sorter = Global.dataStorage.Entries.MaxSorter + 1;
                                        // The target account is marked here; the source account is
                                        // marked at the end through changedRows.
                                        Global.MarkAsModified(selectAccount.TargetAccountID.Value);
                                        changedRows++;
                                    }
                                }

                            }
                        }
                    }
                    break;

                case "edit":
                    foreach (RowIdentifier row in bralevoList1.SelectedItems)
                    {
                        if (row.LastColumn == null) // wir haben einen Datensatz
                        {
                            Data.EntriesRow entriesRow = (Data.EntriesRow)row.Items[0];

                            // Only the first selected record row is opened; the break leaves the
                            // loop.
                            this.entryControl1.Fill(entriesRow.ID, true);
                            break;
                        }
                    }
                    break;
                case "createrule":
                    foreach (RowIdentifier row in bralevoList1.SelectedItems)
                    {
                        if (row.LastColumn == null) // wir haben einen Datensatz
                        {
                            // Builds a draft rule from the first selected record row and lets the
                            // wizard finish it.
                            Data.EntriesRow entriesRow = (Data.EntriesRow)row.Items[0];
                            Rule rule = null;
                            rule = new Rule()
                            {
                                Name = entriesRow.Recipient,
                                EnabledDownload = true,
                                EnabledFileImport = true,
                                EnabledManual = true
                            };
                            // The rule matches entries whose Recipient contains this entry's
                            // recipient, and also its Purpose when that is set.
                            RuleCondition condition = new RuleConditionValueCompare(new object[] { entriesRow.Recipient }, Global.dataStorage.Entries.RecipientColumn.ColumnName, CompareType.Contains, false);
                            rule.Conditions.Add(condition);
                            if (entriesRow.IsPurposeNull() == false && string.IsNullOrEmpty(entriesRow.Purpose) == false)
                            {
                                condition = new RuleConditionValueCompare(new object[] { entriesRow.Purpose }, Global.dataStorage.Entries.PurposeColumn.ColumnName, CompareType.Contains, false);
                                rule.Conditions.Add(condition);
                            }
                            // The action sets the category to this entry's category name, or to
                            // the Value resource text when the entry has none.
                            RuleAction ruleAction = new RuleActionSetValue(
                                string.IsNullOrEmpty(entriesRow.CategoryName) ? Properties.Resources.Value : entriesRow.CategoryName, Global.dataStorage.Entries.CategoryNameColumn.ColumnName);
                            rule.Actions.Add(ruleAction);

                            RulesWizard wizard = new RulesWizard();
                            // The rule is added and all rules saved only when the wizard ends with
                            // OK.
                            if (wizard.SetupRule(this, Global.RuleMaster(), rule) == DialogResult.OK)
                            {
                                Global.AutomatedRules.Add(wizard.Rule);
                                Global.SaveRules();
                            }
                            break;
                        }
                    }
                    break;
                // Turns selected plain entries into transfers by pairing each with a single
                // counterpart entry.
                case "resolveTransfers":
                    if (MessageBox.Show(Properties.Resources.ConfirmTransferResolval, Properties.Resources.Transfer, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                    {
                        int changedCount = 0;
                        int checkedCount = 0;
                        foreach (RowIdentifier row in bralevoList1.SelectedItems)
                        {
                            if (row.LastColumn == null) // wir haben einen Datensatz
                            {
                                Data.EntriesRow entriesRow = (Data.EntriesRow)row.Items[0];
                                checkedCount++;
                                // Only entries with an empty Type, no transfer account, no contra
                                // entry and no category qualify.
                                if (entriesRow.Type == "" && entriesRow.IsTransferAccountIDNull() && entriesRow.HasContraEntry() == false && string.IsNullOrEmpty(entriesRow.CategoryName))
                                {
                                    Data.EntriesRow[] searchRows = Global.dataStorage.FindContraEntry(entriesRow);
                                    // Exactly one candidate counterpart is needed, and it must
                                    // also have an empty Type; zero or several candidates leave
                                    // the entry unchanged.
                                    if (searchRows.Length == 1)
                                    {
                                        if (searchRows[0].Type == "")
                                        {
                                            // Type and transfer account are set before
                                            // UpdateContraEntry is called, and are put back if it
                                            // reports failure.
                                            entriesRow.Type = "u";
                                            entriesRow.TransferAccountID = searchRows[0].AccountID;
                                            if (Global.dataStorage.UpdateContraEntry(entriesRow, searchRows[0], true))
                                            {
                                                Global.MarkAsModified(entriesRow.AccountID);
                                                changedCount++;
                                            }
                                            else
                                            {
                                                entriesRow.Type = "";
                                                entriesRow.SetTransferAccountIDNull();
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Reports how many of the checked record rows became transfers; this
                        // action does not count changedRows, so no refresh follows.
                        MessageBox.Show(string.Format(Properties.Resources.MigratedEntriesToTransfers, changedCount, checkedCount), Properties.Resources.Transfer, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    break;
                case "findDuplicates":
                    {
                        // Each call selects and scrolls to the next duplicate; with 3 duplicates,
                        // calls select index 0, 1 and 2, then the index resets and the next call
                        // selects 0 again.
                        List<DataRow> duplicates = Global.GetDuplicateEntries();
                        // Also covers a list that shrank since the last call, so the index never
                        // runs past its end.
                        if (duplicates.Count <= duplicateRowIndex)
                        {
                            duplicateRowIndex = 0;
                        }
                        if (duplicates.Count > duplicateRowIndex)
                        {
                            Data.EntriesRow entriesRow = Global.dataStorage.Entries.FindByID((Guid)duplicates[duplicateRowIndex][Global.dataStorage.Entries.IDColumn.ColumnName]);
                            bralevoList1.SelectedItems.Clear();
                            bralevoList1.SelectedItems.Add(entriesRow);
                            bralevoList1.EnsureVisible(entriesRow);
                            duplicateRowIndex++;
                        }
                    }
                    break;

            }

            // Marks the current account modified and refreshes only when rows were copied, deleted
            // or moved.
            if (changedRows > 0)
            {
                Global.MarkAsModified(Global.CurrentAccount.ID);
                this.RefreshSumAndList(minDate);
            }
        }


        /// <summary>
        /// Shows the info dialog and stores the time, which resets the 28-day update question.
        /// </summary>
        private void CheckForUpdates()
        {
            using (info infoAbout = new info())
            {
                infoAbout.ShowDialog();
                Global.Settings.LastUpdateInfo = DateTime.Now;
            }
        }

        /// <summary>
        /// Tracks the event, then opens the donation target, passing along the given medium.
        /// </summary>
        public void OpenDonatePage(string medium)
        {
            Global.TrackEvent("Donate", "ShowPage");
            bralevoURLBuilder.OpenURL(bralevoURLBuilder.URLTarget.Donate, medium);
        }

        /// <summary>
        /// Order listeners are notified only when the orders dialog ends with OK.
        /// </summary>
        public void ShowOrders()
        {
            OrderForm order = new OrderForm();
            if (order.ShowDialog() == DialogResult.OK)
            {
                this.ShowStandingOrdersAfterChange();
            }
        }

        /// <summary>
        /// Raised with empty arguments, so listeners have to reload the orders themselves.
        /// </summary>
        private void ShowStandingOrdersAfterChange()
        {
            if (OrdersChanged != null)
            {
                OrdersChanged(this, new OrdersChagnedEventArgs());
            }
        }


        private void showHome_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {

        }

        /// <summary>
        /// Returns true only when the download dialog ends with OK and entries were announced.
        /// </summary>
        public bool OpenHBCIDownload()
        {
            HBCIWizardNew hbciForm = new HBCIWizardNew();
            // Without the needed account settings, the user may open the account properties, and
            // the method returns false either way.
            if (!hbciForm.HasPreRequisits())
            {
                Global.TrackEvent("HBCI", "Missing requirements");
                string message = "Bite tragen Sie die benötigten Werte in den Kontoeinstellungen unter \"Datei\" ein.";
                if (MessageBox.Show(message, Properties.Resources.CreateBankContact, MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                {
                    OpenAccountProperties();
                }
                return false;
            }
            // The download dialog only opens when ShowWarning returns true.
            if (hbciForm.ShowWarning())
            {
                if (hbciForm.ShowDialog() == DialogResult.OK)
                {
                    Global.OnDataWritten(new string[] { "entries" });
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The export works from the list control, so it covers what the list holds.
        /// </summary>
        public void ExcelExport()
        {
            calraFen.ExcelExport.Export(this.bralevoList1);
        }

        public void SyncHBCI()
        {
            MessageBox.Show("Möchten Sie wirklich den Kontoauszugdownload automatisch ausführen?", "Automatisch herunterladen", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }
    }
}
