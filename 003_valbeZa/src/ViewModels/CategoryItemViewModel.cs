/*
 * Category view model holding name, full name, budget, id and income flag. The constructor writes
 * the fields directly, so no notifications fire during construction. Each property setter raises
 * PropertyChanged with its own name only when the value actually changes.
 */
using calraFen.ViewModels;
using System;

namespace valbeZa.ViewModels
{
    public class CategoryItemViewModel : ViewModel
    {
        private Guid id;
        private string name;
        private decimal budget;
        private bool income;
        private string fullname;


        /// <summary>
        /// The parameters run name, fullname, budget, Id, income; name and fullname are both
        /// strings, so swapping them still compiles, and callers must keep the order.
        /// </summary>
        public CategoryItemViewModel(string name, string fullname, decimal budget, Guid Id, bool income)
        {
            this.name = name;
            this.budget = budget;
            this.id = Id;
            this.income = income;
            this.fullname = fullname;
        }

        public bool Income
        {
            get { return income; }
            set
            {
                if (value == income) return;
                income = value;
                OnPropertyChanged("Income");
            }
        }

        public decimal Budget
        {
            get { return budget; }
            set
            {
                // Decimal equality compares numeric value, so setting 1.00 over 1.0 counts as no
                // change and raises no notification.
                if (value == budget) return;
                budget = value;
                OnPropertyChanged("Budget");
            }
        }

        public Guid Id
        {
            get { return id; }
            set
            {
                if (value == id) return;
                id = value;
                OnPropertyChanged("Id");
            }
        }



        public string Name
        {
            get { return name; }
            set
            {
                // String == compares content ordinally and case-sensitively, so a change in case
                // alone still raises a notification.
                if (value == name) return;
                name = value;
                OnPropertyChanged("Name");
            }
        }

        public string Fullname
        {
            get { return fullname; }
            set
            {
                if (value == fullname) return;
                fullname = value;
                OnPropertyChanged("Fullname");
            }
        }

    }
}
