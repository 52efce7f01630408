/*
 * Concrete exceptions for service errors, all derived from RoutexException. Each one passes a
 * fixed, prefixed text to the base Exception message. Those that take a user message also keep
 * that text unchanged in an overridden UserMessage, so callers can show it without the prefix.
 * CanceledException and UnexpectedValueException do not override UserMessage, so the base class
 * returns null for them. Exceptions that also take a code or reason string match it against known
 * enum values, and an unmatched string becomes null instead of an error.
 */
using Alnerel.Routex.Client.Models;

namespace Alnerel.Routex.Client.Exceptions;

/// <summary>
/// The service returned an error that couldn't be projected onto a pre-defined variant.
/// </summary>
public sealed class UnexpectedErrorException : RoutexException
{
    public override string UserMessage { get; }

    /// <summary>
    /// For example, an input of "timeout" gives the Message "Unexpected service error: timeout",
    /// while UserMessage stays "timeout".
    /// </summary>
    public UnexpectedErrorException(string userMessage) : base("Unexpected service error: " + userMessage) =>
        UserMessage = userMessage;
}

/// <summary>
/// The user canceled the flow.
/// </summary>
public sealed class CanceledException : RoutexException
{
    public CanceledException() : base("The user canceled the flow")
    {
    }
}

public sealed class InvalidCredentialsException : RoutexException
{
    public override string UserMessage { get; }

    public InvalidCredentialsException(string userMessage) : base("Invalid credentials: " + userMessage) =>
        UserMessage = userMessage;
}

public sealed class ServiceBlockedException : RoutexException
{
    public ServiceBlockedCode? Code { get; }
    public override string UserMessage { get; }

    public ServiceBlockedException(string code, string userMessage) : base("Service blocked: " + userMessage)
    {
        // The string switch compares ordinally and is case-sensitive. "MissingSetup" maps to
        // MissingSetup, but "missingsetup" or any unknown code gives a null Code, while
        // UserMessage is still set.
        Code = code switch
        {
            "MissingSetup" => ServiceBlockedCode.MissingSetup,
            "ActionRequired" => ServiceBlockedCode.ActionRequired,
            _ => null,
        };
        UserMessage = userMessage;
    }
}

public sealed class UnauthorizedException : RoutexException
{
    public override string UserMessage { get; }

    public UnauthorizedException(string userMessage) : base("Unauthorized: " + userMessage) =>
        UserMessage = userMessage;
}

public sealed class AccessExceededException : RoutexException
{
    public override string UserMessage { get; }

    public AccessExceededException(string userMessage) : base("Access exceeded: " + userMessage) =>
        UserMessage = userMessage;
}

public sealed class PeriodOutOfBoundsException : RoutexException
{
    public override string UserMessage { get; }

    public PeriodOutOfBoundsException(string userMessage) : base("Period out of bounds: " + userMessage) =>
        UserMessage = userMessage;
}

public sealed class UnsupportedProductException : RoutexException
{
    public UnsupportedProductReason? Reason { get; }
    public override string UserMessage { get; }

    /// <summary>
    /// The base message is the fixed text "Unsupported product", so the service's text is reachable
    /// only through UserMessage. An unmatched reason leaves Reason null.
    /// </summary>
    public UnsupportedProductException(string reason, string userMessage) : base("Unsupported product")
    {
        Reason = reason switch
        {
            "Limit" => UnsupportedProductReason.Limit,
            "Recipient" => UnsupportedProductReason.Recipient,
            "Scheduled" => UnsupportedProductReason.Scheduled,
            _ => null,
        };
        UserMessage = userMessage;
    }
}

public sealed class PaymentFailedException : RoutexException
{
    public PaymentFailedCode? Code { get; }
    public override string UserMessage { get; }

    /// <summary>
    /// As with the other coded variants, an unknown code yields a null Code rather than throwing,
    /// so the exception can still be built from any service response.
    /// </summary>
    public PaymentFailedException(string code, string userMessage) : base("Payment canceled or rejected")
    {
        Code = code switch
        {
            "LimitExceeded" => PaymentFailedCode.LimitExceeded,
            "InsufficientFunds" => PaymentFailedCode.InsufficientFunds,
            _ => null,
        };
        UserMessage = userMessage;
    }
}

/// <summary>
/// Thrown when a value from the API couldn't be mapped into the SDK.
/// </summary>
public sealed class UnexpectedValueException : RoutexException
{
    public UnexpectedValueException(string error) : base(error)
    {
    }
}
