/*
 * Multi-binding converter returning true only when values[0] is above 0 and values[1] above 1,
 * both unboxed as int: (2, 3) gives true, while (0, 3) and (1, 1) give false. One-way only.
 */
using System;
using System.Windows.Data;

namespace valbeZa.ViewModels
{

    public class CanMoveConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return ((int)values[0] > 0) && ((int)values[1] > 1);
        }

        public object[] ConvertBack(object values, Type[] targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new InvalidOperationException("CanMoveConverter can only be used OneWay.");
        }

        #endregion
    }
}
