/*
 * Tests TabAccessCtrlPres through a fake view. The presenter, once constructed, handles the view's
 * three events. The fake raises them through ClickApplyRow, ClickApplyMode and ClickRefresh and
 * returns the handler's result. It also records what the presenter writes back: the mode, the
 * enable state, the shown settings and the messages. HTTP goes through a RecordingHttpClient that
 * is registered under Mac in a DeviceSessionManager.
 */
using System.Collections.Generic;
using Advantech.AdamForm;
using Advantech.AdamForm.AdamRestfulLib;
using Xunit;

namespace AdamNET.Tests.AdvantechAdamForm
{
    public class TabAccessCtrlPresTests
    {
        private class FakeAccessCtrlView : ITabAccessCtrlView
        {
            public int ControlledMode { get; set; }
            /// <summary>
            /// The property is write-only, so the value is stored in ModeEnabled for the tests to
            /// read.
            /// </summary>
            public bool ApplyAccessCtrlModeEnabled { set { ModeEnabled = value; } }
            public bool ApplyIpMacEnabled { set { } }
            public bool ModeEnabled;
            public object Shown;
            public readonly List<string> Messages = new List<string>();
            public string GetSecrityColumnValue(int rowIndex, int columnIndex) { return ""; }
            public bool GetSecrityEnableState(int index) { return false; }
            public void RefreshSetting(object accessCtrlJsonFormat) { Shown = accessCtrlJsonFormat; }
            public void ShowMessage(bool isError, string message) { Messages.Add(message); }
            public event EventHandler_TabAccessCtrl_ApplySecurityMode ApplySecurityMode;
            public event EventHandler_TabAccessCtrl_ApplySecuritySetting ApplySecuritySetting;
            public event EventHandler_TabAccessCtrl_TriggerRefreshSetting TriggerRefreshSetting;
            /// <summary>
            /// The events are raised directly, so a handler the presenter never attached makes
            /// these calls throw a NullReferenceException.
            /// </summary>
            public bool ClickApplyRow(int mode, int index, bool enabled, string ipMac) { return ApplySecuritySetting(mode, index, enabled, ipMac); }
            public bool ClickApplyMode(int mode) { return ApplySecurityMode(mode); }
            public bool ClickRefresh() { return TriggerRefreshSetting(); }
        }

        private const string Mac = "00:D0:C9:00:00:01";

        private static TabAccessCtrlPres NewPresenter(RecordingHttpClient http, FakeAccessCtrlView view)
        {
            var sessions = new DeviceSessionManager();
            sessions.CreateSession(Mac, "127.0.0.1", new AdamRestfulClient("127.0.0.1", Mac, http, false));
            // Constructing the presenter is enough to wire the view; the tests discard the result.
            return new TabAccessCtrlPres(view, sessions, Mac);
        }

        [Fact]
        public void ApplyingARowSendsModeEnableAndAddress()
        {
            var http = new RecordingHttpClient();
            var view = new FakeAccessCtrlView();
            NewPresenter(http, view);

            // Construction alone must enable the mode-apply button.
            Assert.True(view.ModeEnabled);
            Assert.True(view.ClickApplyRow(1, 2, true, "00D0C9000001"));
            // The row index becomes the suffix of the keys (EN2, MAC2), and enabled true is sent
            // as 1. Mode 1 sends a MAC key, while mode 0 below sends an IP key.
            Assert.Equal("POST http://127.0.0.1/ctl/AccessControl {\"EN2\":1,\"CtlMd\":1,\"MAC2\":\"00D0C9000001\"}", http.Requests[0]);
            Assert.True(view.ClickApplyRow(0, 0, false, "10.0.0.9"));
            Assert.Equal("POST http://127.0.0.1/ctl/AccessControl {\"EN0\":0,\"CtlMd\":0,\"IP0\":\"10.0.0.9\"}", http.Requests[1]);
        }

        [Fact]
        public void RefreshShowsTheDeviceSettingsAndReportsFailures()
        {
            // One Body answers every request, including the refresh GET.
            var http = new RecordingHttpClient { Body = "{\"CtlMd\":1,\"EN3\":1,\"MAC3\":\"AABBCCDDEEFF\"}" };
            var view = new FakeAccessCtrlView();
            NewPresenter(http, view);

            Assert.True(view.ClickRefresh());
            Assert.Equal(1, view.ControlledMode);
            Assert.Equal("AABBCCDDEEFF", ((JsonAccessCtrlCfg)view.Shown).MAC3);

            // From here on every response carries status 500, so applying the mode must return
            // false and show its error message.
            http.Status = 500;
            Assert.False(view.ClickApplyMode(0));
            Assert.Contains("Failed to apply access control mode!", view.Messages);
        }
    }
}
