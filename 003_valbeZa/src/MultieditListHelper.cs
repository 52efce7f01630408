/*
 * Builds the columns of a list control from the stored column definitions. It walks the visible
 * definitions in display order and turns each recognized entry field into a Column whose accessors
 * read the entry through EntriesListHelper.AsEntry, giving it a sort value, display text, group
 * key and colours. Definitions with no matching case are dropped, and a favourite column is added
 * after the loop. The first definition with a sort mode sets the initial sort and grouping;
 * otherwise the first column gets it. User sort changes are passed to EntriesListHelper.ApplySort
 * for the given view, and a handler moves grouping to whichever column was just sorted.
 */
using System;
using System.Linq;
using System.Data;

using SuperlistView;

namespace valbeZa
{
    /// <summary>
    /// Provides helper methods for the multiedit list columns.
    /// </summary>
    public static class MultieditListHelper
    {
        /// <summary>
        /// Creates columns for the multiedit list.
        /// </summary>
        /// <param name="list">The list control.</param>
        /// <param name="view">The data view.</param>
        public static void BuildColumns(ListControl list, DataView view)
        {
            // Returns with the list unchanged when the list or the column definition table is
            // missing. The view is not checked here; it is only captured by the sort callback
            // further down.
            if (list == null || calraFen.Global.dataStorage?.Columns == null)
                return;

            // Clearing first lets a repeated call rebuild the columns instead of appending to the
            // old set.
            list.Columns.Clear();

            list.UseAlternatingRows = false;
            // Only the first definition in display order with a non-empty SortMode sets the
            // initial sort. For example, with Date "desc" before Value "asc", Date starts sorted
            // descending and Value's mode is ignored.
            bool hasSort = false;

            // DataTable.Select returns only the rows whose Visible flag is true, ordered by
            // displayorder, so columns are added in that order.
            foreach (System.Data.DataRow row in calraFen.Global.dataStorage.Columns.Select("Visible=true", "displayorder"))
            {
                calraFen.Data.ColumnsRow cRow = (calraFen.Data.ColumnsRow)row;
                string colName = cRow.Name;

                // The sum column never becomes a list column here.
                if (colName == calraFen.Global.dataStorage.Entries.SumColumn.ColumnName)
                    continue;

                Column col = new Column(cRow.Name, cRow.Text, cRow.Width, null);
                // Tags binds to TagsDisplay instead of its own name. Every other column binds to
                // its name unless a case below changes it.
                col.BindingPath = colName == "Tags" ? "TagsDisplay" : colName;

                if (cRow.Align == "right")
                    col.Alignment = Alignment.Right;

                if (!hasSort && !string.IsNullOrEmpty(cRow.SortMode))
                {
                    // Any SortMode other than "asc" gives a descending sort.
                    col.SortOrder = cRow.SortMode == "asc" ? SortOrder.Ascending : SortOrder.Descending;
                    col.GroupSortOrder = col.SortOrder;
                    col.IsGrouped = calraFen.Global.Settings.ListGrouping;
                    hasSort = true;
                }

                if (colName == calraFen.Global.dataStorage.Entries.DateColumn.ColumnName)
                {
                    // The raw DateTime is the sort value and the short date is the cell text.
                    // Groups use the month name plus the four-digit year, so all entries from one
                    // month fall into one group.
                    col.ColumnItemAccessor = item => EntriesListHelper.AsEntry(item).Date;
                    col.ColumnItemFormattedAccessor = item => EntriesListHelper.AsEntry(item).Date.ToShortDateString();
                    col.GroupItemAccessor = item => EntriesListHelper.AsEntry(item).Date.ToString("MMMM yyyy");
                }
                else if (colName == calraFen.Global.dataStorage.Entries.RecipientColumn.ColumnName)
                {
                    col.ColumnItemAccessor = item => EntriesListHelper.AsEntry(item).Recipient;
                }
                else if (colName == calraFen.Global.dataStorage.Entries.RecordColumn.ColumnName)
                {
                    col.ColumnItemAccessor = item => EntriesListHelper.AsEntry(item).Record;
                }
                else if (colName == calraFen.Global.dataStorage.Entries.PurposeColumn.ColumnName)
                {
                    col.ColumnItemAccessor = item => EntriesListHelper.AsEntry(item).Purpose;
                }
                else if (colName == calraFen.Global.dataStorage.Entries.CategoryNameColumn.ColumnName)
                {
                    // The category column binds to and shows the full category name, not the
                    // column it was defined under.
                    col.BindingPath = calraFen.Global.dataStorage.Entries.CategoryFullNameColumn.ColumnName;
                    col.ColumnItemAccessor = item => EntriesListHelper.AsEntry(item).CategoryFullName;
                }
                else if (colName == calraFen.Global.dataStorage.Entries.BookedAtColumn.ColumnName)
                {
                    // A null BookedAt sorts as DateTime.MinValue, so it comes before any real
                    // date, and it shows as an empty cell.
                    col.ColumnItemAccessor = item => EntriesListHelper.AsEntry(item).IsBookedAtNull() ? DateTime.MinValue : EntriesListHelper.AsEntry(item).BookedAt;
                    col.ColumnItemFormattedAccessor = item => EntriesListHelper.AsEntry(item).IsBookedAtNull() ? "" : EntriesListHelper.AsEntry(item).BookedAt.ToShortDateString();
                }
                else if (colName == calraFen.Global.dataStorage.Entries.CreatedAtColumn.ColumnName)
                {
                    col.ColumnItemAccessor = item => EntriesListHelper.AsEntry(item).IsCreatedAtNull() ? DateTime.MinValue : EntriesListHelper.AsEntry(item).CreatedAt;
                    // CreatedAt shows the date and time to the minute, but groups by short date,
                    // so one group holds a whole day.
                    col.ColumnItemFormattedAccessor = item => EntriesListHelper.AsEntry(item).IsCreatedAtNull() ? "" : EntriesListHelper.AsEntry(item).CreatedAt.ToString("dd.MM.yyyy HH:mm");
                    col.GroupItemAccessor = item => EntriesListHelper.AsEntry(item).IsCreatedAtNull() ? "" : EntriesListHelper.AsEntry(item).CreatedAt.ToShortDateString();
                }
                else if (colName == calraFen.Global.dataStorage.Entries.ObjectNameColumn.ColumnName)
                {
                    col.ColumnItemAccessor = item => EntriesListHelper.AsEntry(item).ObjectName;
                }
                else if (colName == calraFen.Global.dataStorage.Entries.ObjectValueColumn.ColumnName)
                {
                    col.ColumnItemAccessor = item => EntriesListHelper.AsEntry(item).ObjectValue;
                    // Zero or negative values show as an empty cell. Sorting still uses the raw
                    // number, so they keep their place in the order.
                    col.ColumnItemFormattedAccessor = item => EntriesListHelper.AsEntry(item).ObjectValue > 0 ? EntriesListHelper.AsEntry(item).ObjectValue.ToString("N2") : "";
                }
                else if (colName == calraFen.Global.dataStorage.Entries.ObjectAmountColumn.ColumnName)
                {
                    col.ColumnItemAccessor = item => EntriesListHelper.AsEntry(item).ObjectAmount;
                    col.ColumnItemFormattedAccessor = item => EntriesListHelper.AsEntry(item).ObjectAmount > 0 ? EntriesListHelper.AsEntry(item).ObjectAmount.ToString("N2") : "";
                }
                else if (colName == calraFen.Global.dataStorage.Entries.ObjectCostColumn.ColumnName)
                {
                    col.ColumnItemAccessor = item => EntriesListHelper.AsEntry(item).ObjectCost;
                    col.ColumnItemFormattedAccessor = item => EntriesListHelper.AsEntry(item).ObjectCost > 0 ? EntriesListHelper.AsEntry(item).ObjectCost.ToString("N2") : "";
                }
                else if (colName == calraFen.Global.dataStorage.Entries.DebitColumn.ColumnName)
                {
                    // A null Debit sorts as 0 and shows empty. Debit text always uses the expense
                    // colour.
                    col.ColumnItemAccessor = item => EntriesListHelper.AsEntry(item).IsDebitNull() ? 0 : EntriesListHelper.AsEntry(item).Debit;
                    col.ColumnItemFormattedAccessor = item => EntriesListHelper.AsEntry(item).IsDebitNull() ? "" : EntriesListHelper.AsEntry(item).Debit.ToString("N2");
                    col.ColumnItemFontColorAccessor = _ => ThemeColors.CategoryExpense;
                }
                else if (colName == calraFen.Global.dataStorage.Entries.CreditColumn.ColumnName)
                {
                    col.ColumnItemAccessor = item => EntriesListHelper.AsEntry(item).IsCreditNull() ? 0 : EntriesListHelper.AsEntry(item).Credit;
                    col.ColumnItemFormattedAccessor = item => EntriesListHelper.AsEntry(item).IsCreditNull() ? "" : EntriesListHelper.AsEntry(item).Credit.ToString("N2");
                }
                else if (colName == calraFen.Global.dataStorage.Entries.ValueColumn.ColumnName)
                {
                    col.ColumnItemAccessor = item => EntriesListHelper.AsEntry(item).IsValueNull() ? 0 : EntriesListHelper.AsEntry(item).Value;
                    // Unlike Debit and Credit, a null Value shows "0" rather than an empty cell.
                    // Values are formatted with two decimals, and only negative values are drawn
                    // in the expense colour.
                    col.ColumnItemFormattedAccessor = item => EntriesListHelper.AsEntry(item).IsValueNull() ? "0" : EntriesListHelper.AsEntry(item).Value.ToString("N2");
                    col.ColumnItemFontColorAccessor = item =>
                    {
                        var e = EntriesListHelper.AsEntry(item);
                        return e.IsValueNull() ? ThemeColors.WindowText : (e.Value < 0 ? ThemeColors.CategoryExpense : ThemeColors.WindowText);
                    };
                }
                else if (colName == calraFen.Global.dataStorage.Entries.ColorColumn.ColumnName)
                {
                    // The sort value is the position of the entry's named colour in the global
                    // colour list, so rows sort in list order. The cell text is that colour
                    // object's ToString, and the cell background comes from EntryColorHelper.
                    col.ColumnItemAccessor = item => calraFen.Global.entryColors.IndexOf(calraFen.Global.entryColors.FindByName(calraFen.EntryColors.NameOf(EntriesListHelper.AsEntry(item))));
                    col.ColumnItemFormattedAccessor = item => calraFen.Global.entryColors.FindByName(calraFen.EntryColors.NameOf(EntriesListHelper.AsEntry(item))).ToString();
                    col.BackgroundColorMode = Column.CellBackgroundColorMode.FromItem;
                    col.ColumnItemBackgroundColorAccessor = item => EntryColorHelper.GetEntryBackgroundColor(EntriesListHelper.AsEntry(item));
                }
                else if (colName == "Tags")
                {
                    // Tags is matched by its literal name, not by a column of the entries table.
                    col.ColumnItemAccessor = item => EntriesListHelper.AsEntry(item).Tags();
                }
                else if (colName == calraFen.Global.dataStorage.Entries.NotesColumn.ColumnName)
                {
                    // Line breaks in notes are replaced by spaces, so a note always shows on a
                    // single row.
                    col.ColumnItemAccessor = item => EntriesListHelper.AsEntry(item).IsNotesNull() ? "" : EntriesListHelper.AsEntry(item).Notes.Replace(Environment.NewLine, " ");
                }
                else if (colName == calraFen.Global.dataStorage.Entries.VerifiedDateColumn.ColumnName)
                {
                    col.ColumnItemAccessor = item => EntriesListHelper.AsEntry(item).IsVerifiedDateNull() ? DateTime.MinValue : EntriesListHelper.AsEntry(item).VerifiedDate;
                    col.ColumnItemFormattedAccessor = item => EntriesListHelper.AsEntry(item).IsVerifiedDateNull() ? "" : EntriesListHelper.AsEntry(item).VerifiedDate.ToString("dd.MM.yyyy HH:mm");
                    col.GroupItemAccessor = item => EntriesListHelper.AsEntry(item).IsVerifiedDateNull() ? "" : EntriesListHelper.AsEntry(item).VerifiedDate.ToShortDateString();
                    col.BackgroundColorMode = Column.CellBackgroundColorMode.FromItem;
                    // Verified entries get the income colour as their background, and unverified
                    // ones stay transparent. The sort value and groups follow the same rules as
                    // CreatedAt.
                    col.ColumnItemBackgroundColorAccessor = item => EntriesListHelper.AsEntry(item).IsVerifiedDateNull() ? System.Windows.Media.Colors.Transparent : ThemeColors.CategoryIncome;
                }
                else
                {
                    // A definition whose name matches none of the cases is skipped and never added
                    // to the list.
                    continue;
                }

                list.Columns.Add(col);
            }

            // The favourite column is added after all the definitions, whether or not it is
            // visible or defined. Its width is 50 and its header text comes from the resources.
            Column col2 = new Column(calraFen.Global.dataStorage.Entries.FavoritColumn.ColumnName, Properties.Resources.Favourite, 50, null);
            col2.BindingPath = calraFen.Global.dataStorage.Entries.FavoritColumn.ColumnName;
            // A null Favorit counts as not favourite, so the cell shows the resource text for
            // "no".
            col2.ColumnItemAccessor = item => !EntriesListHelper.AsEntry(item).IsFavoritNull() && EntriesListHelper.AsEntry(item).Favorit ? Properties.Resources.Yes : Properties.Resources.No;
            list.Columns.Add(col2);

            // Fallback: if no column had a sort, sort the first column ascending
            if (!hasSort && list.Columns.Count > 0)
            {
                // The favourite column is always added, so the list is never empty here. Column 0
                // is the first recognized visible column, or the favourite column if no other
                // column was added.
                list.Columns[0].SortOrder = SortOrder.Ascending;
                list.Columns[0].GroupSortOrder = SortOrder.Ascending;
                list.Columns[0].IsGrouped = calraFen.Global.Settings.ListGrouping;
            }

            // Group subtotals add up each entry's Value, with null counting as 0.
            list.GroupSubtotalAmountAccessor = item => EntriesListHelper.AsEntry(item).IsValueNull() ? 0 : EntriesListHelper.AsEntry(item).Value;
            // The lambda captures the view passed to this call, so later sort changes apply to
            // that view.
            list.SortChanged = (l, col, ord) => { EntriesListHelper.ApplySort(view, col, ord); };

            // These are the singular and plural labels shown on group sections.
            list.GroupSectionTextSingular = "Vorgang";
            list.GroupSectionTextPlural = "Vorgänge";

            // When a column gets a sort order, it takes grouping from the setting and its group
            // order follows its sort order. Every other column is ungrouped, so at most one column
            // is grouped after a user sort.
            list.Columns.ColumnDataChanged += (sender, e) =>
            {
                if (e.WhatChanged == Column.WhatPropertyChanged.SortOrder)
                {
                    if (e.Column.SortOrder != SortOrder.None)
                    {
                        e.Column.IsGrouped = calraFen.Global.Settings.ListGrouping;
                        e.Column.GroupSortOrder = e.Column.SortOrder;

                        foreach (Column c in list.Columns)
                        {
                            if (c != e.Column)
                                c.IsGrouped = false;
                        }
                    }
                    else
                    {
                        // A column whose sort is removed also stops being grouped.
                        e.Column.IsGrouped = false;
                    }
                }
            };
        }
    }
}
