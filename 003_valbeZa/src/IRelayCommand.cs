/*
 * Extends ICommand with Executing and Executed events that listeners can subscribe to.
 */
using System.Windows.Input;

namespace valbeZa;

public interface IRelayCommand : ICommand {
    event EventHandler? Executed;
    event EventHandler? Executing;
}
