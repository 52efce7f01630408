// Stands in for ModelOutput of bralevoML, the product maker's ML.NET category prediction library, which no package registry serves.
using Microsoft.ML.Data;

namespace bralevoML.Model.DataModels;

/// <summary>
/// What the model gives for one entry: the predicted category and the probability of every category it knows.
/// </summary>
public class ModelOutput
{
    [ColumnName("PredictedLabel")]
    public string Prediction { get; set; } = string.Empty;

    public float[] Score { get; set; } = [];
}
