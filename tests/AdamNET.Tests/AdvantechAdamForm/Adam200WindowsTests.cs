/*
 * Checks how the ADAM-217PN and 250PN windows read and write a module's registers, using a module
 * that ServeModbus plays over loopback. ServeModbus answers one connection from a ushort register
 * table and an optional coil array. The test shares those arrays, so after a form acts it can read
 * back what was written. ModuleOnLoopback lets other test classes use the same module: it binds a
 * listener to a free loopback port, starts the server on a pool thread and returns an AdamSocket
 * already connected to it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.AdamForm;
using Advantech.AdamForm.Adam200.Adam217PN;
using Xunit;

namespace AdamNET.Tests.AdvantechAdamForm
{
    /// <summary>The 217PN and 250PN windows: what they make of the module's registers.</summary>
    public class Adam200WindowsTests
    {
        [Fact]
        public void Adam217PnDiagnosticWordNamesEachFaultAndRaisesItsAlarm()
        {
            bool error = false, maintain = false;
            // 0x2008 has two bits set and gives exactly these two names in this order. Both ref
            // flags start false, so the asserts show that this call raised them.
            List<string> faults = A217PnMbAddr.GetDiagnosticStatusDetail(0x2008, ref error, ref maintain);
            Assert.Equal(new[] { "AO Over Flow", "Low Voltage 1L+ Fault" }, faults);
            Assert.True(error);
            Assert.True(maintain);
        }

        [Fact]
        public void Adam250PnOverallToggleWritesTheWholeOutputWord()
        {
            // Holding and input registers, register n at index n - 1: channels 0-3 in DI mode
            // (input 309), DO word 0x10 (input 303).
            ushort[] regs = new ushort[1024];
            // Index 308 is input register 309. 0x0F sets the low four bits, so channels 0-3 are in
            // DI mode and channel 5 stays an output.
            regs[308] = 0x0F;
            regs[302] = 0x10;
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint when
            // connecting.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Task.Run(() => ServeModbus(listener, regs));
            StatusStrip status = new StatusStrip();
            // The windows write their results to the third status label, so the strip needs three.
            status.Items.AddRange(new ToolStripItem[] { new ToolStripStatusLabel(), new ToolStripStatusLabel(), new ToolStripStatusLabel() });
            TreeView tree = new TreeView();
            ArrayList list = new ArrayList { new AdamInformation() };
            AdamSocket udp = new AdamSocket();
            AdamSocket modbus = new AdamSocket(AdamType.ADAM_200);
            // The ADAM_200 socket talks Modbus/TCP to the loopback module. The UDP socket is never
            // connected.
            Assert.True(modbus.Connect("127.0.0.1", ProtocolType.Tcp, ((IPEndPoint)listener.LocalEndpoint).Port));
            using (Form250pnSetting form = new Form250pnSetting(ref status, ref tree, 0, ref list, ref udp, ref modbus, Adam200Type.ADAM_250PN, new[] { 100, 100, 100, 60000 }, null))
            {
                form.Show();
                TabControl tabs = (TabControl)form.Controls.Find("tabControlMain", true)[0];
                tabs.SelectedIndex = 1;   // OverAll: reads the modes, then the outputs
                // RefreshData is private, so it is invoked through reflection to load the modes
                // and the output word before the toggle is pressed.
                typeof(Form250pnSetting).GetMethod("RefreshData", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(form, null);
                Button[] toggles = tabs.TabPages[1].Controls[0].Controls.OfType<Button>().Where(b => b.Text == "Toggle").ToArray();
                // The toggle sends the whole output word: 0x10 with bit 5 set becomes 0x30, and
                // output bits other than 5 keep the values that were read.
                toggles[5].PerformClick();   // channel 5, a DO channel
                Assert.Equal(0x30, regs[302]);
            }
            // Disconnecting ends the server's receive loop, and stopping the listener frees the
            // port.
            modbus.Disconnect();
            listener.Stop();
        }

        /// <summary>A socket connected to a module on loopback that ServeModbus plays (one connection); the
        /// module stops listening when the socket disconnects.</summary>
        internal static AdamSocket ModuleOnLoopback(ushort[] regs, bool[] coils = null, Func<string, string> ascii = null)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Task.Run(() =>
            {
                try
                {
                    ServeModbus(listener, regs, coils, ascii);
                }
                finally
                {
                    // Stopping the listener in finally frees the port even when ServeModbus
                    // throws.
                    listener.Stop();
                }
            });
            AdamSocket socket = new AdamSocket();
            Assert.True(socket.Connect("127.0.0.1", ProtocolType.Tcp, ((IPEndPoint)listener.LocalEndpoint).Port));
            return socket;
        }

        /// <summary>Modbus/TCP on one connection: FC 3 and 4 read, FC 6 and 16 write one register table,
        /// FC 1 reads and FC 5 writes the coils; an ASCII line ("$01...") is answered with ascii's reply.</summary>
        internal static void ServeModbus(TcpListener listener, ushort[] regs, bool[] coils = null, Func<string, string> ascii = null)
        {
            // Only one client is accepted. The loop ends, and the using closes the client, when
            // Receive returns 0 because the peer has closed.
            using (Socket client = listener.AcceptSocket())
            {
                // 260 bytes is the largest Modbus/TCP frame, and each Receive is handled as
                // exactly one request.
                byte[] frame = new byte[260];
                int n;
                while ((n = client.Receive(frame)) > 0)
                {
                    // A line that starts with '$' is ASCII rather than an MBAP header. Its reply
                    // ends with a carriage return.
                    if (frame[0] == '$')
                    {
                        client.Send(Encoding.ASCII.GetBytes(ascii(Encoding.ASCII.GetString(frame, 0, n)) + "\r"));
                        continue;
                    }
                    // Bytes 0-6 are the MBAP header and byte 7 is the function code. Bytes 8-11
                    // hold the start address and either the quantity or, for FC 5 and 6, the value
                    // being written.
                    int start = (frame[8] << 8) | frame[9], count = (frame[10] << 8) | frame[11];
                    List<byte> pdu = new List<byte> { frame[7] };
                    // FC 16 values start at byte 13, after the byte count at byte 12, high byte
                    // first: two registers take bytes 13-14 and 15-16. The reply echoes start and
                    // quantity.
                    if (frame[7] == 16)
                    {
                        for (int i = 0; i < count; i++)
                            regs[start + i] = (ushort)((frame[13 + 2 * i] << 8) | frame[14 + 2 * i]);
                        pdu.AddRange(frame.Skip(8).Take(4));
                    }
                    else if (frame[7] == 5 || frame[7] == 6)
                    {
                        // FC 5 turns the coil on only for 0xFF00, and any other value clears it.
                        // FC 6 stores the value directly.
                        if (frame[7] == 5)
                            coils[start] = count == 0xFF00;
                        else
                            regs[start] = (ushort)count;
                        pdu.AddRange(frame.Skip(8).Take(4));
                    }
                    else if (frame[7] == 1)
                    {
                        // FC 1 packs coils eight to a byte, lowest bit first. For example, 10
                        // coils give (10+7)/8 = 2 bytes, and coils 8 and 9 go in bits 0 and 1 of
                        // the second byte.
                        pdu.Add((byte)((count + 7) / 8));
                        for (int i = 0; i < count; i += 8)
                            pdu.Add((byte)Enumerable.Range(0, Math.Min(8, count - i)).Sum(b => coils[start + i + b] ? 1 << b : 0));
                    }
                    else
                    {
                        // Every other code, FC 3 or 4, reads the same table high byte first, so
                        // holding and input registers share their indexes.
                        pdu.Add((byte)(2 * count));
                        for (int i = 0; i < count; i++)
                            pdu.AddRange(new[] { (byte)(regs[start + i] >> 8), (byte)regs[start + i] });
                    }
                    // The reply keeps the request's transaction id and unit id. Its length field
                    // counts the unit id plus the PDU.
                    byte[] head = { frame[0], frame[1], 0, 0, 0, (byte)(pdu.Count + 1), frame[6] };
                    client.Send(head.Concat(pdu).ToArray());
                }
            }
        }
    }
}
