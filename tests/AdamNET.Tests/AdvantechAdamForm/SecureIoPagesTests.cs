/*
 * Drives the secure-mode DI/DO pages of an ADAM-6050 through their presenters. A
 * RecordingHttpClient answers with replies from Module, a fake module keyed on the request path.
 * Each test builds a view and a presenter for it, whose construction fills the view from the
 * module. It then checks the shown controls, or calls private handlers and presenter methods
 * through reflection and inspects the POSTs sent. Sessions is shared with AdamRestfulClientTests.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.AdamForm;
using Advantech.AdamForm.AdamRestfulLib;
using Advantech.AdamForm.SecureMode.IoSettingPage;
using Advantech.AdamForm.SecureMode.IoSettingPage.Dio;
using Xunit;

namespace AdamNET.Tests.AdvantechAdamForm
{
    /// <summary>The I/O pages of a 6050 in secure mode, over its REST service.</summary>
    public class SecureIoPagesTests
    {
        /// <summary>
        /// The same MAC creates the session and is passed to every presenter.
        /// </summary>
        private const string Mac = "00:D0:C9:00:00:01";
        /// <summary>
        /// The profile's 12 DI and 6 DO channels match the channel counts Module returns.
        /// </summary>
        private static readonly JsonProfile Profile = new JsonProfile { Id = "ADAM-6050", DIn = 12, DOn = 6 };

        // The module: DI 0 a counter, DI 3 on; DO 1 with its fail-safe value set, in low-to-high
        // delay mode (50); the communication watchdog on.
        private static string Module(string url)
        {
            string path = url.Substring("http://127.0.0.1".Length);
            // channels(n, item) joins item(0) through item(n-1) with commas to form a JSON array.
            Func<int, Func<int, string>, string> channels = (n, item) => string.Join(",", Enumerable.Range(0, n).Select(item));
            if (path == "/cfg/sensor/di_config/all")
                return "{\"CH\":[" + channels(12, i => "{\"Ch\":" + i + ",\"Md\":" + (i == 0 ? 1 : 0) + "}") + "]}";
            if (path == "/cfg/sensor/do_config/all")
                return "{\"GEN\":[{\"WDT\":1}],\"CH\":[" + channels(6, i => i == 1 ? "{\"Ch\":1,\"Md\":2,\"FSV\":1,\"LDT\":50}" : "{\"Ch\":" + i + "}") + "]}";
            if (path.StartsWith("/cfg/sensor/di_value/di"))
                return "{\"Ch\":" + path.Substring(23) + ",\"Val\":" + (path.EndsWith("di3") ? 1 : 0) + "}";
            if (path.StartsWith("/cfg/sensor/do_value/do"))
                return "{\"Ch\":" + path.Substring(23) + ",\"Val\":0}";
            // Any other path gets an empty object.
            return "{}";
        }

        /// <summary>
        /// This method is internal so AdamRestfulClientTests can reuse it; it creates one session
        /// for Mac, with a client that sends through the given recorder.
        /// </summary>
        internal static DeviceSessionManager Sessions(RecordingHttpClient http)
        {
            var sessions = new DeviceSessionManager();
            sessions.CreateSession(Mac, "127.0.0.1", new AdamRestfulClient("127.0.0.1", Mac, http, false));
            return sessions;
        }

        private static StatusStrip NewStatusStrip() { return EthernetModulePagesTests.NewStatusStrip(); }

        private static T Field<T>(object form, string name) { return EthernetModulePagesTests.Field<T>(form, name); }

        // Clicks the page's button (its handler) and checks that the module was told to switch the output on.
        private static void AssertClickSetsOutput(RecordingHttpClient http, object form, string handler, object sender, int channel)
        {
            // The private click handler is invoked by name with the given sender and
            // EventArgs.Empty.
            form.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new[] { sender, EventArgs.Empty });
            // Single requires exactly one POST, so loading the page must have sent no POST of its
            // own.
            string set = http.Requests.Single(r => r.StartsWith("POST"));
            // The trailing space ends the URL before the logged body, so do1 cannot match do10.
            Assert.StartsWith("POST http://127.0.0.1/ctl/sensor/do_value/do" + channel + " ", set);
            Assert.Contains("\"Val\":1", set);
        }

        [Fact]
        public void DioPageShowsTheFailSafeSettingsAndTogglesAnOutput()
        {
            var http = new RecordingHttpClient { BodyFor = Module };
            StatusStrip status = NewStatusStrip();
            TreeView tree = new TreeView();
            using (var view = new FormCloudDioView(ref status, ref tree, Adam6000Type.Adam6050, Profile))
            {
                // The presenter is not kept, because constructing it is what fills the view.
                new SecureDioPres(Adam6000Type.Adam6050, view, Sessions(http), Mac, Profile);

                var fsv = Field<System.Collections.Generic.List<CheckBox>>(view, "m_cbxWDTs");
                // Inputs come first in this list, so index 12 + 1 is DO 1, whose FSV is 1, and
                // index 12 is DO 0, which has none.
                Assert.True(fsv[12 + 1].Checked);
                Assert.False(fsv[12].Checked);
                Assert.True(Field<CheckBox>(view, "chbxCommWDT").Checked);

                AssertClickSetsOutput(http, view, "btnCh_Click", Field<Button>(view, "btnCh14"), 2);   // DO 2, off
            }
        }

        [Fact]
        public void DiChannelPageShowsTheModeAndHoldsApplyWhileAnotherModeIsPicked()
        {
            var http = new RecordingHttpClient { BodyFor = Module };
            StatusStrip status = NewStatusStrip();
            using (var view = new FormCloudDiCntChView(Adam6000Type.Adam6050, ref status, 0))
            {
                new SecureDiCntChPres(Adam6000Type.Adam6050, view, Sessions(http), Mac, Profile, 0);

                ComboBox mode = Field<ComboBox>(view, "cbxDiMode");
                Button apply = Field<Button>(view, "buttonApplyChange");
                // Md 1 on DI 0 shows as "Counter".
                Assert.Equal("Counter", mode.Text);
                // Picking index 2 must leave Apply disabled, and going back to index 1 must enable
                // it.
                mode.SelectedIndex = 2;
                Assert.False(apply.Enabled);
                mode.SelectedIndex = 1;
                Assert.True(apply.Enabled);
            }
        }

        [Fact]
        public void DiChannelPageKeepsAnAppliedInversionWhenTheModeIsAppliedNext()
        {
            var http = new RecordingHttpClient { BodyFor = Module };
            StatusStrip status = NewStatusStrip();
            using (var view = new FormCloudDiCntChView(Adam6000Type.Adam6050, ref status, 0))
            {
                var pres = new SecureDiCntChPres(Adam6000Type.Adam6050, view, Sessions(http), Mac, Profile, 0);
                Func<string, object[], object> call = (name, args) => typeof(SecureDiCntChPres).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(pres, args);

                // The inversion is applied first and must succeed; the later mode POST must still
                // carry Inv 1, though channel 0 was loaded without any Inv.
                Assert.True((bool)call("SetDiSetting", new object[] { true, false, false, 0u, 0u }));
                call("SetDiMode", new object[] { 0 });
                Assert.Contains("\"Inv\":1", http.Requests.Last(r => r.StartsWith("POST")));
            }
        }

        [Fact]
        public void DoChannelPageKeepsAppliedPulseWidthsWhenADelayIsAppliedNext()
        {
            var http = new RecordingHttpClient { BodyFor = Module };
            StatusStrip status = NewStatusStrip();
            // 101 selects DO 1, the channel Module gives mode 2 and delay 50, as the do1 POST in
            // the last test confirms.
            using (var view = new FormCloudDoChView(Adam6000Type.Adam6050, ref status, 101))
            {
                var pres = new SecureDoChPres(Adam6000Type.Adam6050, view, Sessions(http), Mac, Profile, 101);
                Func<string, object[], object> call = (name, args) => typeof(SecureDoChPres).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(pres, args);

                // Pulse widths 30 and 20 are applied first; the delay POST that follows must still
                // carry PsHi 30.
                Assert.True((bool)call("SetPulseOutputWidth", new object[] { 30u, 20u, false }));
                call("SetLowToHighDelay", new object[] { 60u, false });
                Assert.Contains("\"PsHi\":30", http.Requests.Last(r => r.StartsWith("POST")));
            }
        }

        [Fact]
        public void DoChannelPageShowsTheDelaySettingAndSetsTheOutput()
        {
            var http = new RecordingHttpClient { BodyFor = Module };
            StatusStrip status = NewStatusStrip();
            using (var view = new FormCloudDoChView(Adam6000Type.Adam6050, ref status, 101))
            {
                new SecureDoChPres(Adam6000Type.Adam6050, view, Sessions(http), Mac, Profile, 101);

                Assert.Equal(2, Field<ComboBox>(view, "cbxDoMode").SelectedIndex);
                Assert.Equal("50", Field<TextBox>(view, "txtDelayTime").Text);

                // The handler is called with a null sender, and the POST must still go to do1.
                AssertClickSetsOutput(http, view, "btnDo_Click", null, 1);
            }
        }
    }
}
