using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace calraFen.Cloud {
  /// <summary>The shared HTTP conventions of all REST clients: retries on throttling and error reporting.</summary>
  internal static class CloudHttp {
    /// <summary>How many times a request is tried, the first try included, before the answer is taken.</summary>
    internal const int MaxAttempts = 4;
    /// <summary>
    /// The longest wait a throttling answer is waited on; a longer demand is taken as the answer rather
    /// than waited on.
    /// </summary>
    internal static readonly TimeSpan MaxWait = TimeSpan.FromSeconds(60);
    /// <summary>
    /// The sleep between the tries. A static field and not a constant so a test can make it return at
    /// once; production never replaces it.
    /// </summary>
    internal static Func<TimeSpan, Task> Delay = static wait => Task.Delay(wait);

    /// <summary>
    /// Sends the request, built anew for each try, with the 429 and 503 answers being retried up to
    /// <see cref="MaxAttempts"/> tries in all. Any other answer is returned as it is.
    /// </summary>
    public static async Task<HttpResponseMessage> SendAsync(this HttpClient http, Func<HttpRequestMessage> build) {
      // The request is rebuilt on each try because HttpClient does not send the same
      // HttpRequestMessage twice.
      for (int attempt = 1;; attempt++) {
        using HttpRequestMessage req = build();
        HttpResponseMessage resp = await http.SendAsync(req);
        // On the last try a throttled answer is returned as it is, so the caller can still see 429
        // or 503.
        if (!IsThrottled(resp.StatusCode) || attempt == MaxAttempts)
          return resp;

        // The wait the provider announces, else one that doubles with every try.
        TimeSpan wait = RetryAfter(resp) ?? TimeSpan.FromSeconds(1 << (attempt - 1));
        if (wait > MaxWait)
          return resp;

        // Only a response that is retried is disposed here. A returned one belongs to the caller.
        resp.Dispose();
        await Delay(wait);
      }
    }

    private static bool IsThrottled(HttpStatusCode status) =>
      status == HttpStatusCode.TooManyRequests || status == HttpStatusCode.ServiceUnavailable;

    private static TimeSpan? RetryAfter(HttpResponseMessage resp) {
      RetryConditionHeaderValue h = resp.Headers.RetryAfter;
      // A relative delay takes precedence over a date.
      if (h?.Delta != null)
        return h.Delta.Value;
      if (h?.Date != null) {
        TimeSpan d = h.Date.Value - DateTimeOffset.UtcNow;
        // A date already past gives no wait, so the retry follows at once.
        return d > TimeSpan.Zero ? d : TimeSpan.Zero;
      }
      return null;
    }

    /// <summary>
    /// Runs the bodies with at most <paramref name="limit"/> of them in flight at a time, against the
    /// providers' throttling rather than for throughput. An error of a body propagates to the caller.
    /// </summary>
    public static async Task<TResult[]> ForEachLimitedAsync<T, TResult>(
        System.Collections.Generic.IEnumerable<T> items, int limit,
        Func<T, Task<TResult>> work) {
      using SemaphoreSlim slots = new SemaphoreSlim(limit);
      // All bodies start together and queue on the semaphore. Results keep the order of items. The
      // limit has to be at least 1; with 0, no body ever starts.
      return await Task.WhenAll(items.Select(async item => {
        await slots.WaitAsync();
        try {
          return await work(item);
        }
        finally {
          // The slot is released in finally, so a failing body still frees its place.
          slots.Release();
        }
      }));
    }

    /// <summary>
    /// Throws an HttpRequestException naming the request, the status and the answer's body when the
    /// answer is not a success; the status is kept on the exception.
    /// </summary>
    public static async Task ThrowIfFailedAsync(this HttpResponseMessage resp) {
      if (resp.IsSuccessStatusCode)
        return;

      string body;
      try {
        body = await resp.Content.ReadAsStringAsync();
      }
      catch (HttpRequestException) {
        // A body that cannot be read is left empty, so the status error is still thrown.
        body = "";
      }
      // Because the status is kept, FinTsConnection.Classify reads this exception as Refused
      // rather than NoAnswer.
      throw new HttpRequestException(
        $"{resp.RequestMessage?.Method} {resp.RequestMessage?.RequestUri?.AbsolutePath} answered " +
        $"{(int)resp.StatusCode} ({resp.ReasonPhrase}): {body}", null, resp.StatusCode);
    }
  }
}
