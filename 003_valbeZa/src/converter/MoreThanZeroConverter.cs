using System;
using System.Globalization;
using System.Windows.Data;

namespace valbeZa.Converters
{
    /// <summary>
    /// True, wenn die gebundene Zahl größer als null ist (z.B. für die Farbe einer gestiegenen Veränderung).
    /// </summary>
    public class MoreThanZeroConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null && System.Convert.ToDouble(value, culture) > 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
