using System.Data;

namespace calraFen.Import
{
    /// <summary>
    /// Remembers an account's import mappings in the form settings and
    /// tells what the target columns are.
    /// </summary>
    public static class ImportMappingsStore
    {
        // Source column → target column, as the import wizard has always kept it.
        private const string MappingsKey = "Mappings";
        // Target column → "combine mode|separator", for targets with several sources.
        private const string CombineKey = "MappingCombine";
        private const char CombineSeparator = '|';

        private static string Key(Guid accountId, string name) => $"ImportWizard.{accountId}.{name}";

        /// <summary>
        /// The mappings remembered for the account, as far as their source
        /// columns are in the file and their target columns in the target.
        /// </summary>
        public static IReadOnlyList<ImportMapping> Load(FormSettings settings, Guid accountId, DataTable targetTable, ISet<string> sourceHeaders)
        {
            Dictionary<string, string> stored = settings.GetSetting<Dictionary<string, string>?>(Key(accountId, MappingsKey), null) ?? [];
            Dictionary<string, string> combined = settings.GetSetting<Dictionary<string, string>?>(Key(accountId, CombineKey), null) ?? [];
            Dictionary<string, ImportMapping> byTarget = new(StringComparer.OrdinalIgnoreCase);
            foreach ((string source, string target) in stored)
            {
                if (!sourceHeaders.Contains(source) || !targetTable.Columns.Contains(target)
                    || target == ImportEngine.IsKnownColumnName || target == ImportEngine.LineColumnName)
                {
                    continue;
                }
                ImportColumnNames.Add(byTarget, targetTable.Columns[target]!.ColumnName, source, targetTable);
            }
            foreach (ImportMapping mapping in byTarget.Values)
            {
                if (!combined.TryGetValue(mapping.TargetColumnName, out string? rule))
                {
                    continue;
                }
                int cut = rule.IndexOf(CombineSeparator);
                string mode = cut < 0 ? rule : rule[..cut];
                if (Enum.TryParse(mode, out CombineMode combine))
                {
                    mapping.Combine = combine;
                }
                if (cut >= 0)
                {
                    mapping.Separator = rule[(cut + 1)..];
                }
            }
            return [.. byTarget.Values];
        }

        /// <summary>Remembers the mappings for the account, replacing the ones remembered before.</summary>
        public static void Save(FormSettings settings, Guid accountId, IEnumerable<ImportMapping> mappings)
        {
            Dictionary<string, string> stored = [];
            Dictionary<string, string> combined = [];
            foreach (ImportMapping mapping in mappings)
            {
                foreach (string source in mapping.Sources)
                {
                    stored[source] = mapping.TargetColumnName;
                }
                if (mapping.Sources.Count > 1)
                {
                    combined[mapping.TargetColumnName] = mapping.Combine.ToString() + CombineSeparator + mapping.Separator;
                }
            }
            settings.StoreSetting(Key(accountId, MappingsKey), stored);
            settings.StoreSetting(Key(accountId, CombineKey), combined);
        }

        /// <summary>
        /// The target column whose name or caption is the given one, written
        /// however a bank writes it; null when there is none.
        /// </summary>
        public static string? ResolveTargetColumn(string? name, DataTable targetTable)
        {
            string normalized = ImportColumnNames.Normalize(name);
            if (normalized.Length == 0)
            {
                return null;
            }
            foreach (DataColumn column in targetTable.Columns)
            {
                if (column.ColumnName == ImportEngine.IsKnownColumnName || column.ColumnName == ImportEngine.LineColumnName)
                {
                    continue;
                }
                if (ImportColumnNames.Normalize(column.ColumnName) == normalized || ImportColumnNames.Normalize(column.Caption) == normalized)
                {
                    return column.ColumnName;
                }
            }
            return null;
        }

        /// <summary>Whether the target column holds text, so several sources can be joined into it.</summary>
        public static bool IsTextColumn(string targetColumnName, DataTable targetTable) =>
            targetTable.Columns.Contains(targetColumnName) && targetTable.Columns[targetColumnName]!.DataType == typeof(string);

        /// <summary>The caption the user knows the target column by.</summary>
        public static string GetTargetCaption(string targetColumnName, DataTable targetTable) =>
            targetTable.Columns.Contains(targetColumnName) ? targetTable.Columns[targetColumnName]!.Caption : targetColumnName;
    }
}
