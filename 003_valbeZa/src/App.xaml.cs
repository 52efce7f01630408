using System;
using System.Windows;
using calraFen;
using ControlzEx.Theming;

namespace valbeZa
{
    /// <summary>
    /// Das Programm: seine Ressourcen und sein Design. Es zeigt das Hauptfenster; dessen Konstruktor
    /// richtet alles Weitere ein (Global, Speicherort, Einstellungen).
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// True, wenn das dunkle Design gilt.
        /// </summary>
        public static bool IsDark { get; private set; }

        /// <summary>
        /// Setzt das Design, das die Einstellungen wählen (DarkMode): die Farben des Programms
        /// (Themes/Light.xaml oder Themes/Dark.xaml) und das Design der Ribbon-Steuerelemente.
        /// Vor dem Laden der Einstellungen gilt das helle Design.
        /// </summary>
        public static void ApplyTheme()
        {
            IsDark = Global.Settings?.DarkMode == true;

            var resources = Current.Resources;
            var palette = new ResourceDictionary
            {
                Source = new Uri(IsDark ? "/valbeZa;component/Themes/Dark.xaml" : "/valbeZa;component/Themes/Light.xaml", UriKind.Relative)
            };
            resources.MergedDictionaries[0] = palette;

            ThemeManager.Current.ChangeTheme(Current, IsDark ? "Dark.Blue" : "Light.Blue");
        }

        /// <summary>
        /// Zeigt das Hauptfenster. Das einzige Argument ist "--restart" (RestartApplication,
        /// StorageBootstrap.StartAgain): das Programm, das es übergibt, hat vor dem Neustart schon alles
        /// gespeichert, daher beginnt der Neustart wie jeder andere Start.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            new MainWindow().Show();
        }
    }
}
