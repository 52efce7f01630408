using System.Collections.ObjectModel;
using calraFen.ViewModels;

namespace valbeZa.ViewModels
{
    /// <summary>A gallery of the ribbon: its items, each with the group it is shown under.</summary>
    public class GalleryViewModel : ViewModel
    {
        /// <summary>
        /// The collection instance never changes, only its content, so the property needs no change
        /// notification.
        /// </summary>
        public ObservableCollection<GalleryItemViewModel> Items { get; } = new ObservableCollection<GalleryItemViewModel>();
    }
}
