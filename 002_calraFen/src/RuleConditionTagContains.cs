namespace calraFen
{
    /// <summary>
    /// Class for a condition, that checks, if a tag is in the list of tags of an entry.
    /// </summary>
    public class RuleConditionTagContains : Rules.RuleCondition
    {
        /// <summary>
        /// Creates an instance.
        /// </summary>
        public RuleConditionTagContains() : base()
        { }

        public RuleConditionTagContains(object[]? defaultValue, bool p_isException)
        {
            IsException = p_isException;
            if (p_isException)
                TextFormat = Properties.Resources.RuleExceptContainsTag;
            else
                TextFormat = Properties.Resources.RuleContainsTag;

            DefaultValueText = "Tag";
            Values = defaultValue;

        }

        /// <summary>
        /// Checks, if the entry contains a stored tag.
        /// </summary>
        public override bool Evaluate(object o)
        {
            // A condition without stored tags never matches.
            if (o is not Data.EntriesRow entry || Values == null)
                return false;

            foreach (var tag in Values)
            {
                foreach (Data.TagsRow tagsRow in entry.GetTagsRows())
                {
                    // The comparison is case-insensitive, and any one stored tag found among the
                    // entry's tags is enough.
                    if (tagsRow.TagName.ToLowerInvariant() == tag.ToString()!.ToLowerInvariant())
                        return true;
                }
            }

            return false;
        }

        public override bool UpdateValue(object sender)
        {
            if (Rules.RuleDialogs.ShowTagInput == null)
                return false;

            // Stored values are turned into strings so the dialogue can show them.
            string[] input = System.Array.ConvertAll(Values ?? Array.Empty<object>(), ConvertObjectToString);
            var result = Rules.RuleDialogs.ShowTagInput(sender, input, true);
            if (result != null)
            {
                // Values takes the dialogue's strings as given; an empty array then matches
                // nothing.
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
            return new RuleConditionTagContains(Values, IsException);
        }
    }
}
