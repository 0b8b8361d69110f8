/*
 * Defines the contract between a digital-output channel form and the code handling it. The form
 * raises events for applying and selecting a mode, pulse and delay settings, applying to all
 * channels, and KLV enable per channel or for all. It also raises events for pulse start and stop,
 * direct DO toggling and timer ticks. Handling code answers through the Refresh methods, the
 * enable setters, the status bar and EnableTimer.
 */
using System.Drawing;

namespace Advantech.AdamForm.SecureMode.IoSettingPage
{
    public delegate bool DoChView_OnTimer();

    public delegate bool DoChView_ApplyMode(int mode);

    public delegate void DoChView_ModeSelectChanged(int selectedMode);

    /// <summary>
    /// Pulse high, pulse low and delay are uint, so none can be negative. RefreshSetting carries
    /// the delay as separate delayHigh and delayLow values, while this event carries one delay.
    /// </summary>
    public delegate bool DoChView_ApplyChangeClick(int selectedIndex, uint lNewPulseHigh, uint lNewPulseLow,
        uint lNewDelay);

    public delegate bool DoChView_ApplyToAllSettingClick();

    public delegate bool DoChView_ApplyKlvClick(bool enabled);

    public delegate bool DoChView_ApplyKlvToAllClick(bool enabled);

    /// <summary>
    /// isContinue and pulseCount travel together here, but RefreshPulseOutputMode and
    /// RefreshPulseOutputCount return them to the form separately.
    /// </summary>
    public delegate bool DoChView_PulseStartClick(bool isContinue, int pulseCount);

    public delegate bool DoChView_PulseStopClick();

    public delegate bool DoChView_DoClick(bool active);

    public interface IFormCloudDoChView
    {
        // Enable
        bool ApplyToAllSettingEnable { set; }

        bool ApplyChangeEnable { set; }

        // Event
        event DoChView_ApplyMode ApplyModeEvent;

        event DoChView_ApplyChangeClick ApplyChangeClickEvent;
        event DoChView_ModeSelectChanged ModeSelectChangedEvent;
        event DoChView_ApplyToAllSettingClick ApplyToAllSettingClickEvent;
        event DoChView_ApplyKlvClick ApplyKlvClickEvent;
        event DoChView_ApplyKlvToAllClick ApplyKlvToAllClickEvent;
        event DoChView_PulseStartClick PulseStartClickEvent;
        event DoChView_PulseStopClick PulseStopClickEvent;
        event DoChView_DoClick DoClickEvent;
        event DoChView_OnTimer OnTimerEvent;

        // Response for event call
        void ReflashTitle(string title);

        void RefreshDoValue(bool value);

        void RefreshMode(int mode);

        /// <summary>
        /// klvMask arrives with the mode, so the panel layout and KLV state are redrawn in one
        /// call.
        /// </summary>
        void RefreshPanel(int mode, bool klvMask);
        void RefreshPulseOutputMode(bool isContinue);

        void RefreshPulseOutputCount(int pulseCount);

        void RefreshSetting(int mode, uint pulseHigh, uint pulseLow, uint delayHigh, uint delayLow);
        void AppendMsgToStatusBar2(string msg);

        void EnableTimer(bool enable);

        void ShowMessage(bool isError, string message);
        void GC_Collect();

        void AppendMsgToStatusBar1(string msg, Color foreColor, Color backColor);
    }
}
