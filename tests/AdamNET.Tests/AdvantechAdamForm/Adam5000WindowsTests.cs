/*
 * Exercises ADAM-5000 windows against modules played on their own loopback addresses: a UDP ASCII
 * responder for the GCL rule window and a Modbus/TCP coil server for a slot window. Serve runs
 * each module on a background thread that ends quietly once its socket is stopped or disposed.
 * This leaves the test thread free to build the form and call its private handlers through Invoke.
 * All walks the whole control tree, so a test can find a label or text box however deeply the form
 * nests it. Two tests read the private m_bOutput flag of ModuleFormBase to see whether a window
 * offers an output editor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.AdamForm;
using Xunit;

namespace AdamNET.Tests.AdvantechAdamForm
{
    public class Adam5000WindowsTests
    {
        private static StatusStrip NewStatusStrip()
        {
            var strip = new StatusStrip();
            strip.Items.AddRange(new ToolStripItem[] { new ToolStripStatusLabel(), new ToolStripStatusLabel(), new ToolStripStatusLabel() });
            return strip;
        }

        private static void Invoke(object form, Type type, string handler)
        {
            // Handlers are private instance methods found by name. They are called with a null
            // sender and EventArgs.Empty, as if the button had been pressed.
            type.GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty });
        }

        /// <summary>
        /// Yields every descendant of parent, depth first, each control before its children; parent
        /// itself is not yielded.
        /// </summary>
        private static IEnumerable<Control> All(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control d in All(c))
                    yield return d;
            }
        }

        /// <summary>Answers each request on its own thread loop until disposed.</summary>
        private static void Serve(Action body)
        {
            // A background thread, so a loop still blocked in Receive never keeps the test process
            // alive.
            new Thread(() =>
            {
                // Closing or disposing the socket surfaces here as a SocketException or
                // ObjectDisposedException. Swallowing them lets the serving loop end without
                // reporting teardown as an error.
                try { body(); }
                catch (SocketException) { }
                catch (ObjectDisposedException) { }
            }) { IsBackground = true }.Start();
        }

        // The 5000/TCP GCL window takes the module's rules with their slot bytes, sends them back
        // whole on Download and shows the logic status.
        [Fact]
        public void GclWindowUploadsAndDownloadsWholeRules()
        {
            // A default rule apart from its time unit. Its serialized bytes are the rule the
            // module returns for rule 00.
            byte[] rule = new Adam5000TCP_RuleClass { iTimeUnit = 25 }.GetAllBytesArray();
            rule[rule.Length - 4] = 2;   // input 3 in slot 2, output 1 in slot 1
            rule[rule.Length - 3] = 1;
            // Uppercase hex, two characters per byte with no separators, which is the form both
            // the replies and the download lines carry.
            string ruleHex = BitConverter.ToString(rule).Replace("-", "");
            var downloads = new List<string>();
            // Connect is given no port for a 5000/TCP, so this client listens where the socket
            // connects by default. The separate loopback address keeps it apart from other tests.
            using (var udp = new UdpClient(new IPEndPoint(IPAddress.Parse("127.0.0.73"), 1025)))
            {
                Serve(() =>
                {
                    while (true)
                    {
                        IPEndPoint from = null;
                        string cmd = Encoding.ASCII.GetString(udp.Receive(ref from)).TrimEnd('\r');
                        // The version query gets a fixed answer and rule 00 returns the prepared
                        // rule. Every other rule read returns zero hex of the same length, and
                        // anything else gets a bare acknowledgement.
                        string reply = cmd == "$01VD" ? ">0177" : cmd == "$01VR00" ? ">01" + ruleHex : cmd.StartsWith("$01VR") ? ">01" + new string('0', ruleHex.Length) : ">01";
                        // Lines starting with #01VR are rule downloads. They are recorded under
                        // the lock because the test thread reads the same list.
                        if (cmd.StartsWith("#01VR"))
                            lock (downloads)
                                downloads.Add(cmd);
                        udp.Send(Encoding.ASCII.GetBytes(reply + "\r"), reply.Length + 1, from);
                    }
                });
                var socket = new AdamSocket();
                Assert.True(socket.Connect(AdamType.Adam5000Tcp, "127.0.0.73", ProtocolType.Udp));
                StatusStrip strip = NewStatusStrip();
                AdamSocket modbus = null;
                ArrayList list = new ArrayList();
                var form = new FormAdam5000TCP_GCL(ref strip, ref socket, ref modbus, new[] { Adam5000Type.Adam5051, Adam5000Type.Adam5056, Adam5000Type.Adam5017 },
                                                   new[] { "5051(S0)", "5056(S1)", "5017(S2)" }, 0, ref list, new[] { 1000, 1000, 1000, 1000 });
                // Loading uploads the rules; the zero-filled replies have the same length as the
                // real rule.
                Invoke(form, typeof(FormGCL), "FormGCL_Load");
                Assert.Equal("Upload rules done", strip.Items[2].Text);
                Assert.Contains(All(form), c => c is Label && c.Text == "Logic status: Stop");

                Invoke(form, typeof(FormGCL), "btnDownload_Click");
                Assert.Equal("Download rules done", strip.Items[2].Text);
                lock (downloads)
                {
                    // Sixteen download lines, and rule 00 goes back byte for byte as it was
                    // uploaded, slot bytes included.
                    Assert.Equal(16, downloads.Count);
                    Assert.Equal("#01VR00" + ruleHex, downloads[0]);
                }
                socket.Disconnect();
            }
        }

        // A value that is neither on nor off is refused in a 5000 slot window: nothing is written.
        // An input-only slot (a 5051) offers no output editor.
        [Fact]
        public void InputOnlySlotOffersNoOutputs()
        {
            StatusStrip strip = NewStatusStrip();
            AdamCom com = null;
            using (var form = new FormAdam50XXDIO(ref strip, ref com, 1, 0, Adam5000Type.Adam5051, 1000, false))
                Assert.False((bool)typeof(ModuleFormBase).GetField("m_bOutput", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form));
        }

        // A 5081's DO page (here of a local controller's slot) offers its output editor.
        [Fact]
        public void Slot5081DoPageOffersItsOutput()
        {
            StatusStrip strip = NewStatusStrip();
            // The controller handle is only constructed, not opened; the flag is checked right
            // after the window is built.
            var control = new Advantech.ApaxForm.AdamControl(AdamType.Adam5550);
            using (var form = new FormDOAlarmSetting(ref strip, ref control, 1, 2, Adam5000Type.Adam5081, 1000))
                Assert.True((bool)typeof(ModuleFormBase).GetField("m_bOutput", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form));
        }

        [Fact]
        public void SlotWindowRefusesAValueNeitherOnNorOff()
        {
            var writes = new List<int>();
            // 502 is the Modbus/TCP port, and the separate loopback address keeps this listener
            // apart from other tests.
            var listener = new TcpListener(IPAddress.Parse("127.0.0.74"), 502);
            listener.Start();
            Serve(() =>
            {
                using (Socket client = listener.AcceptSocket())
                {
                    byte[] frame = new byte[12];
                    // Every request here is 12 bytes, since FC 1 reads and FC 5 writes carry no
                    // data, so any other read length ends the loop.
                    while (client.Receive(frame) == 12)
                    {
                        if (frame[7] == 5)
                        {
                            lock (writes)
                                writes.Add((frame[8] << 8) | frame[9]);
                            client.Send(frame);   // a single coil write is answered with itself
                            continue;
                        }
                        // The reply copies the 8 header and function bytes and sets the length
                        // byte to 3 + n, for unit id, function and byte count plus n data bytes
                        // that are all zero. For example, 8 coils give n = 1 and a length of 4.
                        int bytes = (((frame[10] << 8) | frame[11]) + 7) / 8;   // coils read: all off
                        byte[] reply = new byte[9 + bytes];
                        Array.Copy(frame, reply, 8);
                        reply[5] = (byte)(3 + bytes);
                        reply[8] = (byte)bytes;
                        client.Send(reply);
                    }
                }
            });
            try
            {
                var modbus = new AdamSocket();
                Assert.True(modbus.Connect(AdamType.Adam5000Tcp, "127.0.0.74", ProtocolType.Tcp));
                StatusStrip strip = NewStatusStrip();
                AdamSocket udp = null;
                var form = new FormAdam50XXDIO(ref strip, ref udp, ref modbus, 1, Adam5000Type.Adam5056, new[] { 1000, 1000, 1000, 1000 });
                // The slot window has a single text box, the value editor.
                TextBox value = All(form).OfType<TextBox>().Single();

                value.Text = "abc";
                // 'abc' is neither on nor off, so the status reports failure and no FC 5 write
                // reaches the module.
                Invoke(form, typeof(ModuleFormBase), "btnApply_Click");
                Assert.Equal("Set Bit0 failed", strip.Items[2].Text);
                lock (writes)
                    Assert.Empty(writes);

                value.Text = "on";
                Invoke(form, typeof(ModuleFormBase), "btnApply_Click");
                Assert.Equal("Set Bit0 done", strip.Items[2].Text);
                lock (writes)
                    Assert.Equal(new[] { 16 }, writes);   // slot 1, coil 17: address 16
                modbus.Disconnect();
            }
            finally
            {
                // If the socket never connected, stopping the listener makes the blocked
                // AcceptSocket throw, and Serve swallows that.
                listener.Stop();
            }
        }
    }
}
