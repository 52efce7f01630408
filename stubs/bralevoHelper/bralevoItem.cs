// Stands in for bralevoItem<T> of bralevoHelper, the product maker's helper library, which no package registry serves.
namespace bralevoHelper;

/// <summary>
/// An entry of a list or combo box: the text it shows together with the key it stands for.
/// </summary>
public class bralevoItem<T>
{
    public bralevoItem(string text, T id)
    {
        Value = text;
        ID = id;
    }

    /// <summary>The key the entry stands for (a row's ID, a column name, a month number).</summary>
    public T ID { get; }

    /// <summary>The text the entry shows.</summary>
    public string Value { get; }

    public override string ToString() => Value;
}
