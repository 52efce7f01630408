/*
 * List item for an account that passes an empty string, the text and the id to the base item. It
 * adds Modified and IsProtected flags whose setters raise PropertyChanged only when the value
 * really changes.
 */
using calraFen;
using calraFen.Controls;
using calraFen.NotifyUI;
using calraFen.Setup;
using calraFen.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace valbeZa.ViewModels
{
    public class AccountItemViewModel :calraFen.ViewModels.ListItemViewModel
    {
        public AccountItemViewModel(string text, Guid id) :base(string.Empty, text, id)
        {
        }
        private bool modified;
        public bool Modified
        {
            get { return modified; }
            set
            {
                // Returning early on an equal value keeps bindings from getting redundant change
                // notifications.
                if (value == modified) return;
                modified = value;
                OnPropertyChanged("Modified");
            }
        }

        private bool isProtected;
        public bool IsProtected
        {
            get { return isProtected; }
            set
            {
                if (value == isProtected) return;
                isProtected = value;
                OnPropertyChanged("IsProtected");
            }
        }
    }
}
