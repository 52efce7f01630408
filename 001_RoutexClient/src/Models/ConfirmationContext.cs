using Alnerel.Routex.Client.Internal;
using Alnerel.Routex.Client.Responses;

namespace Alnerel.Routex.Client.Models;

/// <summary>
/// Opaque context for responding to an interactive step (a <see cref="Redirect"/> or a
/// <see cref="RedirectHandle"/>).
/// </summary>
public sealed class ConfirmationContext
{
    /// <summary>
    /// The raw bytes of the context, exposed so the user can marshal the context themselves.
    /// </summary>
    public byte[] Bytes { get; }

    /// <summary>
    /// Stores the array without copying, so later changes to it show through Bytes.
    /// </summary>
    internal ConfirmationContext(byte[] bytes)
    {
        Bytes = bytes;
    }

    /// <summary>
    /// Adds the null check that the internal constructor skips.
    /// </summary>
    public static ConfirmationContext FromBytes(byte[] bytes) => new(Guard.NotNull(bytes));

    public override string ToString() => $"ConfirmationContext(<{Bytes.Length} bytes>)";
}
