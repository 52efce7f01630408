// Stands in for Fluent.Ribbon: Fluent.Converters.SpinnerTextToValueConverter, the text/value converter of the spinner.
using System.Globalization;
using System.Text;
using System.Windows.Data;

namespace Fluent.Converters;

/// <summary>
/// Converts the text of a spinner to its value and back. Convert takes the text with the parameter
/// (format, previous value); ConvertBack takes the value with the format as parameter.
/// </summary>
public class SpinnerTextToValueConverter : IValueConverter
{
    public static readonly IValueConverter DefaultInstance = new SpinnerTextToValueConverter();

    public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var (format, previousValue) = (Tuple<string, double>)parameter;
        return TextToDouble((string)value, format, previousValue, culture);
    }

    public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return DoubleToText((double)value, (string)parameter, culture);
    }

    /// <summary>Reads the number in the text (its digits, separators and a leading minus); the previous value where there is none.</summary>
    public virtual double TextToDouble(string text, string format, double previousValue, CultureInfo culture)
    {
        var number = new StringBuilder();
        foreach (var c in text)
        {
            if (char.IsDigit(c) || c == ',' || c == '.' || (c == '-' && number.Length == 0))
                number.Append(c);
        }

        return double.TryParse(number.ToString(), NumberStyles.Any, culture, out var result) ? result : previousValue;
    }

    public virtual string DoubleToText(double value, string format, CultureInfo culture)
    {
        return value.ToString(format, culture);
    }
}
