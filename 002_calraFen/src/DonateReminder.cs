using System;

namespace calraFen;

/// <summary>Decides when the donation reminder is due.</summary>
public static class DonateReminder
{
    /// <summary>The 1900-01-01 sentinel "reminder never shown".</summary>
    public static readonly DateTime NeverShown = new(1900, 1, 1);

    /// <summary>
    /// The reminder is due when donateInfo is set, and more than a month
    /// has passed since it was last shown (or since first use, if never shown).
    /// </summary>
    /// <param name="inUseSince">Lazy: first use is only looked up when no
    /// last shown date exists to compare against.</param>
    public static bool IsDue(bool donateInfo, DateTime lastShown, Func<DateTime> inUseSince, DateTime today)
    {
        if (!donateInfo)
            return false;
        var reference = lastShown == NeverShown ? inUseSince() : lastShown;
        // The comparison is strict, so a reference exactly one month back is not yet due.
        // AddMonths clamps to month end, so short months shift the cutoff.
        return reference < today.AddMonths(-1);
    }
}
