/*
 * Drives the cloud I/O channel presenters against a loopback MQTT broker and hand-written view
 * fakes, then asserts on the topics and JSON payloads published and on the calls each view
 * received. Each fake records presenter calls as short strings in Calls, and some set a
 * ManualResetEvent so a test can wait for an update that arrives after a broker message. A test
 * builds the presenter, waits until the broker reports a subscription, pushes update messages,
 * fires view events directly, and disposes the presenter in a finally block so its connection ends
 * even when an assertion fails.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.AdamForm;
using Advantech.AdamForm.SecureMode.IoSettingPage;
using Advantech.AdamMqttClientHelper;
using Advantech.Cloud.CloudIoPage.AdamDIO;
using Advantech.Cloud.CloudIoPage.CloudDIO;
using Newtonsoft.Json.Linq;
using Xunit;

namespace AdamNET.Tests.Cloud
{
    public class CloudIoPageTests
    {
        /// <summary>
        /// Used both as the device's MAC id and inside every topic, so topics built here must match
        /// what the presenters subscribe and publish to.
        /// </summary>
        private const string Mac = "00D0C9000001";

        /// <summary>
        /// Host is the broker address the presenter's client connects to; the profile gives 12 DI
        /// and 6 DO channels unless a test overrides it.
        /// </summary>
        private static MqttDeviceInfo Device(string host, string name = "ADAM-6050")
        {
            return new MqttDeviceInfo
            {
                DeviceName = name,
                MacId = Mac,
                MqttClientConf = new MqttClientConfig { Host = host, ClientId = "test", ConnTimeout = 3000, ReconnectPeriod = 500, CleanSession = true },
                Profile = new JsonProfile { DIn = 12, DOn = 6, FwVer = "6.15 B07" },
            };
        }

        /// <summary>
        /// Fake DO channel view: setters and refresh methods append a labelled entry to Calls, and
        /// RefreshMode also signals Refreshed, marking that a channel config message has been
        /// applied.
        /// </summary>
        private class DoChView : IFormCloudDoChView
        {
            public readonly List<string> Calls = new List<string>();
            public readonly ManualResetEvent Refreshed = new ManualResetEvent(false);
            public bool ApplyToAllSettingEnable { set { Calls.Add("ApplyToAll=" + value); } }
            public bool ApplyChangeEnable { set { Calls.Add("ApplyChange=" + value); } }
            public event DoChView_ApplyMode ApplyModeEvent;
            public event DoChView_ApplyChangeClick ApplyChangeClickEvent;
            public event DoChView_ModeSelectChanged ModeSelectChangedEvent;
            public event DoChView_ApplyToAllSettingClick ApplyToAllSettingClickEvent;
            public event DoChView_ApplyKlvClick ApplyKlvClickEvent;
            public event DoChView_ApplyKlvToAllClick ApplyKlvToAllClickEvent;
            public event DoChView_PulseStartClick PulseStartClickEvent;
            public event DoChView_PulseStopClick PulseStopClickEvent;
            public event DoChView_DoClick DoClickEvent;
            public event DoChView_OnTimer OnTimerEvent;
            /// <summary>
            /// Raises the presenter's handler directly and returns its result; this throws
            /// NullReferenceException if no presenter has subscribed yet, so the presenter must be
            /// built first.
            /// </summary>
            public bool ClickDo(bool active) { return DoClickEvent(active); }
            public void SelectMode(int mode) { ModeSelectChangedEvent(mode); }
            public void ReflashTitle(string title) { Calls.Add("Title " + title); }
            public void RefreshDoValue(bool value) { Calls.Add("Value " + value); }
            public void RefreshMode(int mode) { Calls.Add("Mode " + mode); Refreshed.Set(); }
            public void RefreshPanel(int mode, bool klvMask) { Calls.Add("Panel " + mode + " " + klvMask); }
            public void RefreshPulseOutputMode(bool isContinue) { }
            public void RefreshPulseOutputCount(int pulseCount) { }
            public void RefreshSetting(int mode, uint pulseHigh, uint pulseLow, uint delayHigh, uint delayLow) { Calls.Add("Setting " + pulseHigh + " " + pulseLow); }
            public void AppendMsgToStatusBar2(string msg) { }
            public void EnableTimer(bool enable) { }
            public void ShowMessage(bool isError, string message) { Calls.Add((isError ? "Error " : "Info ") + message); }
            public void GC_Collect() { }
            public void AppendMsgToStatusBar1(string msg, Color foreColor, Color backColor) { }
        }

        [Fact]
        public void DoChannelPage_ShowsItsChannelConfigAndSetsTheOutput()
        {
            using (LoopbackBroker broker = new LoopbackBroker())
            {
                DoChView view = new DoChView();
                // The argument 103 is expected to address DO channel 3: the topic asserted below
                // ends in ch_3 and the title reads DO[3].
                FormCloudDoChPres presenter = new FormCloudDoChPres(view, Device(broker.Host), 103);
                try
                {
                    // Waiting for the subscription keeps the config message from being sent before
                    // the presenter listens for it.
                    Assert.True(broker.WaitSubscribed());
                    // Config with mode 1, pulse widths 20 and 30 and LKp 1, which the asserts
                    // expect to reach the view as Panel 1 True and Setting 20 30.
                    broker.Send("Advantech/" + Mac + "/update/sensor/do_config/slot_0/ch_3", "{\"Ch\":3,\"Md\":1,\"PsHi\":20,\"PsLo\":30,\"LKp\":1}");
                    // Refreshed is set by RefreshMode, so the config is applied before the view
                    // events below fire.
                    Assert.True(view.Refreshed.WaitOne(5000));
                    view.SelectMode(2);

                    Assert.True(view.ClickDo(true));

                    // Single() also shows that selecting a mode published nothing; only the DO
                    // click sent a message.
                    Tuple<string, string> set = broker.Published.Single();
                    Assert.Equal("Advantech/" + Mac + "/set/sensor/do_value/slot_0/ch_3", set.Item1);
                    JObject payload = JObject.Parse(set.Item2);
                    // A click with active true is expected to publish Val 1 together with cfg_id
                    // Do0.
                    Assert.Equal(1, (int)payload["Val"]);
                    Assert.Equal("Do0", (string)payload["cfg_id"]);
                    Assert.Contains("Title ADAM-6050 DO[3] setting:", view.Calls);
                    Assert.Contains("Panel 1 True", view.Calls);
                    Assert.Contains("Setting 20 30", view.Calls);
                    Assert.Contains("ApplyChange=False", view.Calls);
                    Assert.DoesNotContain(view.Calls, c => c.StartsWith("Error"));
                }
                finally
                {
                    presenter.Dispose();
                }
            }
        }

        [Fact]
        public void DoChannelPage_ReportsAFailedSetWithoutBroker()
        {
            DoChView view = new DoChView();
            FormCloudDoChPres presenter = new FormCloudDoChPres(view, Device("127.0.0.1:1"), 100);
            try
            {
                Assert.False(view.ClickDo(true));
                Assert.Contains("Error Set DO value failed!", view.Calls);
            }
            finally
            {
                presenter.Dispose();
            }
        }

        [Fact]
        public void DoChannelPage_ClosingThePageDisconnectsItsClient()
        {
            using (LoopbackBroker broker = new LoopbackBroker())
            {
                StatusStrip status = AdamNET.Tests.AdvantechAdamForm.EthernetModulePagesTests.NewStatusStrip();
                using (FormCloudDoChView view = new FormCloudDoChView(Adam6000Type.Adam6050, ref status, 103))
                {
                    // The presenter lives only in the form's Tag and the test never disposes it,
                    // so WaitClosed succeeding shows that closing the form alone ends the client
                    // connection.
                    view.Tag = new FormCloudDoChPres(view, Device(broker.Host), 103);
                    Assert.True(broker.WaitSubscribed());
                    view.Show();
                    view.Close();

                    Assert.True(broker.WaitClosed());
                }
            }
        }

        /// <summary>
        /// Fake DIO view recording only DI updates and messages. Both lock Calls because
        /// UpdateDiStatus runs while the test thread is blocked in WaitOne, so it comes from
        /// another thread. ShowMessage records every message with the Error prefix whatever isError
        /// says.
        /// </summary>
        private class DioView : IFormAdamDioView
        {
            public readonly List<string> Calls = new List<string>();
            public readonly ManualResetEvent Refreshed = new ManualResetEvent(false);
            public event DioView_ClickDoChannel ClickDoChannelEvent;
            public event DioView_ApplyDoChannelFsv ApplyDoChannelFsvEvent;
            public event DioView_ApplyCommWdt ApplyCommWdtEvent;
            public event DioView_OnTimer OnTimerEvent;
            public bool ClickDo(int channel, bool value) { return ClickDoChannelEvent(channel, value); }
            public void UpdateDiStatus(int channel, int mode, bool diValue) { lock (Calls) Calls.Add("DI" + channel + " " + diValue); Refreshed.Set(); }
            public void UpdateDoCommFsv(bool communicationWdtEnable) { }
            public void UpdateDoChFsv(int channel, bool failSafetyValueEnable) { }
            public void UpdateDoStatus(int doChannelIdx, int mode, bool value) { }
            public void UpdateCounterStatus(int channel, string channelValue) { }
            public void RefreshModbusAddress(Dictionary<string, string> jsonObject) { }
            public void AppendMsgToStatusBar2(string msg) { }
            public void EnableTimer(bool enable) { }
            public void ShowMessage(bool isError, string message) { lock (Calls) Calls.Add("Error " + message); }
            public void GC_Collect() { }
            public void AppendMsgToStatusBar1(string msg, Color foreColor, Color backColor) { }
        }

        [Fact]
        public void DioPage_ShowsADiOnceValueAndConfigAreIn()
        {
            using (LoopbackBroker broker = new LoopbackBroker())
            {
                DioView view = new DioView();
                FormCloudDioPres presenter = new FormCloudDioPres(view, Device(broker.Host));
                try
                {
                    Assert.True(broker.WaitSubscribed());
                    broker.Send("Advantech/" + Mac + "/update/sensor/di_value/slot_0/ch_2", "{\"Ch\":2,\"Md\":0,\"Val\":1}");
                    // A DI value alone is expected not to reach the view: the short wait must time
                    // out because channel 2's config has not arrived yet.
                    Assert.False(view.Refreshed.WaitOne(300));
                    broker.Send("Advantech/" + Mac + "/update/sensor/di_config/slot_0/ch_2", "{\"Ch\":2,\"Md\":0}");
                    // Once the config arrives, the stored value is shown, giving the single DI2
                    // True entry asserted below.
                    Assert.True(view.Refreshed.WaitOne(5000));

                    // Clicking DO channel 4 is expected to publish one set message to ch_4 of slot
                    // 0.
                    Assert.True(view.ClickDo(4, true));

                    // Exactly one entry means no message was shown and the DI update happened only
                    // once.
                    Assert.Equal(new[] { "DI2 True" }, view.Calls);
                    Assert.Equal("Advantech/" + Mac + "/set/sensor/do_value/slot_0/ch_4", broker.Published.Single().Item1);
                }
                finally
                {
                    presenter.Dispose();
                }
            }
        }

        /// <summary>
        /// Fake counter view: the mode list, title and messages go into Calls, and ApplyMode raises
        /// the presenter's handler as a user applying a mode would.
        /// </summary>
        private class DiCntView : IFormCloudDiCntChView
        {
            public readonly List<string> Calls = new List<string>();
            public event DiCntChView_ApplyMode ApplyModeEvent;
            public event DiCntChView_ApplyChange ApplyChangeEvent;
            public event DiCntChView_ApplySettingToAllChannel ApplySettingToAllChannelEvent;
            public event DiCntChView_ClearLatchClick ClearLatchClickEvent;
            public event DiCntChView_ClearCounterClick ClearCounterClickEvent;
            public event DiCntChView_DiModeSelectChanged DiModeSelectChangedEvent;
            public event DiCntChView_CounterStartClick CounterStartClickEvent;
            public event DiCntChView_OnTimer OnTimerEvent;
            public bool ApplyMode(int mode) { return ApplyModeEvent(mode); }
            public void ReflashTitle(string title, string mode) { Calls.Add(title + " " + mode); }
            public void RefreshChannelValue(int type, byte mode, double value, bool startCount, bool highLatch, bool lowLatch) { }
            public void RefreshMode(int type, byte mode, Adam6000Type a6kType) { }
            public void RefreshPanel(int m_iType, byte m_byMode, Adam6000Type a6kType) { }
            public void RefreshSetting(bool bInvert, bool bRecordLast, bool bDigitalFilter, uint lowSignalWidth, uint highSignalWidth) { }
            public void SetModeItem(List<string> modeList) { Calls.Add(string.Join(",", modeList)); }
            public bool ApplyAllEnable { set { } }
            public bool ApplyChangeEnable { set { } }
            public void RefreshChannelFreq(int type, double value, double freqMux) { }
            public void AppendMsgToStatusBar2(string msg) { }
            public void EnableTimer(bool enable) { }
            public void ShowMessage(bool isError, string message) { Calls.Add(message); }
            public void AppendMsgToStatusBar1(string msg, Color foreColor, Color backColor) { }
            public void GC_Collect() { }
        }

        [Fact]
        public void CounterPage_OfAdam6051_AddressesTheCounterAfterTheDis()
        {
            using (LoopbackBroker broker = new LoopbackBroker())
            {
                DiCntView view = new DiCntView();
                MqttDeviceInfo device = Device(broker.Host, "ADAM-6051");
                // Sets 14 DI channels for this model, since the test checks that counters are
                // numbered after the DIs.
                device.Profile.DIn = 14;
                // The argument 201 is expected to select counter 1, as the title asserted below
                // shows.
                FormCloudDiCntChPres presenter = new FormCloudDiCntChPres(view, device, 201);
                try
                {
                    Assert.True(broker.WaitSubscribed());
                    // Applying mode index 1 is expected to publish a di_config message carrying Md
                    // 4.
                    Assert.True(view.ApplyMode(1));

                    // Counter 1 is addressed at 1 plus the channel start Counter.GetChannelStart
                    // returns for this model, so the expected topic follows that helper rather
                    // than a fixed number.
                    int channel = 1 + Counter.GetChannelStart(Adam6000Type.Adam6051);
                    Tuple<string, string> set = broker.Published.Single();
                    Assert.Equal("Advantech/" + Mac + "/set/sensor/di_config/slot_0/ch_" + channel, set.Item1);
                    Assert.Equal(4, (int)JObject.Parse(set.Item2)["Md"]);
                    // Order matters: the mode list is set first, then the title, then the success
                    // message.
                    Assert.Equal(new[] { "Counter,Frequency", "ADAM-6051 Counter[1] setting: Counter mode:", "Apply mode setting successfully!" }, view.Calls);
                }
                finally
                {
                    presenter.Dispose();
                }
            }
        }
    }
}
