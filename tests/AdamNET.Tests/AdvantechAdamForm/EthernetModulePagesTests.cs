/*
 * Tests the Ethernet module pages against played modules. Module answers ASCII on a loopback UDP
 * port through a reply function, and the counter page uses the Modbus/TCP module of
 * Adam200WindowsTests. Forms built with parameterless constructors get their status strip, module
 * list and socket set directly into private fields by reflection. Field then reads private
 * controls back, so each test can check what the page shows or which commands it sent.
 */
using System;
using System.Collections;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.AdamForm;
using Xunit;

namespace AdamNET.Tests.AdvantechAdamForm
{
    /// <summary>The Ethernet module pages: network page, access control, fail-safe outputs.</summary>
    public class EthernetModulePagesTests
    {
        // A module on a loopback UDP port that answers each ASCII command with reply(command).
        internal static AdamSocket Module(UdpClient udp, Func<string, string> reply)
        {
            // The loop ends only when the test disposes the UdpClient, which makes Receive throw
            // and ends the task.
            Task.Run(() =>
            {
                while (true)
                {
                    IPEndPoint from = null;
                    // The reply function sees the command without its carriage return, and the
                    // reply gets one appended.
                    byte[] answer = Encoding.ASCII.GetBytes(reply(Encoding.ASCII.GetString(udp.Receive(ref from)).TrimEnd('\r')) + "\r");
                    udp.Send(answer, answer.Length, from);
                }
            });
            AdamSocket socket = new AdamSocket();
            // The socket connects to the UdpClient's own port, read from its bound endpoint.
            Assert.True(socket.Connect("127.0.0.1", ProtocolType.Udp, ((IPEndPoint)udp.Client.LocalEndPoint).Port));
            return socket;
        }

        internal static StatusStrip NewStatusStrip()
        {
            StatusStrip status = new StatusStrip();
            status.Items.AddRange(new ToolStripItem[] { new ToolStripStatusLabel(), new ToolStripStatusLabel(), new ToolStripStatusLabel() });
            return status;
        }

        internal static T Field<T>(object form, string name)
        {
            // The lookup uses the form's runtime type, so it finds private fields declared on that
            // class.
            return (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        [Fact]
        public void OlderFirmwareNetworkPageShowsTheVersionAsMajorDotMinor()
        {
            StatusStrip status = NewStatusStrip();
            TreeView tree = new TreeView();
            AdamInformation info = new AdamInformation { DeviceName = "6017" };
            info.DeviceID = new byte[] { 0x60, 0x17 };
            // The second byte is the major version and the first is the minor, printed as its two
            // hex digits: 0x04 and 0x20 give 4.20.
            info.FwVer = new byte[] { 0x20, 0x04 };   // 4.20
            ArrayList list = new ArrayList { info };
            AdamSocket udp = new AdamSocket();
            using (FormAdamTCPLocal form = new FormAdamTCPLocal())
            {
                form.ReInitialize(ref status, ref tree, 0, ref list, ref udp, new[] { 100, 100, 100, 1000 });
                Assert.EndsWith("Firmware: 4.20", Field<Label>(form, "labModuleInfo").Text);
            }
        }

        [Fact]
        public void AccessControlInIpModeShowsTheEightHostRowsWithTheModulesEntries()
        {
            using (UdpClient device = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                AdamSocket udp = Module(device, cmd =>
                    cmd == "$01?AccessControl_Config,0" ? "!011,0,0A4D00010000" :
                    cmd.StartsWith("$01?AccessControl_Config") ? "!010,0,000000000000" :
                    cmd == "$01?FirmwareVer" ? "!01A5.04" : "!011");
                StatusStrip status = NewStatusStrip();
                AdamInformation info = new AdamInformation();
                info.DeviceID = new byte[] { 0x60, 0x50 };
                using (FormAdamTCPLocal2 form = new FormAdamTCPLocal2())
                {
                    // The form built without arguments has no status strip, list or socket until
                    // these private fields are set, which must happen before Show.
                    Action<string, object> set = (name, value) => typeof(FormAdamTCPLocal2).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, value);
                    set("m_statusBarMain", status);
                    set("adamList", new ArrayList { info });
                    set("adamUDP", udp);
                    form.Show();
                    Field<TabControl>(form, "tabControlMain").SelectedTab = Field<TabPage>(form, "tabSecurity");
                    TextBox[][] rows = Field<TextBox[][]>(form, "m_txtSec");
                    Assert.True(Field<RadioButton>(form, "rbtnSecIP").Checked);
                    Assert.Equal(new[] { "10", "77", "0", "1" }, new[] { rows[0][0].Text, rows[0][1].Text, rows[0][2].Text, rows[0][3].Text });
                    // IP mode: in every row the fourth box is shown and the fifth is hidden.
                    Assert.All(rows, row => Assert.True(row[3].Visible && !row[4].Visible));
                }
                udp.Disconnect();
            }
        }

        [Fact]
        public void EmptyDatastreamPortIsRefusedWithoutWritingAPort()
        {
            using (UdpClient device = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                System.Collections.Concurrent.ConcurrentQueue<string> sets = new System.Collections.Concurrent.ConcurrentQueue<string>();
                AdamSocket udp = Module(device, cmd => { if (cmd.StartsWith("$01=")) sets.Enqueue(cmd); return "!01"; });
                AdamInformation info = new AdamInformation();
                info.DeviceID = new byte[] { 0x60, 0x50 };
                using (FormAdamTCPLocal2 form = new FormAdamTCPLocal2())
                {
                    typeof(FormAdamTCPLocal2).GetField("adamList", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, new ArrayList { info });
                    typeof(FormAdamTCPLocal2).GetField("adamUDP", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, udp);
                    // An empty port is the invalid value under test.
                    Field<TextBox>(form, "txtDatastreamPort").Text = "";
                    int boxes = 0;
                    // A WinForms timer ticks inside the message box's own message loop, closing
                    // and counting every form other than this one.
                    Timer closer = new Timer { Interval = 100 };
                    closer.Tick += (s, e) => { foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f != form).ToArray()) { boxes++; box.Close(); } };
                    closer.Start();
                    typeof(FormAdamTCPLocal2).GetMethod("btnApplyDatastreamPort_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty });
                    closer.Stop();
                    Assert.Equal(1, boxes);   // "Invalid value!" only
                    // No $01= command reached the module.
                    Assert.Empty(sets);
                }
                udp.Disconnect();
            }
        }

