/*
 * Turns an error response body into a typed exception. The body is parsed as JSON, and its root is
 * checked for each known variant name in a fixed order. The first name found wins, and that
 * variant's nested object supplies the exception's fields. The HTTP status only matters when the
 * body isn't valid JSON or names no known variant.
 */
using System.Net;
using System.Text.Json;
using Alnerel.Routex.Client.Exceptions;
using Alnerel.Routex.Client.Tickets;

namespace Alnerel.Routex.Client.Internal;

internal static class ErrorMapping
{
    /// <summary>
    /// Maps an error response body to the exception belonging to the known variant it contains, or
    /// falls back to <see cref="ResponseException"/> (404 to <see cref="NotFoundException"/>) for unknown
    /// bodies. This keeps the surface typed while tolerating new error variants.
    /// </summary>
    internal static RoutexException MapResponseError(string body, HttpStatusCode statusCode)
    {
        // The checks run in sequence, so if a body carried two variant names the earlier check
        // would decide: a body with both Canceled and ProviderError yields CanceledException.
        try
        {
            using var document = JsonDocument.Parse(body);
            var root = document.RootElement;
            // Each variant is keyed by a top-level property name, and its value is an object
            // carrying optional details such as userMessage or code.
            if (root.TryGetProperty("UnexpectedError", out var unexpected))
            {
                return new UnexpectedErrorException(GetOptionalString(unexpected, "userMessage"));
            }
            if (root.TryGetProperty("Canceled", out _))
            {
                return new CanceledException();
            }
            if (root.TryGetProperty("InterruptError", out _))
            {
                return new InterruptException();
            }
            if (root.TryGetProperty("InvalidCredentials", out var invalidCredentials))
            {
                return new InvalidCredentialsException(GetOptionalString(invalidCredentials, "userMessage"));
            }
            if (root.TryGetProperty("ServiceBlocked", out var serviceBlocked))
            {
                return new ServiceBlockedException(
                    GetOptionalString(serviceBlocked, "code"), GetOptionalString(serviceBlocked, "userMessage"));
            }
            if (root.TryGetProperty("Unauthorized", out var unauthorized))
            {
                return new UnauthorizedException(GetOptionalString(unauthorized, "userMessage"));
            }
            if (root.TryGetProperty("AccessExceeded", out var accessExceeded))
            {
                return new AccessExceededException(GetOptionalString(accessExceeded, "userMessage"));
            }
            if (root.TryGetProperty("PeriodOutOfBounds", out var periodOutOfBounds))
            {
                return new PeriodOutOfBoundsException(GetOptionalString(periodOutOfBounds, "userMessage"));
            }
            if (root.TryGetProperty("UnsupportedProduct", out var unsupportedProduct))
            {
                return new UnsupportedProductException(
                    GetOptionalString(unsupportedProduct, "reason"),
                    GetOptionalString(unsupportedProduct, "userMessage"));
            }
            if (root.TryGetProperty("PaymentFailed", out var paymentFailed))
            {
                return new PaymentFailedException(
                    GetOptionalString(paymentFailed, "code"), GetOptionalString(paymentFailed, "userMessage"));
            }
            if (root.TryGetProperty("UnexpectedValue", out var unexpectedValue))
            {
                // UnexpectedValue and TicketError read their fields through GetProperty rather
                // than GetOptionalString, so a missing field throws KeyNotFoundException here
                // instead of yielding null.
                return new UnexpectedValueException(unexpectedValue.GetProperty("error").GetString()!);
            }
            if (root.TryGetProperty("TicketError", out var ticketError))
            {
                return new TicketException(
                    ticketError.GetProperty("error").GetString()!, ticketError.GetProperty("code").GetString()!);
            }
            if (root.TryGetProperty("ProviderError", out var providerError))
            {
                return new ProviderErrorException(
                    GetOptionalString(providerError, "code"), GetOptionalString(providerError, "userMessage"));
            }
        }
        catch (JsonException)
        {
            // Not a (known) error body.
        }
        // Reached when the body is not JSON or names no known variant. {"Canceled":{}} with 404
        // still gives CanceledException, but "oops" with 404 gives NotFoundException, and "oops"
        // with 500 gives a ResponseException carrying the body.
        return statusCode == HttpStatusCode.NotFound
            ? new NotFoundException()
            : new ResponseException(body, statusCode);
    }

    /// <summary>
    /// Treats absent fields and non-string values alike: a missing key, a number or a JSON null all
    /// return null.
    /// </summary>
    private static string? GetOptionalString(JsonElement element, string propertyName)
    {
        if (!element.TryGetProperty(propertyName, out var value) || value.ValueKind != JsonValueKind.String)
        {
            return null;
        }
        return value.GetString();
    }
}
