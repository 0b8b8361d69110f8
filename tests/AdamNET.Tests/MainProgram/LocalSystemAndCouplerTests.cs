/*
 * Tests the local backplane system and a coupler's slot window. The backplane is enabled through
 * the ADAM_BACKPLANE environment variable; with it set, a value written through a slot form is
 * read back by a second AdamControl. For the coupler, OpenCouplerSlot connects an AdamSocket to a
 * test listener and builds the slot window, whose private ReadValues and WriteValue are reached
 * through Call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.Adam5550;
using Advantech.ApaxForm;
using Xunit;

namespace AdamNET.Tests.MainProgram
{
    public class LocalSystemAndCouplerTests
    {
        private static object Call(object target, string method, params object[] args)
        {
            // Takes the first non-public instance method with that name and argument count, so
            // overloads differing only in parameter types cannot be told apart.
            return target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic)
                .First(m => m.Name == method && m.GetParameters().Length == args.Length).Invoke(target, args);
        }

        [Fact]
        public void LocalSystemIsFoundOnlyWithItsBackplaneAndASlotKeepsAWrittenOutput()
        {
            // FormMain is created without running its constructor; the only field the test fills
            // in is treeView1.
            object main = FormatterServices.GetUninitializedObject(typeof(FormMain));
            TreeView tree = new TreeView();
            typeof(FormMain).GetField("treeView1", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(main, tree);
            // Invoke writes the method's by-ref result back into this array. It starts as true, so
            // the first call has to clear it.
            object[] found = { true };
            Environment.SetEnvironmentVariable("ADAM_BACKPLANE", null);
            Call(main, "GetSupportLocalAdamProducts", found);
            Assert.False((bool)found[0]);
            try
            {
                Environment.SetEnvironmentVariable("ADAM_BACKPLANE", "5550");
                Call(main, "GetSupportLocalAdamProducts", found);
                Assert.True((bool)found[0]);
                Assert.Equal("Local system", tree.Nodes[0].Text);

                StatusStrip bar = new StatusStrip();
                AdamControl control = new AdamControl(AdamType.Adam5550);
                Assert.True(control.OpenDevice());
                using (FormAdam5024_A5550 slot = new FormAdam5024_A5550(ref bar, ref control, 1, Adam5000Type.Adam5024, 1000))
                {
                    // Four values means the slot has channels 0 to 3, which is why channel 9 below
                    // is refused.
                    Assert.Equal(4, ((string[])Call(slot, "ReadValues")).Length);
                    Assert.True((bool)Call(slot, "WriteValue", 2, "7.5"));
                    // 7.5 is accepted on channel 2 but 10.5 is not.
                    Assert.False((bool)Call(slot, "WriteValue", 2, "10.5"));
                    Assert.False((bool)Call(slot, "WriteValue", 9, "1"));
                }
                // A fresh AdamControl reads channel 2 back as 7.5, so the written value is held
                // below the slot form, not in it.
                AdamControl again = new AdamControl(AdamType.Adam5550);
                float[] values;
                Assert.True(again.OpenDevice());
                Assert.True(again.GetValues(1, out values));
                Assert.Equal(7.5f, values[2]);
            }
            finally
            {
                // Cleared again so that later tests find no backplane.
                Environment.SetEnvironmentVariable("ADAM_BACKPLANE", null);
            }
        }

        /// <summary>The window of a slot of the coupler listening on the given listener.</summary>
        internal static FormApax5070IOModule OpenCouplerSlot(TcpListener listener, byte slot, out AdamSocket socket)
        {
            socket = new AdamSocket(AdamType.Apax5070);
            Assert.True(socket.Connect("127.0.0.1", ProtocolType.Tcp, ((IPEndPoint)listener.LocalEndpoint).Port));
            StatusStrip bar = new StatusStrip();
            AdamInformation info = null;
            DataSet ds = null;
            return new FormApax5070IOModule(ref bar, ref info, ref socket, slot, ref ds, AdamType.ApaxDPCI5070, null);
        }

        [Fact]
        public void CouplerSlotWindowReadsItsSlotAndSetsTheSlotsRegister()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            List<byte[]> requests = new List<byte[]>();
            Task coupler = Task.Run(() =>
            {
                using (Socket s = listener.AcceptSocket())
                {
                    byte[] buf = new byte[256];
                    int n = s.Receive(buf);
                    requests.Add(buf.Take(n).ToArray());
                    // Answers the first request, ReadValues for slot 1, with two values separated
                    // by a semicolon.
                    s.Send(Encoding.ASCII.GetBytes("!0130000;1\r"));
                    n = s.Receive(buf);
                    requests.Add(buf.Take(n).ToArray());
                    // The second request is sent back unchanged, which is how a Modbus device
                    // answers a single register write.
                    s.Send(buf, n, SocketFlags.None);
                }
            });
            AdamSocket socket;
            using (FormApax5070IOModule slot = OpenCouplerSlot(listener, 1, out socket))
            {
                Assert.Equal(new[] { "30000", "1" }, (string[])Call(slot, "ReadValues"));
                // The value 5 is refused without anything being sent: the simulated coupler takes
                // only two requests, and the second one recorded carries the value 1.
                Assert.False((bool)Call(slot, "WriteValue", 1, "5"));
                Assert.True((bool)Call(slot, "WriteValue", 1, "1"));
            }
            Assert.True(coupler.Wait(5000));
            listener.Stop();
            Assert.Contains("?Values,1,32", Encoding.ASCII.GetString(requests[0]));
            byte[] write = requests[1];
            // After the 7-byte Modbus/TCP header come function 6 (write single register), register
            // 33 and value 1, each two bytes big-endian.
            Assert.Equal(new byte[] { 6, 0, 33, 0, 1 }, write.Skip(7).ToArray());
        }
    }
}
