/*
 * Base for rule actions; each subclass implements Execute on the object.
 */
namespace calraFen.Rules
{
    public abstract class RuleAction : SingleValueRulePart
    {
        abstract public void Execute(object o);
    }
}
