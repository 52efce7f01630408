namespace calraFen
{
    /// <summary>
    /// Class of an action to affect an entry.
    /// </summary>
    public class RuleActionSetValue : Rules.RuleAction
    {
        /// <summary>
        /// Creating an instance.
        /// </summary>
        public RuleActionSetValue() : base()
        { }

        public RuleActionSetValue(object? defaultValue, string p_fieldName)
        { 
            DefaultValueText = Properties.Resources.Value;
            FieldName = p_fieldName;
            // p_fieldName is expected to name a row of Columns, because its Text is read without a
            // check.
            var nameColumn = Global.dataStorage.Columns.FindByName(p_fieldName);
            var description = nameColumn.Text;
            // "{0}" is passed through so that the result still holds a placeholder for the value.
            // A text of the form "Set {1} to {0}" becomes "Set Amount to {0}".
            TextFormat = string.Format(Properties.Resources.SetFieldTo, "{0}", description);
            Value = defaultValue;
        }

        /// <summary>
        /// Assigns the value to the field of the entry. Setting the CategoryName goes through CategoryOrigin.Set.
        /// </summary>
        public override void Execute(object o)
        {
            if (o is not Data.EntriesRow row || !HasValue)
                return;

            if (FieldName == Global.dataStorage.Entries.CategoryNameColumn.ColumnName)
            {
                // A rule chooses the category by name; the stored value is its ID.
                var kind = Global.dataStorage.Categories.FindByName(Value.ToString()!, 0);
                // Nothing is set when no category has that name or when CategoryOrigin.IsFree
                // refuses the row.
                if (kind != null && Categorizing.CategoryOrigin.IsFree(row))
                    Categorizing.CategoryOrigin.Set(row, kind.Value, "rule");
            }
            else
                row[FieldName] = Value;

        }


        public override bool UpdateValue(object sender)
        {
            if (Rules.RuleDialogs.ShowValueInput == null)
                return false;

            var input = HasValue
                ? new[] { Value.ToString()! }
                : Array.Empty<string>();

            var result = Rules.RuleDialogs.ShowValueInput(sender, input, false);
            if (result != null)
            {
                // An empty answer stores "", which Execute then writes into the field.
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
            return new RuleActionSetValue(Value, FieldName);
        }
    }
}
