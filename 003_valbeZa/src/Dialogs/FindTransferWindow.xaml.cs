using calraFen;
using static calraFen.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using static calraFen.Global;

namespace valbeZa.Dialogs
{
    /// <summary>
    /// Lets the user page through the entries that could be the "other side" of a transfer - or
    /// choose to create a new contra entry instead.
    /// </summary>
    public partial class FindTransferWindow : Window
    {
        /// <summary>
        /// The booking whose contra entry is searched.
        /// </summary>
        readonly TransferLookup m_lookup;
        /// <summary>
        /// The found entries.
        /// </summary>
        EntriesRow[] m_rows = null;
        /// <summary>
        /// Position of the shown entry within the array (-1 = "none").
        /// </summary>
        int m_currentPos = -1;
        /// <summary>
        /// True if the transfer names a target account - i.e. a new contra entry needs a date
        /// if none is selected.
        /// </summary>
        readonly bool m_asksContraDate;
        /// <summary>
        /// True if the typed contra date could not be read (e.g. only a year was given).
        /// </summary>
        bool m_contraDateInvalid;
        /// <summary>
        /// The chosen entry or null for "none".
        /// </summary>
        public EntriesRow SelectedRow;
        /// <summary>
        /// The contra date of the new entry, comes from the input field.
        /// </summary>
        public DateTime ContraDate
        {
            get;
            private set;
        }
        /// <summary>
        /// Day ranges that can be searched; the first one is used initially.
        /// </summary>
        static readonly int[] SearchRangeDays = new[] { 4, 7, 14, 30 };

        /// <summary>
        /// Initialises a new instance of the FindTransferWindow class.
        /// </summary>
        /// <param name="lookup">
        /// The transfer lookup.
        /// </param>
        public FindTransferWindow(TransferLookup lookup)
        {
            this.InitializeComponent();

            this.Title = Properties.Resources.FindTransferWindowTitle;

            m_lookup = lookup;
            lblCurrent.Text = lookup.ToShortString();
            AccountsRow otherAccount = lookup.TransferAccountID != null
                ? dataStorage.Accounts.FindByID(lookup.TransferAccountID.Value)
                : null;
            m_asksContraDate = otherAccount != null;
            // ContraDate starts as the booking date. Confirm only overwrites it when a target
            // account exists, so without one the caller gets the booking date.
            ContraDate = lookup.Date;
            dtpContraDate.SelectedDate = lookup.Date;

            if (m_asksContraDate)
            {
                lblContraDate.Text = String.Format(Properties.Resources.ContraEntryBookedAt,
                    otherAccount.Accountname);
            }

            // Added in code rather than in XAML because only AddHandler can also receive events
            // that are already marked handled. The DatePicker's text box marks ENTER handled.
            dtpContraDate.AddHandler(UIElement.KeyDownEvent,
                new System.Windows.Input.KeyEventHandler(dtpContraDate_KeyDown), true);

            lblSearchRange.Text = Properties.Resources.ContraEntrySearchRange;

            foreach (int days in SearchRangeDays)
            {
                cbSearchRange.Items.Add(
                    new System.Collections.Generic.KeyValuePair<int, string>(days,
                        String.Format(Properties.Resources.ContraEntrySearchRangeDays, days)));
            }

            // Each item is a KeyValuePair: the Key is the day count passed to Search, and the
            // Value is the text shown.
            cbSearchRange.DisplayMemberPath = "Value";
            // This raises SelectionChanged, so the first search (4 days) already runs in the
            // constructor. That sets m_rows before any button click can call CheckButtons.
            cbSearchRange.SelectedIndex = 0;
        }

        /// <summary>
        /// Searches the other accounts for matching entries and shows the result.
        /// </summary>
        /// <param name="numberOfDays">Plus/minus days around the posting date</param>
        void Search(int numberOfDays)
        {
            m_rows = calraFen.Global.dataStorage.FindContraEntry(m_lookup, numberOfDays);
            // Every new search resets the position. With three results it starts at 0; with none
            // it is -1, and "none" is the only state left.
            m_currentPos = m_rows.Length > 0 ? 0 : -1;

            CheckButtons();
        }