        [Fact]
        public void Adam6250FailSafeBoxesShowTheModulesSixteenBitMask()
        {
            using (UdpClient device = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                // Anything but the mask query is refused with ?01.
                AdamSocket udp = Module(device, cmd => cmd == "$01?WDTMask" ? "!010,1,0100010000000000" : "?01");
                StatusStrip status = NewStatusStrip();
                AdamSocket modbus = new AdamSocket();
                using (FormAdam62XXDIO form = new FormAdam62XXDIO(ref status, ref udp, ref modbus, Adam6000Type.Adam6250, new[] { 100, 100, 100, 60000 }, null))
                {
                    // RefreshWDT is private and is invoked directly to read the mask.
                    typeof(FormAdam62XXDIO).GetMethod("RefreshWDT", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null);
                    // 8 inputs, so the boxes of DO0..DO6 are cbxWDT8..cbxWDT14
                    Func<int, bool> fsv = ch => Field<CheckBox>(form, "cbxWDT" + (8 + ch)).Checked;
                    // Characters 1 and 5 of the mask are 1, and the DO1 and DO5 boxes are the ones
                    // checked.
                    Assert.Equal(new[] { false, true, false, false, false, true, false }, new[] { fsv(0), fsv(1), fsv(2), fsv(3), fsv(4), fsv(5), fsv(6) });
                    Assert.True(Field<CheckBox>(form, "chbxPtoPWDT").Checked);
                }
                udp.Disconnect();
            }
        }

        [Fact]
        public void Adam6250CounterPageIsItsInputsPage()
        {
            bool[] coils = new bool[256];
            coils[1] = true;   // coil 2: input 1, from the table's "DI status" 1
            // Only I/O config queries get an answer, and the same socket is passed for both
            // sockets.
            AdamSocket socket = Adam200WindowsTests.ModuleOnLoopback(new ushort[256], coils, line => line.Contains("?IOConfig") ? "!01" + "0100" + "010101010101" + new string('0', 14) : "?01");
            StatusStrip status = NewStatusStrip();
            string xml = "<Modbus><ref0x><Name>DI status</Name><Length>8</Length><Base>1</Base></ref0x><ref0x><Name>Counter switch</Name><Length>32</Length><Base>33</Base></ref0x>"
                + "<ref4x><Name>Counter frequency</Name><Length>16</Length><Base>1</Base></ref4x></Modbus>";
            // The XML maps DI status to coils from 1, counter switches to coils from 33 and
            // frequencies to registers from 1.
            using (Form62XXDICounterSetting form = new Form62XXDICounterSetting(ref status, ref socket, ref socket, 201, Adam6000Type.Adam6250, 60000, xml))
            {
                form.Show();
                Assert.Equal("DI", ((ComboBox)form.Controls.Find("cbxDiMode", true)[0]).Text);   // input 1 in DI mode
                // The DI light follows coil 2, which was set above.
                Assert.True(((Advantech.Graph.AdamLight)form.Controls.Find("adamLightDi", true)[0]).Value);
            }
            socket.Disconnect();
        }
    }
}
