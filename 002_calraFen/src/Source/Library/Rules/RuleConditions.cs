/*
 * A list of conditions tested against one object, either all of them or any one, each stopping at
 * the first result that decides the outcome, and cloned deeply.
 */
namespace calraFen.Rules
{
    public class RuleConditions : RuleParts<RuleCondition>
    {
        /// <summary>
        /// An empty list returns true.
        /// </summary>
        public bool EvaluateAll(object o)
        {
            foreach (RuleCondition cond in this)
            {
                if (!cond.Evaluate(o))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// An empty list returns false.
        /// </summary>
        public bool EvaluateOne(object o)
        {
            foreach (RuleCondition cond in this)
            {
                if (cond.Evaluate(o))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Each condition is cloned too, so the copy shares no condition objects with the original.
        /// </summary>
        public override object Clone()
        {
            var r = new RuleConditions();
            foreach (var item in this)
            {
                r.Add((RuleCondition)item.Clone());
            }
            return r;
        }
    }
}
