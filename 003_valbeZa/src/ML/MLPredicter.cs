/*
 * Decides whether category prediction is possible for the current account, trains a model from its
 * categorized entries, and answers predictions through a cached predictor. The checks run in a
 * fixed order: the account must be saved, then it must have more than ten entries, then (for
 * prediction only) a model file must exist at the path derived from the account file. CreateModel
 * trains on a worker thread. On success it drops the cached predictor, so the next Predict loads
 * the new file.
 */
using calraFen;
using static calraFen.Data;
using bralevoML;
using bralevoML.Model.DataModels;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace valbeZa.ML
{
    public static class MLPredicter
    {

        /// <summary>
        /// Holds one loaded predictor per account ID; Predict fills it lazily and
        /// InvalidatePredicter removes an account's entry after retraining.
        /// </summary>
        private static Dictionary<Guid, ModelPrediction> predicters = new Dictionary<Guid, ModelPrediction>();


        /// <summary>
        /// Returns an empty CategoryPrediction when no model file exists; otherwise it loads the
        /// model once per account and reuses it. The key is checked again inside the lock because
        /// another call may have added a predictor while this one awaited Init; in that case the
        /// freshly loaded one is discarded.
        /// </summary>
        internal static async Task<CategoryPrediction> Predict(string Recipient, string Purpose, decimal Value)
        {
            var accountID = Global.CurrentAccount.ID;
            string accountPath = Global.dataStorage.Accounts.FindByID(accountID).Filename; //full path

            if (!ModelExists(accountID))
                return new CategoryPrediction();

            if (!predicters.ContainsKey(accountID))
            {
                var modelPath = ModelBuilder.CreateModelPath(accountPath); //full path

                var predictor = new ModelPrediction();
                await predictor.Init(modelPath);
                lock (predicters)
                    if (!predicters.ContainsKey(accountID))
                        predicters.Add(accountID, predictor);
            }

            var c = await predicters[accountID].PredictCategory(Recipient, Purpose, Value);
            return c;
        }

        private static List<ModelInput> GetData(Guid accountID)
        {
            List<ModelInput> result = new List<ModelInput>();

            AccountsRow accountRow = Global.dataStorage.Accounts.FindByID(accountID);
            foreach (var entry in accountRow.GetEntriesRowsByAccount())
            {
                // Only entries with both a category and a purpose, and with an empty Type, become
                // training rows; the decimal value is narrowed to float for the model input.
                if (!string.IsNullOrEmpty(entry.CategoryName) && !string.IsNullOrEmpty(entry.Purpose) &&
                    entry.Type == "") //ignore transfer entries
                {
                    result.Add(new ModelInput { Category = entry.CategoryName, Purpose = entry.Purpose, Recipient = entry.Recipient, Value = (float)entry.Value });
                }
            }

            return result;
        }

        private static void InvalidatePredicter(Guid accountID)
        {
            predicters.Remove(accountID);
        }

        private static bool IsSaved(Guid accountID)
        {
            return !Global.dataStorage.Accounts.FindByID(accountID).IsFilenameNull();
        }

        /// <summary>
        /// Counts entries of any kind and needs strictly more than ten: 11 passes, 10 fails.
        /// </summary>
        private static bool HasEnoughRecords(Guid accountID)
        {
            return Global.dataStorage.Accounts.FindByID(accountID).GetEntriesRowsByAccount().Length > 10;
        }

        public static MLError QualifyModelCreation()
        {
            var accountID = Global.CurrentAccount.ID;

            if (!IsSaved(accountID))
                return MLError.NotSaved;
            if (!HasEnoughRecords(accountID))
                return MLError.NotEnoughEntries;

            return MLError.None;
        }

        /// <summary>
        /// Returns the first failing check, so an unsaved account reports NotSaved even if it also
        /// has no model.
        /// </summary>
        public static MLError QualifyPrediction()
        {
            var accountID = Global.CurrentAccount.ID;

            if (!IsSaved(accountID))
                return MLError.NotSaved;
            if (!HasEnoughRecords(accountID))
                return MLError.NotEnoughEntries;

            if (!ModelExists(accountID))
                return MLError.NoModel;

            return MLError.None;
        }

        internal static async Task<bool> CreateModel()
        {
            var accountID = Global.CurrentAccount.ID;
            string accountFileName = Global.dataStorage.Accounts.FindByID(accountID).Filename;

            if (!IsSaved(accountID) || !HasEnoughRecords(accountID))
                return false;

            var ml = new ModelBuilder();
            // Both data gathering and training run on the thread pool; the model is written to the
            // path derived from the account file.
            var result = await Task.Run(() => { return ml.CreateModel(GetData(accountID), ModelBuilder.CreateModelPath(accountFileName)); });

            // Dropping the cached predictor forces the next Predict to load the retrained model
            // instead of the old one.
            if (result) //success
                InvalidatePredicter(accountID);
            else //failed
                Global.LogToFile(ml.Error);

            return result;
        }

        private static bool ModelExists(Guid accountID)
        {
            var accountFileName = Global.dataStorage.Accounts.FindByID(accountID).Filename;

            // An unsaved account has no file name to derive a model path from, so it never counts
            // as having a model.
            if (!IsSaved(accountID))
                return false;

            var modelPath = ModelBuilder.CreateModelPath(accountFileName);
            return System.IO.File.Exists(modelPath);
        }

        /// <summary>
        /// None and any unlisted value map to an empty string.
        /// </summary>
        internal static string GetErrorText(MLError qualification)
        {
            switch (qualification)
            {
                case MLError.NoModel:
                    return "Das Machine Learning Modell wurde noch nicht angelegt.";
                case MLError.NotEnoughEntries:
                    return "Bitte legen Sie erst 10 oder mehr Einträge an. Kategorieempfehlungen können sonst nicht erstellt werden.";
                case MLError.NotSaved:
                    return "Bitte speichern Sie das Konto zuerst ab.";
                default:
                    return string.Empty;
            }
        }

        public enum MLError
        {
            None = 0,
            NotSaved = 1,
            NotEnoughEntries = 2,
            NoModel = 3,
        }
    }
}
