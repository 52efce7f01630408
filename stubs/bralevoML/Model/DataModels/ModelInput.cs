// Stands in for ModelInput of bralevoML, the product maker's ML.NET category prediction library, which no package registry serves.
namespace bralevoML.Model.DataModels;

/// <summary>
/// One categorized entry of an account as the model learns from it; for a prediction
/// <see cref="Category"/> stays empty.
/// </summary>
public class ModelInput
{
    public string Category { get; set; } = string.Empty;

    public string Purpose { get; set; } = string.Empty;

    public string Recipient { get; set; } = string.Empty;

    public float Value { get; set; }
}
