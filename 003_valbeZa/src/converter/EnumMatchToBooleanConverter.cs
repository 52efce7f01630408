using System;
using System.Globalization;
using System.Windows.Data;

namespace valbeZa.Converters
{
    /// <summary>
    /// True, wenn der gebundene Enum-Wert dem Parameter entspricht (z.B. für RadioButtons einer Auswahl);
    /// zurück wird aus True der Enum-Wert des Parameters.
    /// </summary>
    public class EnumMatchToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || parameter == null)
                return false;

            return string.Equals(value.ToString(), parameter.ToString(), StringComparison.OrdinalIgnoreCase);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || parameter == null)
                return null;

            return (bool)value ? Enum.Parse(targetType, parameter.ToString(), true) : Binding.DoNothing;
        }
    }
}
