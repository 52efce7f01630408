/*
 * A bindable order item with group, text, due date and ID; each setter stores the value and raises
 * PropertyChanged only when it differs from the current one.
 */
using calraFen.ViewModels;
using System;

namespace valbeZa.ViewModels
{
    public class OrderItemViewModel : ViewModel
    {
        private string text;
        private DateTime dueOn;
        private Guid id;

        private string group;

        public OrderItemViewModel(string group, string text, DateTime dueOn, Guid id)
        {
            // All values go through the setters, so each one that differs from its default raises
            // a notification, though nothing can be subscribed yet.
            this.DueOn = dueOn;
            this.Group = group;
            this.Text = text;
            this.Id = id;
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

        public Guid Id
        {
            get { return id; }
            set
            {
                if (value == id)
                    return;
                id = value;
                this.OnPropertyChanged(nameof(Id));
            }
        }

        public DateTime DueOn
        {
            get { return dueOn; }
            set
            {
                // DateTime equality compares ticks only, so the same moment with a different Kind
                // counts as unchanged.
                if (value == dueOn)
                    return;
                dueOn = value;
                this.OnPropertyChanged(nameof(DueOn));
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
