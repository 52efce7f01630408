/*
 * Holds the display state of one account entry in a list. The base item gets an empty group, the
 * given text and the id, and this class adds flags for verification, closing, protection, unsaved
 * changes and filter hits. Each flag setter returns early when the value is unchanged and
 * otherwise raises PropertyChanged with the property's name, so bound views refresh only on a real
 * change.
 */
namespace calraFen.ViewModels
{
    public class AccountItemViewModel:ListItemViewModel
    {
        private bool modified = false;
        private bool isProtected = false;
        private bool isVerified = false;
        private bool isClosed = false;
        private bool hasFilterResults = false;

        /// <summary>
        /// Only the verified and closed flags come from the caller. They are written straight to
        /// the fields, so construction raises no PropertyChanged. The modified, protected and
        /// filter-hit flags start false.
        /// </summary>
        public AccountItemViewModel(string text, bool verified, bool closed, Guid id)
            :base(string.Empty, text, id)
        {
            this.isVerified = verified;
            this.isClosed = closed;
        }
        /// <summary>
        /// A plain auto-property: unlike the flags, setting it raises no change notification.
        /// </summary>
        public int Position { get; set; }

        public bool HasFilterResults
        {
            get { return this.hasFilterResults; }
            set
            {
                if (value == this.hasFilterResults)
                    return;

                this.hasFilterResults = value;
                OnPropertyChanged("HasFilterResults");
            }
        }
        public bool Modified
        {
            get { return this.modified; }
            set
            {
                if (value == this.modified)
                    return;

                this.modified = value;
                OnPropertyChanged("Modified");
            }
        }

        public bool IsVerified
        {
            get { return this.isVerified; }
            set
            {
                if (value == this.isVerified)
                    return;

                this.isVerified = value;
                OnPropertyChanged("IsVerified");
            }
        }

        public bool IsClosed
        {
            get { return this.isClosed; }
            set
            {
                if (value == this.isClosed)
                    return;

                this.isClosed = value;
                OnPropertyChanged("IsClosed");
            }
        }

        public bool IsProtected
        {
            get { return this.isProtected; }
            set
            {
                if (value == this.isProtected)
                    return;

                this.isProtected = value;
                OnPropertyChanged("IsProtected");
            }
        }
    }
}
