using Alnerel.Routex.Client.Internal;
using Alnerel.Routex.Client.Models;

namespace Alnerel.Routex.Client.Exceptions;

/// <summary>
/// The flow was interrupted and has to be started again.
/// </summary>
public sealed class InterruptException : RoutexException
{
    public InterruptException() : base("The flow was interrupted")
    {
    }
}

/// <summary>
/// The service refused the ticket.
/// </summary>
public sealed class TicketException : RoutexException
{
    public TicketErrorCode Code { get; }
    public string Error { get; }

    /// <summary>
    /// The message keeps the raw code string, while Code holds its parsed form.
    /// </summary>
    public TicketException(string error, string code) : base($"Ticket error ({code}): {error}")
    {
        Code = EnumMapping.ParseEnum<TicketErrorCode>(code);
        Error = error;
    }
}

/// <summary>
/// The bank (provider) reported an error, e.g. maintenance.
/// </summary>
public sealed class ProviderErrorException : RoutexException
{
    public ProviderErrorCode? Code { get; }
    public override string? UserMessage { get; }

    /// <summary>
    /// A null user message leaves just "Provider error: " as the text.
    /// </summary>
    public ProviderErrorException(string? code, string? userMessage) : base("Provider error: " + userMessage)
    {
        // Only "Maintenance" is recognised. Any other code, or none, leaves Code null while the
        // user message is still kept.
        Code = code switch
        {
            "Maintenance" => ProviderErrorCode.Maintenance,
            _ => null,
        };
        UserMessage = userMessage;
    }
}

/// <summary>
/// The service answered 404 without an error body.
/// </summary>
public sealed class NotFoundException : RoutexException
{
    public NotFoundException() : base("Not found")
    {
    }
}
