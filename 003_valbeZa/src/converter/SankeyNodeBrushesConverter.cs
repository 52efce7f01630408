/*
 * Walks the link entries once and fills a node-to-brush map. The first brush assigned to a node
 * name wins, since every insert is TryAdd. Palette brushes are cached per colour group, so all
 * links of one group share a single frozen brush.
 */
using bralevo.Wpf.Controls.Chart;
using calraFen.Statistics;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace valbeZa.Converters
{
    /// <summary>
    /// Knotenname → Pinsel.
    ///
    /// Einträge ohne Farbgruppe erhalten den Einnahmen-Pinsel, jede Farbgruppe erhält
    /// der Reihe nach eine Farbe aus der Palette.
    /// </summary>
    public class SankeyNodeBrushesConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is not IEnumerable<SankeyBaseData> data)
                return null;

            var income = Freeze(new SolidColorBrush(ThemeColors.CategoryIncome));

            var palette = new Dictionary<string, Brush>();
            var brushes = new Dictionary<string, Brush>();

            foreach (var entry in data)
            {
                if (string.IsNullOrEmpty(entry.ColorGroup))
                {
                    brushes.TryAdd(entry.From, income);
                    brushes.TryAdd(entry.To, income);
                    continue;
                }

                if (!palette.TryGetValue(entry.ColorGroup, out var brush))
                {
                    var colors = SankeyStyleManager.PaletteColors;
                    // Colours wrap around: with a five-colour palette, the sixth new group reuses
                    // the first colour (5 % 5 = 0).
                    brush = Freeze(new SolidColorBrush(colors[palette.Count % colors.Count]));
                    palette.Add(entry.ColorGroup, brush);
                }

                brushes.TryAdd(entry.To, brush);

                // When a link's source is the group's own name, that node keeps whatever brush it
                // already has or gets later. Any other source is marked as income.
                if (entry.From != entry.ColorGroup)
                    brushes.TryAdd(entry.From, income);
            }

            return brushes;
        }

        /// <summary>
        /// Freezing makes the brush read-only, so one instance can be shared by many nodes and
        /// across threads.
        /// </summary>
        private static Brush Freeze(Brush brush)
        {
            brush.Freeze();
            return brush;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
