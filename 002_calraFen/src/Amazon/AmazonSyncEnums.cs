/*
 * Outcomes of matching one Amazon order against bank entries, and where the sync was opened from.
 */
namespace calraFen.Amazon;

public enum AmazonSyncOutcome
{
    Categorized = 0,
    AlreadySynced = 1,
    NoDebit = 2,
    NotFromAmazon = 3,
    SeveralDebits = 4,
    DebitTaken = 5,
    NotPlain = 6,
    CategoryTaken = 7,
    NoCategory = 8,
    NotDivisible = 9,
}

public enum AmazonSyncSource
{
    Offer = 0,
    Menu = 1,
}
