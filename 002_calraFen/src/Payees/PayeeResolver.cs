using System.Collections.Concurrent;
using System.Globalization;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace calraFen.Payees;

public static partial class PayeeResolver
{
    /// <summary>
    /// Milliseconds per match; a longer match throws RegexMatchTimeoutException, which nothing in
    /// this class catches.
    /// </summary>
    private const int RegexTimeout = 100;

    private const RegexOptions Options =
        RegexOptions.IgnoreCase | RegexOptions.CultureInvariant;

    /// <summary>
    /// Plain keys come from Words, which never keeps an "@", so a marked key cannot collide with
    /// one.
    /// </summary>
    private const string ChainKeyMark = "@";

    /// <summary>
    /// Once the cache passes this many entries it is emptied whole, not trimmed.
    /// </summary>
    private const int MaxKnownTexts = 50000;

    // ── Patterns ──

    [GeneratedRegex(@"(?<!\p{L})(?:paypal|klarna|stripe|mollie)(?!\p{L})",
        RegexOptions.IgnoreCase | RegexOptions.CultureInvariant,
        matchTimeoutMilliseconds: RegexTimeout)]
    private static partial Regex PaymentService();

    /// <summary>
    /// The shop after a "karte" stamp of four and two digits, up to "//" or the end.
    /// </summary>
    [GeneratedRegex(@"karte\d*\s+\d{4}-\d{2}\s+(\p{L}.{1,80}?)\s*(?://|$)",
        RegexOptions.IgnoreCase | RegexOptions.CultureInvariant,
        matchTimeoutMilliseconds: RegexTimeout)]
    private static partial Regex CardInPurpose();

    [GeneratedRegex(@"^(?:pp\.\d+\.pp/\.|(?:paypal|klarna|crv|sumup|sq|zettle|izettle|sp)\s*\*|(?:sumup|zettle|izettle)\s*[.*][\s.*]*)\s*",
        RegexOptions.IgnoreCase | RegexOptions.CultureInvariant,
        matchTimeoutMilliseconds: RegexTimeout)]
    private static partial Regex Prefix();

    [GeneratedRegex(@"(?:ihr\s+einkauf\s+bei|purchase\s+at|einkauf\s+bei|zahlung\s+an)\s+(.+)$",
        RegexOptions.IgnoreCase | RegexOptions.CultureInvariant,
        matchTimeoutMilliseconds: RegexTimeout)]
    private static partial Regex Purchase();

    [GeneratedRegex(@"/\.\s*([^,;/]{2,120})\s*,\s*ihr\s+einkauf\s+bei",
        RegexOptions.IgnoreCase | RegexOptions.CultureInvariant,
        matchTimeoutMilliseconds: RegexTimeout)]
    private static partial Regex PayPalBefore();

    /// <summary>
    /// The lookbehind stops a clock glued to a "T", a digit or a colon (an ISO timestamp, a longer
    /// number) from counting; the name runs to a backslash or the end.
    /// </summary>
    [GeneratedRegex(@"(?<![T\d:])\d{1,2}:\d{2}(?::\d{2})?\s+(\p{L}.{2,59}?)(?:\\|$)",
        RegexOptions.IgnoreCase | RegexOptions.CultureInvariant,
        matchTimeoutMilliseconds: RegexTimeout)]
    private static partial Regex CardTime();

    /// <summary>
    /// Everything before the first "//", two to 80 characters.
    /// </summary>
    [GeneratedRegex(@"^(.{2,80}?)\s*//",
        RegexOptions.IgnoreCase | RegexOptions.CultureInvariant,
        matchTimeoutMilliseconds: RegexTimeout)]
    private static partial Regex CardShop();

    /// <summary>
    /// A name before a slash that a letter follows, as in "REWE/Berlin".
    /// </summary>
    [GeneratedRegex(@"^([^/]{2,80}?)\s*/\s*\p{L}",
        RegexOptions.IgnoreCase | RegexOptions.CultureInvariant,
        matchTimeoutMilliseconds: RegexTimeout)]
    private static partial Regex CardPlace();

    /// <summary>
    /// A dotted first token before a slash, as in "AMAZON.DE/", marks a card shop even without a
    /// card purpose.
    /// </summary>
    [GeneratedRegex(@"^[^\s/]*\.[^\s/]*/",
        RegexOptions.IgnoreCase | RegexOptions.CultureInvariant,
        matchTimeoutMilliseconds: RegexTimeout)]
    private static partial Regex DottedCardShop();

    /// <summary>
    /// "REWE.MARKT" becomes "REWE MARKT" while "AMAZON.DE" keeps its dot.
    /// </summary>
    [GeneratedRegex(@"\.(?!(?:de|com|net|org|eu|at|ch)\b)",
        RegexOptions.IgnoreCase | RegexOptions.CultureInvariant,
        matchTimeoutMilliseconds: RegexTimeout)]
    private static partial Regex DotNotInAddress();

