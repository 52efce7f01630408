/*
 * Holds a statement range as a small dictionary, either a reference or a from/to period.
 * RoutexTicketIssuer.Transactions places it under the ticket's "range" key.
 */
using System.Text.Json;
using Alnerel.Routex.Client.Internal;

namespace Alnerel.Routex.Client.Tickets;

/// <summary>Statement range to retrieve. Create one with <see cref="FromPeriod"/> or <see cref="FromReference"/>.</summary>
public sealed class TransactionsRange
{
    private readonly IReadOnlyDictionary<string, object?> _json;

    private TransactionsRange(IReadOnlyDictionary<string, object?> json) => _json = json;

    public static TransactionsRange FromReference(string reference) =>
        new(new Dictionary<string, object?> { ["reference"] = Guard.NotNull(reference, nameof(reference)) });

    /// <summary>
    /// An omitted end is stored as a null "to" entry, not left out.
    /// </summary>
    public static TransactionsRange FromPeriod(DateTime from, DateTime? to = null) =>
        new(new Dictionary<string, object?> { ["from"] = IsoDate(from), ["to"] = to.HasValue ? IsoDate(to.Value) : null });

    /// <summary>
    /// Keeps only the calendar date and drops the time of day and the DateTimeKind. The invariant
    /// culture fixes the digits and the calendar.
    /// </summary>
    private static string IsoDate(DateTime date) => date.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);

    internal object? ToJson() => _json;
}
