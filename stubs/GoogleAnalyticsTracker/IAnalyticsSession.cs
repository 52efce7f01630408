// Stands in for IAnalyticsSession of the GoogleAnalyticsTracker client library; nothing is sent.
namespace GoogleAnalyticsTracker.Core.Interface;

/// <summary>Supplies the session and cache-buster values a tracker puts into its requests.</summary>
public interface IAnalyticsSession
{
    string GenerateSessionId();

    string GenerateCacheBuster();
}
