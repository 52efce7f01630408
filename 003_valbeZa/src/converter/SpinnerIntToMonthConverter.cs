/*
 * Shows a spinner's numeric value as a month name in the UI culture and reads typed text back as a
 * month number.
 */
using Fluent.Converters;
using System;
using System.Globalization;

namespace valbeZa.Converters
{
    public class SpinnerIntToMonthConverter : SpinnerTextToValueConverter
    {
        public override string DoubleToText(double value, string format, CultureInfo culture)
        {
            int month = (int)Math.Round(value);
            // Values outside 1–12 after rounding are shown as plain numbers; for example, 12.6
            // rounds to 13 and shows "13".
            if (month < 1 || month > 12)
                return value.ToString("0");

            // The current year only serves to build a valid date, and day 1 exists in every month.
            var dt = new DateTime(DateTime.Today.Year, month, 1);
            return dt.ToString("MMMM", CultureInfo.CurrentUICulture);
        }

        public override double TextToDouble(string text, string format, double currentValue, CultureInfo culture)
        {
            if (string.IsNullOrWhiteSpace(text))
                return currentValue;

            // Full and abbreviated month names are tried in the UI culture first, then in the
            // formatting culture, and only then as a plain number from 1 to 12. Anything else
            // keeps the current value.
            if (DateTime.TryParseExact(
                text,
                ["MMMM", "MMM"],
                CultureInfo.CurrentUICulture,
                DateTimeStyles.AssumeLocal,
                out var dt))
            {
                return dt.Month;
            }
            if (DateTime.TryParseExact(
                text,
                ["MMMM", "MMM"],
                CultureInfo.CurrentCulture,
                DateTimeStyles.AssumeLocal,
                out dt))
            {
                return dt.Month;
            }

            if (int.TryParse(text, NumberStyles.Any, culture, out int number)
                && number >= 1 && number <= 12)
            {
                return number;
            }

            return currentValue;
        }
    }
}
