/*
 * Pairs a display text with a group name for grouped lists. Both start as empty strings and raise
 * PropertyChanged only on a real change.
 */
namespace calraFen.ViewModels
{
    public class GalleryItemViewModel : ViewModel
    {
        private string text = "";
        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                if (value == text)
                    return;

                text = value;
                OnPropertyChanged("Text");
            }
        }

        private string group = "";
        public string Group
        {
            get { return group; }
            set
            {
                if (value == group)
                    return;

                group = value;
                OnPropertyChanged("Group");
            }
        }

        /// <summary>
        /// Goes through the setters, so a null argument is stored as null. An empty one equals the
        /// initial value and changes nothing.
        /// </summary>
        public GalleryItemViewModel(string group, string text)
        {
            Group = group;
            Text = text;
        }
    }
}
