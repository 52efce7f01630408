/*
 * Builds links into the vendor website and a mailto target for feedback. Links are opened through
 * a delegate that the host can replace. GetURL chooses a path and an optional page fragment for
 * each target, then appends tracking query parameters: campaign source, the caller's medium, the
 * target name, UI language and entry-assembly version. OpenURL runs GetURL and passes its result
 * to OpenUrl.
 */
using System;
using System.Reflection;
using System.Threading;

namespace calraFen
{
    public static class bralevoURLBuilder
    {
        public enum URLTarget
        {
            Home,
            Donate,
            HBCI,
            Alnerel,
            Contact,
            Feedback,
            StorageError,
            TipsAndTricks,
            Changelog,
            Privacy
        }
        public const string WebAppAddress = "https://app.vendor.example/";
        public const string SupportMailAddress = "support@vendor.example";
        public static void OpenURL(URLTarget target, string medium)
        {
            var url = GetURL(target, medium);
            OpenUrl(url);
        }

        /// <summary>
        /// Escaped into the utm_source parameter of every link that GetURL builds.
        /// </summary>
        public static string CampaignSource { get; set; } = "MSIApp";

        /// <summary>
        /// Opener for URLs; defaults to Process.Start with UseShellExecute and can be
        /// replaced by the host.
        /// </summary>
        public static Action<string> OpenUrl { get; set; } = url =>
        {
            // UseShellExecute must be true so that the operating system opens the URL with its
            // default handler; on current .NET, Process.Start fails for a URL without it.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(url) { UseShellExecute = true });
        };

        /// <summary>
        /// Builds the support mailto target with a fixed feedback subject.
        /// </summary>
        public static string FeedbackMail(string program, string version)
        {
            // TrimEnd removes the trailing space left by an empty version, so program "X" with
            // version "" gives the subject "Feedback zu X". EscapeDataString then encodes each
            // space as %20.
            string subject = ("Feedback zu " + program + " " + version).TrimEnd();
            return "mailto:support@vendor.example?subject=" + Uri.EscapeDataString(subject);
        }

        private static string BaseURL = "https://vendor.example/";

        public static string GetURL(URLTarget target, string medium)
        {
            string culture = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;
            string ress = target.ToString();
            string version = Assembly.GetEntryAssembly()?.GetName().Version?.ToString() ?? "";
            // The "de/" prefix is used only for German UI cultures and only by the Contact,
            // Feedback and Donate paths.
            var lang = culture == "de" ? "de/" : "";

            string folder = string.Empty;
            string fragment = string.Empty;
            switch (target)
            {
                case URLTarget.Home:
                    folder = "calrafen/";
                    break;
                case URLTarget.HBCI:
                    folder = "calrafen/bank/";
                    fragment = "#hbci-einrichten";
                    break;
                case URLTarget.Alnerel:
                    folder = "calrafen/bank/";
                    fragment = "#alnerel-einrichten";
                    break;
                case URLTarget.StorageError:
                    folder = "calrafen/help/";
                    fragment = "#was-tun-wenn-windows-das-speichern-blockiert";
                    break;
                case URLTarget.Contact:
                case URLTarget.Feedback:
                    // Both open the unified contact / feedback page.
                    folder = lang + "contact/";
                    break;
                case URLTarget.Donate:
                    folder = lang + "donate/";
                    break;
                case URLTarget.TipsAndTricks:
                    folder = "calrafen/help/";
                    break;
                case URLTarget.Changelog:
                    folder = "calrafen/changelog/";
                    break;
                case URLTarget.Privacy:
                    folder = "calrafen/privacy/";
                    break;
            }
            // The fragment comes after the query. Donate with a German UI and medium "menu" gives
            // "de/donate/?utm_source=MSIApp&utm_medium=menu&utm_campaign=app&utm_content=Donate&lng=de&app_target=Donate&app_version="
            // followed by the version. A null medium becomes an empty value.
            return BaseURL + folder + $"?utm_source={Uri.EscapeDataString(CampaignSource)}"
                + $"&utm_medium={Uri.EscapeDataString(medium ?? "")}"
                + $"&utm_campaign=app&utm_content={Uri.EscapeDataString(ress)}"
                + $"&lng={Uri.EscapeDataString(culture)}&app_target={Uri.EscapeDataString(ress)}&app_version={Uri.EscapeDataString(version)}"
                + fragment;
        }
    }
}
