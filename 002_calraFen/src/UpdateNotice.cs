namespace calraFen;

/// <summary>
/// Decides whether a newer version announced by the release server is worth
/// offering, and when the next check is due.
/// </summary>
public static class UpdateNotice
{
    /// <summary>A week at least separates any two checks the program makes of its own accord.</summary>
    public static readonly TimeSpan CheckInterval = TimeSpan.FromDays(7);

    /// <summary>Whether enough time has passed since the last check that another is due — a clock moved back also counts, rather than pausing the checking indefinitely.</summary>
    public static bool IsCheckDue(DateTime lastCheck, DateTime now)
        => lastCheck > now || now - lastCheck >= CheckInterval;

    /// <summary>Whether the available version is strictly later than the running one.</summary>
    public static bool IsNewer(string available, Version running)
        => Version.TryParse(available, out var version) && version > running;

    /// <summary>
    /// The link to offer, or none should it name anything but a web page — the
    /// server is taken on its word for nothing, since opening any other kind of link
    /// could run something of the machine's own.
    /// </summary>
    public static string? DownloadLink(string? link)
    {
        // Null when the link is missing, relative, or of any scheme but http or https. Uri reports
        // the scheme in lower case, so "HTTPS:" passes.
        if (!Uri.TryCreate(link, UriKind.Absolute, out var uri)
            || uri.Scheme != Uri.UriSchemeHttps && uri.Scheme != Uri.UriSchemeHttp)
            return null;
        // The parsed, normalised form is offered rather than the server's own text.
        return uri.AbsoluteUri;
    }
}
