/*
 * Drives the analog cloud-page presenters against a LoopbackBroker. Each test builds a presenter
 * with a recording view and a device whose MQTT host is the broker, waits until the broker reports
 * a subscription, pushes update messages under the device topic, and checks the text the view
 * records. Set calls are checked through the topic and JSON payload pairs that the broker keeps in
 * Published. The presenter is disposed in a finally block inside the broker's using block, so it
 * always goes before its broker.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Advantech.Adam;
using Advantech.AdamForm;
using Advantech.AdamMqttClientHelper;
using Advantech.Cloud.CloudIoPage.Cloud6024;
using Advantech.Cloud.CloudIoPage.Cloud6224;
using Advantech.Cloud.CloudIoPage.Cloud6x17Series;
using Newtonsoft.Json.Linq;
using Xunit;

namespace AdamNET.Tests.Cloud
{
    /// <summary>
    /// The analog cloud pages against a loopback broker playing the module.
    /// </summary>
    public class CloudAnalogPageTests
    {
        private const string Mac = "00D0C9000002";
        /// <summary>
        /// Every topic in these tests starts with this prefix, which carries the MAC; it is
        /// followed by update paths sent to the presenter or set paths published by it.
        /// </summary>
        private const string Topic = "Advantech/" + Mac + "/";

        /// <summary>
        /// Builds the device info that a presenter is constructed with. Host points the MQTT client
        /// at the given broker, and the profile's channel counts and FwVer are the per-test inputs
        /// the presenters read.
        /// </summary>
        private static MqttDeviceInfo Device(string host, string name, JsonProfile profile)
        {
            return new MqttDeviceInfo
            {
                DeviceName = name,
                MacId = Mac,
                MqttClientConf = new MqttClientConfig { Host = host, ClientId = "test", ConnTimeout = 3000, ReconnectPeriod = 500, CleanSession = true },
                Profile = profile,
            };
        }

        /// <summary>
        /// Keeps the view calls as text.
        /// </summary>
        private class Recorder
        {
            /// <summary>
            /// Guarded by a lock on itself, because view callbacks may be added from another thread
            /// while a test is reading.
            /// </summary>
            private readonly List<string> m_calls = new List<string>();

            public void Add(string call)
            {
                lock (m_calls) { m_calls.Add(call); }
            }

            public List<string> Calls
            {
                // Returns a copy made under the lock, so a test can enumerate or search it while
                // new calls keep arriving.
                get { lock (m_calls) { return new List<string>(m_calls); } }
            }

            /// <summary>
            /// Polls up to 100 times with 50 ms sleeps, about five seconds in all. It returns false
            /// if the exact text never appears, and the test's Assert.True then fails.
            /// </summary>
            public bool WaitFor(string call)
            {
                for (int i = 0; i < 100; i++)
                {
                    if (Calls.Contains(call)) return true;
                    Thread.Sleep(50);
                }
                return false;
            }
        }

        /// <summary>
        /// Records the AI/DO view calls as text. Methods with empty bodies record nothing, so the
        /// tests cannot assert on them.
        /// </summary>
        private class AiDoView : Recorder, IFormCloudAiDoView
        {
            public void RefreshModbusInfo(string modbusInfo) { Add("Modbus " + modbusInfo); }
            public void RefreshSingleChannel(int channel, int range, bool enabled, float value, ushort status) { Add("Ch" + channel + " " + range + " " + enabled + " " + value); }
            public void RefreshIntegration(AiFilterMode filterMode) { Add("Integration " + filterMode); }
            public void RefreshBurnoutDetectionMode(bool enabled, AiBurnOutScaleMode burnoutMode) { Add("Burnout " + enabled + " " + burnoutMode); }
            public void RefreshChannelRange(int channel, ushort range, bool selectRange) { Add("Range" + channel + " " + range); }
            public void RefreshChannelEnabled(int channel, bool enabled) { }
            public void RefreshDoStatus(int channel, bool value) { Add("DO" + channel + " " + value); }
            public void SetAiChannelNotUpdatedState(int channel) { Add("NotUpdated" + channel); }
            public void RefreshAiModbusCurrentValue(int channel, ushort range, bool enabled, int rawValue) { }
            public void RefreshAiMinValue(int channel, ushort range, bool enabled, int rawValue) { }
            public void RefreshAiMaxValue(int channel, ushort range, bool enabled, int rawValue) { }
        }

        [Fact]
        public void AiDoPage_ShowsAReadingOnlyUnderItsConfiguredRange()
        {
            using (LoopbackBroker broker = new LoopbackBroker())
            {
                AiDoView view = new AiDoView();
                FormCloudAiDoPres presenter = new FormCloudAiDoPres(view, Device(broker.Host, "ADAM-6018", new JsonProfile { AIn = 8, DOn = 8, FwVer = "6.14 B03" }));
                try
                {
                    Assert.True(broker.WaitSubscribed());
                    // The configured range for channel 1 is 323. The value message that follows
                    // carries 322, and the view is then expected to mark the channel as not
                    // updated instead of showing a reading.
                    broker.Send(Topic + "update/sensor/ai_config/slot_0/ch_1", "{\"Ch\":1,\"En\":1,\"Rng\":+323}");
                    broker.Send(Topic + "update/sensor/ai_value/slot_0/ch_1", "{\"Ch\":1,\"En\":1,\"Rng\":322,\"Val\":40000}");
                    Assert.True(view.WaitFor("NotUpdated1"));
                    // The same raw value under the matching range 323 must appear scaled by
                    // AnalogInput.GetScaledValue. The expected string is built the same way, so it
                    // formats in the same culture.
                    broker.Send(Topic + "update/sensor/ai_value/slot_0/ch_1", "{\"Ch\":1,\"En\":1,\"Rng\":323,\"Val\":40000}");
                    Assert.True(view.WaitFor("Ch1 323 True " + AnalogInput.GetScaledValue(323, 40000)));
                    // AiT 1 is expected to reach the view as "Integration Hz50", and BMd 1 with
                    // EnB 0 as burnout disabled in UpScale mode.
                    broker.Send(Topic + "update/sensor/ai_genconfig/slot_0", "{\"AiT\":1,\"BMd\":1,\"EnB\":0}");
                    Assert.True(view.WaitFor("Burnout False UpScale"));

                    // Choosing Hz60 publishes AiT 0. BMd stays 1, so the general-config write
                    // carries forward the burnout mode received above rather than a default.
                    Assert.True(presenter.SetIntergrationTime(AiFilterMode.Hz60));
                    JObject sent = JObject.Parse(broker.Published.Last().Item2);
                    Assert.Equal(0, (int)sent["AiT"]);
                    Assert.Equal(1, (int)sent["BMd"]);
                    Assert.Equal("Ai0", (string)sent["cfg_id"]);
                    Assert.Contains("Range1 323", view.Calls);
                    Assert.Contains("Integration Hz50", view.Calls);
                }
                finally
                {
                    presenter.Dispose();
                }
            }
        }

        /// <summary>
        /// Records the alarm view calls. The limits are formatted with the invariant culture, so
        /// the expected strings do not change under the de-DE culture used below.
        /// </summary>
        private class AlarmView : Recorder, IFormCloudAlarmChView
        {
            public void RefreshChannelValue(ushort range, float value) { Add("Value " + value); }
            public void RefreshChannelValue(ushort range, ushort rawValue) { Add("Raw " + rawValue); }
            public void RefreshRange(ushort range) { }
            public void RefreshHighAlarmLimit(float limit) { Add("HighLimit " + limit.ToString(CultureInfo.InvariantCulture)); }
            public void RefreshLowAlarmLimit(float limit) { Add("LowLimit " + limit.ToString(CultureInfo.InvariantCulture)); }
            public void RefreshHighAlarmMode(bool enabled, int alarmMode) { }
            public void RefreshLowAlarmMode(bool enabled, int alarmMode) { }
            public void RefreshChannelEnabled(bool enabled) { }
            public void RefreshHighAlarmMapping(bool mapped, int doChannel) { Add("HighMap " + mapped + " " + doChannel); }
            public void RefreshLowAlarmMapping(bool mapped, int doChannel) { Add("LowMap " + mapped + " " + doChannel); }
            public void SetAiChannelNotUpdatedState(int channel) { }
            public void RefreshHighAlarmStatus(bool alarmOn) { }
            public void RefreshLowAlarmStatus(bool alarmOn) { }
        }

        [Fact]
        public void AlarmPage_MapsAnAlarmOnlyToAFreeDo()
        {
            using (LoopbackBroker broker = new LoopbackBroker())
            {
                AlarmView view = new AlarmView();
                FormCloudAlarmChPres presenter = new FormCloudAlarmChPres(view, Device(broker.Host, "ADAM-6017", new JsonProfile { AIn = 8, DOn = 2, FwVer = "6.14 B03" }), 0);
                try
                {
                    Assert.True(broker.WaitSubscribed());
                    // DO 0 is already driven by a high alarm of AI channel 5, while DO 1 is left
                    // free with AMd 0.
                    broker.Send(Topic + "update/sensor/do_config/slot_0/ch_0", "{\"Ch\":0,\"ACh\":5,\"AMd\":" + (int)AlarmDrived.HighAlarm + "}");
                    broker.Send(Topic + "update/sensor/do_config/slot_0/ch_1", "{\"Ch\":1,\"ACh\":0,\"AMd\":0}");
                    // Waiting for the low-mapping report for DO 1 makes sure the DO config
                    // messages have been processed before mapping is attempted.
                    Assert.True(view.WaitFor("LowMap False 1"));

                    bool isConflict = false;
                    // Mapping the low alarm to the taken DO 0 still returns true, but it sets
                    // isConflict and publishes nothing.
                    Assert.True(presenter.SetDoMapping(0, AlarmFunction.LowAlarm, true, ref isConflict));
                    Assert.True(isConflict);
                    Assert.Empty(broker.Published);

                    // The free DO 1 is accepted. A single do_config write is published for ch_1,
                    // with AMd LowAlarm and ACh 0, the AI channel this presenter was created for.
                    Assert.True(presenter.SetDoMapping(1, AlarmFunction.LowAlarm, true, ref isConflict));
                    Assert.False(isConflict);
                    Tuple<string, string> set = broker.Published.Single();
                    Assert.Equal(Topic + "set/sensor/do_config/slot_0/ch_1", set.Item1);
                    Assert.Equal((int)AlarmDrived.LowAlarm, (int)JObject.Parse(set.Item2)["AMd"]);
                    Assert.Equal(0, (int)JObject.Parse(set.Item2)["ACh"]);
                }
                finally
                {
                    presenter.Dispose();
                }
            }
        }

        [Fact]
        public void AlarmPage_KeepsADotInLimitsUnderACommaCulture()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            // de-DE writes decimals with a comma, so this checks that limits go out as "2.5" and
            // not "2,5". The previous culture is restored in the finally block.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            using (LoopbackBroker broker = new LoopbackBroker())
            {
                AlarmView view = new AlarmView();
                FormCloudAlarmChPres presenter = new FormCloudAlarmChPres(view, Device(broker.Host, "ADAM-6017", new JsonProfile { AIn = 8, DOn = 2, FwVer = "6.14 B03" }), 0);
                try
                {
                    Assert.True(broker.WaitSubscribed());
                    Assert.True(presenter.SetHighAlarmLimit(2.5f));
                    Assert.Equal("2.5", (string)JObject.Parse(broker.Published.Last().Item2)["HiA"]);
                    Assert.True(presenter.SetLowAlarmLimit(-1.5f));
                    Assert.Equal("-1.5", (string)JObject.Parse(broker.Published.Last().Item2)["LoA"]);
                    // Incoming limits are strings with a dot. They must parse back to 2.5 and -1.5
                    // under the comma culture.
                    broker.Send(Topic + "update/sensor/ai_config/slot_0/ch_0", "{\"Ch\":0,\"HiA\":\"2.5\",\"LoA\":\"-1.5\"}");
                    Assert.True(view.WaitFor("LowLimit -1.5"));
                    Assert.Contains("HighLimit 2.5", view.Calls);
                }
                finally
                {
                    presenter.Dispose();
                    CultureInfo.CurrentCulture = culture;
                }
            }
        }

        /// <summary>
        /// Records the AO/DI view calls. Only the not-updated marker, AO values and DI values are
        /// captured.
        /// </summary>
        private class AoDiView : Recorder, IFormCloudAoDiView
        {
            public void RefreshModbusInfo(string modbusInfo) { }
            public void SetAoChannelNotUpdatedState(int channel) { Add("NotUpdated" + channel); }
            public void RefreshAoChannelValue(int channel, ushort range, float value, ushort eventStatusHigh, ushort eventStatusLow) { Add("AO" + channel + " " + value + " " + eventStatusHigh + "/" + eventStatusLow); }
            public void RefreshOutputPanel(ushort range) { }
            public void RefreshAoModbusSettingSafetyInfo(bool safetyEnabled, ushort[] ranges, ushort[] safetyValues) { }
            public void RefreshAoChannelRange(int channel, ushort range) { }
            public void RefreshAoChannelSlewRate(int channel, byte slewRate) { }
            public void RefreshAoModbusValue(int channel, ushort range, ushort safetyValue, byte slewRate) { }
            public void RefreshDiValue(int channel, bool value, byte mode) { Add("DI" + channel + " " + value + " " + mode); }
            public void RefreshDiChannelConfig(int channel, uint minHighWidth, uint minLowWidth, bool digitalFilter, bool invertSignal) { }
            public void RefreshDiChannelOpMode(byte mode, int channel) { }
        }

        [Fact]
        public void AoDiPage_ScalesVoltsBothWays()
        {
            using (LoopbackBroker broker = new LoopbackBroker())
            {
                AoDiView view = new AoDiView();
                FormCloudAoDiPres presenter = new FormCloudAoDiPres(view, Device(broker.Host, "ADAM-6224", new JsonProfile { AOn = 4, DIn = 4 }));
                try
                {
                    Assert.True(broker.WaitSubscribed());
                    broker.Send(Topic + "update/sensor/ao_config/slot_0/ch_2", "{\"Ch\":2,\"Rng\":+330}");
                    // Eg 5000 is expected as 5 volts, which is a factor of 1000. Evt 131073 is 2 ×
                    // 65536 + 1, and the view is expected to receive it split into a high part of
                    // 2 and a low part of 1.
                    broker.Send(Topic + "update/sensor/ao_value/slot_0/ch_2", "{\"Ch\":2,\"Rng\":330,\"Eg\":5000,\"Evt\":131073,\"Uni\":\"V\"}");
                    Assert.True(view.WaitFor("AO2 5 2/1"));
                    broker.Send(Topic + "update/sensor/di_value/slot_0/ch_3", "{\"Ch\":3,\"Stat\":1,\"Md\":2}");
                    Assert.True(view.WaitFor("DI3 True 2"));

                    Assert.Equal(5f, presenter.GetAoValue(2));
                    // The same factor of 1000 applies on the way out: 2.5 V is sent as Eg 2500 in
                    // the only published message.
                    Assert.True(presenter.SetAoValue(2, 2.5f));
                    JObject sent = JObject.Parse(broker.Published.Single().Item2);
                    Assert.Equal(2500f, (float)sent["Eg"]);
                    Assert.Equal("AoDi0", (string)sent["cfg_id"]);
                }
                finally
                {
                    presenter.Dispose();
                }
            }
        }

        private class AiAoView : Recorder, IFormCloudAiAoView
        {
            public void RefreshAiValue(int channel, ushort range, bool enabled, float value) { Add("AI" + channel + " " + value); }
            public void RefreshAoValue(int channel, ushort range, float value) { Add("AO" + channel + " " + value); }
            public void RefreshDiValue(int channel, bool value) { }
            public void RefreshDoValue(int channel, bool value) { }
        }

        [Fact]
        public void AiAoPage_ReadsTheDataTopicOnlyBeforeFirmware604()
        {
            // Each firmware version gets its own broker, so the subscription lists can be compared
            // separately.
            using (LoopbackBroker oldFw = new LoopbackBroker())
            using (LoopbackBroker newFw = new LoopbackBroker())
            {
                AiAoView oldView = new AiAoView(), newView = new AiAoView();
                FormCloudAiAoPres oldPres = new FormCloudAiAoPres(oldView, Device(oldFw.Host, "ADAM-6024", new JsonProfile { AIn = 6, AOn = 2, DOn = 2, FwVer = "6.03 B09" }));
                FormCloudAiAoPres newPres = new FormCloudAiAoPres(newView, Device(newFw.Host, "ADAM-6024", new JsonProfile { AIn = 6, AOn = 2, DOn = 2, FwVer = "6.04 B01" }));
                try
                {
                    Assert.True(oldFw.WaitSubscribed() && newFw.WaitSubscribed());
                    // With FwVer 6.03 the presenter subscribes to the plain data topic; with 6.04
                    // it does not.
                    Assert.Contains(Topic + "data", oldFw.Subscriptions);
                    Assert.DoesNotContain(Topic + "data", newFw.Subscriptions);
                    // AI readings come from the data topic by key, so "ai1" 1.5 is expected to
                    // reach the view as AI channel 1 with the value 1.5.
                    oldFw.Send(Topic + "data", "{\"ai1\":1.5}");
                    oldFw.Send(Topic + "update/sensor/ao_value/slot_0/ch_0", "{\"Ch\":0,\"Eg\":2500,\"Uni\":\"V\"}");
                    Assert.True(oldView.WaitFor("AO0 2.5"));
                    Assert.Contains("AI1 1.5", oldView.Calls);

                    Assert.True(oldPres.SetAoValue(0, 4f));
                    Assert.True(oldPres.SetDoValue(1, true));
                    // Published is expected in call order. The AO write comes first, scaled 4 V to
                    // Eg 4000, and the DO write second, with an exact payload of Val 1 and the
                    // cfg_id.
                    List<Tuple<string, string>> sent = oldFw.Published;
                    Assert.Equal(Topic + "set/sensor/ao_value/slot_0/ch_0", sent[0].Item1);
                    Assert.Equal(4000f, (float)JObject.Parse(sent[0].Item2)["Eg"]);
                    Assert.Equal(Topic + "set/sensor/do_value/slot_0/ch_1", sent[1].Item1);
                    Assert.Equal("{\"Val\":1,\"cfg_id\":\"AiAo1\"}", sent[1].Item2);
                }
                finally
                {
                    // Both presenters are disposed even if an assertion fails, before their
                    // brokers leave the using blocks.
                    oldPres.Dispose();
                    newPres.Dispose();
                }
            }
        }
    }
}
