/*
 * ErrorFree is 0 and the next four members count 1 to 4, while MisMatch is set explicitly to -25.
 */
namespace Advantech.AmaxLib
{
    public enum ErrSubDeviceState
    {
        ErrorFree = 0,
        MissGroup,
        MissMember,
        MissSelfType,
        ScanBusy,
        MisMatch = -25
    }
}
