/*
 * Builds the columns of a monthly-compare ListControl from the rows of Global.dataStorage.Columns.
 * An account column comes first, grouped and sorted ascending, followed by one column per Columns
 * row that is visible or is the value column, ordered by displayorder. Each known column name gets
 * accessors that read the entry behind the list item; unknown names, Sum, Debit and Credit are
 * skipped. Group subtotals add up Value, and a ColumnDataChanged handler keeps the sorted column
 * as the only grouped one, depending on Global.Settings.ListGrouping.
 */
using calraFen;
using static calraFen.Data;
using SuperlistView;
using System;
using System.Data;
using System.Linq;
using System.Windows;

namespace valbeZa
{
    /// <summary>
    /// Helper für Monatsvergleich-Listen: Baut Spalten auf.
    /// </summary>
    public static class MonthlyCompareListHelper
    {
        /// <summary>
        /// Baut die Spalten für eine Monatsvergleich-Liste auf.
        /// </summary>
        public static void BuildColumns(ListControl list)
        {
            // Without a list or a column table the method returns and the list keeps its old
            // columns.
            if (list == null || Global.dataStorage?.Columns == null) return;

            // Clearing first lets the same list be rebuilt without duplicated columns.
            list.Columns.Clear();
            list.UseAlternatingRows = Global.Settings.UseAlternatingRowColor;

            // The account name is looked up by AccountID for each item, both to display the cell
            // and to build group headers, so rows appear under account headings.
            var columnAccount = new Column(Global.dataStorage.Entries.AccountIDColumn.ColumnName, Properties.Resources.Account, 150, null)
            {
                ColumnItemAccessor = item => Global.dataStorage.Accounts.FindByID(item.AsEntry().AccountID).Accountname,
                GroupItemAccessor = item => Global.dataStorage.Accounts.FindByID(item.AsEntry().AccountID).Accountname,
                IsGrouped = true,
                SortOrder = SortOrder.Ascending,
                GroupSortOrder = SortOrder.Ascending
            };
            list.Columns.Add(columnAccount);

            string valueColumnName = Global.dataStorage.Entries.ValueColumn.ColumnName;
            // The value column is always taken, even when hidden; this is needed for the Value
            // accessor and its coloring below.
            string filter = $"Visible=true OR Name='{valueColumnName}'";
            // DataTable.Select returns the matching rows sorted ascending by displayorder, which
            // becomes the column order after the account column.
            var sortedColumns = Global.dataStorage.Columns.Select(filter, "displayorder");

            foreach (var row in sortedColumns)
            {
                ColumnsRow col = (ColumnsRow)row;
                string colName = col.Name;

                // The Sum column is never added, even when it is visible.
                if (colName == Global.dataStorage.Entries.SumColumn.ColumnName) continue;

                // Header text and width come from the column's row; Align "right" is the only
                // alignment setting honored.
                Column column = new Column(col.Name, col.Text, col.Width, null);
                if (col.Align == "right")
                    column.Alignment = SuperlistView.Alignment.Right;

                if (colName == Global.dataStorage.Entries.DateColumn.ColumnName)
                {
                    // The raw DateTime is used for sorting, so order is chronological while the
                    // cell shows the short date.
                    column.ColumnItemAccessor = item => item.AsEntry().Date;
                    column.ColumnItemFormattedAccessor = item => item.AsEntry().Date.ToShortDateString();
                }
                else if (colName == Global.dataStorage.Entries.RecipientColumn.ColumnName)
                {
                    // Recipient and purpose share one cell on two lines; wrapping and top
                    // alignment keep both lines visible.
                    column.ColumnItemAccessor = item => item.AsEntry().Recipient + Environment.NewLine + item.AsEntry().Purpose;
                    column.WrapText = true;
                    column.VerticalAlignment = SuperlistView.VerticalAlignment.Top;
                }
                else if (colName == Global.dataStorage.Entries.RecordColumn.ColumnName)
                {
                    column.ColumnItemAccessor = item => item.AsEntry().Record;
                }
                else if (colName == Global.dataStorage.Entries.CategoryNameColumn.ColumnName)
                {
                    column.ColumnItemAccessor = item => item.AsEntry().CategoryFullName;
                }
                else if (colName == Global.dataStorage.Entries.BookedAtColumn.ColumnName)
                {
                    // A missing booking date sorts as DateTime.MinValue, before every real date,
                    // and displays as an empty cell.
                    column.ColumnItemAccessor = item => item.AsEntry().IsBookedAtNull() ? DateTime.MinValue : item.AsEntry().BookedAt;
                    column.ColumnItemFormattedAccessor = item => (!item.AsEntry().IsBookedAtNull()) ? item.AsEntry().BookedAt.ToShortDateString() : "";
                }
                else if (colName == Global.dataStorage.Entries.CreatedAtColumn.ColumnName)
                {
                    column.ColumnItemAccessor = item => item.AsEntry().IsCreatedAtNull() ? DateTime.MinValue : item.AsEntry().CreatedAt;
                    // CreatedAt shows the time as well, in the fixed format dd.MM.yyyy HH:mm.
                    column.ColumnItemFormattedAccessor = item => (!item.AsEntry().IsCreatedAtNull()) ? item.AsEntry().CreatedAt.ToString("dd.MM.yyyy HH:mm") : "";
                }
                else if (colName == Global.dataStorage.Entries.ObjectNameColumn.ColumnName)
                {
                    column.ColumnItemAccessor = item => item.AsEntry().ObjectName;
                }
                else if (colName == Global.dataStorage.Entries.ObjectValueColumn.ColumnName)
                {
                    column.ColumnItemAccessor = item => item.AsEntry().ObjectValue;
                    // Sorting uses the raw value, but only values above zero are printed; 12.5
                    // shows as 12.50 with the current culture's separators, while 0 or a negative
                    // value leaves the cell empty.
                    column.ColumnItemFormattedAccessor = item => (item.AsEntry().ObjectValue > 0) ? item.AsEntry().ObjectValue.ToString("N2") : "";
                }
                else if (colName == Global.dataStorage.Entries.ObjectAmountColumn.ColumnName)
                {
                    column.ColumnItemAccessor = item => item.AsEntry().ObjectAmount;
                    column.ColumnItemFormattedAccessor = item => (item.AsEntry().ObjectAmount > 0) ? item.AsEntry().ObjectAmount.ToString("N2") : "";
                }
                else if (colName == Global.dataStorage.Entries.ObjectCostColumn.ColumnName)
                {
                    column.ColumnItemAccessor = item => item.AsEntry().ObjectCost;
                    column.ColumnItemFormattedAccessor = item => (item.AsEntry().ObjectCost > 0) ? item.AsEntry().ObjectCost.ToString("N2") : "";
                }
                else if (colName == Global.dataStorage.Entries.DebitColumn.ColumnName || colName == Global.dataStorage.Entries.CreditColumn.ColumnName)
                {
                    // Debit and Credit are never added, as their amounts show in the value column.
                    continue;
                }
                else if (colName == Global.dataStorage.Entries.ValueColumn.ColumnName)
                {
                    // A null Value sorts as 0 and shows as "0"; a value of -20 shows as -20.00 in
                    // the CategoryExpense color, non-negative values in the normal text color.
                    column.ColumnItemAccessor = item => item.AsEntry().IsValueNull() ? 0 : item.AsEntry().Value;
                    column.ColumnItemFormattedAccessor = item => (!(item.AsEntry().IsValueNull())) ? item.AsEntry().Value.ToString("N2") : ("0");
                    column.ColumnItemFontColorAccessor = item =>
                    {
                        var entry = item.AsEntry();
                        if (entry.IsValueNull()) return ThemeColors.WindowText;
                        return entry.Value < 0 ? ThemeColors.CategoryExpense : ThemeColors.WindowText;
                    };
                }
                else if (colName == Global.dataStorage.Entries.ColorColumn.ColumnName)
                {
                    // Sorting uses the position of the entry's color in Global.entryColors, so the
                    // order follows that list, while the cell text is the color object's ToString
                    // and the background comes from EntryColorHelper.
                    column.ColumnItemAccessor = item => Global.entryColors.IndexOf(Global.entryColors.FindByName(EntryColors.NameOf(item.AsEntry())));
                    column.ColumnItemFormattedAccessor = item => Global.entryColors.FindByName(EntryColors.NameOf(item.AsEntry())).ToString();
                    column.BackgroundColorMode = Column.CellBackgroundColorMode.OwnObjectColor;
                    column.ColumnItemBackgroundColorAccessor = item => EntryColorHelper.GetEntryBackgroundColor(item.AsEntry());
                }
                else if (colName == "Tags")
                {
                    // Tags is matched by its literal name, since no typed column is used for it.
                    column.ColumnItemAccessor = item => item.AsEntry().Tags();
                }
                else
                {
                    // Any other column name gets no mapping and is not added.
                    continue;
                }

                list.Columns.Add(column);
            }

            // Each group's subtotal adds up the entries' Value, with a null Value counting as 0.
            list.GroupSubtotalAmountAccessor = item => item.AsEntry().IsValueNull() ? 0 : item.AsEntry().Value;

            // When the column SortOrder changes, update IsGrouped and GroupSortOrder.
            list.Columns.ColumnDataChanged += (sender, e) =>
            {
                if (e.WhatChanged != Column.WhatPropertyChanged.SortOrder)
                    return;
                // Sorting by a column makes it the group column when grouping is enabled in the
                // settings, with the same direction, and ungroups every other column so at most
                // one grouping is active; clearing the sort ungroups it.
                if (e.Column.SortOrder != SortOrder.None)
                {
                    e.Column.IsGrouped = Global.Settings.ListGrouping;
                    e.Column.GroupSortOrder = e.Column.SortOrder;
                    foreach (var c in list.Columns.Where(c => c != e.Column))
                        c.IsGrouped = false;
                }
                else
                {
                    e.Column.IsGrouped = false;
                }
            };
        }
    }
}
