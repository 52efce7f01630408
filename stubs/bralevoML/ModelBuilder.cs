// Stands in for ModelBuilder of bralevoML, the product maker's ML.NET category prediction library, which no package registry serves.
using bralevoML.Model.DataModels;
using Microsoft.ML;

namespace bralevoML;

/// <summary>
/// Trains the category model of an account from its categorized entries and saves it beside the account file.
/// </summary>
public class ModelBuilder
{
    private const string ModelExtension = ".mlmodel";

    /// <summary>The message of the last failed <see cref="CreateModel"/>.</summary>
    public string Error { get; private set; } = string.Empty;

    /// <summary>The file the model of the account stored at <paramref name="accountPath"/> is saved in.</summary>
    public static string CreateModelPath(string accountPath)
    {
        return Path.ChangeExtension(accountPath, ModelExtension);
    }

    /// <summary>
    /// Trains a multiclass classifier that tells the category from recipient, purpose and value,
    /// and saves it to <paramref name="path"/>.
    /// </summary>
    /// <returns>false, with <see cref="Error"/> set, when training or saving fails.</returns>
    public bool CreateModel(List<ModelInput> data, string path)
    {
        try
        {
            var mlContext = new MLContext(seed: 1);
            IDataView trainingData = mlContext.Data.LoadFromEnumerable(data);

            var pipeline = mlContext.Transforms.Conversion.MapValueToKey("Label", nameof(ModelInput.Category))
                .Append(mlContext.Transforms.Text.FeaturizeText("RecipientFeaturized", nameof(ModelInput.Recipient)))
                .Append(mlContext.Transforms.Text.FeaturizeText("PurposeFeaturized", nameof(ModelInput.Purpose)))
                .Append(mlContext.Transforms.Concatenate("Features", "RecipientFeaturized", "PurposeFeaturized", nameof(ModelInput.Value)))
                .Append(mlContext.Transforms.NormalizeMinMax("Features"))
                .AppendCacheCheckpoint(mlContext)
                .Append(mlContext.MulticlassClassification.Trainers.SdcaMaximumEntropy("Label", "Features"))
                .Append(mlContext.Transforms.Conversion.MapKeyToValue("PredictedLabel"));

            ITransformer model = pipeline.Fit(trainingData);
            mlContext.Model.Save(model, trainingData.Schema, path);

            Error = string.Empty;
            return true;
        }
        catch (Exception ex)
        {
            Error = ex.Message;
            return false;
        }
    }
}
