/*
 * Represents one category with its name, full name, budget amount and income flag, identified by a
 * Guid. Each setter skips an unchanged value and otherwise raises PropertyChanged with its own
 * property name.
 */
namespace calraFen.ViewModels
{
    public class CategoryItemViewModel : ViewModel
    {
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

        private string name;
        public string Name
        {
            get { return name; }
            set
            {
                if (value == name)
                    return;

                name = value;
                OnPropertyChanged("Name");
            }
        }

        private decimal budget;
        public decimal Budget
        {
            get { return budget; }
            set
            {
                if (value == budget)
                    return;

                budget = value;
                OnPropertyChanged("Budget");
            }
        }

        private bool income = false;
        public bool Income
        {
            get { return income; }
            set
            {
                if (value == income)
                    return;

                income = value;
                OnPropertyChanged("Income");
            }
        }

        /// <summary>
        /// Starts as an empty string, unlike name, which stays null until the constructor sets it.
        /// </summary>
        private string fullname = string.Empty;
        public string Fullname
        {
            get { return fullname; }
            set
            {
                if (value == fullname)
                    return;

                fullname = value;
                OnPropertyChanged("Fullname");
            }
        }

        /// <summary>
        /// Writes the fields directly, so building the item raises no notifications. The
        /// capitalised parameter Id is the category's Guid. The argument order is name, full name,
        /// budget, id, income.
        /// </summary>
        public CategoryItemViewModel(string name, string fullname, decimal budget, Guid Id, bool income)
        {
            this.name = name;
            this.budget = budget;
            id = Id;
            this.income = income;
            this.fullname = fullname;
        }
    }
}
