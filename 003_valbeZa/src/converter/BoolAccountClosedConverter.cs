/*
 * Turns a grouping header in a collection view into a status label. It searches the group for an
 * account row and shows "Aktiv" unless that row is closed, in which case it shows "Geschlossen".
 */
using static calraFen.Data;
using System;
using System.Data;
using System.Globalization;
using System.Windows.Data;

namespace valbeZa.Converters
{
    [ValueConversion(typeof(CollectionViewGroup), typeof(string))]
    public class BoolAccountClosedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var closed = false;
            if (value != null)
            {
                var cvGroup = value as CollectionViewGroup;
                if (cvGroup != null)
                    closed = GetGroupValue(cvGroup);
            }

            return (!closed) ? "Aktiv" : "Geschlossen";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns from the first nested subgroup it meets, so only that branch is searched. Rows
        /// that are not account rows are skipped. An empty group, or one with no account row before
        /// a subgroup, yields false.
        /// </summary>
        private bool GetGroupValue(CollectionViewGroup group)
        {
            foreach (var item in group.Items)
            {
                if (item is CollectionViewGroup)
                    return GetGroupValue(item as CollectionViewGroup);
                var drv = item as DataRowView;
                if (drv != null)
                {
                    var row = drv.Row as AccountsRow;
                    if (row != null)
                        return row.Closed;
                }
            }
            return false;
        }
    }
}
