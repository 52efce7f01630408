/*
 * Holds a part's values as an object array, showing them joined with ", " or the default text when
 * none are set, and grows the array one element at a time through AddValue.
 */
using System.Collections.Generic;

namespace calraFen.Rules
{
    public abstract class MultivalueRulePart : RulePart
    {
        public object[] Values;

        [System.Diagnostics.CodeAnalysis.MemberNotNullWhen(true, nameof(Values))]
        public override bool HasValue => Values != null && Values.Length > 0;
        /// <summary>
        /// For example, Values {1, 2} gives "1, 2".
        /// </summary>
        public override string ValueText => HasValue ? string.Join(", ", Values) : DefaultValueText;

        protected internal string ConvertObjectToString(object obj)
        {
            return obj != null ? obj.ToString() : string.Empty;
        }

        public virtual void AddValue(object element)
        {
            // A non-null but empty array counts as no value, so it is replaced by a new
            // single-element array; otherwise the values are copied into a list, the element is
            // appended and a new array is assigned.
            if (HasValue)
                Values = new List<object>(Values) { element }.ToArray();
            else
                Values = new object[] { element };
        }
    }
}
