namespace Alnerel.Routex.Client.Exceptions;

/// <summary>
/// The request couldn't be sent.
///
/// Typically means you have connection problems.
/// </summary>
public sealed class RequestException : RoutexException
{
    public RequestException(string message) : base(message)
    {
    }

    /// <summary>
    /// Keeps the transport failure as the inner exception, while callers still catch a
    /// RoutexException.
    /// </summary>
    public RequestException(string message, Exception innerException) : base(message, innerException)
    {
    }
}
