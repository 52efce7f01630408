/*
 * Holds one standing order for a list: display text, group, Guid id and the next due date. Setters
 * skip equal values and otherwise raise PropertyChanged.
 */
namespace calraFen.ViewModels
{
    public class OrderItemViewModel : ViewModel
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

        private Guid id;
        public Guid Id
        {
            get { return id; }
            set
            {
                if (value == id)
                    return;

                id = value;
                OnPropertyChanged("Id");
            }
        }

        private DateTime dueOn;
        /// <summary>
        /// The next due day of this order
        /// </summary>
        public DateTime DueOn
        {
            get { return dueOn; }
            set
            {
                if (value == dueOn)
                    return;

                dueOn = value;
                OnPropertyChanged("DueOn");
            }
        }

        /// <summary>
        /// Starts empty. A null group passed to the constructor is stored as null, since null
        /// differs from the empty string.
        /// </summary>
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
        /// Assigns through the setters, starting with DueOn, so each value that differs from its
        /// initial one raises PropertyChanged. No listener beyond the default one can be attached
        /// yet.
        /// </summary>
        public OrderItemViewModel(string group, string text, DateTime dueOn, Guid id)
        {
            DueOn = dueOn;
            Group = group;
            Text = text;
            Id = id;
        }
    }
}
