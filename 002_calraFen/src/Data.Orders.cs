#nullable disable
using System;
using System.Data;

namespace calraFen;

public partial class Data
{
    /// <summary>
    /// A standing order: from <see cref="StartsAt"/> to <see cref="ValidUntil"/> it books an entry daily
    /// (OrderType 1, every Day_Intervall days), weekly (2, every Week_Intervall weeks on the days of
    /// Week_DaysOfWeek, bit 0 = Sunday), monthly (3, on Month_DayOfMonth every Month_Intervall months) or
    /// yearly (4, on Year_DayOfMonth of Year_Month). WorkdayOnly moves a date on a weekend to the Monday.
    /// </summary>
    public partial class OrdersRow
    {
        /// <summary>
        /// How far ahead the next date is looked for.
        /// </summary>
        private const int SearchYears = 10;

        /// <summary>
        /// The date of the next entry, as <see cref="CalculateNextInsertAt"/> found it.
        /// <see cref="DateTime.MaxValue"/> when the schedule has no date left.
        /// </summary>
        public DateTime NextInsertAtNew { get; private set; } = DateTime.MaxValue;

        /// <summary>
        /// Whether the schedule names every part its type needs: a yearly order needs its month.
        /// </summary>
        public bool HasCompleteSchedule
            => OrderType != (int)OrderTypes.Yearly || (Year_Month >= 1 && Year_Month <= 12 && Year_DayOfMonth >= 1);

        /// <summary>
        /// Finds the next date after the last entry made (or from the start on) and keeps it in <see cref="NextInsertAtNew"/>.
        /// </summary>
        public void CalculateNextInsertAt()
        {
            // With no start date, today is used. The time of day is dropped.
            DateTime start = IsStartsAtNull() ? DateTime.Today : StartsAt.Date;
            // With nothing booked yet, or only before the start, the search begins on the start
            // day itself. Example: start 1 March gives after = last day of February.
            DateTime after = IsLastInsertedAtNull() || LastInsertedAt.Date < start ? start.AddDays(-1) : LastInsertedAt.Date;
            // Reset first, so an incomplete schedule, or none within the search window, leaves
            // MaxValue.
            NextInsertAtNew = DateTime.MaxValue;
            if (!HasCompleteSchedule)
                return;

            DateTime limit = after.AddYears(SearchYears);
            for (DateTime day = after.AddDays(1); day <= limit; day = day.AddDays(1))
            {
                if (!IsScheduled(day, start))
                    continue;
                // Saturday and Sunday both map to the same Monday. Once that Monday is booked, the
                // search resumes after it, so only one entry results.
                DateTime booked = WorkdayOnly ? NextWorkday(day) : day;
                if (booked > after)
                {
                    NextInsertAtNew = booked;
                    return;
                }
            }
        }

        /// <summary>
        /// The date of the latest entry this order made; <see cref="DateTime.MinValue"/> when there is none.
        /// </summary>
        public DateTime FindLastInseredAt()
        {
            DateTime last = DateTime.MinValue;
            foreach (EntriesRow entry in ((Data)Table.DataSet).Entries.Rows)
                if (entry.RowState != DataRowState.Deleted && !entry.IsOrderIDNull() && entry.OrderID == ID
                    && !entry.IsDateNull() && entry.Date > last)
                    last = entry.Date;
            return last;
        }

        private bool IsScheduled(DateTime day, DateTime start)
        {
            switch (OrderType)
            {
                case (int)OrderTypes.Daily:
                    // An interval of 0 or less counts as 1. Example: interval 3 from the 1st gives
                    // the 1st, 4th, 7th and so on.
                    return (day - start).Days % Math.Max(1, Day_Intervall) == 0;
                case (int)OrderTypes.Weekly:
                    // With no days set, the weekday of the start is used. Example: Monday and
                    // Friday are 2 | 32 = 34.
                    int days = Week_DaysOfWeek == 0 ? 1 << (int)start.DayOfWeek : Week_DaysOfWeek;
                    // Weeks are counted between Sunday-based calendar weeks, so interval 2 means
                    // every other week from the start's week.
                    int weeks = (WeekStart(day) - WeekStart(start)).Days / 7;
                    return (days & (1 << (int)day.DayOfWeek)) != 0 && weeks % Math.Max(1, Week_Intervall) == 0;
                case (int)OrderTypes.Monthly:
                    // Months since the start. Day 31 falls on the 30th in April through
                    // DayInMonth.
                    int months = (day.Year - start.Year) * 12 + day.Month - start.Month;
                    return months % Math.Max(1, Month_Intervall) == 0 && day.Day == DayInMonth(day, Month_DayOfMonth);
                case (int)OrderTypes.Yearly:
                    // The start year plays no part: this matches once every year.
                    return day.Month == Year_Month && day.Day == DayInMonth(day, Year_DayOfMonth);
                default:
                    return false;
            }
        }

        /// <summary>
        /// The wanted day of the month, the last day in a shorter month.
        /// </summary>
        private static int DayInMonth(DateTime day, int dayOfMonth)
            => Math.Min(Math.Max(1, dayOfMonth), DateTime.DaysInMonth(day.Year, day.Month));

        /// <summary>
        /// Sunday is DayOfWeek 0, so this gives the Sunday on or before the day.
        /// </summary>
        private static DateTime WeekStart(DateTime day) => day.AddDays(-(int)day.DayOfWeek);

        private static DateTime NextWorkday(DateTime day)
        {
            // Saturday moves two days, Sunday one, both to Monday.
            while (day.DayOfWeek == DayOfWeek.Saturday || day.DayOfWeek == DayOfWeek.Sunday)
                day = day.AddDays(1);
            return day;
        }
    }
}
