using Alnerel.Routex.Client.Internal;
using Alnerel.Routex.Client.Responses;

namespace Alnerel.Routex.Client.Models;

/// <summary>
/// Opaque context for responding to an <see cref="InputMissing"/> request.
/// </summary>
public sealed class InputContext
{
    /// <summary>
    /// The raw bytes of the context, exposed so the user can marshal the context themselves.
    /// </summary>
    public byte[] Bytes { get; }

    /// <summary>
    /// The array is kept by reference, not copied, so later changes show through Bytes.
    /// </summary>
    internal InputContext(byte[] bytes)
    {
        Bytes = bytes;
    }

    /// <summary>
    /// Adds the null check that the internal constructor leaves out.
    /// </summary>
    public static InputContext FromBytes(byte[] bytes) => new(Guard.NotNull(bytes));

    public override string ToString() => $"InputContext(<{Bytes.Length} bytes>)";
}