    [GeneratedRegex(@"(?<=\p{L})\.s(?=[\s.]|$)",
        RegexOptions.IgnoreCase | RegexOptions.CultureInvariant,
        matchTimeoutMilliseconds: RegexTimeout)]
    private static partial Regex CardApostrophe();

    [GeneratedRegex(@"debitkarten|debitk\.|\bkarte\d\s+\d{4}-\d{2}\b|kartenzahlung|kartenumsatz|girocard|ec-pos|\bvisa\b|mastercard",
        RegexOptions.IgnoreCase | RegexOptions.CultureInvariant,
        matchTimeoutMilliseconds: RegexTimeout)]
    private static partial Regex CardPurpose();

    /// <summary>
    /// Cuts from the first street, postcode or house number to the end: "Muster GmbH, Hauptstr. 5,
    /// 12345 Berlin" leaves "Muster GmbH".
    /// </summary>
    [GeneratedRegex(@"(?:[\s,]+(?:\p{L}[\p{L}\-]*(?:str\.?|straße|strasse|allee|weg|platz|ring|gasse)\s*\d+\w*|\p{L}[\p{L}\-]*\s(?:str\.|straße|strasse)\s*\d+\w*|\d{5}\s+\p{L}|\d+(?:-\d+)?\s+(?:boulevard|avenue|rue|via)\s)|,\s*\d{4}\s+\p{L}).*$",
        RegexOptions.IgnoreCase | RegexOptions.CultureInvariant,
        matchTimeoutMilliseconds: RegexTimeout)]
    private static partial Regex Address();

    /// <summary>
    /// Four letters must come before it, so a bare "gmbh" is left for NoiseWords.
    /// </summary>
    [GeneratedRegex(@"(?<=\p{L}{4})(?:gmbh|gmb)$",
        RegexOptions.IgnoreCase | RegexOptions.CultureInvariant,
        matchTimeoutMilliseconds: RegexTimeout)]
    private static partial Regex GluedLegalForm();

    /// <summary>
    /// Only exactly two words around one comma are swapped.
    /// </summary>
    [GeneratedRegex(@"^(\p{L}[\p{L}\-]+),\s*(\p{L}[\p{L}\-]+)$",
        RegexOptions.IgnoreCase | RegexOptions.CultureInvariant,
        matchTimeoutMilliseconds: RegexTimeout)]
    private static partial Regex LastNameFirst();

    /// <summary>
    /// An optional dotted code after "ABWA+" is skipped; the name ends at a slash, the next SEPA
    /// tag or the end.
    /// </summary>
    [GeneratedRegex(@"ABWA\+(?:[A-Z0-9]*\.)?([^/\n]{2,80}?)\s*(?:/|(?:EREF|MREF|CRED|SVWZ|KREF|ABWE|IBAN|BIC)\+|$)",
        RegexOptions.IgnoreCase | RegexOptions.CultureInvariant,
        matchTimeoutMilliseconds: RegexTimeout)]
    private static partial Regex Abwa();

    [GeneratedRegex(@"\s*awv-?meldepflicht.*$|^vielen[\s.]+dank[\W_]*(?:ihr|ihre|ihr\s+team)?[\s.]*",
        RegexOptions.IgnoreCase | RegexOptions.CultureInvariant,
        matchTimeoutMilliseconds: RegexTimeout)]
    private static partial Regex Additions();

    /// <summary>
    /// Needs two or more digits, so "Kiosk 7" keeps its number.
    /// </summary>
    [GeneratedRegex(@"[\s\-.]+\d{2,}\S*$",
        RegexOptions.IgnoreCase | RegexOptions.CultureInvariant,
        matchTimeoutMilliseconds: RegexTimeout)]
    private static partial Regex TrailingNumber();

    [GeneratedRegex(@"\s+",
        RegexOptions.CultureInvariant, matchTimeoutMilliseconds: RegexTimeout)]
    private static partial Regex Spaces();

    /// <summary>
    /// "&amp;", "+" and apostrophes survive, so "H&amp;M" stays one word.
    /// </summary>
    [GeneratedRegex(@"[^\p{L}\p{N}&+']+",
        RegexOptions.CultureInvariant, matchTimeoutMilliseconds: RegexTimeout)]
    private static partial Regex NotWordChar();

    // ── Vocabulary ──

    private static readonly string[] CardProcessors =
    [
        "landesbank hessen-thuringen", "landesbank hessen-thueringen",
        "landesbank hessen-thüringen", "adyen", "nexi", "wirecard", "payone", "fiserv",
        "worldline", "concardis", "computop", "unzer", "sumup", "zettle", "square",
        "viva wallet", "payu",
    ];

