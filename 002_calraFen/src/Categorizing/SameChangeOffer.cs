/*
 * Describes one offered category change for a group of entries, and whether that group is large
 * enough to show.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static calraFen.Data;
namespace calraFen.Categorizing;

public sealed record SameChangeOffer(
    string Text,
    IReadOnlyList<EntriesRow> Entries,
    Guid CategoryId,
    Guid ReplacedId,
    string Recipient)
{
    public IReadOnlySet<Guid> EntryIds { get; } = Entries.Select(r => r.ID).ToHashSet();
    public const int ShowFrom = 4;
    /// <summary>
    /// Four entries qualify and three do not.
    /// </summary>
    public bool CanShow => Entries.Count >= ShowFrom;
}
