namespace calraFen
{
    /// <summary>
    /// Class for condition, that checks a column value related to a specific value.
    /// </summary>
    public class RuleConditionValueCompare : Rules.RuleCondition
    {
        /// <summary>
        /// Creates an instance.
        /// </summary>
        public RuleConditionValueCompare() : base()
        { }

        public RuleConditionValueCompare(object[]? defaultValue, string p_fieldName, CompareType p_compareType, bool p_isException)
        {
            IsException = p_isException;
            var nameColumn = Global.dataStorage.Columns.FindByName(p_fieldName);
            var description = nameColumn.Text;

            // Only Contains and Equals are accepted here; any other type, Empty included, throws.
            if (p_compareType == CompareType.Contains)
            {
                if (p_isException)
                    TextFormat = string.Format(Properties.Resources.RuleExceptContains, "{0}", description);
                else
                    TextFormat = string.Format(Properties.Resources.RuleContains, "{0}", description);
            }
            else if (p_compareType == CompareType.Equals)
            {
                if (p_isException)
                    TextFormat = string.Format(Properties.Resources.RuleExceptEquals2, "{0}", description);
                else
                    TextFormat = string.Format(Properties.Resources.RuleEquals2, "{0}", description);
            }
            else
            {
                throw new Exception("CompareType " + p_compareType.ToString() + " not supported");
            }
            FieldName = p_fieldName;
            CompareType = p_compareType;
            DefaultValueText = Properties.Resources.Value;
            Values = defaultValue;
        }

        /// <summary>
        /// Checks if the value has the specific compare type to the stored values.
        /// </summary>
        public override bool Evaluate(object o)
        {
            if (o is not Data.EntriesRow row)
                return false;

            object? value = null;
            // The category is compared by its name, not by the stored ID.
            if (FieldName == Global.dataStorage.Entries.CategoryNameColumn.ColumnName)
                value = row.GetCategoryName();
            else
                value = row[FieldName];

            // Without values nothing matches, Empty included. Empty also needs at least one
            // element to return true.
            if (Values == null)
                return false;

            foreach (var element in Values)
            {
                switch (CompareType)
                {
                    case CompareType.Contains:
                        if (value == null) return false;
                        if (ContainsAtWordStart(value.ToString()!, element.ToString()!))
                            return true;
                        break;
                    // The element's value plays no part here; any element will do.
                    case CompareType.Empty:
                        if (value == null || string.IsNullOrEmpty(value.ToString())) return true;
                        break;
                    case CompareType.Equals:
                        if (value == null) return false;
                        // Matches the whole value, ignoring case.
                        if (value.ToString()!.ToLowerInvariant() == element.ToString()!.ToLowerInvariant())
                            return true;
                        break;
                }
            }

            return false;
        }

        /// <summary>
        /// A case-insensitive search that keeps hitting an occurrence preceded by
        /// something the value cannot begin with — the part of a word before it
        /// matched, most plainly — until the text has nothing left.
        /// </summary>
        internal static bool ContainsAtWordStart(string text, string value)
        {
            // An empty value matches any text.
            if (value.Length == 0)
                return true;

            // Example: "art" in "Smart art" first hits index 2, after 'm', so the search goes on.
            // It then hits index 6, after a space, and returns true.
            bool startsWord = char.IsLetterOrDigit(value[0]);
            for (int searchFrom = 0; ;)
            {
                int index = text.IndexOf(value, searchFrom, StringComparison.OrdinalIgnoreCase);
                if (index < 0)
                    return false;

                // A value starting with a symbol or a space begins wherever it
                // matches.
                if (!startsWord || index == 0 || !char.IsLetterOrDigit(text[index - 1]))
                    return true;

                // Moves one past the hit, so overlapping occurrences are tried. Each pass moves
                // forward, so the loop ends.
                searchFrom = index + 1;
            }
        }

        public override bool UpdateValue(object sender)
        {
            if (Rules.RuleDialogs.ShowValueInput == null)
                return false;

            string[] input = System.Array.ConvertAll(Values ?? Array.Empty<object>(), ConvertObjectToString);
            var result = Rules.RuleDialogs.ShowValueInput(sender, input, true);
            if (result != null)
            {
                Values = result;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns a copy as object.
        /// </summary>
        public override object Clone()
        {
            return new RuleConditionValueCompare(Values, FieldName, CompareType, IsException);
        }
    }
}