    /// <summary>Words that accompany a surname in a shop's name.</summary>
    private static readonly Dictionary<string, string[]> SurnameAliases =
        new(StringComparer.Ordinal) { ["muller"] = ["drogerie", "drogeriemarkt"] };

    /// <summary>
    /// What chains call themselves and their stations, never part of the name.
    /// </summary>

    private static readonly HashSet<string> ChainWords = new(StringComparer.Ordinal)
    {
        // Shop, trade and web words, and mottos such as "sagt danke".
        "markt", "supermarkt", "sagt", "danke", "dankt", "online", "onlineshop", "shop", "store", "stores", "de", "com", "net", "eu", "europe",
        "services", "service", "payments", "payment", "mktp", "marketplace", "digital", "retail",
        "vertrieb", "vertriebs", "handel", "handels", "warenhaus", "lebensmittel", "versand",
        "station", "tankstelle", "center",

        // Branches, regions, sectors and countries.
        "sb", "drogerie", "drogeriemarkt", "express", "mobile", "mobilfunk", "telecom",
        "telekom", "international", "holding", "group", "gruppe", "sud", "nord", "ost",
        "west", "discount", "marken", "dienstleistung", "dienstleistungs", "dienstleistungen",
        "oil", "ab", "bill", "svcs", "media", "finance", "marktplatz", "commerce", "company",
        "unlimited", "uk", "baumarkt", "mobel", "mobelhaus", "einrichtungshaus", "ireland", "irland", "luxembourg", "luxemburg", "netherlands", "nederland",
    };

    /// <summary>
    /// Matched against raw, unfolded words without regard to case, so umlaut and transcribed
    /// spellings are both listed.
    /// </summary>
    private static readonly HashSet<string> PurposeStops =
        new(StringComparer.OrdinalIgnoreCase)
    {
        "kdnr", "kd-nr", "kundennr", "kundennummer", "rgnr", "rg-nr", "rechnung", "rechnungsnr",
        "ref", "eref", "mref", "vertrag", "vertragsnr", "auftrag", "bestellung", "order",
        "entgelt", "gebuehr", "gebühr", "zahlung", "kartenzahlung", "lastschrift", "gutschrift",
        "ueberweisung", "überweisung", "einkauf", "vielen", "dank", "danke", "fuer", "für",
        "ihr", "ihre", "ihren", "ihrem", "thank", "thanks", "bestellnummer", "bestellnr",
    };

    /// <summary>
    /// Matched against folded keys, so entries are written folded ("uberweisung").
    /// </summary>
    private static readonly string[] BankPhrases =
    [
        "visa", "mastercard", "debitkartenumsatz", "kartenzahlung", "kartenumsatz",
        "lastschrift", "girocard", "ec pos", "sepa", "gutschrift", "uberweisung",
        "dauerauftrag", "zahlung", "einkauf",
    ];

    /// <summary>
    /// Dropped only from the end of card keys.
    /// </summary>
    private static readonly HashSet<string> Countries = new(StringComparer.Ordinal)
        { "de", "at", "ch", "it", "nl", "lu", "fr", "es" };

    /// <summary>
    /// Folded spellings. A key that is only a place names nobody.
    /// </summary>
    private static readonly HashSet<string> Places = new(StringComparer.Ordinal)
    {
        "berlin", "hamburg", "munchen", "koln", "frankfurt", "stuttgart", "dusseldorf", "leipzig",
        "dortmund", "bremen", "dresden", "hannover", "nurnberg", "duisburg", "bochum", "wuppertal",
        "bielefeld", "bonn", "munster", "mannheim", "karlsruhe", "augsburg", "wiesbaden", "aachen",
        "freiburg", "mainz", "regensburg", "wien", "zurich", "deutschland", "germany",
    };

    /// <summary>
    /// Folded single tokens. Names split at every dot and space, so "S.à r.l." arrives as "s", "a",
    /// "r", "l" and "e.K." as "e", "k"; hence the single letters.
    /// </summary>
    private static readonly HashSet<string> NoiseWords = new(StringComparer.Ordinal)
    {
        "gmbh", "gmb", "mbh", "ag", "se", "kg", "kgaa", "ug", "ohg", "gbr", "ek", "e", "k", "ev", "v", "eg",
        "co", "haftungsbeschrankt", "aktiengesellschaft", "kommanditgesellschaft",
        "sarl", "s", "a", "r", "l", "sa", "sca", "cie", "et", "&", "+", "die", "der", "das",
        "vvag", "nv", "bv", "ltd", "limited", "inc", "llc", "plc", "zw", "zwnl", "fil", "filiale", "nl", "niederlassung",
    };

