/*
 * Null check that returns the value unchanged, or throws ArgumentNullException named after the
 * caller's argument expression, such as "iban".
 */
using System.Runtime.CompilerServices;

namespace Alnerel.Routex.Client.Internal;

internal static class Guard
{
    internal static T NotNull<T>(T value, [CallerArgumentExpression(nameof(value))] string? name = null)
        where T : class
        => value ?? throw new ArgumentNullException(name);
}
