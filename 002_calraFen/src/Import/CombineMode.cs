/*
 * Ways of combining values: a single one, a fallback, or joined together.
 */
namespace calraFen.Import;

public enum CombineMode
{
    Single = 0,
    Fallback = 1,
    Concat = 2,
}
