using System.Text.RegularExpressions;

namespace calraFen.ML;

/// <summary>
/// Turns the raw transfer data into the text used for prediction.
/// </summary>
public static class PredictionText
{
    private const int MaxPurposeLength = 120;

    private static readonly Regex _htmlTagRegex = new(@"<[^>]+>", RegexOptions.IgnoreCase | RegexOptions.Compiled);
    /// <summary>
    /// Only named and decimal entities are matched; a hexadecimal one such as "&amp;#x41;" stays in
    /// the text.
    /// </summary>
    private static readonly Regex _htmlEntityRegex = new(@"&[a-z]+;|&#\d+;", RegexOptions.IgnoreCase | RegexOptions.Compiled);

    /// <summary>
    /// The transfer party as the machine sees it.
    /// </summary>
    /// <remarks>
    /// Kept lower case and free of punctuation, with runs of white space collapsed to one blank.
    /// Repeated words are not collapsed.
    /// </remarks>
    public static string CleanRecipient(string recipient)
    {
        if (string.IsNullOrEmpty(recipient))
            return string.Empty;

        // Every character that is not a letter, digit or white space becomes a blank, e.g.
        // "A.B-Co" gives "a b co". ToLower uses the current culture.
        recipient = Regex.Replace(recipient.ToLower(), @"[^\p{L}\p{N}\s]", " ");
        return Regex.Replace(recipient, @"\s+", " ").Trim();
    }

    /// <summary>
    /// Only the free-text purpose of a transfer.
    /// </summary>
    /// <remarks>
    /// Strips HTML tags and entities, collapses white space and keeps only a short beginning of it.
    /// </remarks>
    public static string CleanPurpose(string purpose)
    {
        if (string.IsNullOrEmpty(purpose))
            return string.Empty;

        // Tags and entities become a blank rather than nothing, so the words on either side stay
        // apart, e.g. "a<br>b" gives "a b".
        purpose = _htmlTagRegex.Replace(purpose, " ");
        purpose = _htmlEntityRegex.Replace(purpose, " ");
        purpose = Regex.Replace(purpose, @"\s+", " ").Trim();

        // Cut after collapsing white space, so the limit counts visible text; the trim can leave
        // fewer than 120 characters.
        if (purpose.Length > MaxPurposeLength)
            purpose = purpose.Substring(0, MaxPurposeLength).Trim();

        return purpose;
    }
}
