// Stands in for ControlzEx: ControlzEx.Theming.ThemeManager and Theme, the switch between light and dark themes.
using System.Windows;
using System.Windows.Media;

namespace ControlzEx.Theming;

/// <summary>
/// A theme named "BaseColorScheme.ColorScheme" (e.g. "Dark.Blue"): its resources hold the theme brushes
/// under the MahApps.Brushes.* keys.
/// </summary>
public class Theme
{
    public Theme(string baseColorScheme, string colorScheme, Color accent)
    {
        BaseColorScheme = baseColorScheme;
        ColorScheme = colorScheme;
        bool dark = baseColorScheme == ThemeManager.BaseColorDark;
        Resources["MahApps.Brushes.ThemeBackground"] = Frozen(dark ? Color.FromRgb(0x25, 0x25, 0x25) : Colors.White);
        Resources["MahApps.Brushes.ThemeForeground"] = Frozen(dark ? Colors.White : Colors.Black);
        Resources["MahApps.Brushes.Accent"] = Frozen(accent);
    }

    public string Name => BaseColorScheme + "." + ColorScheme;

    public string BaseColorScheme { get; }

    public string ColorScheme { get; }

    public ResourceDictionary Resources { get; } = new();

    static SolidColorBrush Frozen(Color color)
    {
        var brush = new SolidColorBrush(color);
        brush.Freeze();
        return brush;
    }
}

/// <summary>Finds the theme an application shows and changes it.</summary>
public class ThemeManager
{
    internal const string BaseColorLight = "Light";
    internal const string BaseColorDark = "Dark";

    static readonly Dictionary<string, Color> colorSchemes = new(StringComparer.OrdinalIgnoreCase)
    {
        ["Blue"] = Color.FromRgb(0x2B, 0x57, 0x9A),
    };

    readonly List<Theme> themes = new();

    public static ThemeManager Current { get; } = new();

    ThemeManager()
    {
        foreach (var baseColor in new[] { BaseColorLight, BaseColorDark })
            foreach (var scheme in colorSchemes)
                themes.Add(new Theme(baseColor, scheme.Key, scheme.Value));
    }

    /// <summary>The theme whose resources the application holds; null where it holds none.</summary>
    public Theme? DetectTheme(Application app)
    {
        return themes.FirstOrDefault(theme => app.Resources.MergedDictionaries.Contains(theme.Resources));
    }

    /// <summary>Puts the named theme's resources in place of the application's theme; null (and no change) for an unknown name.</summary>
    public Theme? ChangeTheme(Application app, string themeName)
    {
        var theme = themes.FirstOrDefault(t => string.Equals(t.Name, themeName, StringComparison.OrdinalIgnoreCase));
        if (theme == null)
            return null;

        var current = DetectTheme(app);
        if (current != null)
            app.Resources.MergedDictionaries.Remove(current.Resources);
        app.Resources.MergedDictionaries.Add(theme.Resources);
        return theme;
    }
}
