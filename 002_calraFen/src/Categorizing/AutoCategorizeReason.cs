/*
 * Lists the occasions on which entries get categorized automatically.
 */
namespace calraFen.Categorizing;

public enum AutoCategorizeReason
{
    NewEntries = 0,
    SameRecipient = 1,
    AccountOpened = 2,
    AmazonOrders = 3,
}
