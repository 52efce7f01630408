/*
 * Holds one booking entry for display: category text, purpose, recipient, amount, date and Guid
 * id. Each setter skips an equal value and otherwise raises PropertyChanged with its name, so a
 * binding updates only on real changes.
 */
namespace calraFen.ViewModels
{
    public class EntryItemViewModel : ViewModel
    {
        private string purpose;
        public string Purpose
        {
            get { return purpose; }
            set
            {
                if (value == purpose)
                    return;

                purpose = value;
                OnPropertyChanged("Purpose");
            }
        }

        private string recipient;
        public string Recipient
        {
            get { return recipient; }
            set
            {
                if (value == recipient)
                    return;

                recipient = value;
                OnPropertyChanged("Recipient");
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

        private string category;
        public string Category
        {
            get
            {
                return category;
            }
            set
            {
                if (value == category)
                    return;

                category = value;
                OnPropertyChanged("Category");
            }
        }

        /// <summary>
        /// Equality compares the decimal value, so changing 1.0 to 1.00 counts as equal and raises
        /// nothing.
        /// </summary>
        private decimal amount;
        public decimal Amount
        {
            get { return amount; }
            set
            {
                if (value == amount)
                    return;

                amount = value;
                OnPropertyChanged("Amount");
            }
        }

        /// <summary>
        /// Uses DateTime equality, which compares ticks only, so a change of Kind alone raises no
        /// notification.
        /// </summary>
        private DateTime date;
        public DateTime Date
        {
            get { return date; }
            set
            {
                if (value == date)
                    return;

                date = value;
                OnPropertyChanged("Date");
            }
        }

        /// <summary>
        /// Sets every field directly except Id, which goes through its setter. That setter raises
        /// PropertyChanged only when id differs from Guid.Empty, and at this point the only handler
        /// is the empty default one.
        /// </summary>
        public EntryItemViewModel(string category, string purpose, string recipient, decimal amount, Guid id, DateTime date)
        {
            this.category = category;
            this.purpose = purpose;
            this.recipient = recipient;
            this.amount = amount;
            this.date = date;
            Id = id;
        }
    }
}
