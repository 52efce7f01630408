/*
 * A one-way binding converter that yields true for a non-null value and false for null. Converting
 * back throws NotSupportedException.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace valbeZa.ViewModels {
    public class NullToFalseConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            return value != null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotSupportedException();
        }
    }
}
