/*
 * Defines the DIO page contract. The form raises events when a DO channel is clicked, a fail-safe
 * value or communication watchdog is applied, or its timer ticks, and each handler returns bool.
 * Handling code answers through the Update and Refresh methods and the two status-bar methods. It
 * can also call EnableTimer, which switches the periodic OnTimerEvent on or off.
 */
using System.Collections.Generic;
using System.Drawing;
using Advantech.Adam;

namespace Advantech.AdamForm.SecureMode.IoSettingPage
{
    public delegate bool DioView_OnTimer();

    public delegate bool DioView_ClickDoChannel(int channel, bool value);

    public delegate bool DioView_ApplyDoChannelFsv(int channel, bool value);

    public delegate bool DioView_ApplyCommWdt(bool enable);

    public interface IFormAdamDioView
    {
        // Event
        event DioView_ClickDoChannel ClickDoChannelEvent;

        event DioView_ApplyDoChannelFsv ApplyDoChannelFsvEvent;
        event DioView_ApplyCommWdt ApplyCommWdtEvent;

        event DioView_OnTimer OnTimerEvent;

        // Response for event call
        void UpdateDiStatus(int channel, int mode, bool diValue);

        void UpdateDoCommFsv(bool communicationWdtEnable);

        void UpdateDoChFsv(int channel, bool failSafetyValueEnable);

        void UpdateDoStatus(int doChannelIdx, int mode, bool value);

        void UpdateCounterStatus(int channel, string channelValue);

        /// <summary>
        /// Receives the Modbus address table as string key/value pairs.
        /// </summary>
        void RefreshModbusAddress(Dictionary<string, string> jsonObject);

        void AppendMsgToStatusBar2(string msg);

        void EnableTimer(bool enable);

        void ShowMessage(bool isError, string message);
        void GC_Collect();

        void AppendMsgToStatusBar1(string msg, Color foreColor, Color backColor);
    }
}
