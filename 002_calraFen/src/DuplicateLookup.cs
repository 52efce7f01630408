using System;
using System.Collections.Generic;

namespace calraFen;

/// <summary>
/// Answers "is a record with this date and amount already known?"
/// </summary>
public sealed class DuplicateLookup
{
    private readonly HashSet<(DateTime Date, decimal Value)> _known;

    internal DuplicateLookup(HashSet<(DateTime Date, decimal Value)> known) => _known = known;

    /// <summary>
    /// Time of day is dropped, so stored dates must also be date-only to match.
    /// </summary>
    public bool Contains(DateTime date, decimal amount) => _known.Contains((date.Date, amount));
}
