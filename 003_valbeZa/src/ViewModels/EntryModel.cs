/*
 * A bindable entry row holding category, purpose, recipient, amount, date and ID, raising
 * PropertyChanged only when a setter receives a value different from the stored one.
 */
using calraFen.ViewModels;
using System;
namespace valbeZa.ViewModels
{
    public class EntryItemViewModel : ViewModel
    {
        private string purpose;
        private string recipient;

        private Guid id;

        private string category;
        private decimal amount;

        /// <summary>
        /// Assigns the first five values straight to fields, so they raise no notifications. Id
        /// goes through its setter, which notifies unless the ID equals Guid.Empty.
        /// </summary>
        public EntryItemViewModel(string category, string purpose, string recipient, decimal amount, Guid id, DateTime date)
        {
            this.category = category;
            this.purpose = purpose;
            this.recipient = recipient;
            this.amount = amount;
            this.date = date;
            this.Id = id;
        }

        public string Purpose
        {
            get { return purpose; }
            set
            {
                // Uses plain string equality: setting the same text again raises no notification,
                // while null and empty count as different.
                if (value == purpose)
                    return;
                purpose = value;
                this.OnPropertyChanged(nameof(Purpose));
            }
        }

        public string Recipient
        {
            get { return recipient; }
            set
            {
                if (value == recipient)
                    return;
                recipient = value;
                this.OnPropertyChanged(nameof(Recipient));
            }
        }

        public decimal Amount
        {
            get { return amount; }
            set
            {
                // Decimal comparison ignores scale, so 1.0 and 1.00 count as equal and raise
                // nothing.
                if (value == amount)
                    return;
                amount = value;
                this.OnPropertyChanged(nameof(Amount));
            }
        }


        private DateTime date;

        public DateTime Date
        {
            get { return date; }
            set
            {
                if (value == date)
                    return;
                date = value;
                this.OnPropertyChanged(nameof(Date));
            }
        }

        /// <summary>
        /// The wizard uses Id to find the stored row it updates.
        /// </summary>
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

        public string Category
        {
            get { return category; }
            set
            {
                if (value == category)
                    return;
                category = value;
                this.OnPropertyChanged(nameof(Category));
            }
        }

    }
}