    /// <summary>
    /// Keys are uppercase without dots, as Capitalize looks them up.
    /// </summary>
    private static readonly Dictionary<string, string> LegalForms =
        new(StringComparer.Ordinal)
        {
            ["AG"] = "AG", ["GMBH"] = "GmbH", ["SE"] = "SE", ["KG"] = "KG", ["UG"] = "UG",
            ["OHG"] = "OHG", ["NV"] = "N.V.", ["AB"] = "AB", ["SARL"] = "S.à r.l.", ["SCA"] = "S.C.A.",
            ["SA"] = "S.A.",
        };

    /// <summary>
    /// Dropped from the end of any key of more than one word.
    /// </summary>
    private static readonly HashSet<string> WebEndings = new(StringComparer.Ordinal)
        { "de", "com", "net", "org", "eu", "io" };

    // ── Aliases ──

    private sealed record Alias(string Name, string[] Patterns);

    /// <summary>
    /// Must stay lazy: static initializers run in text order, so an eager load would set
    /// _longestAlias before its own initializer resets it to 1.
    /// </summary>
    private static readonly Lazy<Dictionary<string, string>> Aliases = new(LoadAliases);

    internal static IReadOnlyDictionary<string, string> AliasPatterns => Aliases.Value;

    private static Dictionary<string, string> LoadAliases()
    {
        using var stream = typeof(PayeeResolver).Assembly
            .GetManifestResourceStream("calraFen.Payees.PayeeAliases.json")!;

        // A JSON "null" yields an empty map.
        var list = JsonSerializer.Deserialize<List<Alias>>(stream) ?? [];

        var map = new Dictionary<string, string>(StringComparer.Ordinal);

        // Keys built with KeyOf, so a pattern meets the booking text however it is spelled.
        foreach (var alias in list)
        {
            foreach (var pattern in alias.Patterns)
            {
                var key = KeyOf(pattern);
                // Meaningful words, single letters included; "Rewe 1234" counts two but keys as
                // "rewe", so the check below skips it.
                var words = Words(pattern).Count(w => !NoiseWords.Contains(w) || (w.Length == 1 && char.IsLetter(w[0])));
                // The first alias to claim a key keeps it; a key that is one lone chain word is
                // never an alias.
                if (key.Length == 0 || map.ContainsKey(key) || ChainWords.Contains(key))
                    continue;

                // A pattern whose key lost more than its noise words would be too broad.
                if (key.Count(c => c == ' ') + 1 < words)
                    continue;

                map[key] = alias.Name;
                // Longest alias key in words; only set once Aliases.Value has been read.
                _longestAlias = Math.Max(_longestAlias, key.Count(c => c == ' ') + 1);
            }
        }

        return map;
    }

    private static int _longestAlias = 1;

    /// <summary>
    /// Misses are cached as null too, so a text naming nobody is not cleaned again.
    /// </summary>
    private static readonly ConcurrentDictionary<(string Text, string Source), PayeeCandidate?>
        Known = new();

