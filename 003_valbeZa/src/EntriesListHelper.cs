using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Media;
using calraFen;
using calraFen.Logic;
using SuperlistView;
using static calraFen.Data;

namespace valbeZa
{
    /// <summary>
    /// The entry list of the main window: its columns as the column settings say, the entries of the current
    /// account that the filter lets through, the selection by entry, and the marks of the entries an offer
    /// is about. The list's items are the rows of the entries view (<see cref="DataRowView"/>s) or entries;
    /// <see cref="AsEntry"/> gives the entry of either.
    /// </summary>
    public static class EntriesListHelper
    {
        /// <summary>The list whose columns and entries were set last: the one <see cref="RedrawCategory"/> redraws.</summary>
        static ListControl? shownList;

        /// <summary>
        /// Never null, because the setter replaces null with an empty set.
        /// </summary>
        static IReadOnlySet<Guid> markedIds = new HashSet<Guid>();

        /// <summary>The entries whose category cell is marked (those a category offer is about).</summary>
        public static IReadOnlySet<Guid> MarkedIds
        {
            get => markedIds;
            set
            {
                // Redraws both the old and the new set, so cells that lose their mark are cleared
                // as well.
                var unmarked = markedIds;
                markedIds = value ?? new HashSet<Guid>();
                RedrawCategory(unmarked.Concat(markedIds));
            }
        }

        /// <summary>The entry of a list item; null for anything else.</summary>
        public static EntriesRow? AsEntry(this object? item) => item switch
        {
            EntriesRow entry => entry,
            DataRowView view => view.Row as EntriesRow,
            _ => null,
        };

