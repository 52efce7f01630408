/*
 * A rule part holding a single value, where null means unset.
 */
namespace calraFen.Rules
{
    public abstract class SingleValueRulePart : RulePart
    {
        public object Value;

        [System.Diagnostics.CodeAnalysis.MemberNotNullWhen(true, nameof(Value))]
        public override bool HasValue => Value != null;
        /// <summary>
        /// Falls back to DefaultValueText when Value is null.
        /// </summary>
        public override string ValueText => HasValue ? Value.ToString() : DefaultValueText;
    }
}