    /// <summary>
    /// Resolve the Payee from the booking's recipient and purpose; null when neither names someone.
    /// The source tells which field spoke.
    /// </summary>
    public static PayeeCandidate? Resolve(string? recipient, string? purpose, decimal value)
    {
        // Null and blank become "", so nothing below sees null.
        recipient = Normalize(recipient);
        purpose = Normalize(purpose);
        // Lowercased so a matched service reads exactly "paypal", "klarna", "stripe" or "mollie",
        // as FromPurpose and NamedAfter compare, and so the ordinal ContainsWord finds
        // CardProcessors.
        var lower = recipient.ToLowerInvariant();

        // A "//" in the recipient puts the shop before it, ahead of every other source.
        var shop = CardShop().Match(recipient);
        if (shop.Success && FromText(ShopOfCard(shop.Groups[1].Value), "recipient", card: true) is { } byCard)
            return byCard;

        // Only outgoing money; credits are checked for refunds instead.
        if (value < 0)
        {
            // PayPal, Klarna, Mollie, Stripe: the name sits beside the service.
            var service = PaymentService().Match(lower).Value is { Length: > 0 } found ? found : null;
            // A "PayPal *shop" style recipient names the shop itself and is left to the steps
            // below.
            if (service is not null && !Prefix().IsMatch(recipient))
            {
                var named = FromPurpose(purpose, service);
                // With no merchant in the purpose, the key carries the purpose words: recipient
                // "PayPal", purpose "Abo 7" keys as "paypal · abo 7", so unrelated payments
                // through the service stay apart.
                return named is not null && Named(named, "purpose") is { } byPurpose
                    ? byPurpose
                    : WithPurpose(recipient, purpose);
            }

            // A card processor is only the tenant of the receipt; the shop is in the purpose.
            if (CardProcessors.Any(processor => ContainsWord(lower, processor)) && !Prefix().IsMatch(recipient))
            {
                var named = FromPurpose(purpose, null);
                return named is not null && Named(named, "purpose", card: true) is { } byPurpose
                    ? byPurpose
                    : WithPurpose(recipient, purpose);
            }
        }

        // A refund from PayPal, Klarna, Mollie or Stripe is sent by the service, so
        // its name in the purpose is who paid — the credit names nobody otherwise.
        else if (Refund().IsMatch(purpose))
        {
            var service = PaymentService().Match(lower);
            if (service?.Success == true && !Prefix().IsMatch(recipient))
            {
                var named = FromPurpose(purpose, service.Value);
                if (named is not null && Named(named, "purpose") is { } byPurpose)
                    return byPurpose;
            }
        }

        // A card payment is told by its purpose: "Debitk.", "Kartenzahlung", "girocard" and the like.
        var card = CardPurpose().IsMatch(purpose);

        // "ABWA+" names the party the money was really meant for.
        var abwa = Abwa().Match(purpose);
        // With a card purpose, ABWA outranks the recipient; otherwise it comes only after it.
        if (abwa.Success && card)
            if (FromText(abwa.Groups[1].Value, "abwa") is { } byAbwa)
                return byAbwa;

        // Card payments name the shop ahead of the slash before its place.
        var stripped = Prefix().Replace(recipient, "");
        if (card || DottedCardShop().IsMatch(stripped))
        {
            // ShopOfCard strips the prefix itself, so the raw recipient is passed.
            if (CardPlace().IsMatch(stripped) &&
                FromText(ShopOfCard(recipient), "recipient", card: true) is { } byRecipient)
                return byRecipient;
        }

        if (FromText(recipient, "recipient") is { } byPayee)
            return byPayee;

        // "ABWA+" alone, when the recipient names nobody.
        if (abwa.Success && FromText(abwa.Groups[1].Value, "abwa") is { } lastly)
            return lastly;

        // Last, the shop stated in the purpose: "Ihr Einkauf bei ...".
        var purchase = Purchase().Match(purpose);
        return purchase.Success && FromText(purchase.Groups[1].Value, "purpose") is { } fromPurpose
            ? fromPurpose
            : null;
    }

    private static PayeeCandidate? FromText(string? text, string source, bool card = false)
    {
        // Card keys drop country and place, so one text keys differently with and without the card
        // flag.
        var key = (text, source + (card ? "/card" : ""));
        if (Known.TryGetValue(key, out var known))
            return known;

        var cleaned = Clean(text);
        var candidate = cleaned is null ? null : Named(cleaned, source, card);
        if (Known.Count > MaxKnownTexts) Known.Clear();
        Known[key] = candidate;
        return candidate;
    }

    /// <summary>
    /// The merchant's own words, folded to one spelling and stripped of the words
    /// every merchant wears; a branch number counts for nothing.
    /// </summary>
    public static string KeyOf(string? name, bool card = false)
    {
        // "mustergmbh" becomes "muster". For a card, "Rewe Berlin DE" loses "de" as a web ending,
        // then "berlin" as a place, leaving "rewe"; the Count > 1 guards never take the last word.
        var words = Words(name).Select(w => GluedLegalForm().Replace(w, ""))
            .Where(w => !NoiseWords.Contains(w) && !IsBranchNumber(w)).ToList();

        // Single letters go once a real word other than a place is left.
        if (words.Any(w => w.Length > 1 && !Places.Contains(w)))
            words.RemoveAll(w => w.Length == 1 && char.IsLetter(w[0]));

        // A trailing web ending (.de, .com) is never part of the name.
        if (words.Count > 1 && WebEndings.Contains(words[^1]))
            words.RemoveAt(words.Count - 1);

        // Debitkarten purpose stamps the country behind location and date
        if (card && words.Count > 1 && Countries.Contains(words[^1]))
            words.RemoveAt(words.Count - 1);

        // Card purposes tag the location itself; a shop's place is not part of its name.
        if (card && words.Count > 1 && Places.Contains(words[^1]))
            words.RemoveAt(words.Count - 1);

        // When every word was filtered away, all are kept: "GmbH" keys as "gmbh".
        return words.Count > 0 ? string.Join(' ', words) : string.Join(' ', Words(name));
    }

