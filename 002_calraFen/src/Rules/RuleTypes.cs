/*
 * Holds replaceable delegates for value and tag input, which stay null until assigned, and lists
 * the origins a rule can have.
 */
namespace calraFen.Rules;

public static class RuleDialogs
{
    public static Func<object, string[], bool, string[]> ShowValueInput;
    public static Func<object, string[], bool, string[]> ShowTagInput;
}

public enum RuleOrigin
{
    Import = 0,
    Download = 1,
    Manual = 2,
}
