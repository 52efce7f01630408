/*
 * Init-only settings that both clients pass to RoutexClientCore; each property may be left null.
 */
namespace Alnerel.Routex.Client;

using System;

public sealed class RoutexClientOptions
{
    public Uri Url { get; init; }
    public string Distribution { get; init; }
    public TimeSpan? Timeout { get; init; }
}