    /// <summary>
    /// A Payee's own words: what was said, with the noise the bank and POS add around it stripped.
    /// Null when no letter remains.
    /// </summary>
    public static string? Clean(string? value)
    {
        if (string.IsNullOrWhiteSpace(value))
            return null;

        // Bank punctuation at either end goes first, since the patterns below anchor on ^ and $.
        var cleaned = Spaces().Replace(value, " ").Trim(" \t\r\n,.;:!?/\\|-_([]{}".ToCharArray());

        // A closing paren without its opening one is the bank's cut-off, not the name
        while (cleaned.EndsWith(')') && cleaned.Count(c => c == ')') > cleaned.Count(c => c == '('))
            cleaned = cleaned[..^1].TrimEnd();

        cleaned = Additions().Replace(cleaned, "");
        cleaned = Prefix().Replace(cleaned, "");
        // The address goes before the swap, so "Muster, Anna, 12345 Berlin" is cut to "Muster,
        // Anna" and then reads "Anna Muster".
        cleaned = Address().Replace(cleaned, "");

        // "Last, First" reads as "First Last".
        cleaned = LastNameFirst().Replace(cleaned, "$2 $1");

        var purchase = Purchase().Match(cleaned);
        if (purchase.Success)
            cleaned = purchase.Groups[1].Value;

        // Only the first marker found, in list order, cuts; one at position 0 does not, so the
        // text is never emptied here.
        foreach (var marker in new[] { " zahl.system", " debitmastercard", " debitk.", " pp.", " /pp" })
        {
            var cut = cleaned.IndexOf(marker, StringComparison.OrdinalIgnoreCase);
            if (cut > 0)
            {
                cleaned = cleaned[..cut];
                break;
            }
        }

        // After trimming, so "Shop 6414," loses its number too.
        cleaned = StripBranch(cleaned.Trim(" ,.;:/-*".ToCharArray()));
        if (!cleaned.Any(char.IsLetter))
            return null;

        return string.Join(' ', cleaned.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(Capitalize));
    }

    /// <summary>A station or branch number, bare or glued to letters as banks append it.</summary>
    private static bool IsBranchNumber(string word)
    {
        // Three digits make a branch number at once: "1234", "a12b3".
        if (word.Count(char.IsDigit) >= 3)
            return true;

        // Short words keep their digits; longer ones switching between digits and letters twice are a branch code.
        if (word.Length < 5)
            return false;

        // Counts switches between digits and letters: "ab12cd" has two and is a branch code,
        // "shop24" has one and stays.
        var runs = 0;
        for (var i = 1; i < word.Length; i++)
            if (char.IsDigit(word[i]) != char.IsDigit(word[i - 1]))
                runs++;

        return runs >= 2;
    }

    private static PayeeCandidate? Named(string? name, string source, bool card = false)
    {
        // When an alias matches, its key is rebuilt from the alias name, so every pattern of one
        // alias shares one key.
        var key = KeyOf(name, card);
        // NamesSomeone is false for null or empty, so name is set past here.
        if (!NamesSomeone(name, key))
            return null;

        // A known alias gives both the display name and the key.
        if (AliasOf(key, card) is { } alias)
            // The mark sets alias keys apart from plain ones.
            return new(alias, ChainKeyMark + KeyOf(alias), "alias");

        return new(name!, key, source);
    }

    /// <summary>
    /// What the user typed in a page's name, folded the way Payees are kept so the
    /// page lands on the Payee bookings already name — not a second one of its own.
    /// Falls back to plain folding when nothing recognisable is named.
    /// </summary>
    public static string KeyOfTyped(string? name)
        // Recognised first, bare name after.
        => FromText(name, "user")?.Key ?? KeyOf(name);

    private static PayeeCandidate Make(string name, string source) =>
        new(name, KeyOf(name), source);

    private static string ShopOfCard(string text)
    {
        // "SumUp *" does not answer the question of who was paid.
        text = Prefix().Replace(text.Trim(), "");

        var slash = text.IndexOf('/');
        // A slash at position 0 or 1 is kept, so at least two characters remain.
        if (slash > 1)
            text = text[..slash];

        // Folded spellings: stores write an "&" as a folded ".amp."; POS tickets de-punctuate names.
        text = text.Replace(".amp.", "&", StringComparison.OrdinalIgnoreCase);
        // Only the dot goes: ".s" becomes "s", so "McDonald.s" reads "McDonalds".
        text = CardApostrophe().Replace(text, m => m.Value[1..]);

        // Dots become spaces, except where a web ending follows.
        text = DotNotInAddress().Replace(text, " ");

        // Words with digits go, except a short number in second place.
        var words = text.Split(' ', StringSplitOptions.RemoveEmptyEntries)
            .Where((w, i) => !w.Any(char.IsDigit) ||
                             (i == 1 && w.Length <= 2 && w.All(char.IsDigit))).ToList();

        // Trailing legal forms and other noise words go.
        while (words.Count > 1 && NoiseWords.Contains(words[^1].ToLowerInvariant()))
            words.RemoveAt(words.Count - 1);

        // Digit filtering uses positions before removal: "Kiosk 24 Shop" keeps "24", "Rewe 6414"
        // loses it.
        return string.Join(' ', words);
    }

