using static calraFen.Data;
using calraFen;
using calraFen.Analytics;

namespace calraFen.Amazon;

/// <summary>
/// How far into Amazon sync a customer goes - whether it is offered, opened and how it ends.
/// Only rough sizes are sent, never the data they were computed from.
/// </summary>
public static class AmazonSyncUsage
{
    private const string Category = "AmazonSync";

    /// <summary>
    /// Only the size group of the open entries is sent, not the count.
    /// </summary>
    public static void Offered(int openEntries) => Global.TrackEvent(Category, "Offered", null, new Dictionary<string, string>
    {
        ["Open"] = Step(openEntries),
    });

    public static void Opened(AmazonSyncSource source) => Global.TrackEvent(Category, "Opened", source.ToString());

    /// <summary>
    /// The label is "Done" when the dialog closed itself and "Closed" otherwise.
    /// </summary>
    public static void Finished(bool closedItself, int ordersRead, int categorized) => Global.TrackEvent(Category, "Finished", closedItself ? "Done" : "Closed", new Dictionary<string, string>
    {
        ["Orders"] = Step(ordersRead),
        ["Categorized"] = Step(categorized),
    });

    /// <summary>How many things there are, in rough groups.</summary>
    public static string Step(int count) => count switch
    {
        <= 0 => "0",
        <= 5 => "1-5",
        <= 20 => "6-20",
        _ => "21+",
    };
}
