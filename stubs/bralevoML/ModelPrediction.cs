// Stands in for ModelPrediction of bralevoML, the product maker's ML.NET category prediction library, which no package registry serves.
using bralevoML.Model.DataModels;
using Microsoft.ML;

namespace bralevoML;

/// <summary>
/// Proposes categories with a model that <see cref="ModelBuilder"/> saved.
/// </summary>
public class ModelPrediction
{
    private readonly MLContext mlContext = new();
    private PredictionEngine<ModelInput, ModelOutput>? engine;

    /// <summary>Loads the model saved at <paramref name="path"/>.</summary>
    public Task Init(string path)
    {
        return Task.Run(() =>
        {
            ITransformer model = mlContext.Model.Load(path, out _);
            engine = mlContext.Model.CreatePredictionEngine<ModelInput, ModelOutput>(model);
        });
    }

    /// <summary>The most probable category of an entry, with its probability in percent.</summary>
    public Task<CategoryPrediction> PredictCategory(string recipient, string purpose, decimal value)
    {
        return Task.Run(() =>
        {
            var input = new ModelInput { Recipient = recipient, Purpose = purpose, Value = (float)value };
            ModelOutput output = engine!.Predict(input);

            return new CategoryPrediction
            {
                Text = output.Prediction,
                Score = output.Score.Length > 0 ? output.Score.Max() * 100 : 0,
            };
        });
    }
}
