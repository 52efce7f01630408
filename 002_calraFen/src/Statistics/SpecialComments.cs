/*
 * A dictionary from dates to lists of strings, created empty or copied from another dictionary.
 */
namespace calraFen.Statistics;

public class SpecialComments : Dictionary<DateTime, List<string>>
{
    public SpecialComments()
    {
    }

    public SpecialComments(IDictionary<DateTime, List<string>> dictionary) : base(dictionary)
    {
    }
}
