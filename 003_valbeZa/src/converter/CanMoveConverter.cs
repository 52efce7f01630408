/*
 * Yields true only when the first bound value is above zero and the second above one. Both must be
 * boxed ints, or the casts throw.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace valbeZa.Converters
{
    public class CanMoveConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)      
        => (int)values[0] > 0 && (int)values[1] > 1;

        public object[] ConvertBack(object values, Type[] targetType, object parameter, CultureInfo culture)
        {
            throw new InvalidOperationException("CanMoveConverter can only be used OneWay.");
        }
    }
}
