/*
 * Holds a rule's actions. Execute runs each one in enumeration order on the same object. Clone
 * builds a new list filled with each action's Clone result.
 */
namespace calraFen.Rules
{
    public class RuleActions : RuleParts<RuleAction>
    {
        public void Execute(object o)
        {
            foreach (RuleAction action in this)
            {
                action.Execute(o);
            }
        }

        public override object Clone()
        {
            RuleActions ruleActions = new RuleActions();
            foreach (RuleAction action in this)
            {
                ruleActions.Add((RuleAction)action.Clone());
            }
            return ruleActions;
        }
    }
}
