/*
 * Provides the general list entry used by the view models: text, group, Guid id, a checked flag
 * toggled by a command, and a flag that marks child rows. Entries sort by text through CompareTo.
 * Two extension methods test a collection for an entry with the same id or the same text. The
 * other constructors chain to the (group, text, id) one, which sets each value through its setter.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;

namespace calraFen.ViewModels
{
    public static class ObservableCollectionExtensions
    {
        /// <summary>
        /// A null item gives false. Otherwise it matches on Id alone, so any two entries with
        /// Guid.Empty ids count as the same.
        /// </summary>
        public static bool ContainsById(this ObservableCollection<ListItemViewModel> collection, ListItemViewModel item)
        {
            if (item == null) return false;
            return collection.Any(x => x.Id == item.Id);
        }

        /// <summary>
        /// Uses string ==, so the match is ordinal and case-sensitive.
        /// </summary>
        public static bool ContainsByText(this ObservableCollection<ListItemViewModel> collection, ListItemViewModel item)
        {
            if (item == null) return false;
            return collection.Any(x => x.Text == item.Text);
        }
    }

    public class ListItemViewModel : ViewModel, IComparable<ListItemViewModel>
    {
        public ListItemViewModel(string group, string text, Guid id, bool isSubItem)
            : this(group, text, id)
        {
            this.isSubItem = isSubItem;
        }

        /// <summary>
        /// Leaves the id as Guid.Empty and IsSubItem false.
        /// </summary>
        public ListItemViewModel(string group, string text)
            : this(group, text, Guid.Empty)
        {
        }

        protected string text = "";
        public string Text
        {
            get { return text; }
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

        private bool isChecked = false;
        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                if (value == isChecked)
                    return;

                isChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }
        /// <summary>
        /// Each read builds a new DelegateCommand with no predicate, so the command can always
        /// execute and each read hands out a fresh instance.
        /// </summary>
        public ICommand ToggleCommand =>
            new DelegateCommand(OnToggleCommand);

        private void OnToggleCommand(object o)
        {
            IsChecked = !IsChecked;
        }

        #region IComparable<ListItemViewModel> Members

        /// <summary>
        /// Orders by Text using string.CompareTo, which compares by the current culture.
        /// </summary>
        public int CompareTo([AllowNull] ListItemViewModel other)
        {
            return Text.CompareTo(other.Text);
        }

        #endregion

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

        public ListItemViewModel(string group, string text, Guid id)
        {
            Group = group;
            Text = text;
            Id = id;
        }

        private bool isSubItem = false;
        public bool IsSubItem
        {
            get { return isSubItem; }
            set
            {
                if (value == isSubItem)
                    return;

                isSubItem = value;
                OnPropertyChanged("IsSubItem");
            }
        }
    }
}
