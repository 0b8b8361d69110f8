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
        Updated,

        // The cloud IO pages (Advantech.Cloud.CloudIoPage) step each channel through two arrivals
        // (value or config) before drawing it, each page under its own names:
        ToBeUpdate, ValueOrCngUpdated,
        None, InitCfgImmediatelyUpdate, InitCfgAndValueImmediatelyUpdate,
        UnInit, WaitChCfg, Inited,
        InitValueNotUpdated, InitValueUpdatedCfgNotUpdated, InitValueUpdatedCfgUpdated,
        NotInitialized, UpdatedFirstTime, Initialized
    }
}
