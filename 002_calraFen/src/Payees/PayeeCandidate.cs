namespace calraFen.Payees;

/// <summary>
/// A name a payee could be known by.
/// </summary>
/// <param name="Name">
/// The name, as it is to be shown to the user.
/// </param>
/// <param name="Key">
/// The key that identifies the payee.
/// </param>
/// <param name="Source">
/// Where the name comes from: <c>"user"</c> when the user chose it.
/// </param>
public sealed record PayeeCandidate(string Name, string Key, string Source);