    private static bool NamesSomeone(string? name, string key)
    {
        // An empty name counts as all noise.
        if (Words(name).All(NoiseWords.Contains) || Places.Contains(key))
            return false;

        // A key that is or opens with a bank phrase names a booking, not a payee.
        return !BankPhrases.Any(phrase =>
            key == phrase || key.StartsWith(phrase + " ", StringComparison.Ordinal));
    }

    private static PayeeCandidate? WithPurpose(string? recipient, string purpose)
    {
        var payee = Clean(recipient);
        if (payee is null) return null;
        var words = string.Join(' ', Words(purpose));
        return new(payee, KeyOf(payee) + (words.Length > 0 ? " · " + words : ""), "recipient");
    }

    private static string? FromPurpose(string purpose, string? service)
    {
        // A purchase stated in the purpose names the merchant itself.
        var stated = Purchase().Match(purpose);
        // Each later source is tried only when this one finds nothing.
        if (stated.Success && Clean(stated.Groups[1].Value) is { } byPurchase)
            return byPurchase;

        // The shop stated before "Ihr Einkauf bei", which is how PayPal's line reads.
        if (service == "paypal")
        {
            // PayPal puts the shop after "/." and before ", Ihr Einkauf bei".
            var before = PayPalBefore().Match(purpose);
            if (before.Success && Clean(before.Groups[1].Value) is { } named)
                return named;
        }

        // For a service the card parsing below never runs; a match that repeats the service's name
        // is rejected.
        if (service is not null)
        {
            // "PayPal *shop": the service named its payee beside its own name.
            var match = NamedAfter(service).Match(purpose);
            if (match.Success && Clean(match.Groups[1].Value) is { } named
                              && !ContainsWord(named.ToLowerInvariant(), service))
                return named;

            return null;
        }

        // Processor system lines name no shop.
        if (purpose.Contains("zahl.system", StringComparison.OrdinalIgnoreCase)
            || purpose.Contains("debitmastercard", StringComparison.OrdinalIgnoreCase))
            return null;

        var beforeTime = CardInPurpose().Match(purpose);
        if (beforeTime.Success && Clean(beforeTime.Groups[1].Value) is { } namedShop
            && !IsStop(namedShop))
            return namedShop;

        // Tried after the "karte" stamp, which is more specific.
        var beforeClock = CardTime().Match(purpose);
        if (beforeClock.Success && Clean(beforeClock.Groups[1].Value) is { } namedPlace
            && !IsStop(namedPlace))
            return namedPlace;

        // Otherwise the merchant's name opens the line.
        return LeadingName(purpose);
    }

    /// <summary>
    /// The words a purpose opens with, up to the first number or purchase term, at most five.
    /// Null when they name nobody.
    /// </summary>
    private static string? LeadingName(string purpose)
    {
        // Stops at the first word with a digit or a stop word (trimmed of punctuation), or after
        // five words.
        var words = new List<string>();
        foreach (var word in purpose.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            if (word.Any(char.IsDigit) || PurposeStops.Contains(word.Trim('.', ',', ':', ';')) ||
                words.Count == 5)
                break;

            words.Add(word);
        }

        var name = Clean(string.Join(' ', words));
        // Needs two letters and the same naming test as keys.
        return name is not null && name.Count(char.IsLetter) >= 2 && NamesSomeone(name, KeyOf(name))
            ? name
            : null;
    }

    private static bool IsStop(string name) =>
        name.Split(' ', StringSplitOptions.RemoveEmptyEntries).Any(w => PurposeStops.Contains(w));

    [GeneratedRegex(@"erstattung|r(?:ue|ü)ckzahlung|r(?:ue|ü)ckerstattung|refund|gutschrift",
        RegexOptions.IgnoreCase | RegexOptions.CultureInvariant,
        matchTimeoutMilliseconds: RegexTimeout)]
    private static partial Regex Refund();

    /// <summary>
    /// Strip trailing numeric branch noise — "Kaufland Schwetzingen 6414" keys
    /// the same as the bare chain name. Only when letters survive the strip.
    /// </summary>
    private static string StripBranch(string name)
    {
        // Repeats for several trailing numbers: "Aral 12 345" becomes "Aral"; stops rather than
        // leave no letter.
        while (TrailingNumber().IsMatch(name))
        {
            var stripped = TrailingNumber().Replace(name, "");
            if (!stripped.Any(char.IsLetter))
                break;
            name = stripped.Trim();
        }

        return name;
    }

    private static string Capitalize(string word)
    {
        // "gmbh" gives "GmbH", "s.a." gives "S.A.".
        if (LegalForms.TryGetValue(word.ToUpperInvariant().Replace(".", ""), out var form))
            return form;

        var allCaps = word == word.ToUpperInvariant();
        var allLow = word == word.ToLowerInvariant();

        // Mixed case ("eBay"), words with digits and all-caps of up to three letters ("DM") stay
        // as written; "REWE" becomes "Rewe".
        if (word.Any(char.IsDigit) || ((!allCaps && !allLow) || (allCaps && word.Length <= 3)))
            return word;

        var lower = word.ToLowerInvariant();
        return char.ToUpperInvariant(lower[0]) + lower[1..];
    }

