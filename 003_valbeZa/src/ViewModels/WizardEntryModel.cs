/*
 * An entry row for the category wizard that adds a predicted category and an Apply flag; Apply
 * starts true, so every row is preselected.
 */
using bralevoML;
using valbeZa.ML;
using calraFen.ViewModels;
using System;

namespace valbeZa.ViewModels
{
    public class WizardEntryItemViewModel : EntryItemViewModel
    {
        private CategoryPrediction prediction;
        private bool apply = true;

        public WizardEntryItemViewModel(string category, string purpose, string recipient, decimal amount, Guid id, DateTime date)
            : base(category, purpose, recipient, amount, id, date)
        {
            // Blocks until the prediction finishes; when no model exists the result is an empty
            // CategoryPrediction.
            prediction = MLPredicter.Predict(recipient, purpose, amount).Result;
        }

        public CategoryPrediction Prediction
        {
            get { return prediction; }
            set
            {
                // Compared by reference, so assigning an equal but separate prediction still
                // notifies.
                if (ReferenceEquals(value, prediction))
                    return;
                prediction = value;
                this.OnPropertyChanged("Prediction");
            }
        }

        public bool Apply
        {
            get { return apply; }
            set
            {
                if (value == apply)
                    return;
                apply = value;
                this.OnPropertyChanged("Apply");
            }
        }
    }
}
