/*
 * Turns the JSON that page scripts return into AmazonOrder records and supplies those scripts.
 * AmazonOrderReader.Read checks the format version, then ReadOrder and ReadItem build each order,
 * using the tolerant ParseAmount, ParseDate and Clean helpers. AmazonOrderScript loads the
 * embedded scripts and injects capped lists of ASINs or order numbers into them.
 * ArticlesWithoutPath and OrdersWithoutPrices pick those lists. ReadCategoryPaths and ReadDetails
 * parse the script results into case-insensitive dictionaries, and WithCategoryPaths and
 * WithDetails apply them as new record copies rather than in place.
 */
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace calraFen.Amazon;

/// <summary>
///   Turns the JSON that the order script returns into <see cref="AmazonOrder"/>s.
/// </summary>
public static class AmazonOrderReader {
    /// <summary>
    /// The "version" property of the input must equal this value; a missing or non-numeric version
    /// counts as 0 and is rejected.
    /// </summary>
    public const int FormatVersion = 1;

    /// <summary>
    ///   Reads the orders of format version <see cref="FormatVersion"/>.
    /// </summary>
    public static IReadOnlyList<AmazonOrder> Read(string json)
    {
        JsonDocument doc;
        // Parse failures are rethrown as FormatException, so callers handle unreadable input and a
        // wrong version as one exception type.
        try {
            doc = JsonDocument.Parse(json);
        } catch (JsonException ex) {
            throw new FormatException("The orders are no valid JSON.", ex);
        }

        // Disposing the document frees its pooled buffers, so no JsonElement may be used
        // afterwards; every order is fully built from strings and numbers before the block ends.
        using (doc) {
            var root = doc.RootElement;

            if (root.ValueKind != JsonValueKind.Object)
                throw new FormatException("The orders are no JSON object.");

            // A version property that is present but not a whole number also ends up as 0.
            var version = root.TryGetProperty("version", out var v) && v.TryGetInt32(out var formatVersion)
                ? formatVersion
                : 0;

            if (version != FormatVersion)
                throw new FormatException(
                    $"The orders have version {version}, this program reads version {FormatVersion}.");

            var orders = new List<AmazonOrder>();

            // A missing or non-array "orders" property gives an empty list rather than an error.
            foreach (var element in Array(root, "orders")) {
                var order = ReadOrder(element);

                // Orders without a number or a readable date are skipped silently, not reported.
                if (order is null)
                    continue;

                orders.Add(order);
            }

            return orders;
        }
    }

    /// <summary>
    /// Returns null when the order number is empty or the date cannot be parsed, which Read uses to
    /// drop the order.
    /// </summary>
    private static AmazonOrder? ReadOrder(JsonElement element)
    {
        var number = Text(element, "orderNumber");
        var date   = ParseDate(Text(element, "date"));

        if (string.IsNullOrEmpty(number) || date is null)
            return null;

        // ReadItem returns null for items without a title and OfType removes those, so a shipment
        // whose items were all rejected is left out entirely.
        var shipments = Array(element, "shipments")
                       .Select(s => new AmazonShipment(
                                   Array(s, "items").Select(ReadItem).OfType<AmazonItem>().ToList()))
                       .Where(s => s.Items.Count > 0)
                       .ToList();

        // Only charges with a positive amount are kept.
        var charges = Array(element, "charges")
                     .Select(c => new
                                  {
                                      Date   = ParseDate(Text(c, "date")),
                                      Amount = ParseAmount(Text(c, "amount"))
                                  })
                     .Where(c => c.Amount is > 0)
                     .Select(c => new AmazonCharge(c.Date, c.Amount!.Value))
                     .ToList();

        // A missing or unreadable total becomes 0m; with no positive charges, EffectiveCharges
        // then yields a single undated charge of 0.
        return new AmazonOrder(number, date.Value, ParseAmount(Text(element, "total")) ?? 0m,
                               shipments, charges);
    }

