// Stands in for ScreenviewTracking and BeaconAttribute of the GoogleAnalyticsTracker client library; nothing is sent.
namespace GoogleAnalyticsTracker.Core.TrackerParameters;

/// <summary>The parameters of a screen view hit; derived classes add their own beacon values.</summary>
public class ScreenviewTracking
{
}

/// <summary>Names the beacon parameter a property is sent as.</summary>
[AttributeUsage(AttributeTargets.Property)]
public sealed class BeaconAttribute : Attribute
{
    public BeaconAttribute(string name)
    {
        Name = name;
    }

    /// <summary>The parameter name, e.g. <c>cm1</c>.</summary>
    public string Name { get; }
}
