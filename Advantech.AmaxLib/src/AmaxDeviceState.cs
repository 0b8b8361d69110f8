namespace Advantech.AmaxLib
{
    /// <summary>
    /// Device state, compared by value with DeviceInfo.CurrentState: DeviceStateBoot is the value
    /// (0) a sub-device reads as right after the scan that built it, when no error is pending.
    /// </summary>
    public enum AmaxDeviceState
    {
        DeviceStateBoot = 0,
    }
}