    private static AmazonItem? ReadItem(JsonElement element)
    {
        var title = Text(element, "title");

        if (string.IsNullOrEmpty(title))
            return null;

        // The quantity falls back to 1 when it is missing, not a number, not a 32-bit integer, or
        // zero or negative; the kind check comes first because TryGetInt32 requires a number
        // element.
        var quantity = element.TryGetProperty("quantity", out var q) &&
                       q.ValueKind == JsonValueKind.Number &&
                       q.TryGetInt32(out var parsed) && parsed > 0
            ? parsed
            : 1;

        // Non-string entries are skipped and each entry is whitespace-normalised; entries that end
        // up empty are dropped, so ["Books", " ", 5] gives ["Books"].
        var path = Array(element, "categoryPath")
                  .Where(p => p.ValueKind == JsonValueKind.String)
                  .Select(p => Clean(p.GetString()))
                  .Where(p => p.Length > 0)
                  .ToList();

        var asin = Text(element, "asin");

        // An empty ASIN becomes null, which ArticlesWithoutPath and WithCategoryPaths treat as
        // having no key to look up; otherwise it is upper-cased.
        return new AmazonItem(title, string.IsNullOrEmpty(asin) ? null : asin.ToUpperInvariant(),
                              ParseAmount(Text(element, "price")), quantity, path);
    }

    // The last separator is the decimal one, any other is a thousands one: 1.234,56 or 1,234.56.
    // A point alone counts as decimal separator only when two digits follow it.

    /// <summary>
    ///   Reads Amazon's sums with thousands separators, either decimal separator, a currency sign and
    ///   surrounding space. Returns <c>null</c> when no sum is in the text.
    /// </summary>
    public static decimal? ParseAmount(string? text) {
        // Null, empty and whitespace-only text return null before any parsing.
        if (string.IsNullOrWhiteSpace(text))
            return null;

        var digits = new StringBuilder();

        // Only digits, both separators and minus signs survive, with U+2212 turned into '-', so
        // "EUR 1.234,56" becomes "1.234,56" and the currency text disappears.
        foreach (var c in text)
            if (char.IsDigit(c) || c is ',' or '.' or '-' or '\u2212')
                digits.Append(c == '\u2212' ? '-' : c);

        // Separators at either end are trimmed, so "5,-" keeps "5,-" but "12,99." becomes "12,99".
        var raw = digits.ToString().Trim('.', ',');

        // Text with separators or signs but no digit, such as "-", has no sum and returns null.
        if (raw.Length == 0 || !raw.Any(char.IsDigit))
            return null;

        var lastComma  = raw.LastIndexOf(',');
        var lastPoint  = raw.LastIndexOf('.');
        // Traces: "1.234,56" has its last comma after the last point, so ',' is decimal;
        // "1,234.56" has a comma before the last point, so '.'; "12.99" has no comma and two
        // digits after the point, so '.'; "1.234" has three, so ',' is chosen and the point is a
        // thousands separator.
        var decimalSep = lastPoint > lastComma && (lastComma >= 0 || raw.Length - lastPoint - 1 == 2)
            ? '.'
            : ',';

        // With ',' as decimal, points are dropped and the comma becomes a point ("1.234,56" to
        // "1234.56"). With '.', commas are dropped ("1,234.56" to "1234.56").
        var normalized = decimalSep == ','
            ? raw.Replace(".", "").Replace(',', '.')
            : raw.Replace(",", "");

        // Thousands separators are not allowed here, so leftovers such as "1.2.34" or a minus in
        // the middle fail to parse and give null instead of a wrong sum.
        return decimal.TryParse(normalized, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint,
                                CultureInfo.InvariantCulture, out var amount)
            ? amount
            : null;
    }

