/*
 * Copies statistics Sankey entries into chart SankeyData objects with the same From, To and
 * Weight, so the chart control can bind to them.
 */
using bralevo.Wpf.Controls.Chart;
using calraFen.Statistics;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;


namespace valbeZa.Converters
{
    public class SankeyDataConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a concrete List<SankeyBaseData> is accepted. Any other type, including other
            // enumerables of the same entries, and null give null.
            if (value is List<SankeyBaseData> list)
            {
                var result = list.Select(data =>
                {
                    return new SankeyData()
                    {
                        From = data.From,
                        To = data.To,
                        Weight = data.Weight
                    };
                }).ToList();
                return result;
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
