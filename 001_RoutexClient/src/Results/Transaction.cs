/*
 * Models one statement entry for the Transactions service, whose ticket type names
 * IReadOnlyList<Transaction> as its TData, together with its batch, party, fee, exchange-rate and
 * bank-code parts. List properties default to empty arrays, so keys missing from the JSON leave
 * them non-null. Plain flags default to false. BankTransactionCode is the one type with custom
 * JSON handling: a private converter maps a single-key object to exactly one set property and
 * writes it back the same way.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using Alnerel.Routex.Client.Internal;
using Alnerel.Routex.Client.Models;

namespace Alnerel.Routex.Client.Results;

/// <summary>One (possibly batched) transaction of an account statement.</summary>
public sealed class Transaction
{
    /// <summary>
    /// Amount and Status are the only required members, so an entry lacking either key fails to
    /// deserialize.
    /// </summary>
    public required Amount Amount { get; init; }
    public required TransactionStatus Status { get; init; }
    public string? EntryReference { get; init; }
    public BatchData? Batch { get; init; }
    public DateTime? BookingDate { get; init; }
    public DateTime? ValueDate { get; init; }
    public DateTime? TransactionDate { get; init; }
    public string? AccountServicerReference { get; init; }
    public string? PaymentId { get; init; }
    public string? TransactionId { get; init; }
    public string? EndToEndId { get; init; }
    public string? MandateId { get; init; }
    public string? CreditorId { get; init; }
    /// <summary>
    /// A plain bool, so an absent key reads as false rather than null.
    /// </summary>
    public bool Reversal { get; init; }
    public Amount? OriginalAmount { get; init; }
    public Party? Creditor { get; init; }
    public Party? Debtor { get; init; }
    public IReadOnlyList<ExchangeRate> Exchanges { get; init; } = Array.Empty<ExchangeRate>();
    public IReadOnlyList<Fee> Fees { get; init; } = Array.Empty<Fee>();
    public IReadOnlyList<string> RemittanceInformation { get; init; } = Array.Empty<string>();
    public string? PurposeCode { get; init; }
    public IReadOnlyList<BankTransactionCode> BankTransactionCodes { get; init; } = Array.Empty<BankTransactionCode>();
    public string? AdditionalInformation { get; init; }
}

/// <summary>The batch this entry belongs to when it is a multi-transaction batch.</summary>
public sealed class BatchData
{
    /// <summary>
    /// This count is kept apart from the required Transactions list, and nothing here checks one
    /// against the other.
    /// </summary>
    public uint? NumberOfTransactions { get; init; }
    public required IReadOnlyList<BatchTransactionDetails> Transactions { get; init; }
}

/// <summary>Details of one transaction inside a batch.</summary>
public sealed class BatchTransactionDetails
{
    /// <summary>
    /// Carries the same per-payment fields as Transaction, but Amount is optional and there are no
    /// status or date fields.
    /// </summary>
    public string? AccountServicerReference { get; init; }
    public string? PaymentId { get; init; }
    public string? TransactionId { get; init; }
    public string? EndToEndId { get; init; }
    public string? MandateId { get; init; }
    public string? CreditorId { get; init; }
    public Amount? Amount { get; init; }
    public bool Reversal { get; init; }
    public Amount? OriginalAmount { get; init; }
    public Party? Creditor { get; init; }
    public Party? Debtor { get; init; }
    public IReadOnlyList<ExchangeRate> Exchanges { get; init; } = Array.Empty<ExchangeRate>();
    public IReadOnlyList<Fee> Fees { get; init; } = Array.Empty<Fee>();
    public IReadOnlyList<string> RemittanceInformation { get; init; } = Array.Empty<string>();
    public string? PurposeCode { get; init; }
    public IReadOnlyList<BankTransactionCode> BankTransactionCodes { get; init; } = Array.Empty<BankTransactionCode>();
    public string? AdditionalInformation { get; init; }
}

/// <summary>One party of a transaction.</summary>
public sealed class Party
{
    public string? Name { get; init; }
    public string? Iban { get; init; }
    public string? Bic { get; init; }
    public string? Ultimate { get; init; }
}

/// <summary>A fee for a transaction.</summary>
public sealed class Fee
{
    public required Amount Amount { get; init; }
    public string? Kind { get; init; }
    public string? Bic { get; init; }
}

/// <summary>An exchange rate supplied for the transaction.</summary>
public sealed class ExchangeRate
{
    public required string SourceCurrency { get; init; }
    public string? TargetCurrency { get; init; }
    public string? UnitCurrency { get; init; }
    /// <summary>
    /// C# forbids a member named like its enclosing class, so the JSON key "exchangeRate" is mapped
    /// onto Rate.
    /// </summary>
    [JsonPropertyName("exchangeRate")]
    public required decimal Rate { get; init; }
}

/// <summary>
/// Bank transaction code describing a transaction. Exactly one variant is set, mirroring the
/// underlying single-key JSON object (<c>iso</c>, <c>swift</c>, <c>bai</c>, <c>national</c>, <c>other</c>).
/// </summary>
[JsonConverter(typeof(BankTransactionCodeConverter))]
public sealed class BankTransactionCode
{
    public IsoBankTransactionCode? Iso { get; init; }
    public string? Swift { get; init; }
    public string? Bai { get; init; }
    public NationalBankTransactionCode? National { get; init; }
    public OtherBankTransactionCode? Other { get; init; }

    /// <summary>
    /// Attached through the attribute on BankTransactionCode, so every serialization of the type
    /// goes through this converter.
    /// </summary>
    private sealed class BankTransactionCodeConverter : JsonConverter<BankTransactionCode>
    {
        public override BankTransactionCode Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // The serializer enters Read positioned on the value's first token, so only an object
            // is accepted here.
            if (reader.TokenType != JsonTokenType.StartObject)
                throw new JsonException($"Expected an object, got {reader.TokenType}");
            var result = new BankTransactionCode();
            // Each pass reads a property name and then its value. Each variant builds a fresh
            // instance, so with several keys the last one wins. An empty object {} yields an
            // instance with every property null.
            while (reader.Read() && reader.TokenType != JsonTokenType.EndObject)
            {
                // On a PropertyName token, GetString returns the key itself.
                var variant = reader.GetString()!;
                // Advances to the value. The nested Deserialize calls consume the value through
                // its end token, so the next loop Read lands on the following key or on EndObject.
                // Example: with {"swift":"ABC"}, the first Read gives the key "swift", this Read
                // gives the string, Swift becomes "ABC", and the next Read hits EndObject.
                reader.Read();
                result = variant switch
                {
                    "iso" => new BankTransactionCode { Iso = JsonSerializer.Deserialize<IsoBankTransactionCode>(ref reader, options) },
                    "swift" => new BankTransactionCode { Swift = reader.GetString() },
                    "bai" => new BankTransactionCode { Bai = reader.GetString() },
                    "national" => new BankTransactionCode { National = JsonSerializer.Deserialize<NationalBankTransactionCode>(ref reader, options) },
                    "other" => new BankTransactionCode { Other = JsonSerializer.Deserialize<OtherBankTransactionCode>(ref reader, options) },
                    _ => throw new JsonException($"Unknown bank transaction code variant '{variant}'"),
                };
            }
            // Returns the instance built from the last key read, or the empty one created before
            // the loop if there were no keys.
            return result;
        }

        /// <summary>
        /// Writes at most one key, checked in order Iso, Swift, Bai, National, Other, so if several
        /// are set only the first non-null one survives. With none set it writes {}, which Read
        /// turns back into an instance with all properties null.
        /// </summary>
        public override void Write(Utf8JsonWriter writer, BankTransactionCode value, JsonSerializerOptions options)
        {
            writer.WriteStartObject();
            if (value.Iso is { } iso) { writer.WritePropertyName("iso"); JsonSerializer.Serialize(writer, iso, options); }
            else if (value.Swift is { } swift) writer.WriteString("swift", swift);
            else if (value.Bai is { } bai) writer.WriteString("bai", bai);
            else if (value.National is { } national) { writer.WritePropertyName("national"); JsonSerializer.Serialize(writer, national, options); }
            else if (value.Other is { } other) { writer.WritePropertyName("other"); JsonSerializer.Serialize(writer, other, options); }
            writer.WriteEndObject();
        }
    }
}

/// <summary>A bank transaction code conforming with the ISO 20022 External Bank Transaction Domain code set.</summary>
public sealed class IsoBankTransactionCode
{
    public required string Domain { get; init; }
    public required string Family { get; init; }
    public required string SubFamily { get; init; }
}

/// <summary>A bank transaction code from a national system of bank transaction codes.</summary>
public sealed class NationalBankTransactionCode
{
    public required string Code { get; init; }
    public required string Country { get; init; }
}

/// <summary>A bank transaction code from any other system.</summary>
public sealed class OtherBankTransactionCode
{
    /// <summary>
    /// Only Issuer is optional here; Code is required, as are all the fields of the ISO and
    /// national variants.
    /// </summary>
    public required string Code { get; init; }
    public string? Issuer { get; init; }
}
