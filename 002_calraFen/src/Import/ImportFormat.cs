/*
 * Holds one account's reading and take-over options for delimited text and moves them in and out
 * of FormSettings under keys of the form ImportWizard.account.name. Load falls back key by key to
 * a caller-supplied defaults object, except Encoding, which falls back to an empty string.
 * SaveReading and SaveTakeOver store the two groups separately, and HasDelimiter tells whether a
 * delimiter has been stored for the account.
 */
namespace calraFen.Import
{
    /// <summary>
    /// The reading settings an account's import wizard remembers, kept
    /// apart from the wizard page so they can be read back without the
    /// form being loaded.
    /// </summary>
    public sealed class ImportFormat
    {
        public char Delimiter { get; set; } = ';';
        public char Quote { get; set; } = '"';
        public int SkipLines { get; set; }
        public bool HasHeader { get; set; } = true;
        public bool NormalizeCase { get; set; }
        public string Encoding { get; set; } = string.Empty;
        public bool CreateCategories { get; set; }
        public bool CreateObjects { get; set; }

        /// <summary>
        /// The stored names differ from the property names and must stay as they are, or settings
        /// saved earlier would no longer be found.
        /// </summary>
        private const string DelimiterKey = "ColumnSeparator";
        private const string QuoteKey = "DataDelimiter";
        private const string SkipLinesKey = "StartLineNumber";
        private const string HasHeaderKey = "ContainsHeader";
        private const string NormalizeCaseKey = "StandarizeCase";
        private const string EncodingKey = "Encoding";
        private const string CreateCategoriesKey = "CreateCategories";
        private const string CreateObjectsKey = "CreateObjects";

        /// <summary>
        /// The account Guid appears in its default hyphenated form, so each account gets its own
        /// set of keys.
        /// </summary>
        private static string Key(Guid accountId, string name) => $"ImportWizard.{accountId}.{name}";

        public static bool HasDelimiter(FormSettings settings, Guid accountId) => settings.HasSetting(Key(accountId, DelimiterKey));

        /// <summary>
        /// Each property reads its own key, so a partly saved format mixes stored values with
        /// defaults.
        /// </summary>
        public static ImportFormat Load(FormSettings settings, Guid accountId, ImportFormat defaults) => new()
        {
            Delimiter = settings.GetSetting(Key(accountId, DelimiterKey), defaults.Delimiter),
            Quote = settings.GetSetting(Key(accountId, QuoteKey), defaults.Quote),
            SkipLines = settings.GetSetting(Key(accountId, SkipLinesKey), defaults.SkipLines),
            HasHeader = settings.GetSetting(Key(accountId, HasHeaderKey), defaults.HasHeader),
            NormalizeCase = settings.GetSetting(Key(accountId, NormalizeCaseKey), defaults.NormalizeCase),
            Encoding = settings.GetSetting(Key(accountId, EncodingKey), ""),
            CreateCategories = settings.GetSetting(Key(accountId, CreateCategoriesKey), defaults.CreateCategories),
            CreateObjects = settings.GetSetting(Key(accountId, CreateObjectsKey), defaults.CreateObjects),
        };

        /// <summary>
        /// Only reading options are stored here; the category and object choices are stored by
        /// SaveTakeOver.
        /// </summary>
        public void SaveReading(FormSettings settings, Guid accountId)
        {
            settings.StoreSetting(Key(accountId, DelimiterKey), Delimiter);
            settings.StoreSetting(Key(accountId, QuoteKey), Quote);
            settings.StoreSetting(Key(accountId, SkipLinesKey), SkipLines);
            settings.StoreSetting(Key(accountId, HasHeaderKey), HasHeader);
            settings.StoreSetting(Key(accountId, NormalizeCaseKey), NormalizeCase);
            settings.StoreSetting(Key(accountId, EncodingKey), Encoding);
        }

        public void SaveTakeOver(FormSettings settings, Guid accountId, bool withObjects)
        {
            settings.StoreSetting(Key(accountId, CreateCategoriesKey), CreateCategories);
            // Pointless unless the wizard asked about objects
            if (withObjects)
            {
                settings.StoreSetting(Key(accountId, CreateObjectsKey), CreateObjects);
            }
        }
    }
}