    /// <summary>
    ///   Reads Amazon's dates as they are printed on the German order pages ('26. November 2023'),
    ///   ISO dates and English ones ('February 16, 2023') are accepted as well.
    /// </summary>
    public static DateTime? ParseDate(string? text) {
        // Empty or whitespace text is no date and returns null.
        if (string.IsNullOrWhiteSpace(text))
            return null;

        // Line breaks and non-breaking spaces collapse to single spaces.
        var value = Clean(text);

        // German formats are tried first, so "3.4.2023" reads as 3 April and German month names
        // win. The invariant formats then accept ISO and English month names. The time part is
        // dropped.
        return DateTime.TryParseExact(value, GermanDateFormats, German,
                                      DateTimeStyles.AllowWhiteSpaces, out var date) ||
               DateTime.TryParseExact(value, OtherDateFormats, CultureInfo.InvariantCulture,
                                      DateTimeStyles.AllowWhiteSpaces, out date)
            ? date.Date
            : null;
    }

    /// <summary>
    /// Null becomes an empty string. Non-breaking spaces become spaces, and splitting on whitespace
    /// with RemoveEmptyEntries collapses every run of spaces, tabs or line breaks into one space
    /// and trims both ends.
    /// </summary>
    private static string Clean(string? text) =>
        string.Join(' ', (text ?? "").Replace('\u00A0', ' ')
               .Split(null as char[], StringSplitOptions.RemoveEmptyEntries));

    /// <summary>
    /// Yields null unless the element is an object whose property is a JSON string, so a numeric
    /// "total": 12.5 reads as null; amounts and dates must arrive as strings.
    /// </summary>
    private static string? Text(JsonElement element, string name) =>
        element.ValueKind == JsonValueKind.Object &&
        element.TryGetProperty(name, out var value) &&
        value.ValueKind == JsonValueKind.String
            ? Clean(value.GetString())
            : null;

    /// <summary>
    /// Returns an empty sequence for anything but an array property, so callers can chain LINQ over
    /// optional or malformed arrays without checks.
    /// </summary>
    private static IEnumerable<JsonElement> Array(JsonElement element, string name) =>
        element.ValueKind == JsonValueKind.Object &&
        element.TryGetProperty(name, out var value) &&
        value.ValueKind == JsonValueKind.Array
            ? value.EnumerateArray()
            : Enumerable.Empty<JsonElement>();

    /// <summary>
    /// The German culture provides the month names ("November", "März") for GermanDateFormats.
    /// </summary>
    private static readonly CultureInfo German = CultureInfo.GetCultureInfo("de-DE");

    /// <summary>
    /// The first two formats cover the printed order-page form with and without the dot after the
    /// day; the last two cover numeric dates.
    /// </summary>
    private static readonly string[] GermanDateFormats = ["d. MMMM yyyy", "d MMMM yyyy", "d.M.yyyy", "dd.MM.yyyy"];

    /// <summary>
    /// "d MMMM yyyy" appears here as well so that English month names like "16 February 2023" parse
    /// with the invariant culture.
    /// </summary>
    private static readonly string[] OtherDateFormats = ["yyyy-MM-dd", "MMMM d, yyyy", "d MMMM yyyy"];
}

/// <summary>
///   The JavaScript that walks Amazon's pages in the account's own session, plus the conversion of its
///   JSON results into <see cref="AmazonOrder"/>s.
/// </summary>
public static class AmazonOrderScript {
    /// <summary>The page with the last three months of orders.</summary>
    public const string OrdersUrl = "https://www.amazon.de/your-orders/orders?timeFilter=months-3";

    /// <summary>
    /// CategoryScript sends only the first 40 ASINs it is given; the rest are not included in that
    /// script.
    /// </summary>
    public const int MaxArticlesPerRun = 40;
    /// <summary>
    /// DetailsScript sends only the first 20 order numbers it is given.
    /// </summary>
    public const int MaxOrdersPerRun = 20;

    /// <summary>The order history of one calendar year, or the last three months without a year.</summary>
    public static string OrdersUrlOf(int? year) =>
        year is { } y ? $"https://www.amazon.de/your-orders/orders?timeFilter=year-{y}" : OrdersUrl;

    /// <summary>
    /// The resource is read from the assembly on each access; nothing is cached.
    /// </summary>
    public static string Text => Resource("calraFen.Amazon.AmazonOrderScript.js");

