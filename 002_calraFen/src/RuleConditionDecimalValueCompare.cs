/*
 * A rule condition that matches an entry when a decimal column stands in a chosen relation (equal,
 * lower or greater) to any one of a list of stored numbers. The constructor builds the display
 * text from the column's description, the comparison kind and whether it is an exception. AddValue
 * and UpdateValue fill the value list, and any text that does not parse as a decimal is logged and
 * dropped. Clone rebuilds the condition through that same constructor.
 */
using System.Globalization;

namespace calraFen
{
    /// <summary>
    /// Class for condition, that checks, if a decimal value has a specific relation to a specific value.
    /// </summary>
    public class RuleConditionDecimalValueCompare : Rules.RuleCondition
    {
        /// <summary>
        /// Creates an instance.
        /// </summary>
        public RuleConditionDecimalValueCompare() : base()
        { }

        public RuleConditionDecimalValueCompare(object[]? defaultValue, string p_fieldName, CompareType p_compareType, bool p_isException)
        { 
            IsException = p_isException;
            var nameColumn = Global.dataStorage.Columns.FindByName(p_fieldName);
            var description = nameColumn.Text;

            // Only Equals, LowerThan and GreaterThan are accepted; any other comparison type
            // throws before FieldName, CompareType or Values are set.
            if (p_compareType == CompareType.Equals)
            {
                if (p_isException)
                    TextFormat = string.Format(Properties.Resources.RuleExceptEquals, "{0}", description);
                else
                    TextFormat = string.Format(Properties.Resources.RuleEquals, "{0}", description);
            }
            else if (p_compareType == CompareType.LowerThan)
            {
                if (p_isException)
                    TextFormat = string.Format(Properties.Resources.RuleExceptLower, "{0}", description);
                else
                    TextFormat = string.Format(Properties.Resources.RuleLower, "{0}", description);
            }
            else if (p_compareType == CompareType.GreaterThan)
            {
                if (p_isException)
                    TextFormat = string.Format(Properties.Resources.RuleExceptHigher, "{0}", description);
                else
                    TextFormat = string.Format(Properties.Resources.RuleHigher, "{0}", description);
            }
            else
            {
                throw new Exception("CompareType " + p_compareType.ToString() + " not supported");
            }
            FieldName = p_fieldName;
            CompareType = p_compareType;
            DefaultValueText = "100";
            Values = defaultValue;
        }

        /// <summary>
        /// Checks if the value has the specific compare type to the stored values.
        /// </summary>
        public override bool Evaluate(object o)
        {
            if (o is not Data.EntriesRow row)
                return false;

            // A field that is DBNull or not a decimal reads as 0, so an empty amount tested with
            // "lower than 100" matches, since 0 < 100.
            decimal value = 0;

            if (row[FieldName] != null && row[FieldName] is decimal amount)
                value = amount;

            // With no stored values nothing matches, whatever the field holds.
            if (Values == null)
                return false;

            // One stored value satisfying the relation is enough: with values {50, 200} and
            // GreaterThan, an amount of 120 matches because 120 > 50. IsException is not consulted
            // here.
            return Values.Cast<object?>().Any(rule =>
                CompareType switch
                {
                    CompareType.LowerThan => value < System.Convert.ToDecimal(rule),
                    CompareType.GreaterThan => value > System.Convert.ToDecimal(rule),
                    CompareType.Equals => value == System.Convert.ToDecimal(rule),
                    _ => false
                });
        }

        public override void AddValue(object element)
        {
            // Parsing is invariant and accepts any number style, so "1,000.50" becomes 1000.50;
            // text that fails to parse is logged and leaves Values unchanged.
            if (decimal.TryParse(element.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out var value))
            {
                if (HasValue)
                {
                    // A new array is built with the value appended, rather than the existing array
                    // being changed in place.
                    var list = new List<object>(Values!);
                    list.Add(value);
                    Values = list.ToArray();
                }
                else
                    Values = new object[] { value };
            }
            else
            {
                Global.LogToFile($"{element} cannot be converted to decimal. Value not added to rule. AddValue.");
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
                // Dialogue entries that fail to parse come back as null and are filtered out.
                // ConvertStringToDecimal parses with the current culture, unlike AddValue's
                // invariant parse.
                Values = System.Array.ConvertAll(result, ConvertStringToDecimal).Where(value => value != null).ToArray();
                return true;
            }
            return false;
        }

        internal object? ConvertStringToDecimal(string obj)
        {
            if (decimal.TryParse(obj, out decimal value))
                return value;
            else
            {
                Global.LogToFile($"{obj} cannot be converted to decimal. Value not added to rule. ConvertStringToDecimal.");
                return null;
            }
        }

        /// <summary>
        /// Returns a copy as object.
        /// </summary>
        public override object Clone()
        {
            // The copy goes through the full constructor, which looks up the column's description
            // again and rebuilds the display text.
            return new RuleConditionDecimalValueCompare(Values, FieldName, CompareType, IsException);
        }
    }
}
