/*
 * Holds two converters for a spinner control. One maps between month names or numbers and a double
 * month value; the other turns typed text into a number and a number back into formatted text.
 */
using System;
using System.Text;
using System.Windows.Data;

namespace valbeZa.ViewModels
{
    public class SpinnerIntToMonthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return 0;

            DateTime outDate;
            // Tries month names in the UI culture first, then in the formatting culture, so
            // "March" or "Mar" yields 3.0 under English settings.
            if (DateTime.TryParseExact(value.ToString(), new string[] { "MMMM", "MMM" }, System.Globalization.CultureInfo.CurrentUICulture, System.Globalization.DateTimeStyles.AssumeLocal, out outDate))
                return (double)outDate.Month;
            else if (DateTime.TryParseExact(value.ToString(), new string[] { "MMMM", "MMM" }, System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.AssumeLocal, out outDate))
                return (double)outDate.Month;
            else
            {
                int i;
                // Falls back to a plain number: "3" gives 3.0, while "13", "0" or non-numeric text
                // gives 0.
                if (int.TryParse(value.ToString(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentUICulture, out i))
                {
                    if (i > 0 && i < 13)
                        return (double)i;
                    else
                        return 0d;
                }
                else
                    return 0d;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return "";

            // Builds the first day of that month in the current year only to format its full name;
            // 3 becomes "March" under an English UI culture.
            DateTime date = new DateTime(DateTime.Today.Year, System.Convert.ToInt32(value), 1);
            return date.ToString("MMMM", System.Globalization.CultureInfo.CurrentUICulture);
        }
    }

    public class SpinnerTextMonthToValueConverter : IValueConverter
    {
        public virtual object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The parameter must be a Tuple of format and fallback value; the format is not used
            // when parsing.
            var param = (Tuple<string, double>)parameter;

            string format = param.Item1;
            double start = param.Item2;
            return TextToDouble((string)value, format, start, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string format = parameter is Tuple<string, double> ? ((Tuple<string, double>)parameter).Item1 : (string)parameter;

            return DoubleToText((double)value, format, culture);
        }

        public virtual double TextToDouble(string text, string format, double previousValue, System.Globalization.CultureInfo culture)
        {
            // keep only digits, separators and a leading minus sign
            StringBuilder sb = new StringBuilder();
            foreach (var c in text)
            {
                // Drops letters, spaces and symbols, and keeps a minus only before the first kept
                // character. With de-DE, "€ -1.234,50" becomes "-1.234,50" and parses to -1234.5.
                if (char.IsDigit(c) || c == ',' || c == '.' || (c == '-' && sb.Length == 0))
                    sb.Append(c);
            }

            text = sb.ToString();

            double d;
            // Unparseable text, such as "abc", which strips to empty, returns the previous value
            // unchanged.
            if (!double.TryParse(text, System.Globalization.NumberStyles.Any, culture, out d))
                d = previousValue;

            return d;
        }

        public virtual string DoubleToText(double value, string format, System.Globalization.CultureInfo culture)
        {
            return value.ToString(format, culture);
        }
    }
}
