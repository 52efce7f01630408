namespace Alnerel.Routex.Client.Exceptions;

/// <summary>
/// Base class for all exceptions thrown by the Routex client.
/// </summary>
public abstract class RoutexException : Exception
{
    /// <summary>
    /// The service-provided message that can be shown to the user.
    /// </summary>
    public virtual string? UserMessage => null;

    /// <summary>
    /// Construction goes through subclasses only. UserMessage stays null unless a subclass
    /// overrides it.
    /// </summary>
    protected RoutexException(string message) : base(message)
    {
    }

    protected RoutexException(string message, Exception innerException) : base(message, innerException)
    {
    }
}
