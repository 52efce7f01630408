/*
 * Converts between spinner text and a double, with Convert parsing text and ConvertBack formatting
 * it. Convert expects a Tuple<string, double> parameter holding the format and the value to fall
 * back to.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace valbeZa.Converters
{
    public class SpinnerTextMonthToValueConverter : IValueConverter
    {
        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            (var format, var currentValue) = (Tuple<string, double>)parameter;
            return TextToDouble((string)value, format, currentValue, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return DoubleToText((double)value, (string)parameter, culture);
        }

        public virtual double TextToDouble(string text, string format, double previousValue, CultureInfo culture)
        {
            var sb = new System.Text.StringBuilder();
            foreach (var c in text)
            {
                // Keeps only digits, commas, dots and a leading minus, so "€ -1.234,5" becomes
                // "-1.234,5" before culture parsing. Text with no digits fails to parse and
                // returns the previous value.
                if (Char.IsDigit(c) || (c == ',' || c == '.') || (c == '-' && sb.Length == 0))
                    sb.Append(c);
            }
            text = sb.ToString();

            if (!Double.TryParse(text, NumberStyles.Any, culture, out double value))
                value = previousValue;

            return value;
        }

        public virtual string DoubleToText(double value, string format, CultureInfo culture)
        {
            return value.ToString(format, culture);
        }
    }
}
