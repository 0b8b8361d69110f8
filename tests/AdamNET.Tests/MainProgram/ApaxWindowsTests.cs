/*
 * Checks APAX windows against simulated devices on loopback. Serve plays a coupler that answers
 * ASCII commands, and the group configuration test adds a second listener playing the ROM monitor
 * that receives a file. Private methods such as ReadInfo and ReadValues are reached through
 * reflection, so a window's output can be compared directly. Each test builds its form with the
 * ref arguments its constructor takes and checks the result while the form is still open.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.ApaxForm;
using Xunit;

namespace AdamNET.Tests.MainProgram
{
    /// <summary>The coupler's network page, the monitor and the group configuration of the APAX windows.</summary>
    public class ApaxWindowsTests
    {
        /// <summary>Answers each ASCII line on one connection with "!01" and what answer gives for it.</summary>
        private static Task Serve(TcpListener listener, Func<string, string> answer)
        {
            // Each Receive is treated as one command and gets one reply. The task ends when
            // Receive returns 0 after the client closes its side.
            return Task.Run(() =>
            {
                using (Socket s = listener.AcceptSocket())
                {
                    byte[] buf = new byte[256];
                    int n;
                    while ((n = s.Receive(buf)) > 0)
                        s.Send(Encoding.ASCII.GetBytes("!01" + answer(Encoding.ASCII.GetString(buf, 0, n)) + "\r"));
                }
            });
        }

        private static IEnumerable<Control> All(Control parent)
        {
            // Lists every control below parent depth-first, each before its children, so controls
            // nested in tab pages and panels are found as well.
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        [Fact]
        public void CouplerOutsideTheSubnetShowsItsNetworkSettingsOnly()
        {
            StatusStrip bar = new StatusStrip();
            AdamInformation info = new AdamInformation { IP = new byte[] { 10, 0, 0, 2 }, Subnet = new byte[] { 255, 255, 255, 0 } };
            TreeNode node = null;
            TreeView tree = new TreeView();
            string[] slots = { "5017" };
            using (FormApax5070 form = new FormApax5070("", ref bar, ref info, ref node, ref slots, ref tree))
            {
                // Single throws unless the network tab holds exactly one button whose text is
                // Apply.
                Button apply = All(form.Controls.Find("tabPageNetwork", true)[0]).OfType<Button>().Single(b => b.Text == "Apply");
                Assert.True(apply.Enabled);
                // The button is enabled after construction; this call is what must turn it off.
                form.DisableButtonsOnNetworkTab();
                Assert.False(apply.Enabled);
            }
        }

        // The page an ADAM EtherNet/IP device shares with the APAX-5071/5072 is named after the device and shows its DSP firmware.
        [Fact]
        public void EtherNetIpDevicePageIsNamedAfterItAndShowsItsDspFirmware()
        {
            StatusStrip bar = null;
            // With these DeviceID and HardwareType bytes the form must be titled as asserted
            // below.
            AdamInformation info = new AdamInformation { DeviceID = new byte[] { 0x61, 0x50 }, HardwareType = new byte[] { 0x45, 0x49 }, IP = new byte[] { 10, 0, 0, 2 } };
            TreeNode node = null;
            TreeView tree = new TreeView();
            string[] slots = { "5046" };
            using (FormApax5072 form = new FormApax5072("5.04", ref bar, ref info, ref node, ref slots, ref tree, null))
            {
                Assert.Equal("ADAM-6150EI", form.Text);
                // ReadInfo is private and takes no arguments. The DSP firmware it reports is the
                // string given first to the constructor.
                Assert.Equal("IP: 10.0.0.2, DSP firmware: 5.04", typeof(FormApax5072).GetMethod("ReadInfo", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null));
            }
        }

        [Fact]
        public void MonitorShowsTheValuesOfEachSlot()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // SlotInfo lists two slots. A values request for slot 0 gets two counts, and every
            // other query, slot 1's values included, gets "1;0".
            Task coupler = Serve(listener, line => line.Contains("?SlotInfo") ? "5017;5040" : line.Contains("?Values,0,") ? "30000;12" : "1;0");
            AdamSocket socket = new AdamSocket(AdamType.Apax5070);
            Assert.True(socket.Connect("127.0.0.1", ProtocolType.Tcp, ((IPEndPoint)listener.LocalEndpoint).Port));
            AdamInformation info = null;
            using (FormApaxMonitor monitor = new FormApaxMonitor(ref socket, 60000, ref info))
            {
                // ReadValues gives one string per slot, with the reply's semicolons turned into
                // spaces, as the expected array shows.
                string[] values = (string[])typeof(FormApaxMonitor).GetMethod("ReadValues", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(monitor, null);
                Assert.Equal(new[] { "30000 12", "1 0" }, values);
                // The list has one row per slot from SlotInfo, numbered from 0, so row 1 is the
                // second module.
                Assert.Equal("Slot 1: 5040", monitor.Controls.OfType<ListView>().Single().Items[1].Text);
            }
            socket.Disconnect();
            listener.Stop();
        }

        // A coupler's slot window is named after its slot's module and shows an analog input's raw
        // counts in its channel's range and unit.
        [Fact]
        public void CouplerSlotWindowNamesItsModuleAndShowsValuesInTheirRange()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // Only slot 0's values and channel 0's input range get answers; every other query gets
            // an empty reply.
            Task coupler = Serve(listener, line => line.Contains("?SlotInfo") ? "5017;5040" : line.Contains("?Values,0,") ? "24576" : line.Contains("?InputRange,0,0") ? "1" : "");
            AdamSocket socket;
            using (FormApax5070IOModule slot = LocalSystemAndCouplerTests.OpenCouplerSlot(listener, 0, out socket))
            {
                // The configuration, including the input range, is read here before ReadValues
                // formats the count. With range code 1, the count 24576 must read as -2.500 V.
                Assert.True(slot.RefreshConfiguration(true));
                Assert.Equal("APAX-5017 slot 0", slot.Text);
                Assert.Equal(new[] { "-2.500 V" }, (string[])typeof(FormApax5070IOModule).GetMethod("ReadValues", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(slot, null));
            }
            socket.Disconnect();
            listener.Stop();
        }

        [Fact]
        public void GroupConfigurationSendsTheFileToTheCheckedSlot()
        {
            IPAddress ip = IPAddress.Parse("127.0.0.54");
            // The form is given only an IP address, so the listeners must sit on the fixed ports
            // 502 and 5050. They use a loopback address of their own so that no other service on
            // those ports is reached.
            TcpListener coupler = new TcpListener(ip, 502), monitor = new TcpListener(ip, 5050);
            coupler.Start();
            monitor.Start();
            string command = null;
            List<byte> received = new List<byte>();
            // Keeps the last command the coupler got and answers each command with an empty "!01"
            // reply.
            Serve(coupler, line => { command = line; return ""; });
            Task.Run(() =>
            {
                // the ROM monitor: HELLO_A -> HELLO_B, every other packet acknowledged, the data packets kept
                using (Socket s = monitor.AcceptSocket())
                {
                    byte[] head = new byte[13];
                    // Every packet has a 13-byte header: bytes 9-10 hold its type and bytes 11-12
                    // the length of the message after it. Both are read with BitConverter, which
                    // follows the machine's byte order.
                    while (s.Receive(head) == 13)
                    {
                        byte[] msg = new byte[BitConverter.ToUInt16(head, 11)];
                        // Receive may return only part of the message, so it is repeated until all
                        // of it has arrived.
                        for (int got = 0; got < msg.Length; )
                            got += s.Receive(msg, got, msg.Length - got, SocketFlags.None);
                        // Only type 9 packets carry file data; their messages are appended in
                        // arrival order.
                        if (BitConverter.ToUInt16(head, 9) == 9)
                            received.AddRange(msg);
                        byte[] reply = new byte[13];
                        Encoding.ASCII.GetBytes("EVA MON").CopyTo(reply, 0);
                        reply[7] = 1;
                        // A type 1 packet gets type 2 back; every other packet gets type 3.
                        reply[9] = (byte)(BitConverter.ToUInt16(head, 9) == 1 ? 2 : 3);
                        s.Send(reply);
                    }
                }
            });
            string file = Path.GetTempFileName();
            // 1500 bytes counting 0 to 255 and wrapping, so the comparison fails if any part of
            // the file is lost, repeated or reordered.
            byte[] data = Enumerable.Range(0, 1500).Select(i => (byte)i).ToArray();
            File.WriteAllBytes(file, data);
            try
            {
                using (FormApaxGroupConfig form = new FormApaxGroupConfig("127.0.0.54", new[] { "5017", "5028" }))
                {
                    form.Show();
                    ListView list = form.Controls.OfType<ListView>().Single();
                    // Only the second slot is checked, so both the coupler command and the file
                    // are meant for slot 1.
                    list.Items[1].Checked = true;
                    form.Controls.OfType<TextBox>().Single().Text = file;
                    form.Controls.OfType<Button>().Single(b => b.Text == "Apply").PerformClick();
                    // The status column is SubItems[2]: empty for the unchecked slot and "Done"
                    // for the slot the file went to.
                    Assert.Equal(new[] { "", "Done" }, list.Items.Cast<ListViewItem>().Select(i => i.SubItems[2].Text));
                }
                Assert.Equal("$01DS1\r", command);
                Assert.Equal(data, received);
            }
            finally
            {
                File.Delete(file);
                coupler.Stop();
                monitor.Stop();
            }
        }
    }
}
