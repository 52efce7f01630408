/*
 * Imports bank entries from a JSON string. Assigning a new value to Json raises PropertyChanged,
 * and the handler then does the import: it parses the text, adds each entry not already stored (or
 * every entry when ImportDuplicates is true), auto-categorizes only the added rows, saves, and
 * raises ImportCompleted. ImportDuplicates is read at the moment Json changes, so it must be set
 * first.
 */
using calraFen;
using calraFen.Analytics;
using calraFen.Categorizing;
using static calraFen.Data;
using calraFen.ViewModels;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.Json;

namespace valbeZa.ViewModels
{
    public class MobileSyncViewModel : ViewModel
    {
        public event EventHandler ImportCompleted;
        private bool importDuplicates;

        /// <summary>
        /// The setter raises PropertyChanged even when the value is unchanged. The handler ignores
        /// this name, so no import starts from it.
        /// </summary>
        public bool ImportDuplicates
        {
            get => importDuplicates;
            set
            {
                if (value != importDuplicates)
                {
                     importDuplicates = value;
                }
                OnPropertyChanged(nameof(ImportDuplicates));
            }
        }

        private string json;

        internal string Json
        {
            get => json;
            // Assigning the same string again raises nothing and so does not re-run the import.
            set
            {
                if (value != json)
                {
                    json = value;
                    OnPropertyChanged(nameof(Json));
                }
            }
        }

        public MobileSyncViewModel()
        {
            Global.AcceptChanges();
            PropertyChanged += MobileSyncViewModel_PropertyChanged;
        }

        private void MobileSyncViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Json))
            {
                ImportJson(Json, ImportDuplicates);
                ImportCompleted?.Invoke(this, EventArgs.Empty);
            }
        }

        private void ImportJson(string jsonString, bool importDuplicates)
        {
            Global.TrackEvent("MobileSync", "Start Sync");
            List<EntriesRow> imports = new List<EntriesRow>();
            // The whole document is turned into rows before any row is stored. Invalid JSON, or an
            // entry missing one of the properties read below, throws here and nothing is added to
            // the table.
            using (JsonDocument document = JsonDocument.Parse(jsonString))
            {
                JsonElement entriesElement = document.RootElement.GetProperty("entries");

                foreach (var entry in entriesElement.EnumerateArray())
                {
                    imports.Add(CreateEntriesRow(entry));
                }
            }

            List<EntriesRow> newEntries = new List<EntriesRow>();
            using (var deferred = Global.CreatingEntries(EntrySource.MobileSync))
            {
                foreach (var import in imports)
                {
                    // A row is skipped when the stored entries already hold one with the same
                    // date, value and recipient. These values are the ones left after ExecuteRules
                    // ran on the row in CreateEntriesRow.
                    if (importDuplicates || !Global.dataStorage.Entries
                        .CheckForDuplicate(import.Date, import.Value, import.Recipient))
                    {
                        Global.dataStorage.Entries.AddEntriesRow(import);
                        newEntries.Add(import);
                    }
                }
            }

            // Only rows that were actually added reach the categorizer, so skipped duplicates are
            // never categorized.
            AutoCategorizer.RunOnNew(newEntries);

            Global.dataStorage.Entries.AcceptChanges();
            Global.OnDataWritten(new string[] { "entries", "categories" });
            Global.TrackEvent("MobileSync", "Completed Sync");
        }

        private static EntriesRow CreateEntriesRow(JsonElement entry)
        {
            EntriesRow row = Global.dataStorage.Entries.NewEntriesRow();
            row.ID = Guid.NewGuid();
            row.AccountID = Global.CurrentAccount.ID;
            row.CreatedAt = DateTime.Now;


            row.Date = entry.GetProperty("date").GetDateTime();
            row.Value = entry.GetProperty("value").GetDecimal();
            row.Recipient = entry.GetProperty("recipient").GetString();
            row.Purpose = entry.GetProperty("purpose").GetString();
            // CategoryID is set only when the name lookup yields a Guid. Otherwise it keeps the
            // value the new row already has.
            if (Global.dataStorage.Categories.FindByName(entry.GetProperty("category").GetString(), -1) is Guid categoryID)
                row.CategoryID = categoryID;
            row.SetBookedAtNull();
            row.Type = "";

            Global.ExecuteRules(row);
            return row;
        }
    }
}
