using Advantech.Adam;

namespace Advantech.AdamForm.SecureMode.IoSettingPage
{
    public enum IoInitValueUpdateState
    {
        /// <summary>
        /// States in order: nothing loaded yet, a read pending, value received.
        /// </summary>
        NotInited,
        WaitingForUpdate,
        Updated
    }
}
