/*
 * Turns the base converter's boolean enum match into visibility. It uses Hidden rather than
 * Collapsed, so a non-matching element keeps its layout space. Because the class lists
 * IValueConverter again, bindings call these new methods instead of the base ones.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace valbeZa.ViewModels
{
    public class EnumMatchToVisibilityConverter : EnumMatchToBooleanConverter, IValueConverter
    {
        public new object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return (bool)base.Convert(value, targetType, parameter, culture) ? Visibility.Visible : Visibility.Hidden;
        }

        public new object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value or parameter gives null instead of reaching the base converter.
            if (value == null || parameter == null)
            {
                return null;
            }
            bool visibility = (Visibility)value == Visibility.Visible;

            return base.ConvertBack(visibility, targetType, parameter, culture);
        }
    }
}
