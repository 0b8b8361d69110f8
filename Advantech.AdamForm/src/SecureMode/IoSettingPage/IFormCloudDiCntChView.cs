/*
 * Defines the contract between a digital-input/counter channel form and the code handling it. The
 * form raises events for: applying a mode, changing settings, applying to all channels, clearing
 * latches and counters, selecting a mode, starting or stopping the counter, and timer ticks.
 * Handling code responds through the Refresh methods, SetModeItem, the enable setters and the
 * status bar. Mode arrives as an int in events but is refreshed as a byte alongside an
 * Adam6000Type, so callers convert between the two.
 */
using System.Collections.Generic;
using System.Drawing;
using Advantech.Adam;

namespace Advantech.AdamForm.SecureMode.IoSettingPage
{
    public delegate bool DiCntChView_OnTimer();

    public delegate bool DiCntChView_ApplyMode(int mode);

    /// <summary>
    /// The signal widths are uint, so they cannot be negative. The same five parameters appear in
    /// RefreshSetting, so an applied setting can be shown again in the same shape.
    /// </summary>
    public delegate bool DiCntChView_ApplyChange(
        bool bInvert, bool bRecordLast, bool bDigitalFilter,
        uint lowSignalWidth, uint highSignalWidth);

    public delegate bool DiCntChView_ApplySettingToAllChannel();

    public delegate void DiCntChView_ClearLatchClick();

    public delegate void DiCntChView_ClearCounterClick();

    public delegate void DiCntChView_DiModeSelectChanged(int selectedMode);

    /// <summary>
    /// bStart covers both start and stop, so one event handles the toggle.
    /// </summary>
    public delegate bool DiCntChView_CounterStartClick(bool bStart);

    public interface IFormCloudDiCntChView
    {
        // Event
        event DiCntChView_ApplyMode ApplyModeEvent;

        event DiCntChView_ApplyChange ApplyChangeEvent;
        event DiCntChView_ApplySettingToAllChannel ApplySettingToAllChannelEvent;
        event DiCntChView_ClearLatchClick ClearLatchClickEvent;
        event DiCntChView_ClearCounterClick ClearCounterClickEvent;
        event DiCntChView_DiModeSelectChanged DiModeSelectChangedEvent;
        event DiCntChView_CounterStartClick CounterStartClickEvent;
        event DiCntChView_OnTimer OnTimerEvent;

        // Response for event call
        void ReflashTitle(string title, string mode);

        /// <summary>
        /// Passes both latch flags and the counting state with the value, so one call redraws a
        /// channel's whole status.
        /// </summary>
        void RefreshChannelValue(int type, byte mode, double value, bool startCount, bool highLatch, bool lowLatch);
        void RefreshMode(int type, byte mode, Adam6000Type a6kType);
        void RefreshPanel(int m_iType, byte m_byMode, Adam6000Type a6kType);

        void RefreshSetting(bool bInvert, bool bRecordLast, bool bDigitalFilter,
            uint lowSignalWidth, uint highSignalWidth);

        void SetModeItem(List<string> modeList);

        bool ApplyAllEnable { set; }

        bool ApplyChangeEnable { set; }

        /// <summary>
        /// Passes freqMux as a separate double next to the value.
        /// </summary>
        void RefreshChannelFreq(int type, double value, double freqMux);

        void AppendMsgToStatusBar2(string msg);

        void EnableTimer(bool enable);

        void ShowMessage(bool isError, string message);

        void AppendMsgToStatusBar1(string msg, Color foreColor, Color backColor);

        void GC_Collect();
    }
}
