/*
 * Base for conditions that test an object, with a comparison kind and an exception flag.
 */
namespace calraFen.Rules
{
    public abstract class RuleCondition : MultivalueRulePart
    {
        public abstract bool Evaluate(object o);
        public CompareType CompareType;
        public bool IsException;
    }
}
