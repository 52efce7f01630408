namespace calraFen.Statistics;

/// <summary>
/// The palette charts are drawn with, as plain #rrggbb text.
///
/// <para>
/// Plain text rather than a platform colour type: a view turns the text into
/// its own type where it hands one over.
/// </para>
/// </summary>
public static class ChartColors
{
    public const string Primary = "#3370c7";
    public const string Income = "#2d8949";
    /// <summary>
    /// Expense has the same value as Primary, and ExpenseDark the same as PrimaryDark.
    /// </summary>
    public const string Expense = "#3370c7";
    public const string IncomeLine = "#03642b";
    public const string ExpenseLine = "#0a4ba0";
    public const string Balance = "#da7a3f";
    public const string Highlight = "#1d97a3";
    public const string Other = "#8a909c";

    /// <summary>
    /// Dark-mode counterparts. The two line colours have none.
    /// </summary>
    public const string PrimaryDark = "#70a6f5";
    public const string IncomeDark = "#69c27e";
    public const string ExpenseDark = "#70a6f5";
    public const string BalanceDark = "#f9a870";
    public const string HighlightDark = "#6bc8d3";
    public const string OtherDark = "#7d8494";

    /// <summary>
    /// The colours charts cycle through, one per category.
    /// </summary>
    public static readonly IReadOnlyList<string> Categories = new[]
    {
        "#3370c7", "#bb4e7f", "#2d8949", "#da7a3f", "#1d97a3",
        "#9e8406", "#b15511", "#0a4ba0", "#766202", "#93285c",
        "#06717a", "#03642b",
    };

    /// <summary>The dark-mode counterparts of <see cref="Categories"/>, same count and same order.</summary>
    public static readonly IReadOnlyList<string> CategoriesDark = new[]
    {
        "#70a6f5", "#ea86af", "#69c27e", "#f9a870", "#6bc8d3",
        "#d6bd5c", "#c16d39", "#5086d6", "#9c8520", "#c3608a",
        "#3396a0", "#4c9a5f",
    };

    /// <summary>
    /// The colour for the <paramref name="index"/>-th of several plotted
    /// series; walks <see cref="Categories"/> in order and wraps at its
    /// length.
    /// </summary>
    public static string Category(int index) =>
        Categories[((index % Categories.Count) + Categories.Count) % Categories.Count];

    /// <summary>
    /// Accepts only "#" and six hex digits. Another length or first character throws
    /// ArgumentException, and a non-hex digit makes byte.Parse throw. "#ff0000" gives (255, 0, 0).
    /// </summary>
    public static (byte R, byte G, byte B) Rgb(string hex)
    {
        if (hex.Length != 7 || hex[0] != '#')
            throw new ArgumentException("Expected #rrggbb.", nameof(hex));

        // The hex style takes either case. The invariant culture keeps the result the same on
        // every machine.
        byte Parse(int start) => byte.Parse(
            hex.AsSpan(start, 2),
            System.Globalization.NumberStyles.HexNumber,
            System.Globalization.CultureInfo.InvariantCulture);
        return (Parse(1), Parse(3), Parse(5));
    }
}