        /// <summary>
        /// Changing the search window restarts the search.
        /// </summary>
        /// <param name="sender">Not used</param>
        /// <param name="e">Not used</param>
        private void cbSearchRange_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cbSearchRange.SelectedItem is KeyValuePair<int, string> selected)
            {
                Search(selected.Key);
            }
        }

        /// <summary>
        /// Enables, disables and labels the buttons. The position before the first entry is the "none" case which always exists.
        /// </summary>
        void CheckButtons()
        {
            // Next is shown only while a later entry exists. With three rows the positions run
            // -1..2, so at 2 Next is hidden.
            btnNext.Visibility = m_rows.Length > 0 && m_currentPos < m_rows.Length - 1
                ? Visibility.Visible
                : Visibility.Hidden;
            // Prev leads down to -1, the "none" position, not just to the first entry.
            btnPrev.Visibility = m_currentPos > -1 ? Visibility.Visible : Visibility.Hidden;
            btnOK.Content = m_currentPos > -1 ? Properties.Resources.OK : Properties.Resources.CreateContraEntry;
            // The date field matters only for creating a new entry, and only when the transfer
            // names a target account.
            pnlContraDate.Visibility = m_asksContraDate && m_currentPos == -1
                ? Visibility.Visible
                : Visibility.Hidden;

            if (m_currentPos > -1)
            {
                lblSelection.Text = m_rows[m_currentPos].ToShortString();
                return;
            }

            lblSelection.Text = Properties.Resources.ChooseToCreateNewOffsettingEntry;

            // With no rows at all, "none" is forced, so the "not found" note is put in front of
            // the hint.
            if (m_rows.Length == 0)
            {
                lblSelection.Text = Properties.Resources.NoMatchingOffsettingsEntryFound + " " + lblSelection.Text;
            }
        }

        private void btnPrev_Click(object sender, RoutedEventArgs e)
        {
            // There is no range check here. The position stays within -1..Length-1 only because
            // CheckButtons hides Prev at -1.
            m_currentPos--;
            CheckButtons();
        }

        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            // Stays in range only because CheckButtons hides Next at the last entry.
            m_currentPos++;
            CheckButtons();
        }

        /// <summary>
        /// A typed date like "1." gives no month and year - no usable date then.
        /// </summary>
        /// <param name="sender">Not used</param>
        /// <param name="e">The error</param>
        private void dtpContraDate_DateValidationError(object sender, DatePickerDateValidationErrorEventArgs e)
        {
            m_contraDateInvalid = true;
        }

        /// <summary>
        /// A complete date is valid again - including one typed without ENTER.
        /// </summary>
        /// <param name="sender">Not used</param>
        /// <param name="e">Not used</param>
        private void dtpContraDate_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            m_contraDateInvalid = false;
        }

        /// <summary>
        /// Any key but ENTER means the user is typing again, so an earlier error no longer counts.
        /// </summary>
        /// <param name="sender">Not used</param>
        /// <param name="e">Not used</param>
        private void dtpContraDate_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key != System.Windows.Input.Key.Enter)
            {
                m_contraDateInvalid = false;
            }
        }

        /// <summary>
        /// Choosing in the calendar clears a stale error from earlier typing.
        /// </summary>
        /// <param name="sender">Not used</param>
        /// <param name="e">Not used</param>
        private void dtpContraDate_CalendarClosed(object sender, RoutedEventArgs e)
        {
            m_contraDateInvalid = false;
        }

        /// <summary>
        /// ENTER accepts the entry - the keyboard counterpart to the mouse click on OK.
        /// Registered for handled events as well, so ENTER in the DatePickerTextBox gets through.
        /// </summary>
        /// <param name="sender">Not used</param>
        /// <param name="e">not used</param>
        private void dtpContraDate_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Enter
                && e.OriginalSource is System.Windows.Controls.Primitives.DatePickerTextBox)
            {
                Confirm();
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            Confirm();
        }

        /// <summary>
        /// Takes over the chosen state and closes the window. "None" is only valid with a
        /// date for the new booking - otherwise the window stays open.
        /// </summary>
        void Confirm()
        {
            if (m_currentPos > -1)
            {
                // An existing entry needs no date, so ContraDate keeps its previous value.
                SelectedRow = m_rows[m_currentPos];
            }
            else
            {
                SelectedRow = null;

                if (m_asksContraDate)
                {
                    // The flag catches typed text that failed to parse while SelectedDate still
                    // holds the earlier value. The pattern catches a cleared field.
                    if (m_contraDateInvalid || dtpContraDate.SelectedDate is not DateTime date)
                    {
                        MessageBox.Show(this, Properties.Resources.ContraEntryDateInvalid,
                            Properties.Resources.WrongValue, MessageBoxButton.OK, MessageBoxImage.Warning);
                        // The window stays open with focus on the date, so the user can correct it
                        // and press ENTER again.
                        dtpContraDate.Focus();
                        return;
                    }

                    ContraDate = date;
                }
            }

            this.DialogResult = true;
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }
    }
}
