/*
 * Opens each Ethernet module window on a simulated module over loopback whose registers and coils
 * are the arrays below, drives it through its controls or private handlers, and checks both what
 * it lists and what it writes back into those arrays. Show builds the window from a factory given
 * the connected socket, runs an optional action while the window is open, and returns the first
 * list view's rows as "name value". The shared Table puts each kind of point at its own base, so a
 * value landing at the right array index proves the window followed the table and not some fixed
 * address.
 */
using System;
using System.Collections;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.AdamForm;
using Xunit;

namespace AdamNET.Tests.AdvantechAdamForm
{
    /// <summary>The Ethernet module windows read at the module's Modbus table: what they show and write.</summary>
    public class EthernetModuleWindowsTests
    {
        // AI value from register 101, AO value from 201, DI status from coil 301, DO status from 401
        // (protocol address = base - 1).
        private const string Table = "<Modbus><ref0x><Name>DI status</Name><Length>18</Length><Base>301</Base></ref0x>" +
            "<ref0x><Name>DO status</Name><Length>18</Length><Base>401</Base></ref0x><ref4x><Name>AI value</Name><Length>8</Length><Base>101</Base></ref4x>" +
            "<ref4x><Name>AO value</Name><Length>4</Length><Base>201</Base></ref4x></Modbus>";

        /// <summary>
        /// Holding registers and coils of the simulated module, indexed by protocol address: the AI
        /// value base 101 begins at index 100 and the DO status base 401 at index 400.
        /// </summary>
        private readonly ushort[] m_regs = new ushort[1024];
        private readonly bool[] m_coils = new bool[1024];
        private StatusStrip m_status = new StatusStrip();
        private TreeView m_tree = new TreeView();
        /// <summary>
        /// The windows are given index 0 into this list, so it holds exactly one entry.
        /// </summary>
        private ArrayList m_list = new ArrayList { new AdamInformation() };
        private int[] m_timeouts = { 100, 100, 100, 60000 };

        /// <summary>Opens the window on a module on loopback whose ranges are 0~20 mA in, 0~10 V out, its DI
        /// channel 2 inverted and filtered in mode 10; gives the lines of its value list.</summary>
        private string[] Show(Func<AdamSocket, Form> open, Action<Form> act = null)
        {
            // The windows write their messages into status labels by index, so three labels are
            // added before any window opens.
            m_status.Items.AddRange(new ToolStripItem[] { new ToolStripStatusLabel(), new ToolStripStatusLabel(), new ToolStripStatusLabel() });
            // Each ASCII query gets a fixed reply chosen by the text it contains; a query that
            // matches none of them gets 6.
            AdamSocket socket = Adam200WindowsTests.ModuleOnLoopback(m_regs, m_coils, line => "!01" + (line.Contains("?Configuration") ? "22" : line.Contains("?Limit") || line.Contains("?Mode") || line.Contains("?DigitalFilter") ? "0,0"
                : line.Contains("?DIChannelConfigInfo") ? "000000000C0A0000" : line.Contains("?IOConfig") ? new string('0', 72) : "6"));
            try
            {
                // The form is disposed before the finally block runs, and the socket is
                // disconnected even when the action's assertions throw.
                using (Form form = open(socket))
                {
                    form.Show();
                    if (act != null)
                        act(form);
                    // Only the first list view is read; each row becomes its text plus its first
                    // subitem, and a window without a list view gives an empty array.
                    return form.Controls.OfType<ListView>().Take(1).SelectMany(l => l.Items.Cast<ListViewItem>()).Select(i => i.Text + " " + i.SubItems[1].Text).ToArray();
                }
            }
            finally
            {
                socket.Disconnect();
            }
        }

        /// <summary>
        /// Sets an output through the first panel by picking the channel, typing the value and
        /// clicking; Single throws if that panel holds more than one combo box, text box or button.
        /// </summary>
        private static void Apply(Form form, string channel, string value)
        {
            Panel output = form.Controls.OfType<Panel>().First();
            output.Controls.OfType<ComboBox>().Single().SelectedItem = channel;
            output.Controls.OfType<TextBox>().Single().Text = value;
            output.Controls.OfType<Button>().Single().PerformClick();
        }

        [Fact]
        public void Adam6217WindowShowsItsEightInputsInTheirUnit()
        {
            // Channel 7 of the AI block is index 100 + 7; 24576 of 65536 on the 0~20 mA range is
            // 7.5 mA.
            m_regs[107] = 24576;
            string[] lines = Show(s => new Form62XXAISetting(ref m_status, ref m_tree, 0, ref m_list, ref s, ref s, Adam6000Type.Adam6217, m_timeouts, Table));
            Assert.Equal(8, lines.Length);
            Assert.Equal("Ch7 7.500 mA", lines[7]);
        }

        [Fact]
        public void Adam6224WindowTakesAnOutputInItsUnitAndShowsItsInputs()
        {
            // DI2 is coil 300 + 2 and shows as 1 in the list.
            m_coils[302] = true;
            string[] lines = Show(s => new Form62XXAODISetting(ref m_status, ref m_tree, 0, ref m_list, ref s, ref s, Adam6000Type.Adam6224, m_timeouts, Table), f => Apply(f, "AO1", "5.5"));
            // 5.5 V is 0.55 of the 0~10 V range, and 0.55 of the 16-bit full scale rounds down to
            // 36044, written at AO base index 200 + 1.
            Assert.Equal(36044, m_regs[201]);
            Assert.Equal(new[] { "AO0 0.000 V", "AO1 5.500 V", "AO2 0.000 V", "AO3 0.000 V", "DI0 0", "DI1 0", "DI2 1", "DI3 0" }, lines);
        }

