/*
 * Multi-binding converter that shows values[0] as text and appends an asterisk when values[1] is
 * true, so "Giro" with true shows "Giro*". Only one-way conversion is supported.
 */
using System;
using System.Windows.Data;

namespace valbeZa.ViewModels
{
    public class AccountNameDisplayConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // values[1] must be a boxed bool; a value of any other type makes the cast throw.
            if ((bool)values[1])
                return $"{values[0]}*";
            else
                return $"{values[0]}";
        }

        public object[] ConvertBack(object values, Type[] targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new InvalidOperationException("CanMoveConverter can only be used OneWay.");
        }

        #endregion
    }

}