    /// <summary>
    /// The placeholder is replaced by a JSON array literal of the ASINs, such as ["A1","B2"], which
    /// the serializer quotes and escapes.
    /// </summary>
    public static string CategoryScript(IEnumerable<string> asins) =>
        Resource("calraFen.Amazon.AmazonCategoryScript.js")
           .Replace("__ASINS__",
                    System.Text.Json.JsonSerializer.Serialize(asins.Take(MaxArticlesPerRun).ToArray()));

    /// <summary>
    ///   The orders with more than one item of which at least one lacks a price.
    /// </summary>
    public static System.Collections.Generic.IReadOnlyList<string> OrdersWithoutPrices(
        System.Collections.Generic.IEnumerable<AmazonOrder> orders) =>
        orders.Where(o => o.Items.Count() > 1 &&
                          o.Items.Any(i => i.Price is null))
              .Select(o => o.OrderNumber)
              .ToList();

    public static string DetailsScript(IEnumerable<string> orderNumbers) =>
        Resource("calraFen.Amazon.AmazonDetailsScript.js")
           .Replace("__ORDERS__",
                    System.Text.Json.JsonSerializer.Serialize(orderNumbers.Take(MaxOrdersPerRun).ToArray()));

    /// <summary>
    ///   Reads what <see cref="DetailsScript"/> returned. Orders with an item without a price are left out
    ///   entirely, such an order then keeps the shipments of its own page.
    /// </summary>
    public static System.Collections.Generic.IReadOnlyDictionary<string,
        System.Collections.Generic.IReadOnlyList<AmazonShipment>> ReadDetails(string json) {
        // Keys compare case-insensitively, so lookups by OrderNumber succeed regardless of the
        // case the script used.
        var result = new System.Collections.Generic.Dictionary<string,
                        System.Collections.Generic.IReadOnlyList<AmazonShipment>>(
                        StringComparer.OrdinalIgnoreCase);

        // Invalid JSON yields an empty dictionary instead of an exception, unlike
        // AmazonOrderReader.Read.
        try {
            using var doc  = System.Text.Json.JsonDocument.Parse(json);
            // Accepts the result both bare and inside a { "result": { "value": ... } } wrapper.
            var       root = Unwrap(doc.RootElement);

            if (root.ValueKind != System.Text.Json.JsonValueKind.Object)
                return result;

            // Each property name is taken as an order number; its value is an array of shipments,
            // each an array of item objects. Other shapes are skipped.
            foreach (var property in root.EnumerateObject()) {
                if (property.Value.ValueKind != System.Text.Json.JsonValueKind.Array)
                    continue;

                var shipments = new System.Collections.Generic.List<AmazonShipment>();
                // Tracks whether every titled item of this order had a readable price.
                var complete = true;

                foreach (var shipment in property.Value.EnumerateArray()
                                                 .Where(s => s.ValueKind ==
                                                                 System.Text.Json.JsonValueKind.Array)) {
                    var items = new System.Collections.Generic.List<AmazonItem>();

                    foreach (var element in shipment.EnumerateArray()
                                                    .Where(e => e.ValueKind ==
                                                                    System.Text.Json.JsonValueKind.Object)) {
                        var title = Field(element, "title");
                        var price = AmazonOrderReader.ParseAmount(Field(element, "price"));

                        var quantity = element.TryGetProperty("quantity", out var q) &&
                                       q.TryGetInt32(out var parsed) && parsed > 0
                            ? parsed
                            : 1;

                        var asin = Field(element, "asin");

                        // Titleless items are skipped before the price check, so a titleless item
                        // without a price does not exclude the order.
                        if (title.Length == 0)
                            continue;

                        // A single item without a price keeps the whole order out of the result.
                        complete &= price.HasValue;

                        // Items read here carry an empty category path. Because WithDetails
                        // replaces shipments wholesale, running it after WithCategoryPaths
                        // discards the paths of the affected orders.
                        items.Add(new AmazonItem(title, asin.Length == 0 ? null : asin.ToUpperInvariant(), price,
                                                 quantity, []));
                    }

                    if (items.Count > 0)
                        shipments.Add(new AmazonShipment(items));
                }

                // A repeated property name overwrites the earlier entry through the indexer.
                if (complete && shipments.Count > 0)
                    result[property.Name] = shipments;
            }
        } catch (System.Text.Json.JsonException) {
        }

        return result;
    }

