/*
 * Six context tags, from SCA and accounts to VOP confirmation and check, handled in JSON by
 * SnakeCaseStringEnumConverter.
 */
using System.Text.Json.Serialization;

namespace Alnerel.Routex.Client.Models;

/// <summary>
/// Additional context information.
/// </summary>
[JsonConverter(typeof(SnakeCaseStringEnumConverter<DialogContext>))]
public enum DialogContext
{
    Sca,
    Accounts,
    Redirect,
    PaymentStatus,
    VopConfirmation,
    VopCheck,
}
