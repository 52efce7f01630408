using System;
using System.Globalization;
using System.Windows.Data;

namespace valbeZa.Converters
{
    /// <summary>
    /// True, wenn die gebundene Zahl kleiner als null ist (z.B. für die Farbe einer gesunkenen Veränderung).
    /// </summary>
    public class LessThanZeroConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null && System.Convert.ToDouble(value, culture) < 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