        /// <summary>
        /// Creates the list's columns from the visible column settings, in their order; the first column with
        /// a sort mode sorts the list (and groups it where the settings say so), else the first column.
        /// </summary>
        public static void BuildColumns(ListControl list)
        {
            shownList = list;
            var entries = Global.dataStorage.Entries;
            // Detached while the columns are rebuilt, so the sort orders set below are not written
            // back as a user's change. It is attached again at the end.
            list.Columns.ColumnDataChanged -= Columns_ColumnDataChanged;
            list.Columns.Clear();

            bool hasSort = false;
            // Only visible column settings, ordered by displayorder.
            foreach (ColumnsRow columnsRow in Global.dataStorage.Columns.Select("Visible=true", "displayorder"))
            {
                string name = columnsRow.Name;
                var column = new Column(columnsRow.Name, columnsRow.Text, columnsRow.Width);
                if (columnsRow.Align == "right")
                    column.Alignment = Alignment.Right;
                // Only the first column with a sort mode sorts. The sort modes of later columns
                // are ignored here and stay in the settings.
                if (!hasSort && !string.IsNullOrEmpty(columnsRow.SortMode))
                {
                    column.SortOrder = columnsRow.SortMode == "asc" ? SortOrder.Ascending : SortOrder.Descending;
                    // Groups are sorted in the same direction as the rows.
                    column.GroupSortOrder = column.SortOrder;
                    hasSort = true;
                }

                if (name == entries.DateColumn.ColumnName)
                {
                    column.ColumnItemAccessor = item => Entry(item).Date;
                    column.ColumnItemFormattedAccessor = item => Entry(item).Date.ToShortDateString();
                    // Groups by month and year of the date.
                    column.GroupItemAccessor = item => Entry(item).Date.ToString("MMMM yyyy");
                }
                else if (name == entries.RecipientColumn.ColumnName)
                    column.ColumnItemAccessor = item => Entry(item).Recipient;
                else if (name == entries.RecordColumn.ColumnName)
                    column.ColumnItemAccessor = item => Entry(item).Record;
                else if (name == entries.PurposeColumn.ColumnName)
                    column.ColumnItemAccessor = item => Entry(item).Purpose;
                else if (name == entries.CategoryNameColumn.ColumnName)
                {
                    column.ColumnItemAccessor = item => Entry(item).CategoryFullName;
                    column.BackgroundColorMode = Column.CellBackgroundColorMode.FromItem;
                    column.ColumnItemBackgroundColorAccessor = item =>
                        markedIds.Contains(Entry(item).ID) ? MarkColor() : Colors.Transparent;
                }
                else if (name == entries.BookedAtColumn.ColumnName)
                {
                    // A missing date sorts as DateTime.MinValue, so it comes first in ascending
                    // order, and shows as empty.
                    column.ColumnItemAccessor = item => Entry(item).IsBookedAtNull() ? DateTime.MinValue : Entry(item).BookedAt;
                    column.ColumnItemFormattedAccessor = item => Entry(item).IsBookedAtNull() ? "" : Entry(item).BookedAt.ToShortDateString();
                }
                else if (name == entries.CreatedAtColumn.ColumnName)
                {
                    column.ColumnItemAccessor = item => Entry(item).IsCreatedAtNull() ? DateTime.MinValue : Entry(item).CreatedAt;
                    column.ColumnItemFormattedAccessor = item => Entry(item).IsCreatedAtNull() ? "" : Entry(item).CreatedAt.ToString("dd.MM.yyyy HH:mm");
                    column.GroupItemAccessor = item => Entry(item).IsCreatedAtNull() ? "" : Entry(item).CreatedAt.ToShortDateString();
                }
                else if (name == entries.ObjectNameColumn.ColumnName)
                    column.ColumnItemAccessor = item => Entry(item).ObjectName;
                else if (name == entries.ObjectValueColumn.ColumnName)
                {
                    column.ColumnItemAccessor = item => Entry(item).ObjectValue;
                    // Zero or negative values show as empty but still sort by their value. The
                    // same holds for the amount and cost columns below.
                    column.ColumnItemFormattedAccessor = item => Entry(item).ObjectValue <= 0 ? "" : Entry(item).ObjectValue.ToString("N2");
                }
                else if (name == entries.ObjectAmountColumn.ColumnName)
                {
                    column.ColumnItemAccessor = item => Entry(item).ObjectAmount;
                    column.ColumnItemFormattedAccessor = item => Entry(item).ObjectAmount <= 0 ? "" : Entry(item).ObjectAmount.ToString("N2");
                }
                else if (name == entries.ObjectCostColumn.ColumnName)
                {
                    column.ColumnItemAccessor = item => Entry(item).ObjectCost;
                    column.ColumnItemFormattedAccessor = item => Entry(item).ObjectCost <= 0 ? "" : Entry(item).ObjectCost.ToString("N2");
                }
                else if (name == entries.DebitColumn.ColumnName)
                {
                    column.ColumnItemAccessor = item => Entry(item).IsDebitNull() ? 0 : Entry(item).Debit;
                    column.ColumnItemFormattedAccessor = item => Entry(item).IsDebitNull() ? "" : Entry(item).Debit.ToString("N2");
                    column.ColumnItemFontColorAccessor = _ => ThemeColors.CategoryExpense;
                }
                else if (name == entries.CreditColumn.ColumnName)
                {
                    column.ColumnItemAccessor = item => Entry(item).IsCreditNull() ? 0 : Entry(item).Credit;
                    column.ColumnItemFormattedAccessor = item => Entry(item).IsCreditNull() ? "" : Entry(item).Credit.ToString("N2");
                }
                else if (name == entries.ValueColumn.ColumnName)
                {
                    column.ColumnItemAccessor = item => Entry(item).IsValueNull() ? 0 : Entry(item).Value;
                    // A missing value shows as "0", whereas a missing debit or credit shows as
                    // empty.
                    column.ColumnItemFormattedAccessor = item => Entry(item).IsValueNull() ? "0" : Entry(item).Value.ToString("N2");
                    column.ColumnItemFontColorAccessor = item => AmountColor(Entry(item).IsValueNull() ? 0 : Entry(item).Value);
                }
                else if (name == entries.SumColumn.ColumnName)
                {
                    column.ColumnItemAccessor = item => Entry(item).IsSumNull() ? 0 : Entry(item).Sum;
                    column.ColumnItemFormattedAccessor = item => Entry(item).IsSumNull() ? "0" : Entry(item).Sum.ToString("N2");
                    column.ColumnItemFontColorAccessor = item => AmountColor(Entry(item).IsSumNull() ? 0 : Entry(item).Sum);
                }
                else if (name == entries.ColorColumn.ColumnName)
                {
                    // Sorts by the position of the entry's color in the color list, not by its
                    // name.
                    column.ColumnItemAccessor = item => Global.entryColors.IndexOf(Global.entryColors.FindByName(EntryColors.NameOf(Entry(item))));
                    column.ColumnItemFormattedAccessor = item => Global.entryColors.FindByName(EntryColors.NameOf(Entry(item))).ToString();
                    column.BackgroundColorMode = Column.CellBackgroundColorMode.OwnObjectColor;
                    column.ColumnItemBackgroundColorAccessor = item => EntryColorHelper.GetEntryBackgroundColor(Entry(item));
                }
                else if (name == "Tags")
                    column.ColumnItemAccessor = item => Entry(item).Tags();
                else if (name == entries.NotesColumn.ColumnName)
                    column.ColumnItemAccessor = item => Entry(item).IsNotesNull() ? "" : Entry(item).Notes.Replace(Environment.NewLine, " ");
                else if (name == entries.VerifiedDateColumn.ColumnName)
                {
                    column.ColumnItemAccessor = item => Entry(item).IsVerifiedDateNull() ? DateTime.MinValue : Entry(item).VerifiedDate;
                    column.ColumnItemFormattedAccessor = item => Entry(item).IsVerifiedDateNull() ? "" : Entry(item).VerifiedDate.ToString("dd.MM.yyyy HH:mm");
                    column.GroupItemAccessor = item => Entry(item).IsVerifiedDateNull() ? "" : Entry(item).VerifiedDate.ToShortDateString();
                }
                else
                    continue;

                list.Columns.Add(column);
            }

            // Without a stored sort mode, the first shown column sorts ascending.
            if (!hasSort && list.Columns.Count > 0)
            {
                list.Columns[0].SortOrder = SortOrder.Ascending;
                list.Columns[0].GroupSortOrder = SortOrder.Ascending;
            }
            // Group subtotals add up Value, with a missing value counted as 0.
            list.GroupSubtotalAmountAccessor = item => Entry(item).IsValueNull() ? 0 : Entry(item).Value;
            ApplyListSettings(list);
            list.Columns.ColumnDataChanged += Columns_ColumnDataChanged;
        }

