/*
 * Shows one month's entries, or a fixed period passed to the constructor, as three lists: income,
 * expenses and transfers. Given both dates, the period is fixed and the month/year selectors are
 * hidden; otherwise the selectors choose the month, with the years spanning the dates found in the
 * entries. The constructor fills the selectors, builds the columns of all three lists through
 * MonthlyCompareListHelper, then fills them with DataView row filters; each selection change
 * refills the lists.
 */
using calraFen;
using static calraFen.Data;
using SuperlistView;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace valbeZa
{
    /// <summary>
    /// Monatsübersicht: Einnahmen, Ausgaben, Umbuchungen für einen gewählten Monat.
    /// </summary>
    public partial class MonthlyCompareWindow : Window
    {
        private readonly DateTime? _fromDate;
        private readonly DateTime? _toDate;

        public MonthlyCompareWindow(DateTime? fromDate = null, DateTime? toDate = null)
        {
            InitializeComponent();
            _fromDate = fromDate;
            _toDate = toDate;
            Title = Properties.Resources.MonthOverviewWindowTitle;

            // Both dates are needed for a fixed period; if only one is given, the selectors are
            // shown instead.
            if (_fromDate.HasValue && _toDate.HasValue)
            {
                // Fixed period: hide dropdowns, only table
                panelDateSelector.Visibility = Visibility.Collapsed;
                lblFixedMonth.Visibility = Visibility.Visible;
                // The label names only the month of the start date, even if the period is longer.
                lblFixedMonth.Text = _fromDate.Value.ToString("MMMM yyyy");
            }
            else
            {
                // Show month/year dropdowns
                for (int i = 1; i <= 12; i++)
                    cbMonth.Items.Add(i);
                // The items are boxed ints, so the current month as an int selects the matching
                // item.
                cbMonth.SelectedItem = DateTime.Today.Month;

                // With no entries, or no readable dates, the year list holds only the current
                // year.
                int minYear = DateTime.Today.Year;
                int maxYear = DateTime.Today.Year;
                if (Global.dataStorage?.Entries != null)
                {
                    // Compute with an empty filter takes the minimum and maximum over all entries
                    // and yields DBNull on an empty table, which the type checks below rule out.
                    var minDateObj = Global.dataStorage.Entries.Compute($"Min({Global.dataStorage.Entries.DateColumn.ColumnName})", "");
                    var maxDateObj = Global.dataStorage.Entries.Compute($"Max({Global.dataStorage.Entries.DateColumn.ColumnName})", "");
                    if (minDateObj != null && minDateObj != DBNull.Value && minDateObj is DateTime minDate)
                        minYear = minDate.Year;
                    if (maxDateObj != null && maxDateObj != DBNull.Value && maxDateObj is DateTime maxDate)
                        maxYear = maxDate.Year;
                }
                // One item per year from the oldest to the newest entry, so entries spread over
                // three calendar years give three items, with the newest one selected.
                for (int y = minYear; y <= maxYear; y++)
                    cbYear.Items.Add(y);
                cbYear.SelectedItem = maxYear;
            }

            SetupLists();
            FillLists();
        }

        private void SetupLists()
        {
            MonthlyCompareListHelper.BuildColumns(listIncome);
            MonthlyCompareListHelper.BuildColumns(listExpenses);
            MonthlyCompareListHelper.BuildColumns(listTransfers);

            listIncome.GroupSectionTextSingular = Properties.Resources.Entry;
            listIncome.GroupSectionTextPlural = Properties.Resources.Entries;
            listExpenses.GroupSectionTextSingular = Properties.Resources.Entry;
            listExpenses.GroupSectionTextPlural = Properties.Resources.Entries;
            listTransfers.GroupSectionTextSingular = Properties.Resources.Entry;
            listTransfers.GroupSectionTextPlural = Properties.Resources.Entries;
        }

        private void FillLists()
        {
            if (Global.dataStorage?.Entries == null)
                return;

            try
            {
                DateTime monthStart;
                DateTime monthEnd;

                // A fixed period uses the given bounds directly; the end bound is exclusive in the
                // filter below.
                if (_fromDate.HasValue && _toDate.HasValue)
                {
                    monthStart = _fromDate.Value;
                    monthEnd = _toDate.Value;
                }
                else
                {
                    // Without a selection in both boxes nothing is filtered and the lists stay as
                    // they are.
                    if (cbYear?.SelectedItem == null || cbMonth?.SelectedItem == null)
                        return;
                    int year = (int)cbYear.SelectedItem;
                    int month = (int)cbMonth.SelectedItem;
                    monthStart = new DateTime(year, month, 1);
                    // The end is the first day of the next month and is excluded, so month 2
                    // covers the first of February up to, but not including, the first of March.
                    monthEnd = monthStart.AddMonths(1);
                }

                var dateCol = Global.dataStorage.Entries.DateColumn.ColumnName;
                // Dates go in as #yyyy/MM/dd# literals, the form DataView filters expect, so any
                // time of day on the bounds is dropped.
                var dateFilter = $" AND {dateCol}>=#{monthStart:yyyy/MM/dd}# AND {dateCol}<#{monthEnd:yyyy/MM/dd}#";
                var valueCol = Global.dataStorage.Entries.ValueColumn.ColumnName;
                var typeCol = Global.dataStorage.Entries.TypeColumn.ColumnName;

                // Income needs a positive value and expenses a negative one, both excluding
                // transfers; an entry with a value of 0 appears in neither list, and transfers
                // appear whatever their sign.
                FillList(listIncome, $"{valueCol}>0 AND {typeCol} <> '{calraFen.EntryType.Transfer}'" + dateFilter);
                FillList(listExpenses, $"{valueCol}<0 AND {typeCol} <> '{calraFen.EntryType.Transfer}'" + dateFilter);
                FillList(listTransfers, $"{typeCol} = '{calraFen.EntryType.Transfer}'" + dateFilter);
            }
            catch
            {
                // ignore
            }
        }

        private void FillList(ListControl list, string filter)
        {
            // The list is emptied first, so a period without matching entries shows an empty list.
            list.Items.Clear();
            var dv = new DataView(Global.dataStorage.Entries);
            dv.RowFilter = filter;
            // Rows arrive in ID order; the list's own column sorting can reorder them afterwards.
            dv.Sort = Global.dataStorage.Entries.IDColumn.ColumnName;
            // Each DataRowView is cast back to the typed EntriesRow, the item type the column
            // accessors work on.
            var rows = dv.Cast<DataRowView>().Select(r => (EntriesRow)r.Row).ToArray();
            if (rows.Length > 0)
                list.Items.AddRange(rows);
        }

        private void DateSelector_Changed(object sender, SelectionChangedEventArgs e)
        {
            FillLists();
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
