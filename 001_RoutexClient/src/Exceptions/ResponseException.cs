using System.Net;

namespace Alnerel.Routex.Client.Exceptions;

/// <summary>
/// The service returned a response that couldn't be properly decoded.
/// </summary>
public sealed class ResponseException : RoutexException
{
    public HttpStatusCode StatusCode { get; }
    public string ResponseBody { get; }

    /// <summary>
    /// The message carries the numeric status and raw body, e.g. "Error response: 502 Bad gateway".
    /// It is also used with 200 when a successful body fails to decode.
    /// </summary>
    public ResponseException(string body, HttpStatusCode statusCode)
        : base($"Error response: {(int)statusCode} {body}")
    {
        StatusCode = statusCode;
        ResponseBody = body;
    }
}