        /// <summary>Shows the list as the settings say: alternating rows, and grouped by the sort column or not.</summary>
        public static void ApplyListSettings(ListControl list)
        {
            list.UseAlternatingRows = Global.Settings.UseAlternatingRowColor;
            foreach (Column column in list.Columns)
                column.IsGrouped = column.SortOrder != SortOrder.None && Global.Settings.ListGrouping;
        }

        /// <summary>Shows the entries of the current account that the filter lets through.</summary>
        public static void ApplyFilter(ListControl list)
        {
            shownList = list;
            // DefaultView is the table's single shared view, so this filter applies to every user
            // of it.
            var view = Global.dataStorage.Entries.DefaultView;
            // Without a current account, Guid.Empty is passed as the account ID.
            view.RowFilter = EntryFilter.ToRowFilter(Global.CurrentAccount?.ID ?? Guid.Empty, Global.Filter);
            list.BindToSource(view);
        }

        /// <summary>Sorts the view the list is bound to by a column (its data column where it shows one).</summary>
        public static void ApplySort(DataView view, Column column, SortOrder order)
        {
            // Prefers the column's BindingPath when the table has it, otherwise its Name. A column
            // not in the table clears the sort.
            var name = view.Table.Columns.Contains(column.BindingPath ?? "") ? column.BindingPath : column.Name;
            if (order == SortOrder.None || !view.Table.Columns.Contains(name))
            {
                view.Sort = "";
                return;
            }
            // For example, "Date DESC".
            view.Sort = name + (order == SortOrder.Descending ? " DESC" : " ASC");
        }

        /// <summary>The entries of the list in the order it shows them.</summary>
        public static List<EntriesRow> GetEntriesFromList(ListControl list)
        {
            var entries = new List<EntriesRow>();
            for (int i = 0; i < list.ActualItemCount; i++)
            {
                // Items that are not entries are skipped.
                if (list.ActualItemAt(i).AsEntry() is { } entry)
                    entries.Add(entry);
            }
            return entries;
        }

        /// <summary>The selected entries of the list in the order it shows them.</summary>
        public static List<EntriesRow> GetSelectedEntriesFromList(ListControl list)
        {
            var selected = SelectedIds(list);
            // The result follows the list's order, not the order of selection.
            return GetEntriesFromList(list).Where(entry => selected.Contains(entry.ID)).ToList();
        }

