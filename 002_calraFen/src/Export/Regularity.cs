/*
 * Grades how regularly a value recurs, from regular through to one-off.
 */
namespace calraFen.Export;

public enum Regularity
{
    Regular = 0,
    Fluctuating = 1,
    Irregular = 2,
    OneOff = 3,
}