    /// <summary>
    ///   Replaces the shipments of the orders that <see cref="ReadDetails"/> returned, in memory only.
    /// </summary>
    public static System.Collections.Generic.IReadOnlyList<AmazonOrder> WithDetails(
        System.Collections.Generic.IEnumerable<AmazonOrder> orders,
        System.Collections.Generic.IReadOnlyDictionary<string,
            System.Collections.Generic.IReadOnlyList<AmazonShipment>> details) =>
        orders.Select(o => details.TryGetValue(o.OrderNumber, out var shipments)
                               ? o with { Shipments = shipments }
                               : o)
              .ToList();

    /// <summary>
    /// Unlike Text, a missing or non-string value gives "" rather than null, and only the ends are
    /// trimmed; inner whitespace stays.
    /// </summary>
    private static string Field(System.Text.Json.JsonElement element, string name) =>
        element.TryGetProperty(name, out var value) &&
        value.ValueKind == System.Text.Json.JsonValueKind.String
            ? value.GetString()!.Trim()
            : "";

    // A value wrapped as `{ "result": { "value": ... } }` is unwrapped, anything else is returned as it is.
    private static System.Text.Json.JsonElement Unwrap(System.Text.Json.JsonElement value) =>
        value.ValueKind == System.Text.Json.JsonValueKind.Object &&
        value.TryGetProperty("result", out var result) &&
        result.ValueKind == System.Text.Json.JsonValueKind.Object &&
        result.TryGetProperty("value", out var inner)
            ? inner
            : value;

    /// <summary>
    ///   Reads what <see cref="CategoryScript"/> returned. Entries that are not strings or empty are left out,
    ///   as are empty paths.
    /// </summary>
    public static System.Collections.Generic.IReadOnlyDictionary<string,
        System.Collections.Generic.IReadOnlyList<string>> ReadCategoryPaths(string json) {
        // Keys are ASINs, compared without regard to case, matching the upper-cased ASINs on
        // items.
        var result = new System.Collections.Generic.Dictionary<string,
                         System.Collections.Generic.IReadOnlyList<string>>(StringComparer.OrdinalIgnoreCase);

        try {
            using var doc  = System.Text.Json.JsonDocument.Parse(json);
            // Handles the same optional result/value wrapper as ReadDetails; invalid JSON again
            // gives an empty dictionary.
            var       root = Unwrap(doc.RootElement);

            if (root.ValueKind != System.Text.Json.JsonValueKind.Object)
                return result;

            foreach (var property in root.EnumerateObject()) {
                if (property.Value.ValueKind != System.Text.Json.JsonValueKind.Array)
                    continue;

                var path = property.Value.EnumerateArray()
                                  .Where(p => p.ValueKind == System.Text.Json.JsonValueKind.String)
                                  .Select(p => p.GetString()!.Trim())
                                  .Where(p => p.Length > 0)
                                  .ToList();

                // ASINs whose path is empty are not stored, so those items keep no path and
                // ArticlesWithoutPath lists them again.
                if (path.Count > 0)
                    result[property.Name] = path;
            }
        } catch (System.Text.Json.JsonException) {
        }

        return result;
    }

    /// <summary>
    ///   The distinct ASINs of the items that have no category path yet.
    /// </summary>
    public static System.Collections.Generic.IReadOnlyList<string> ArticlesWithoutPath(
        System.Collections.Generic.IEnumerable<AmazonOrder> orders) =>
        orders.SelectMany(o => o.Items)
              .Where(i => i.CategoryPath.Count == 0 && !string.IsNullOrEmpty(i.Asin))
              .Select(i => i.Asin!)
              .Distinct(StringComparer.OrdinalIgnoreCase)
              .ToList();

