/*
 * Wraps a delegate as an ICommand. Execute passes the parameter to the action, and CanExecute asks
 * the optional predicate, answering true when none was given.
 */
using System.Windows.Input;

namespace calraFen.ViewModels
{
    public class DelegateCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;

        #region Constructors

        public DelegateCommand(Action<object> execute, Predicate<object> canExecute = null)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }
        #endregion

        #region ICommand Members
        public bool CanExecute(object parameter) => _canExecute?.Invoke(parameter) ?? true;

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter) => _execute(parameter);

        /// <summary>
        /// CanExecuteChanged fires only when a caller invokes this method; a change in the
        /// predicate's inputs is not detected on its own.
        /// </summary>
        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);

        #endregion ICommand Members
    }
}
