/*
 * A two-value match flag backed by int: Unmatched is 0 and Matched is 1.
 */
namespace Advantech.AmaxLib
{
    public enum FlexibleModeState : int
    {
        Unmatched,
        Matched
    }
}
