/*
 * Opens the AMAX-5070 coupler window against the responder from AmaxComPortPageTests.Coupler and
 * drives its private handlers by reflection. Connected uses 300 ms timeouts and skips the scan.
 * Window builds the form over a one-entry module list and a coupler node added to the given tree.
 * Each test shapes the responder's answers through answerOf to reach its case. Message boxes are
 * closed from a Windows Forms timer, whose ticks still run while a modal box pumps messages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.AmaxForm;
using Advantech.AmaxLib.Core;
using Xunit;

namespace AdamNET.Tests.AmaxForm
{
    /// <summary>The AMAX-5070 coupler window with its Setting tab only, as the main window opens it for
    /// a coupler under Others, on the loopback coupler of AmaxComPortPageTests.</summary>
    public class CouplerWindowTests
    {
        private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        private static EcatSystem Connected(string ip)
        {
            var sys = new EcatSystem(AdamType.Amax5070);
            Assert.True(sys.AppendEsiFolder(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "EtherCatESI")));
            Assert.True(sys.Connect(ip, new[] { 300, 300, 300 }));
            return sys;
        }

        private static FormAmax5070 Window(EcatSystem sys, TreeView tree)
        {
            var strip = new StatusStrip();
            strip.Items.AddRange(new ToolStripItem[] { new ToolStripStatusLabel(), new ToolStripStatusLabel(), new ToolStripStatusLabel() });
            var list = new ArrayList { new AdamInformation() };
            // The coupler's node becomes the tree's first root node, which the restart test reads
            // back after the reload.
            TreeNode node = tree.Nodes.Add("10.78.0.2-[AMAX-5070]");
            return new FormAmax5070(ref strip, ref list, 0, ref node, ref tree, ref sys);
        }

        private static void Click(FormAmax5070 form, string handler)
        {
            // Handlers are private and are called with a null sender and empty event args.
            typeof(FormAmax5070).GetMethod(handler, Private).Invoke(form, new object[] { null, EventArgs.Empty });
        }

        // The restart's wait polls the coupler, busy rescanning for the given number of reads, until
        // the rescan is done, then reloads the coupler's node.
        [Theory]
        [InlineData("127.0.0.171", 0)]
        [InlineData("127.0.0.172", 1)]
        public void RestartReloadsTheCouplersNodeOnceItsRescanIsDone(string ip, int busyReads)
        {
            // The number of topology reads still to be answered as busy. The restart command sets
            // it and each GTS read counts it down, both on the responder's thread.
            int busy = 0;
            Func<string, string> answerOf = cmd =>
            {
                if (cmd == "$01SRST")
                    busy = busyReads;
                // A busy GTS reply differs from the responder's default only in its last two
                // digits, 01 instead of 00. Once busy is spent, the null return lets the default,
                // finished reply through. With busyReads 1, the first read after the restart is
                // busy and the second is done; the post-decrement then goes negative, which still
                // fails the test "> 0".
                return cmd == "$01SRST" ? "!01" : cmd == "$01GTS" && busy-- > 0 ? "!01" + "00000001" + "00000001" + "00000000" + "01" : null;
            };
            var tree = new TreeView();
            using (AmaxComPortPageTests.Coupler(ip, new List<string>(), answerOf: answerOf))
            using (FormAmax5070 form = Window(Connected(ip), tree))
            {
                // A child node that must be gone afterwards, showing that the coupler's node was
                // rebuilt.
                tree.Nodes[0].Nodes.Add("AMAX-5051(S0)");
                Click(form, "btnSystemReset_Click");
                Assert.Same(tree.Nodes[0], tree.SelectedNode);
                Assert.Empty(tree.Nodes[0].Nodes);
            }
        }

        [Fact]
        public void RefusedCableRedundancySettingIsReportedAsFailed()
        {
            var boxes = new List<string>();
            // Every 50 ms it finds the open forms that have a private msgbox_text field, records
            // their text and closes them.
            var closer = new Timer { Interval = 50 };
            closer.Tick += delegate
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().GetField("msgbox_text", Private) != null).ToList())
                {
                    boxes.Add((string)box.GetType().GetField("msgbox_text", Private).GetValue(box));
                    // Setting DialogResult on a modal form ends its ShowDialog, so the click
                    // handler carries on.
                    box.DialogResult = DialogResult.OK;
                }
            };
            // Only the state read is answered specially. The apply handler must take the refused
            // enable command as a failure and show no success box.
            using (AmaxComPortPageTests.Coupler("127.0.0.173", new List<string>(), answerOf: cmd => cmd == "#01RDCYS" ? ">010" : null))   // $01RDCY1: ?01
            using (FormAmax5070 form = Window(Connected("127.0.0.173"), new TreeView()))
            {
                ((RadioButton)typeof(FormAmax5070).GetField("rdoCableRedundEnable", Private).GetValue(form)).Checked = true;
                // The timer runs only across the click, whose message boxes block it until they
                // are closed.
                closer.Start();
                Click(form, "btnCableRedundApply_Click");
                closer.Stop();
            }
            Assert.Equal("Setting up cable redundancy setup failed !", boxes.Last());
            Assert.DoesNotContain(boxes, b => b.Contains("succeeded"));
        }

        // The coupler did not answer when the window opened, and answers at a later refresh.
        [Fact]
        public void SettingTabShowsTheCouplersGroupsAgainOnceItAnswers()
        {
            // Nothing listens yet, so the system stays not communicable and the window is built in
            // that state.
            EcatSystem sys = Connected("127.0.0.174");
            Assert.False(sys.IsCommunicable);
            using (FormAmax5070 form = Window(sys, new TreeView()))
            using (AmaxComPortPageTests.Coupler("127.0.0.174", new List<string>()))
            {
                // Show loads the window while the system still cannot communicate, even though the
                // responder is now up.
                form.Show();
                // Reconnecting now succeeds, and RefreshNetwork must make each of the four groups
                // visible again.
                Assert.True(sys.Connect("127.0.0.174", new[] { 300, 300, 300 }));
                typeof(FormAmax5070).GetMethod("RefreshNetwork", Private).Invoke(form, null);
                Assert.All(new[] { "gbxResetConnection", "gbxSystemRestart", "gpxRedundant", "panelSwitchID" },
                    name => Assert.True(((Control)typeof(FormAmax5070).GetField(name, Private).GetValue(form)).Visible, name));
            }
        }
    }
}
