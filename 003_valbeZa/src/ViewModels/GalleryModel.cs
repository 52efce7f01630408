/*
 * A bindable gallery item pairing a group with a text, raising PropertyChanged only when a setter
 * gets a different value.
 */
using calraFen.ViewModels;
namespace valbeZa.ViewModels
{
    public class GalleryItemViewModel : ViewModel
    {
        private string text;
        private string group;

        /// <summary>
        /// Uses the setters, so notifications fire during construction, before any listener can be
        /// attached.
        /// </summary>
        public GalleryItemViewModel(string group, string text)
        {
            this.Group = group;
            this.Text = text;
        }

        public string Text
        {
            get { return text; }
            set
            {
                if (value == text)
                    return;
                text = value;
                this.OnPropertyChanged(nameof(Text));
            }
        }

        public string Group
        {
            get { return group; }
            set
            {
                if (value == group)
                    return;
                group = value;
                this.OnPropertyChanged(nameof(Group));
            }
        }
    }
}
