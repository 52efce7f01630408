/*
 * A WPF dialog for editing recurring orders held in Global.dataStorage.Orders. The constructor
 * fills the month, account, weekday, colour and category controls, then FillOrdersList and
 * SelectCurrent pick an order and LoadRow copies it into the form. Before another order is shown,
 * SaveCurrent writes the form back into _currentRow, so edits move between the table and the form
 * one row at a time. New and Delete change the table and rebuild the list. Window_Closing then
 * keeps all changes when DialogResult is true and calls Global.RejectChanges otherwise.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using calraFen;
using static calraFen.Data;
using bralevoHelper;
using valbeZa.Controls;
using valbeZa.Properties;
using Resources = valbeZa.Properties.Resources;
using DayOfWeek = System.DayOfWeek;
using Window = System.Windows.Window;

namespace valbeZa.Dialogs;

/// <summary>
/// Interaktionslogik für OrderWindow.xaml
/// </summary>
public partial class OrderWindow : Window
{
    /// <summary>
    /// The order row the form is showing, or null when none is loaded; when non-null before
    /// SelectCurrent, it also names the order to select by ID.
    /// </summary>
    private OrdersRow? _currentRow;
    /// <summary>
    /// Set only after InitializeComponent, so Mode_Checked ignores Checked events raised while the
    /// XAML is still being built.
    /// </summary>
    private bool _isInitialized;
    /// <summary>
    /// True only while LoadRow sets the four radio buttons, so Mode_Checked does not refresh the
    /// panels for each one; LoadRow refreshes them once afterwards.
    /// </summary>
    private bool _suppressModeChange;

    public OrderWindow()
    {
        InitializeComponent();

        _isInitialized = true;

        // Accepts pending changes before any edit is made here, so a later Global.RejectChanges on
        // cancel has only this dialog's edits pending.
        Global.AcceptChanges();

        // DateTimeFormatInfo.MonthGenitiveNames is the list of unpadded month names in Genitive case.
        // An empty string in the last entry is skipped.
        year_month.Items.Clear();
        // Counts only non-empty names, so the items get values 0 to 11; LoadRow and SaveCurrent
        // map them by index with a 1-based stored month, e.g. March is index 2 and is stored as 3.
        var month = 0;
        foreach (var monthName in System.Globalization.DateTimeFormatInfo.CurrentInfo.MonthGenitiveNames)
        {
            if (!string.IsNullOrEmpty(monthName))
                year_month.Items.Add(new bralevoItem<int>(monthName, month++));
        }

        // An empty filter selects every account, sorted by the Position column.
        var accounts = Global.dataStorage.Accounts.Select("", Global.dataStorage.Accounts.PositionColumn.ColumnName);
        foreach (AccountsRow accountRow in accounts)
        {
            cbAccount.Items.Add(new bralevoItem<System.Guid>(accountRow.Accountname, accountRow.ID));
        }

        // Labels come from the current culture; checkbox n stands for bit n of Week_DaysOfWeek,
        // matching the numeric DayOfWeek values from Sunday = 0 to Saturday = 6.
        cbWeekDay0_Sun.Content = System.Globalization.DateTimeFormatInfo.CurrentInfo.GetDayName(DayOfWeek.Sunday);
        cbWeekDay1_Mon.Content = System.Globalization.DateTimeFormatInfo.CurrentInfo.GetDayName(DayOfWeek.Monday);
        cbWeekDay2_Tue.Content = System.Globalization.DateTimeFormatInfo.CurrentInfo.GetDayName(DayOfWeek.Tuesday);
        cbWeekDay3_Wed.Content = System.Globalization.DateTimeFormatInfo.CurrentInfo.GetDayName(DayOfWeek.Wednesday);
        cbWeekDay4_Thu.Content = System.Globalization.DateTimeFormatInfo.CurrentInfo.GetDayName(DayOfWeek.Thursday);
        cbWeekDay5_Fri.Content = System.Globalization.DateTimeFormatInfo.CurrentInfo.GetDayName(DayOfWeek.Friday);
        cbWeekDay6_Sat.Content = System.Globalization.DateTimeFormatInfo.CurrentInfo.GetDayName(DayOfWeek.Saturday);

        cbColors.ItemsSource = Global.entryColors;

        bralevoComboBox1.FillComboBox();
        // _currentRow is still null here, so SelectCurrent loads the first order by name, or
        // leaves the form disabled when there are none.
        FillOrdersList();
        SelectCurrent();
    }

    /// <summary>
    /// Properties and schedule controls can be edited only while an order is loaded.
    /// </summary>
    private void CheckForm()
    {
        var hasOrder = _currentRow is not null;

        gbProperties.IsEnabled = hasOrder;

        rbDaily.IsEnabled = rbWeekly.IsEnabled = rbMonthly.IsEnabled = rbYearly.IsEnabled = hasOrder;

        pnlDaily.IsEnabled = pnlWeekly.IsEnabled = pnlMonthly.IsEnabled = pnlYearly.IsEnabled = hasOrder;
    }

    private void FillOrdersList()
    {
        // Detached during the rebuild, so clearing and refilling the items cannot trigger
        // SaveCurrent and LoadRow halfway through.
        cbOrders.SelectionChanged -= CbOrders_SelectionChanged;
        cbOrders.Items.Clear();
        // CurrentRows leaves out deleted rows, so an order removed in BtnDelete_Click drops out of
        // the list; items are sorted by name.
        var orders = Global.dataStorage.Orders.Select("", Global.dataStorage.Orders.NameColumn.ColumnName, System.Data.DataViewRowState.CurrentRows);
        foreach (OrdersRow orderRow in orders)
        {
            cbOrders.Items.Add(new bralevoItem<System.Guid>(orderRow.Name, orderRow.ID));
        }

        cbOrders.SelectionChanged += CbOrders_SelectionChanged;
    }

    private void SelectCurrent()
    {
        // With the handler detached, the selection made here does not load anything; the row is
        // loaded explicitly below.
        cbOrders.SelectionChanged -= CbOrders_SelectionChanged;
        if (_currentRow is null && cbOrders.Items.Count > 0)
        {
            cbOrders.SelectedIndex = 0;
        }
        else if (_currentRow is not null)
        {
            foreach (bralevoItem<System.Guid> item in cbOrders.Items)
            {
                if (item.ID == _currentRow.ID)
                {
                    // Cleared once the match is found; LoadRow below sets it again from the
                    // selected item's row.
                    _currentRow = null;
                    cbOrders.SelectedItem = item;
                    break;
                }
            }
        }
        cbOrders.SelectionChanged += CbOrders_SelectionChanged;

        // If nothing is selected, _currentRow keeps its value and CheckForm follows it.
        if (cbOrders.SelectedItem is bralevoItem<System.Guid> selected
            && Global.dataStorage.Orders.FindByID(selected.ID) is { } row)
        {
            LoadRow(row);
        }

        CheckForm();
    }

    private void LoadRow(OrdersRow row)
    {
        // Set first because UpdateLastInsertedAtLabel at the end reads _currentRow.
        _currentRow = row;

        txtPropertiesHeader.Text = string.Format(valbeZa.Properties.Resources.PropertiesOf, row.Name);

        tbName.Text = row.Name;
        tbBetrag.Text = row.ValueFormula;
        tbEmpfaenger.Text = row.Recipient;
        tbZweck.Text = row.Purpose;
        cbAuto.IsChecked = row.AutoAdd;
        cbWorkdayOnly.IsChecked = row.WorkdayOnly;
        if (row.IsCategoryIDNull())
            bralevoComboBox1.SelectedIndex = -1;
        else
            bralevoComboBox1.SelectItem(row.CategoryID);

        // If AccountID matches no item, cbAccount keeps whatever selection it had before.
        foreach (bralevoItem<System.Guid> item in cbAccount.Items)
        {
            if (item.ID == row.AccountID)
            {
                cbAccount.SelectedItem = item;
                break;
            }
        }

        // Falls back to the first colour when no entry has the name EntryColors.NameOf returns for
        // the row.
        cbColors.SelectedIndex = 0;
        var index = 0;
        foreach (var color in cbColors.Items)
        {
            if (color is bralevoColor c && c.Name == EntryColors.NameOf(row))
            {
                cbColors.SelectedIndex = index;
                break;
            }
            index++;
        }

        dtpBegin.SelectedDate = row.StartsAt;
        dtpEnd.SelectedDate = row.ValidUntil;

        _suppressModeChange = true;
        rbDaily.IsChecked = row.OrderType == (int)OrderTypes.Daily;
        rbWeekly.IsChecked = row.OrderType == (int)OrderTypes.Weekly;
        rbMonthly.IsChecked = row.OrderType == (int)OrderTypes.Monthly;
        rbYearly.IsChecked = row.OrderType == (int)OrderTypes.Yearly;
        _suppressModeChange = false;
        UpdateSchedulePanels();

        day_DayIntervall.Text = row.Day_Intervall.ToString();

        week_weekIntervall.Text = row.Week_Intervall.ToString();
        // Bit n set means weekday n is chosen, e.g. Week_DaysOfWeek = 0b010_0010 (34) checks
        // Monday and Friday.
        cbWeekDay0_Sun.IsChecked = (row.Week_DaysOfWeek & 0b000_0001) != 0;
        cbWeekDay1_Mon.IsChecked = (row.Week_DaysOfWeek & 0b000_0010) != 0;
        cbWeekDay2_Tue.IsChecked = (row.Week_DaysOfWeek & 0b000_0100) != 0;
        cbWeekDay3_Wed.IsChecked = (row.Week_DaysOfWeek & 0b000_1000) != 0;
        cbWeekDay4_Thu.IsChecked = (row.Week_DaysOfWeek & 0b001_0000) != 0;
        cbWeekDay5_Fri.IsChecked = (row.Week_DaysOfWeek & 0b010_0000) != 0;
        cbWeekDay6_Sat.IsChecked = (row.Week_DaysOfWeek & 0b100_0000) != 0;

        month_dayOfMonth.Text = row.Month_DayOfMonth.ToString();
        month_monthIntervall.Text = row.Month_Intervall.ToString();

        year_dayOfMonth.Text = row.Year_DayOfMonth.ToString();
        // A stored month of 0 or less is shown as no selection; otherwise the 1-based month maps
        // to a 0-based index.
        if (row.Year_Month > 0)
            year_month.SelectedIndex = row.Year_Month - 1;
        else
            year_month.SelectedIndex = -1;

        UpdateLastInsertedAtLabel();
    }

    private void SaveCurrent()
    {
        // Without a loaded row there is nothing to write back, so callers may invoke this at any
        // time.
        if (_currentRow is null)
            return;

        // Commit any unsaved combo box editing
        bralevoComboBox1.CommitSearch();

        // Save old AccountID before updating - needed for modification tracking
        var oldAccountID = _currentRow.AccountID;

        _currentRow.Name = tbName.Text;
        _currentRow.ValueFormula = tbBetrag.Text;
        _currentRow.Recipient = tbEmpfaenger.Text;
        _currentRow.Purpose = tbZweck.Text;
        _currentRow.AutoAdd = cbAuto.IsChecked ?? false;
        _currentRow.WorkdayOnly = cbWorkdayOnly.IsChecked ?? false;

        if (bralevoComboBox1.SelectedItem is bralevoComboBoxItem categoryItem)
            _currentRow.CategoryID = categoryItem.ID;
        else
            _currentRow.SetCategoryIDNull();

        // With no account selected, AccountID keeps its previous value.
        if (cbAccount.SelectedItem is bralevoItem<System.Guid> accountItem)
            _currentRow.AccountID = accountItem.ID;

        if (cbColors.SelectedItem is bralevoColor color)
            EntryColors.SetName(_currentRow, color.Name);

        // Missing dates default to today and one year on; if begin is after end, the two are
        // stored swapped, so StartsAt is never later than ValidUntil.
        var begin = dtpBegin.SelectedDate ?? System.DateTime.Today;
        var end = dtpEnd.SelectedDate ?? System.DateTime.Today.AddYears(1);
        if (begin <= end)
        {
            _currentRow.StartsAt = begin;
            _currentRow.ValidUntil = end;
        }
        else
        {
            _currentRow.StartsAt = end;
            _currentRow.ValidUntil = begin;
        }

        // Only the checked mode's fields are written; the other modes' fields keep their old
        // values, and with no mode checked OrderType stays unchanged.
        if (rbDaily.IsChecked == true)
        {
            _currentRow.OrderType = (int)OrderTypes.Daily;
            // Clamped to 1..365, e.g. "400" becomes 365, "0" becomes 1 and empty text gives the
            // default 1.
            _currentRow.Day_Intervall = IntValue(day_DayIntervall, 1, 365, 1);
        }
        else if (rbWeekly.IsChecked == true)
        {
            _currentRow.OrderType = (int)OrderTypes.Weekly;
            _currentRow.Week_Intervall = IntValue(week_weekIntervall, 1, 53, 1);
            _currentRow.Week_DaysOfWeek =
                (cbWeekDay0_Sun.IsChecked == true ? 0b000_0001 : 0) |
                (cbWeekDay1_Mon.IsChecked == true ? 0b000_0010 : 0) |
                (cbWeekDay2_Tue.IsChecked == true ? 0b000_0100 : 0) |
                (cbWeekDay3_Wed.IsChecked == true ? 0b000_1000 : 0) |
                (cbWeekDay4_Thu.IsChecked == true ? 0b001_0000 : 0) |
                (cbWeekDay5_Fri.IsChecked == true ? 0b010_0000 : 0) |
                (cbWeekDay6_Sat.IsChecked == true ? 0b100_0000 : 0);
        }
        else if (rbMonthly.IsChecked == true)
        {
            _currentRow.OrderType = (int)OrderTypes.Monthly;
            _currentRow.Month_DayOfMonth = IntValue(month_dayOfMonth, 1, 31, 1);
            _currentRow.Month_Intervall = IntValue(month_monthIntervall, 1, 12, 1);
        }
        else if (rbYearly.IsChecked == true)
        {
            _currentRow.OrderType = (int)OrderTypes.Yearly;
            _currentRow.Year_DayOfMonth = IntValue(year_dayOfMonth, 1, 31, 1);
            // No month selected gives index -1 and stores 0, which LoadRow shows as no selection
            // again.
            _currentRow.Year_Month = year_month.SelectedIndex + 1;
        }

        // Mark modified if anything changed.
        if (_currentRow.RowState == System.Data.DataRowState.Modified ||
            _currentRow.RowState == System.Data.DataRowState.Added)
        {
            // Mark new account as modified
            Global.MarkAsModified(_currentRow.AccountID);

            // Also mark old account as modified
            Global.MarkAsModified(oldAccountID);
        }
    }

    private void UpdateLastInsertedAtLabel()
    {
        if (_currentRow is null)
        {
            lblLastEntry.Text = "-";
            btnResetDate.Visibility = Visibility.Collapsed;
            return;
        }

        if (!_currentRow.IsLastInsertedAtNull())
        {
            // "d" is the culture's short date pattern; the reset button appears only when a date
            // exists.
            lblLastEntry.Text = _currentRow.LastInsertedAt.ToString("d");
            btnResetDate.Visibility = Visibility.Visible;
        }
        else
        {
            lblLastEntry.Text = "-";
            btnResetDate.Visibility = Visibility.Collapsed;
        }
    }

    private void UpdateSchedulePanels()
    {
        // Only the panel of the checked mode is visible; with none checked, all four collapse.
        pnlDaily.Visibility = rbDaily.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
        pnlWeekly.Visibility = rbWeekly.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
        pnlMonthly.Visibility = rbMonthly.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
        pnlYearly.Visibility = rbYearly.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
    }

    /// <summary>
    /// Parses the text and clamps it into [min, max]; text that is not an integer gives defaultVal,
    /// e.g. with 1..31 "45" gives 31.
    /// </summary>
    private static int IntValue(System.Windows.Controls.TextBox tb, int min, int max, int defaultVal)
    {
        if (int.TryParse(tb.Text, out var v))
            return System.Math.Max(min, System.Math.Min(max, v));
        return defaultVal;
    }

    private void CbOrders_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Ignores a cleared selection, which has no item to load.
        if (cbOrders.SelectedItem is not bralevoItem<System.Guid> selectedItem)
            return;
        var row = Global.dataStorage.Orders.FindByID(selectedItem.ID);
        // Reselecting the row already shown does nothing, so the form is not saved and reloaded
        // needlessly.
        if (System.Object.ReferenceEquals(row, _currentRow))
            return;

        // The old row is saved before LoadRow replaces _currentRow; the reverse order would write
        // the form into the new row.
        SaveCurrent();
        LoadRow(row);
        CheckForm();
    }

    private void Mode_Checked(object sender, RoutedEventArgs e)
    {
        if (!_isInitialized || _suppressModeChange)
            return;
        UpdateSchedulePanels();
    }

    private void BtnNew_Click(object sender, RoutedEventArgs e)
    {
        // Saves first so edits to the order being shown are kept before the form switches to the
        // new row.
        SaveCurrent();

        // New orders belong to the current account and start as daily, every day, valid for one
        // year from today, with all intervals and days set to 1.
        var newRow = Global.dataStorage.Orders.NewOrdersRow();
        newRow.ID = System.Guid.NewGuid();
        newRow.Name = valbeZa.Properties.Resources.NewOrder;
        newRow.AccountID = Global.CurrentAccount.ID;
        newRow.OrderType = (int)OrderTypes.Daily;
        newRow.StartsAt = System.DateTime.Today;
        newRow.ValidUntil = System.DateTime.Today.AddYears(1);
        newRow.Day_Intervall = 1;
        newRow.Month_DayOfMonth = 1;
        newRow.Month_Intervall = 1;
        newRow.Week_Intervall = 1;
        newRow.Year_DayOfMonth = 1;
        Global.dataStorage.Orders.AddOrdersRow(newRow);

        // Setting _currentRow makes SelectCurrent find the new row in the rebuilt, name-sorted
        // list instead of picking the first item.
        _currentRow = newRow;
        FillOrdersList();
        SelectCurrent();
        tbName.Focus();
    }

    private void BtnDelete_Click(object sender, RoutedEventArgs e)
    {
        if (cbOrders.SelectedItem is not bralevoItem<System.Guid> selectedItem)
            return;
        SaveCurrent();
        var row = Global.dataStorage.Orders.FindByID(selectedItem.ID);
        // Mark account as modified
        if (row.RowState != System.Data.DataRowState.Added)
            Global.MarkAsModified(row.AccountID);
        row.Delete();
        // Cleared so SelectCurrent selects the first remaining order.
        _currentRow = null;
        FillOrdersList();
        SelectCurrent();
    }

    private void BtnResetDate_Click(object sender, RoutedEventArgs e)
    {
        if (_currentRow is null)
            return;

        var entryDate = _currentRow.FindLastInseredAt();
        // MinValue is taken as no entry found and clears the date.
        if (entryDate == System.DateTime.MinValue)
        {
            _currentRow.SetLastInsertedAtNull();
        }
        else
        {
            _currentRow.LastInsertedAt = entryDate;
        }

        UpdateLastInsertedAtLabel();
    }

    /// <summary>
    /// Saves, then checks every current order; the first one with an incomplete schedule is shown
    /// with a message and the dialog stays open.
    /// </summary>
    private void BtnOK_Click(object sender, RoutedEventArgs e)
    {
        SaveCurrent();

        // Validate all orders have complete schedules
        foreach (OrdersRow orderRow in Global.dataStorage.Orders.Select())
        {
            if (!orderRow.HasCompleteSchedule)
            {
                // SelectCurrent keeps its handler detached, so the row shown before is not saved
                // again; it was already saved above.
                _currentRow = orderRow;
                SelectCurrent();
                MessageBox.Show(
                    this,
                    string.Format(valbeZa.Properties.Resources.OrderYearlyIncomplete, orderRow.Name),
                    valbeZa.Properties.Resources.OrderWindowTitle,
                    MessageBoxButton.OK,
                    MessageBoxImage.Exclamation);
                year_month.Focus();
                return;
            }
        }

        // Setting DialogResult closes the window, which runs Window_Closing with a true result.
        DialogResult = true;
    }

    private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
        // Only a true result keeps changes; closing any other way, such as the title bar button,
        // leaves it unset and rejects all edits.
        if (DialogResult == true)
        {
            SaveCurrent();
            // Calls run in this order: next insert dates are recalculated before automatic orders
            // create entries, and everything is accepted last.
            Global.RecalculateNextOrderInsertDate();
            Global.CreateEntriesForAutomaticOrders();
            Global.AcceptChanges();
            Global.TrackEvent("Order", "Edited", null);
        }
        else
        {
            Global.RejectChanges();
        }
    }

    // Numeric fields: only accept digits.
    private void NumberBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
    {
        // Rejects the whole input if any character is not a digit, so a minus sign or decimal
        // separator cannot be typed.
        e.Handled = !e.Text.All(System.Char.IsDigit);
    }
}
