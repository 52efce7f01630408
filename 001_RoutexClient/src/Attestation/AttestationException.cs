using Alnerel.Routex.Client.Exceptions;

namespace Alnerel.Routex.Client.Attestation;

/// <summary>
/// The service's attestation could not be verified; nothing is sent to it.
/// </summary>
public sealed class AttestationException : RoutexException
{
    /// <summary>
    /// Every message is prefixed with "Attestation failed: ", so callers pass only the reason.
    /// </summary>
    public AttestationException(string message) : base("Attestation failed: " + message)
    {
    }

    public AttestationException(string message, Exception innerException)
        : base("Attestation failed: " + message, innerException)
    {
    }
}
