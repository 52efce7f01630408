using System;
using calraFen.ViewModels;
using valbeZa.Controls;

namespace valbeZa.ViewModels
{
    /// <summary>
    /// The entry form beside the list: what the main window asks of it (edit an entry, take a favourite as a
    /// new entry, fill its lists) and what it shows (the kind of input, whether editing can be cancelled).
    /// </summary>
    public class EditControlViewModel : ViewModel
    {
        /// <summary>
        /// A new form starts with the "entry" kind of input.
        /// </summary>
        private string selectedOption = "entry";
        private bool cancelEnabled;

        /// <summary>The form this view model belongs to, once it is set up.</summary>
        public EditControl EditControl { get; private set; }

        /// <summary>The kind of input the form shows: "entry" or "object".</summary>
        public string SelectedOption
        {
            get => selectedOption;
            set
            {
                // An unchanged value raises no change notification.
                if (value == selectedOption) return;
                selectedOption = value;
                OnPropertyChanged();
            }
        }

        /// <summary>True while an entry is being edited, so the editing can be cancelled.</summary>
        public bool CancelEnabled
        {
            get => cancelEnabled;
            set
            {
                // Same rule as SelectedOption: only a real change is reported.
                if (value == cancelEnabled) return;
                cancelEnabled = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Until this is called, EditControl is null and the four calls below do nothing, because
        /// each uses a null-conditional call.
        /// </summary>
        internal void Setup(EditControl editControl)
        {
            EditControl = editControl;
        }

        /// <summary>Fills the form's lists and autocompletion once the data is loaded.</summary>
        public void InitContent() => EditControl?.Init();

        /// <summary>Fills the form's lists again after the data changed.</summary>
        public void RefreshContent() => EditControl?.Refresh();

        /// <summary>Shows the entry in the form for editing.</summary>
        public void StartEdit(Guid entryId) => EditControl?.Fill(entryId, true);

        /// <summary>Fills the form with a favourite as the start of a new entry.</summary>
        public void ApplyFavorite(Guid favoriteId) => EditControl?.Fill(favoriteId, false);
    }
}
