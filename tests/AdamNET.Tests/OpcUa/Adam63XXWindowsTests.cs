using System;
using System.Collections;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.Graph;
using Advantech.OpcUa;
using AdamNET.Tests.AdvantechAdamForm;
using Xunit;

namespace AdamNET.Tests.OpcUa
{
    /// <summary>The 6300 module window and its DO and counter channel pages on a loopback module.</summary>
    public class Adam63XXWindowsTests
    {
        private readonly ushort[] m_regs = new ushort[1024];
        private readonly bool[] m_coils = new bool[1024];
        private StatusStrip m_status = new StatusStrip();

        /// <summary>Shows the form on a module answering Modbus, its firmware, pulse widths and, for "$01?IOConfig", 18 inputs in
        /// inputMode (mode 1, counter, unless given) and 18 outputs in mode 0 (DO).</summary>
        private void Show(Func<AdamSocket, Form> open, Action<Form> check, string inputMode = "01")
        {
            m_status.Items.AddRange(new ToolStripItem[] { new ToolStripStatusLabel(), new ToolStripStatusLabel(), new ToolStripStatusLabel() });
            AdamSocket socket = Adam200WindowsTests.ModuleOnLoopback(m_regs, m_coils, line => "!01" + (line.Contains("?IOConfig") ? string.Concat(Enumerable.Repeat(inputMode, 18)) + new string('0', 36)
                : line.Contains("?FirmwareVer") ? "1.21 B12" : line.Contains("?PulseOutputWidthAndDelayTime") ? "1,1,1,1" : ""));
            try
            {
                using (Form form = open(socket))
                {
                    form.Show();
                    check(form);
                }
            }
            finally
            {
                socket.Disconnect();
            }
        }

        [Fact]
        public void Adam6366WindowListsItsRelaysAndCountersAndSwitchesOne()
        {
            TreeView tree = new TreeView();
            ArrayList list = new ArrayList { new AdamInformation() };
            m_coils[33] = true;   // coil 34: relay 1, after the table's "DO value" coil 33
            m_regs[32] = 7;   // input register 33: counter 0, the table's "DI counter value"
            Show(s => new FormAdam63XXDIO(ref m_status, ref tree, 0, ref list, ref s, ref s, Adam6000Type.ADAM_6366, new[] { 100, 100, 100, 60000 }), form =>
            {
                string[] lines = form.Controls.OfType<ListView>().Single().Items.Cast<ListViewItem>().Select(i => i.Text + " " + i.SubItems[1].Text).ToArray();
                Assert.Equal(new[] { "Relay_00 0", "Relay_01 1" }, lines.Skip(18).Take(2));
                Assert.Equal("DO_05 0", lines[29]);
                Assert.Equal("Cnt_00 7", lines[30]);
                Panel output = form.Controls.OfType<Panel>().Single();
                output.Controls.OfType<ComboBox>().Single().SelectedItem = "DO_00";
                output.Controls.OfType<TextBox>().Single().Text = "on";
                output.Controls.OfType<Button>().Single().PerformClick();
                Assert.True(m_coils[38]);   // coil 39: after the six relays
            });
        }

        [Fact]
        public void DoChannelReadsAndSwitchesItsCoilThroughTheUdpSocket()
        {
            m_coils[35] = true;   // coil 36: DO 3, from the table's "DO value" coil 33
            Show(s => new Form63XXDOSetting(ref m_status, ref s, null, 103, Adam6000Type.ADAM_6350, 60000), form =>
            {
                Assert.True(((AdamLight)form.Controls.Find("adamLight0", true)[0]).Value);
                ((Button)form.Controls.Find("btnDo", true)[0]).PerformClick();
                Assert.False(m_coils[35]);
            });
        }

        [Fact]
        public void CounterChannelShowsItsCountAndStartsAndClearsItAtTheTableCoils()
        {
            m_regs[38] = 5;   // input register 39: counter 3, from the table's "DI counter value" 33
            Show(s => new Form63XXDICounterSetting(ref m_status, ref s, null, 203, Adam6000Type.ADAM_6350, 60000), form =>
            {
                Assert.Equal("Counter", ((ComboBox)form.Controls.Find("cbxDiMode", true)[0]).Text);
                Assert.Equal("5 times", ((TextBox)form.Controls.Find("txtCntValue", true)[0]).Text.Trim());
                ((Button)form.Controls.Find("btnCounterStart", true)[0]).PerformClick();
                ((Button)form.Controls.Find("btnCounterClear", true)[0]).PerformClick();
                Assert.True(m_coils[67] && m_coils[75]);   // coils 68 and 76: "DI start/stop counter" 65 and "DI clear Counter" 73, one a channel
                Assert.DoesNotContain(true, m_coils.Take(64));   // no output (from coil 33) switched
            });
        }

        [Fact]
        public void CounterChannelOfAnInputInDiModeShowsThatInput()
        {
            m_coils[2] = true;   // coil 3: input 2
            Show(s => new Form63XXDICounterSetting(ref m_status, ref s, null, 202, Adam6000Type.ADAM_6350, 60000), form =>
            {
                Assert.Equal("DI", ((ComboBox)form.Controls.Find("cbxDiMode", true)[0]).Text);
                Assert.True(((AdamLight)form.Controls.Find("adamLightDi", true)[0]).Value);
            }, "00");
        }
    }
}
