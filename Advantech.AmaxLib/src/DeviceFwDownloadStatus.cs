/*
 * Sub-device firmware download stages, numbered from 0 (DLsubDevIdle) to 4 (DLsubDevFail).
 */
namespace Advantech.AmaxLib
{
    public enum DeviceFwDownloadStatus
    {
        DLsubDevIdle = 0,
        DLsubDevTaskChk,
        DLsubDevProcessing,
        DLsubDevSuccess,
        DLsubDevFail
    }
}