        /// <summary>Selects the entry's row alone; false if the list does not show the entry.</summary>
        public static bool SelectRowById(ListControl list, Guid id, bool scrollTo = false)
        {
            for (int i = 0; i < list.ActualItemCount; i++)
            {
                var item = list.ActualItemAt(i);
                if (item.AsEntry()?.ID != id)
                    continue;
                // Cleared first, so the entry's row ends up as the only selection.
                list.SelectedItems.Clear();
                list.SelectedItems.Add(item);
                if (scrollTo)
                    list.EnsureVisible(item);
                return true;
            }
            return false;
        }

        /// <summary>
        /// The entry to select once the selected ones are gone or done: the first one shown after the last
        /// selected row, else the last one shown before the first; null if every entry is selected.
        /// </summary>
        public static Guid? GetNextEntryIdAfterSelection(ListControl list)
        {
            if (list == null)
                return null;
            var entries = GetEntriesFromList(list);
            var selected = SelectedIds(list);
            // With A B C D shown and B C selected, the result is D. With C D selected there is
            // nothing after, so it is B, the last unselected row before C. With all selected it is
            // null.
            int last = entries.FindLastIndex(entry => selected.Contains(entry.ID));
            if (last < 0)
                return null;
            var after = entries.Skip(last + 1).FirstOrDefault(entry => !selected.Contains(entry.ID));
            if (after != null)
                return after.ID;
            int first = entries.FindIndex(entry => selected.Contains(entry.ID));
            return entries.Take(first).LastOrDefault(entry => !selected.Contains(entry.ID))?.ID;
        }

        /// <summary>Draws the rows again where the list shows one of the entries, so their category cells are current.</summary>
        public static void RedrawCategory(IEnumerable<Guid> ids)
        {
            if (shownList == null)
                return;
            var changed = ids.ToHashSet();
            // Redraws only when at least one of the IDs is currently shown.
            if (changed.Count > 0 && GetEntriesFromList(shownList).Any(entry => changed.Contains(entry.ID)))
                shownList.RefreshGroupHeaders();
        }

        static HashSet<Guid> SelectedIds(ListControl list)
        {
            var ids = new HashSet<Guid>();
            foreach (RowIdentifier row in list.SelectedItems)
            {
                // Only whole-row selections count. Deleted or detached rows are left out, because
                // a deleted row's current values cannot be read.
                if (row.LastColumn == null && row.Items.Length > 0 && row.Items[0].AsEntry() is { } entry
                    && entry.RowState is not (DataRowState.Deleted or DataRowState.Detached))
                    ids.Add(entry.ID);
            }
            return ids;
        }

        /// <summary>
        /// A sorted column is remembered in the column settings and groups the list where the settings say
        /// so; the other columns are no longer grouped.
        /// </summary>
        static void Columns_ColumnDataChanged(object sender, ColumnDataChangedEventArgs e)
        {
            if (e.WhatChanged != Column.WhatPropertyChanged.SortOrder)
                return;
            // Only a column with a settings row remembers its sort.
            if (Global.dataStorage.Columns.FindByName(e.Column.Name) is { } columnsRow)
                columnsRow.SortMode = e.Column.SortOrder switch
                {
                    SortOrder.Ascending => "asc",
                    SortOrder.Descending => "desc",
                    _ => "",
                };
            if (e.Column.SortOrder == SortOrder.None)
            {
                e.Column.IsGrouped = false;
                return;
            }
            e.Column.IsGrouped = Global.Settings.ListGrouping;
            e.Column.GroupSortOrder = e.Column.SortOrder;
            // Only one column is grouped at a time: the one sorted last.
            foreach (Column other in (ColumnList)sender)
            {
                if (other != e.Column)
                    other.IsGrouped = false;
            }
        }

        /// <summary>The entry of an item the list shows; every item there is one.</summary>
        static EntriesRow Entry(object item) => item.AsEntry()!;

        static Color AmountColor(decimal amount) => amount < 0 ? ThemeColors.CategoryExpense : ThemeColors.WindowText;

        static Color MarkColor()
        {
            var accent = ThemeColors.TabAccent;
            // Alpha 0x40 is 64 of 255, about a quarter opacity, so the cell text stays readable
            // over the accent.
            return Color.FromArgb(0x40, accent.R, accent.G, accent.B);
        }
    }
}
