/*
 * Exception for an invalid ticket, built from a message and optionally the inner exception that
 * caused it.
 */
using System;

#nullable enable

namespace Alnerel.Routex.Client.Tickets;

/// <summary>
/// Indicates an invalid ticket.
/// </summary>
public sealed class InvalidTicketException : Exception
{
    public InvalidTicketException(string message) : base(message) { }
    public InvalidTicketException(string message, Exception innerException) : base(message, innerException) { }
}