    /// <summary>Applies the paths to the items that have none yet, in memory only.</summary>
    public static System.Collections.Generic.IReadOnlyList<AmazonOrder> WithCategoryPaths(
        System.Collections.Generic.IEnumerable<AmazonOrder> orders,
        System.Collections.Generic.IReadOnlyDictionary<string,
            System.Collections.Generic.IReadOnlyList<string>> paths) =>
        orders.Select(o => o with {
                          Shipments = o.Shipments.Select(s => s with {
                                             Items = s.Items.Select(i => i.CategoryPath.Count == 0 &&
                                                                         i.Asin is not null &&
                                                                         paths.TryGetValue(i.Asin,
                                                                          out var path)
                                                         ? i with { CategoryPath = path }
                                                         : i)
                                                     .ToList()
                                         })
                                      .ToList()
                      })
              .ToList();

    /// <summary>The scripts are embedded resources of the assembly.</summary>
    private static string Resource(string name) {
        // A missing embedded resource throws with its name, rather than returning an empty script.
        using var stream = typeof(AmazonOrderScript).Assembly.GetManifestResourceStream(name)
                           ?? throw new InvalidOperationException("A script that reads Amazon's pages is missing: " + name);

        // StreamReader detects a byte-order mark and otherwise reads UTF-8.
        using var reader = new StreamReader(stream);
        return reader.ReadToEnd();
    }

    /// <summary>
    /// Only absolute https URLs whose host is amazon.de or a subdomain of it pass; "evilamazon.de"
    /// fails because the suffix check includes the leading dot.
    /// </summary>
    public static bool IsAmazonPage(string url) =>
        Uri.TryCreate(url, UriKind.Absolute, out var uri) &&
        uri.Scheme == Uri.UriSchemeHttps &&
        (uri.Host.Equals("amazon.de", StringComparison.OrdinalIgnoreCase) ||
         uri.Host.EndsWith(".amazon.de", StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// Sign-in pages are amazon.de pages whose path starts with "/ap/", compared without regard to
    /// case.
    /// </summary>
    public static bool IsSignInPage(string url) =>
        IsAmazonPage(url) && new Uri(url).AbsolutePath.StartsWith("/ap/", StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// Returns the "next" URL only when it is an Amazon page by IsAmazonPage; any other link, a
    /// missing value or invalid JSON gives null.
    /// </summary>
    public static string? ReadNextPage(string json) {
        try {
            using var doc = System.Text.Json.JsonDocument.Parse(json);

            return doc.RootElement.ValueKind == System.Text.Json.JsonValueKind.Object &&
                   doc.RootElement.TryGetProperty("next", out var next) &&
                   next.ValueKind == System.Text.Json.JsonValueKind.String &&
                   IsAmazonPage(next.GetString()!)
                ? next.GetString()
                : null;
        } catch (System.Text.Json.JsonException) {
            return null;
        }
    }

    /// <summary>
    /// The count must be a JSON number that fits in an int; a string such as "12" or invalid JSON
    /// gives null.
    /// </summary>
    public static int? ReadOrderCount(string json) {
        try {
            using var doc = System.Text.Json.JsonDocument.Parse(json);

            return doc.RootElement.ValueKind == System.Text.Json.JsonValueKind.Object &&
                   doc.RootElement.TryGetProperty("count", out var value) &&
                   value.ValueKind == System.Text.Json.JsonValueKind.Number &&
                   value.TryGetInt32(out var count)
                ? count
                : null;
        } catch (System.Text.Json.JsonException) {
            return null;
        }
    }

    /// <summary>
    /// Delegates to AmazonOrderReader, so the version check and FormatException on bad input apply
    /// here too.
    /// </summary>
    public static IReadOnlyList<AmazonOrder> Read(string json) => AmazonOrderReader.Read(json);
}
