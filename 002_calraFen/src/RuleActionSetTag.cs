namespace calraFen
{
    /// <summary>
    /// Class of an action to add an tag to an entry.
    /// </summary>
    public class RuleActionSetTag : Rules.RuleAction
    {
        /// <summary>
        /// Creates an instance.
        /// </summary>
        public RuleActionSetTag() : base()
        { }

        public RuleActionSetTag(object? defaultValue)
        {
            DefaultValueText = Properties.Resources.Value;
            TextFormat = Properties.Resources.AddTag;
            Value = defaultValue;
        }

        /// <summary>
        /// Adds a tag to the entry if it has a value and does not already exist.
        /// </summary>
        /// <param name="o">Entry</param>
        public override void Execute(object o)
        {
            // A tag already listed by entry.Tags() is not added again, so applying the rule twice
            // leaves one tag. Empty text is ignored.
            if (o is not Data.EntriesRow entry || !HasValue || string.IsNullOrEmpty(Value.ToString()) || entry.Tags().Contains(Value.ToString()))
                return;
            var tagsRow = Global.dataStorage.Tags.NewTagsRow();
            tagsRow.EntryID = entry.ID;
            tagsRow.TagName = Value.ToString()!;
            // Adding the tag row makes RecordChanges stamp the entry as changed.
            Global.dataStorage.Tags.AddTagsRow(tagsRow);
        }

        public override bool UpdateValue(object sender)
        {
            if (Rules.RuleDialogs.ShowTagInput == null)
                return false;

            var input = HasValue
                ? new[] { Value.ToString()! }
                : Array.Empty<string>();

            var result = Rules.RuleDialogs.ShowTagInput(sender, input, false);
            if (result != null)
            {
                // An empty answer stores "", which Execute then skips.
                Value = result.Length > 0 ? result[0] : "";
                return true;
            }
            return false;
        }

        /// <summary>
        /// Textual representation of the value.
        /// </summary>
        public override string ValueText
        {
            get
            {
                if (!HasValue)
                    return base.ValueText;

                return Value.ToString()!;
            }
        }

        public override object Clone()
        {
            return new RuleActionSetTag(Value);
        }

    }
}
