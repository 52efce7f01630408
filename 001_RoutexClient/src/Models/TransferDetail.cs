using System.Text.Json.Serialization;

namespace Alnerel.Routex.Client.Models;

/// <summary>
/// Transfer details to submit with a <see cref="Tickets.CollectPaymentTicket"/>.
/// </summary>
public sealed class TransferDetail
{
    /// <summary>
    /// The end-to-end identification of the transfer.
    /// </summary>
    public string? EndToEndIdentification { get; init; }
    /// <summary>
    /// The amount of the transfer.
    /// </summary>
    public required Amount Amount { get; init; }
    /// <summary>
    /// Account of the creditor (recipient).
    /// </summary>
    public required CreditorAccount CreditorAccount { get; init; }
    /// <summary>
    /// Bank Identifier Code of the creditor's bank.
    /// </summary>
    public string? CreditorAgentBic { get; init; }
    /// <summary>
    /// Account owner (recipient) of the destination account.
    /// </summary>
    public required string CreditorName { get; init; }
    /// <summary>
    /// Postal information of the creditor.
    /// </summary>
    public CreditorAddress? CreditorAddress { get; init; }
    /// <summary>
    /// Remittance information of the transfer.
    /// </summary>
    public string? Remittance { get; init; }
    /// <summary>
    /// The charge bearer.
    /// </summary>
    public ChargeBearer? ChargeBearer { get; init; }
}

/// <summary>
/// The creditor account of a transfer.
/// </summary>
public sealed class CreditorAccount
{
    /// <summary>
    /// IBAN of the recipient.
    /// </summary>
    public required string Iban { get; init; }
}

/// <summary>
/// Postal information about the creditor.
/// </summary>
public sealed class CreditorAddress
{
    /// <summary>
    /// Only the town name of the creditor's address.
    /// </summary>
    public required string TownName { get; init; }
    /// <summary>
    /// The country of the creditor encoded with 2-letter ISO codes.
    /// </summary>
    public required string Country { get; init; }
}
