/*
 * Signals that a PayPal download is ready. Assigning a new DownloadFilePath raises
 * PropertyChanged, and the handler turns that into ImportCompleted; this class does no import work
 * itself.
 */
using calraFen;
using calraFen.ViewModels;
using System;
using System.ComponentModel;

namespace valbeZa.ViewModels
{
    public class PayPalSyncViewModel : ViewModel
    {
        public event EventHandler ImportCompleted;
        private string downloadFilePath;

        internal string DownloadFilePath
        {
            get => downloadFilePath;
            set
            {
                if (value != downloadFilePath)
                {
                     downloadFilePath = value;
                     OnPropertyChanged(nameof(DownloadFilePath));
                }
            }
        }

        public PayPalSyncViewModel()
        {
            Global.AcceptChanges();
            PropertyChanged += PayPalSyncViewModel_PropertyChanged;
        }

        private void PayPalSyncViewModel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // The event fires only when the path actually changed and a handler is attached.
            // Reassigning the same path raises nothing.
            if (e.PropertyName == nameof(DownloadFilePath) && ImportCompleted != null)
            {
                ImportCompleted(this, new EventArgs());
            }
        }
    }
}
