using System;
using System.Globalization;
using System.Windows.Input;
using calraFen.ViewModels;

namespace valbeZa;

/// <summary>
/// A command of the view models: it runs an action and asks a condition whether it can run. The core's
/// <see cref="DelegateCommand"/> does both; this adds the form without parameter, the
/// <see cref="IRelayCommand"/> events around each run, and <see cref="UpdateCanExecute"/>, which makes the
/// bound controls ask the condition again.
/// </summary>
public class RelayCommand : DelegateCommand, IRelayCommand
{
    /// <summary>
    /// A missing condition is passed on as null, not wrapped in a lambda, so the base command gets
    /// no condition at all.
    /// </summary>
    public RelayCommand(Action execute, Func<bool>? canExecute = null)
        : this(_ => execute(), canExecute == null ? null : _ => canExecute())
    {
    }

    protected RelayCommand(Action<object> execute, Predicate<object>? canExecute)
        : base(execute, canExecute)
    {
    }

    public event EventHandler? Executing;

    public event EventHandler? Executed;

    /// <summary>
    /// This hides the base Execute with new. Executing and Executed fire only when the call goes
    /// through a RelayCommand reference or through ICommand. If the action throws, Executed is not
    /// raised.
    /// </summary>
    public new void Execute(object? parameter)
    {
        Executing?.Invoke(this, EventArgs.Empty);
        base.Execute(parameter);
        Executed?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Bindings call through ICommand, so this routes them to the version that raises the events.
    /// </summary>
    void ICommand.Execute(object? parameter) => Execute(parameter);

    /// <summary>The condition has changed: the controls bound to the command ask it again.</summary>
    public void UpdateCanExecute() => RaiseCanExecuteChanged();
}

/// <summary>
/// A command whose action and condition take the command parameter as a <typeparamref name="T"/>: a text
/// parameter from XAML (e.g. "True") is converted, no parameter is the type's default.
/// </summary>
public class RelayCommand<T> : RelayCommand
{
    public RelayCommand(Action<T> execute, Func<T, bool>? canExecute = null)
        : base(parameter => execute(Cast(parameter)), canExecute == null ? null : parameter => canExecute(Cast(parameter)))
    {
    }

    /// <summary>
    /// A value already of type T is used as it is, and null gives the type's default (0, false or
    /// null). Anything else goes through Convert.ChangeType with the invariant culture, so "1.5"
    /// parses the same under any UI culture. A text that cannot convert throws when the command
    /// runs or its condition is asked.
    /// </summary>
    static T Cast(object? parameter) => parameter switch
    {
        T value => value,
        null => default!,
        _ => (T)Convert.ChangeType(parameter, typeof(T), CultureInfo.InvariantCulture),
    };
}
