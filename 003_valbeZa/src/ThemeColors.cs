/*
 * Reads colours from the application's resources by key and returns a given fallback when the key
 * is missing or its resource is not a SolidColorBrush. Each property looks the colour up again on
 * every access, so a changed theme is picked up without a cache.
 */
using System.Windows;
using System.Windows.Media;

namespace valbeZa
{
    /// <summary>
    /// Farben aus dem aktuellen Theme lesen, mit Ersatzfarbe, falls die Ressource fehlt.
    /// </summary>
    internal static class ThemeColors
    {
        public static Color Get(string resourceKey, Color fallback)
        {
            // The "as" cast yields null for other brush types, so a gradient brush under the key
            // also gives the fallback.
            var brush = Application.Current.TryFindResource(resourceKey) as SolidColorBrush;
            if (brush == null)
                return fallback;
            return brush.Color;
        }

        public static Color WindowText => Get("AppListForeground", SystemColors.WindowTextColor);

        public static Color TabAccent => Get("AppTabAccent", Color.FromRgb(51, 112, 199));

        public static Color CategoryExpense => Get("AppCategoryExpense", Colors.Red);

        public static Color CategoryIncome => Get("AppCategoryIncome", Colors.Green);
    }
}
