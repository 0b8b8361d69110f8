namespace Advantech.AmaxLib
{
    /// <summary>
    /// Application state of a sub-device, compared by value with DeviceInfo.CurrentState: Init is
    /// the value (0) a freshly scanned sub-device without errors reads as.
    /// </summary>
    public enum SubDeviceApplicationState
    {
        Init = 0,
    }
}
