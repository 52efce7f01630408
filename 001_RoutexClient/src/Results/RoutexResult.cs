namespace Alnerel.Routex.Client.Results;

/// <summary>A successful, non-interactive Routex response.</summary>
/// <typeparam name="TData">Type of the service-specific data in <see cref="Data"/>.</typeparam>
public sealed class RoutexResult<TData>
{
    /// <summary>
    /// All three members are required, so no instance exists without data, ticket id and timestamp.
    /// </summary>
    public required TData Data { get; init; }
    public required Guid TicketId { get; init; }
    public required DateTimeOffset Timestamp { get; init; }
}