    private static string Normalize(string? text) =>
        string.IsNullOrWhiteSpace(text) ? "" : Spaces().Replace(text, " ").Trim();

    /// <summary>Whole-word containment: no letter may touch the word on either side.</summary>
    private static bool ContainsWord(string text, string word)
    {
        // Ordinal, so callers pass lowercase; a hit inside a longer word moves on to the next
        // occurrence.
        for (var i = text.IndexOf(word, StringComparison.Ordinal);
             i >= 0;
             i = text.IndexOf(word, i + 1, StringComparison.Ordinal))
        {
            var after = i + word.Length;
            if ((i == 0 || !char.IsLetter(text[i - 1])) &&
                (after == text.Length || !char.IsLetter(text[after])))
                return true;
        }

        return false;
    }

    /// <summary>
    /// Callers pass only lowercase names from PaymentService, so the default is Mollie.
    /// </summary>
    private static Regex NamedAfter(string service) => service switch
    {
        "paypal" => PayPalNamed(),
        "klarna" => KlarnaNamed(),
        "stripe" => StripeNamed(),
        _ => MollieNamed(),
    };

    [GeneratedRegex(@"paypal\s*[\*:\-]\s*([^,;/]{2,100})",
        RegexOptions.IgnoreCase | RegexOptions.CultureInvariant,
        matchTimeoutMilliseconds: RegexTimeout)]
    private static partial Regex PayPalNamed();

    [GeneratedRegex(@"klarna\s*[\*:\-]\s*([^,;/]{2,100})",
        RegexOptions.IgnoreCase | RegexOptions.CultureInvariant,
        matchTimeoutMilliseconds: RegexTimeout)]
    private static partial Regex KlarnaNamed();

    [GeneratedRegex(@"stripe\s*[\*:\-]\s*([^,;/]{2,100})",
        RegexOptions.IgnoreCase | RegexOptions.CultureInvariant,
        matchTimeoutMilliseconds: RegexTimeout)]
    private static partial Regex StripeNamed();

    [GeneratedRegex(@"mollie\s*[\*:\-]\s*([^,;/]{2,100})",
        RegexOptions.IgnoreCase | RegexOptions.CultureInvariant,
        matchTimeoutMilliseconds: RegexTimeout)]
    private static partial Regex MollieNamed();

    private static IEnumerable<string> Words(string? text)
    {
        if (string.IsNullOrWhiteSpace(text))
            return [];

        // Apostrophes go before splitting, so "Bob's" stays one word.
        var afterFold = Fold(text).Replace("'", "").Replace("’", "");
        var afterSeparated = NotWordChar().Replace(afterFold, " ");
        return afterSeparated.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    }

    /// <summary>
    /// Lowercase, no accents, German transliteration — "MÜLLER GmbH" and "Einkauf
    /// bei. Mueller, Rhein" key as one name.
    /// </summary>
    private static string Fold(string text)
    {
        // Lowercase first, so capitals and small letters fold alike.
        var s = new StringBuilder(text.Length + 4);
        foreach (var ch in text.ToLowerInvariant())
        {
            switch (ch)
            {
                case 'ä':
                    s.Append("ae");
                    break;
                case 'ö':
                    s.Append("oe");
                    break;
                case 'ü':
                    s.Append("ue");
                    break;
                case 'ß':
                    s.Append("ss");
                    break;
                default:
                    s.Append(ch);
                    break;
            }
        }

        // German and ASCII names fold by substitution alone;
        var afterSubstitution = s.ToString();
        // ASCII text skips decomposition.
        if (System.Text.Ascii.IsValid(afterSubstitution.AsSpan()))
            return Collapse(afterSubstitution);

        // Only non-ASCII text is decomposed and stripped of accents: "café" becomes "cafe".
        var decomposed = afterSubstitution.Normalize(NormalizationForm.FormD);
        var stripped = new StringBuilder(decomposed.Length);
        foreach (var ch in decomposed)
            if (CharUnicodeInfo.GetUnicodeCategory(ch) != UnicodeCategory.NonSpacingMark)
                stripped.Append(ch);

        return Collapse(stripped.ToString());
    }

    /// <summary>
    /// Every "ae", "oe", "ue" collapses, so "Müller", "Mueller" and "MULLER" all give "muller";
    /// "Michael" folds to "michal", as every key does alike.
    /// </summary>
    private static string Collapse(string text) =>
        text.Replace("ae", "a").Replace("oe", "o").Replace("ue", "u");
}
