/*
 * Reuses the enum-match boolean logic of its base class, so a match shows the element and a
 * mismatch collapses it. Visible is mapped back to true before the base ConvertBack runs.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace valbeZa.Converters
{
    public class EnumMatchToVisibilityConverter : EnumMatchToBooleanConverter, IValueConverter
    {
        public new object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (bool)base.Convert(value, targetType, parameter, culture) ? Visibility.Visible : Visibility.Collapsed;
        }

        public new object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value or parameter returns null without calling the base class.
            if (value == null || parameter == null)
                return null;

            bool boolValue = (Visibility)value == Visibility.Visible;
            return base.ConvertBack(boolValue, targetType, parameter, culture);
        }
    }
}