        [Fact]
        public void ChannelNodeShowsThatChannel()
        {
            // Half scale on channel 3, 32768 of 65536 at 0~20 mA, is 10 mA; the window opened for
            // channel 3 lists that row alone.
            m_regs[103] = 32768;
            string[] lines = Show(s => new Form62XXAlarmSetting(ref m_status, ref s, ref s, 3, Adam6000Type.Adam6217, 60000, Table));
            Assert.Equal(new[] { "Ch3 10.000 mA" }, lines);
        }

        [Fact]
        public void Firmware5AnalogWindowSwitchesAnOutputAndNamesItsModbusRowsAtTheTablesBases()
        {
            m_status.Items.AddRange(new ToolStripItem[] { new ToolStripStatusLabel(), new ToolStripStatusLabel(), new ToolStripStatusLabel() });
            m_regs[108] = 1234;   // the ninth register from the AI value base: the average
            AdamSocket socket = Adam200WindowsTests.ModuleOnLoopback(m_regs, m_coils, line => "!01" + (line.Contains("ChannelEnabled") ? "11111111" : "1"));
            try
            {
                using (Form60XXAIDOSetting form = new Form60XXAIDOSetting(ref m_status, ref m_tree, 0, ref m_list, ref socket, ref socket, Adam6000Type.Adam6017, m_timeouts, Table))
                {
                    form.Show();
                    // The handlers are private members of FormAdam6015_17_18; Invoke accepts the
                    // window only because it is an instance of that type.
                    Func<string, MethodInfo> method = name => typeof(FormAdam6015_17_18).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic);
                    // Clicking channel 0 switches DO0, which must land on coil 400 from the DO
                    // status base.
                    method("btnCh0_Click").Invoke(form, new object[] { null, EventArgs.Empty });
                    ((TabControl)form.Controls.Find("tabControlChannel", true)[0]).SelectedIndex = 2;   // Modbus (current)
                    // The timer tick is called directly so the selected Modbus tab fills without
                    // waiting for the timer.
                    method("timer1_Tick").Invoke(form, new object[] { null, EventArgs.Empty });
                    ListView current = (ListView)form.Controls.Find("listViewModbusCur", true)[0];
                    // Row names are the 4x base plus the offset, so the ninth row is 40109 and
                    // shows the register at index 108.
                    Assert.Equal(new[] { "40101", "40108", "40109 1234" }, new[] { current.Items[0].Text, current.Items[7].Text, current.Items[8].Text + " " + current.Items[8].SubItems[2].Text });
                }
                Assert.True(m_coils[400]);
                // Coil 16 stays clear, showing the switch was not written to that address.
                Assert.False(m_coils[16]);
            }
            finally
            {
                socket.Disconnect();
            }
        }

        [Fact]
        public void TrendLogChannelBoxLeavesTheWindowsChannelOn()
        {
            Timer timer = new Timer();
            bool[] enabled = { true, true };
            float[] high = { 10, 10 }, low = { -10, -10 };
            string[] units = { "V", "V" };
            // The trend window takes the caller's timer, enable flags, ranges and units by
            // reference; unchecking its second channel box must leave the caller's flags
            // unchanged.
            using (FormWaveScan form = new FormWaveScan("Adam6017", ref timer, ref enabled, 2, ref high, ref low, ref units, 60000))
                form.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<CheckBox>().ElementAt(1).Checked = false;
            // The timer belongs to the caller, so it is disposed here, after the window.
            timer.Dispose();
            Assert.Equal(new[] { true, true }, enabled);
        }

        [Fact]
        public void Adam6224WindowShowsTheDiSettingsOfAChannel()
        {
            // With the canned channel configuration, channel 2 shows operation mode 10 and an
            // inverted signal; the asserts run inside the action while the window is still open.
            Show(s => new Form62XXAODISetting(ref m_status, ref m_tree, 0, ref m_list, ref s, ref s, Adam6000Type.Adam6224, m_timeouts, Table), f =>
            {
                ((ComboBox)f.Controls.Find("cbxDiChannel", true)[0]).SelectedIndex = 2;
                Assert.Equal("Mode 10", ((ComboBox)f.Controls.Find("cmbxDiOperationMode", true)[0]).Text);
                Assert.True(((CheckBox)f.Controls.Find("chbxInvertSignal", true)[0]).Checked);
            });
        }

        [Fact]
        public void Adam16268WindowSwitchesTheLastOfItsEighteenRelays()
        {
            Show(s => new FormAdam62XXDIO_Extended(ref m_status, ref m_tree, 0, ref m_list, ref s, ref s, Adam6000Type.ADAM_16268, m_timeouts, Table, null),
                f =>
                {
                    ((TabControl)f.Controls.Find("tabControlChannel", true)[0]).SelectedIndex = 1;
                    // The eighteenth control on the relay page, index 17, is the last relay; its
                    // single button switches coil 400 + 17.
                    f.Controls.Find("tabPageRelay", true)[0].Controls[17].Controls.OfType<Button>().Single().PerformClick();
                });
            Assert.True(m_coils[417]);
        }
    }
}
