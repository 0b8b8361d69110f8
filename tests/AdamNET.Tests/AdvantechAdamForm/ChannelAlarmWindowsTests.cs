/*
 * Tests the channel alarm windows against a module whose ASCII answers come from Answer. Network
 * windows reach it through the loopback Modbus/TCP module of Adam200WindowsTests, and serial
 * windows through SerialModule. Answer logs every line in m_sent, answers status queries with the
 * state the test chose in m_state, and remembers each setting written so a later query of the same
 * name returns it. m_regs is the register table the Modbus side reads. Show opens one window on
 * this module, runs the test's actions while it is shown, then disposes it and disconnects; Line
 * and Alarm read back what the window displays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.AdamForm;
using Advantech.ApaxForm;
using Xunit;

namespace AdamNET.Tests.AdvantechAdamForm
{
    /// <summary>The channel alarm windows: the channel's value, its alarm state and settings, set through the module.</summary>
    public class ChannelAlarmWindowsTests
    {
        /// <summary>
        /// One ref4x block of eight AI value registers from register 101, so channel 3's value is
        /// register 104, index 103 of m_regs.
        /// </summary>
        private const string Table = "<Modbus><ref4x><Name>AI value</Name><Length>8</Length><Base>101</Base></ref4x></Modbus>";
        private readonly ushort[] m_regs = new ushort[1024];
        private readonly List<string> m_sent = new List<string>();
        /// <summary>
        /// xUnit builds a new instance for each test, so each test's strip starts empty and gets
        /// its three labels once.
        /// </summary>
        private StatusStrip m_status = new StatusStrip();

        /// <summary>
        /// Settings written with $01=Name, keyed by name and holding the text later answered for
        /// $01?Name.
        /// </summary>
        private readonly Dictionary<string, string> m_kept = new Dictionary<string, string>();
        private string m_state;

        /// <summary>A module's answer to an ASCII line: its alarm in the state given, the alarm
        /// settings last set (both disabled at 0 before), the values of a 5000 slot or a channel.</summary>
        private string Answer(string line)
        {
            lock (m_sent)
                m_sent.Add(line.TrimEnd('\r'));
            // Any line starting with # is an analog read, and every such read gets the same
            // answer.
            if (line[0] == '#')
                return ">+01.500";
            // Substring(4) drops $01 and the ? or =, so f[0] is the setting name;
            // $01=Limit,0,3,12.5,0 gives f = Limit, 0, 3, 12.5, 0.
            string[] f = line.TrimEnd('\r').Substring(4).Split(',');
            // A write keeps the fields after the first three, so Limit stores 12.5,0, which the
            // 6217 test reads back into its two limit boxes.
            if (line[3] == '=')
                m_kept[f[0]] = string.Join(",", f.Skip(3));
            // Status answers the test's state, and Values answers two slot values separated by
            // ';'. InputRange answers 6, a kept setting answers its stored text, and anything else
            // answers 0,0.
            return "!01" + (f[0] == "Status" ? m_state : f[0] == "Values" ? "-2.5;-1.875" : f[0] == "InputRange" ? "6" : m_kept.ContainsKey(f[0]) ? m_kept[f[0]] : "0,0");
        }

        /// <summary>The same module on a serial port.</summary>
        private class SerialModule : AdamCom
        {
            private readonly Func<string, string> m_answer;

            public SerialModule(Func<string, string> answer) : base(9)
            {
                m_answer = answer;
            }

            /// <summary>
            /// Every transaction is answered by the given function, with a carriage return
            /// appended, and always reports success.
            /// </summary>
            public override bool AdamTransaction(string cmd, out string reply)
            {
                reply = m_answer(cmd) + "\r";
                return true;
            }
        }

        /// <summary>Opens a window on the module on loopback (Modbus/TCP and ASCII) whose alarm is in the given state.</summary>
        private void Show(string state, Func<AdamSocket, ModuleFormBase> open, Action<ModuleFormBase> act)
        {
            m_state = state;
            m_status.Items.AddRange(new ToolStripItem[] { new ToolStripStatusLabel(), new ToolStripStatusLabel(), new ToolStripStatusLabel() });
            // Answer serves the ASCII lines, and m_regs serves the Modbus registers.
            AdamSocket socket = Adam200WindowsTests.ModuleOnLoopback(m_regs, null, Answer);
            try
            {
                // The form is disposed before the socket disconnects, and disconnecting stops the
                // module's listener.
                using (ModuleFormBase form = open(socket))
                {
                    form.Show();
                    act(form);
                }
            }
            finally
            {
                socket.Disconnect();
            }
        }

        private static string Line(ModuleFormBase form)
        {
            // First row of the window's only list view: the channel name and its value text.
            ListViewItem item = form.Controls.OfType<ListView>().Single().Items[0];
            return item.Text + " " + item.SubItems[1].Text;
        }

        private static T[] Alarm<T>(ModuleFormBase form) where T : Control
        {
            // Only the panel's direct children of type T, in control order; label index 1 is the
            // alarm state shown.
            return form.Controls.OfType<ChannelAlarmPanel>().Single().Controls.OfType<T>().ToArray();
        }

        [Fact]
        public void Adam6217ChannelSetsItsAlarmAndShowsItsState()
        {
            string state = null, limits = null;
            m_regs[103] = 32768;
            // The same socket is passed for both sockets, and node 3 is channel 3.
            Show("1,0", s => new Form62XXAlarmSetting(ref m_status, ref s, ref s, 3, Adam6000Type.Adam6217, 60000, Table), f =>
            {
                Alarm<ComboBox>(f)[0].SelectedItem = "Latch";
                Alarm<TextBox>(f)[0].Text = "12.5";
                Alarm<Button>(f).First(b => b.Text == "Apply alarm").PerformClick();
                Alarm<Button>(f).First(b => b.Text == "Clear latch").PerformClick();
                state = Alarm<Label>(f)[1].Text;
                limits = Alarm<TextBox>(f)[0].Text + " " + Alarm<TextBox>(f)[1].Text;
            });
            // Latch is sent as mode 2, and the limit write carries the typed 12.5.
            Assert.Contains("$01=Limit,0,3,12.5,0", m_sent);
            Assert.Contains("$01=Mode,0,3,2,0", m_sent);
            Assert.Contains("$01=LatchClear,3", m_sent);
            // State 1,0 reads as HighOn, and the limits come back from the kept Limit setting.
            Assert.Equal("HighOn", state);
            Assert.Equal("12.5 0", limits);
        }

        [Fact]
        public void Adam5000SlotChannelShowsItsValueAndTheSlotsAlarm()
        {
            string line = null, state = null;
            Show("0,1", s => new FormAlarmSetting(ref m_status, ref s, ref s, 2, 1, Adam5000Type.Adam5017, 60000), f =>
            {
                line = Line(f);
                state = Alarm<Label>(f)[1].Text;
            });
            // Channel 1 of slot 2 takes the second of the two Values, and state 0,1 reads as
            // LowOn.
            Assert.Equal("Ch1 -1.875", line);
            Assert.Equal("LowOn", state);
            Assert.Contains("$01?Status,2,1", m_sent);
        }

        [Fact]
        public void Adam6017AverageNodeShowsTheModulesAverageWithoutAnAlarm()
        {
            string line = null;
            // An average-channel mask is kept, so the window's query for it gets this answer.
            m_kept["AverageChannelEnabled"] = "01000010";
            m_regs[8] = 32768;
            Show("0,0", s => new FormAlarmSetting(ref m_status, ref s, ref s, 8, Adam6000Type.Adam6017, 60000), f =>
            {
                line = Line(f);
                Assert.Empty(f.Controls.OfType<ChannelAlarmPanel>());
            });
            Assert.Equal("Average 10.000 mA", line);
            // The average node has no alarm panel, so no status is queried.
            Assert.DoesNotContain(m_sent, l => l.StartsWith("$01?Status"));
        }

        [Fact]
        public void Adam6300ChannelReadsItsValueAndAlarmThroughItsOneSocket()
        {
            string line = null, state = null;
            AdamSocket unconnected = new AdamSocket();   // the main window's Modbus socket, never connected for a 6300 channel
            m_regs[2] = 32768;
            // Value and alarm both go through s, and the raw 32768 at register index 2 shows as
            // 10.000 mA.
            Show("1,1", s => new Advantech.OpcUa.Form63XXAlarmSetting(ref m_status, ref s, ref unconnected, 2, Adam6000Type.ADAM6317, 60000, null), f =>
            {
                line = Line(f);
                state = Alarm<Label>(f)[1].Text;
            });
            Assert.Equal("Ch2 10.000 mA", line);   // in its range's unit (0-20 mA), as the 6317 window shows it
            Assert.Equal("HighOn & LowOn", state);
        }

        [Fact]
        public void Adam4117ChannelReadsItsValueAndAlarmOnTheSerialPort()
        {
            m_state = "1,0";
            m_status.Items.AddRange(new ToolStripItem[] { new ToolStripStatusLabel(), new ToolStripStatusLabel(), new ToolStripStatusLabel() });
            // No socket: the serial window reaches Answer directly through AdamTransaction.
            AdamCom com = new SerialModule(Answer);
            using (FormAdam41XXAlarmSetting form = new FormAdam41XXAlarmSetting(ref m_status, ref com, 1, 3, Adam4000Type.Adam4117, 60000, null))
            {
                form.Show();
                Assert.Equal("Ch3 +01.500", Line(form));
                Assert.Equal("HighOn", Alarm<Label>(form)[1].Text);
            }
            // #013 is the channel read, and the alarm query carries 0 before the channel number.
            Assert.Contains("#013", m_sent);
            Assert.Contains("$01?Status,0,3", m_sent);
        }

        [Fact]
        public void LocalControllerDoChannelIsReadAndSet()
        {
            StatusStrip bar = new StatusStrip();
            try
            {
                // Environment variables are process-wide, so this one is cleared in finally
                // whatever the outcome.
                Environment.SetEnvironmentVariable("ADAM_BACKPLANE", "5550");
                AdamControl control = new AdamControl(AdamType.Adam5550);
                Assert.True(control.OpenDevice());
                using (FormDOAlarmSetting form = new FormDOAlarmSetting(ref bar, ref control, 3, 2, Adam5000Type.Adam5056, 60000))
                {
                    form.Show();
                    // The first visible panel holds the output editor.
                    Panel output = form.Controls.OfType<Panel>().First(p => p.Visible);
                    output.Controls.OfType<TextBox>().Single().Text = "on";
                    output.Controls.OfType<Button>().Single().PerformClick();
                    ListViewItem item = form.Controls.OfType<ListView>().Single().Items[0];
                    Assert.Equal("Ch2 1", item.Text + " " + item.SubItems[1].Text);
                }
                float[] values;
                // The write reaches the controller: channel 2 of slot 3 reads back 1.
                Assert.True(control.GetValues(3, out values));
                Assert.Equal(1f, values[2]);
            }
            finally
            {
                Environment.SetEnvironmentVariable("ADAM_BACKPLANE", null);
            }
        }
    }
}
