// Stands in for CategoryPrediction of bralevoML, the product maker's ML.NET category prediction library, which no package registry serves.
namespace bralevoML;

/// <summary>
/// The category the model proposes for an entry; empty when there is no model.
/// </summary>
public class CategoryPrediction
{
    /// <summary>Name of the proposed category.</summary>
    public string Text { get; set; } = string.Empty;

    /// <summary>How sure the model is of <see cref="Text"/>, in percent (0 to 100).</summary>
    public float Score { get; set; }
}
