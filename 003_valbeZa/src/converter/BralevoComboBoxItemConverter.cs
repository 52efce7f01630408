/*
 * Maps a bralevoComboBoxItem to a sign character or a brush, chosen by the parameter "Sign" or
 * "WpfColor". Any other parameter, or any other input type, passes the value through unchanged.
 * Income and expense brushes come from application resources, with fixed green and red fallbacks
 * when no resource is found.
 */
using calraFen;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;


namespace valbeZa.Converters
{
    public class BralevoComboBoxItemConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bralevoComboBoxItem item)
            {
                // A null parameter becomes an empty string, which matches no case and falls
                // through to returning the value itself.
                switch ((parameter?.ToString()) ?? "")
                {
                    case "Sign":
                        switch (item.Type)
                        {
                            case bralevoComboBoxItem.ItemType.Income: return "+";
                            case bralevoComboBoxItem.ItemType.Expense: return "-";
                            default: return " ";
                        }
                    case "WpfColor":
                        switch (item.Type)
                        {
                            case bralevoComboBoxItem.ItemType.Income:
                                return Application.Current.TryFindResource("AppCategoryIncome")
                                    ?? new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Green);
                            case bralevoComboBoxItem.ItemType.Expense:
                                return Application.Current.TryFindResource("AppCategoryExpense")
                                    ?? new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
                            case bralevoComboBoxItem.ItemType.None:
                                return System.Windows.SystemColors.WindowTextBrush;
                            default:
                                // Item types other than income, expense and none use the item's
                                // own packed colour.
                                return ConvertColor(item.ArgbColor);
                        }
                }

            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Unpacks a 32-bit ARGB integer with alpha in the top byte; for example, 0x80FF0000 gives
        /// alpha 128, red 255, green 0 and blue 0. Each mask keeps the sign extension of a negative
        /// int out of its byte.
        /// </summary>
        private System.Windows.Media.SolidColorBrush ConvertColor(int argb)
        {
            return new System.Windows.Media.SolidColorBrush(
                System.Windows.Media.Color.FromArgb(
                    (byte)((argb >> 24) & 0xFF),
                    (byte)((argb >> 16) & 0xFF),
                    (byte)((argb >> 8) & 0xFF),
                    (byte)(argb & 0xFF)
                ));
        }
    }


}
