using System.Text.Json.Serialization;

namespace Alnerel.Routex.Client.Models;

/// <summary>
/// Finer grained information about why the provider blocked the service.
/// </summary>
[JsonConverter(typeof(SnakeCaseStringEnumConverter<ProviderErrorCode>))]
public enum ProviderErrorCode
{
    /// <summary>
    /// The only member, so its implicit value is zero; SnakeCaseStringEnumConverter handles JSON.
    /// </summary>
    Maintenance,
}
