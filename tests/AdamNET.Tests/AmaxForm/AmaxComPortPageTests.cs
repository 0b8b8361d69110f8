/*
 * Drives the AMAX-5090 COM port page and the communication diagnostics of an AMAX-5070 coupler
 * against a loopback UDP responder. Coupler starts a background thread that answers each ASCII
 * command with one datagram, keeps an in-memory table of SDO objects and logs each write so a test
 * can check what the page sent. Connected then loads the ESI folder copied beside the test
 * binaries, connects and scans. The page or presenter is then looked up by name and built by
 * reflection over that system, and its handlers are called directly. The responder must be
 * listening before Connected runs, because the scan reads the module list from it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.AmaxForm;
using Advantech.AmaxForm.ConfigPages.CommDiagnostics;
using Advantech.AmaxLib.Core;
using Xunit;

namespace AdamNET.Tests.AmaxForm
{
    /// <summary>The COM port page of an AMAX-5090 in a coupler's slot 0, through the shipped module description.</summary>
    public class AmaxComPortPageTests
    {
        /// <summary>
        /// ISO-8859-1 maps each byte 0–255 to one char and back, so binary SDO values such as a 0
        /// or a 10 byte pass through strings unchanged.
        /// </summary>
        private static readonly Encoding Latin1 = Encoding.GetEncoding("ISO-8859-1");

        // The coupler on a loopback address: AMAX-5090s whose objects are the description's defaults
        // (RS-485, 9600 bps, 8N1, Modbus RTU port 1); an SDO write is kept and read back. A register
        // read fails in slot 0 and gives 5 in every byte in the other slots. A command
        // that answerOf gives a reply for gets that reply.
        internal static UdpClient Coupler(string ip, List<string> writes, int slots = 1, Func<string, string> answerOf = null)
        {
            // SDO objects are keyed by the six characters after the SDO prefix. The arrays hold
            // the defaults the summary lists, and a write replaces an array so that the next read
            // returns the written bytes.
            var sdo = new Dictionary<string, byte[]> { { "800000", new byte[] { 2 } }, { "800100", new byte[] { 3 } }, { "800200", new byte[] { 0 } },
                { "800300", new byte[] { 0 } }, { "800400", new byte[] { 10, 0 } }, { "800500", new byte[] { 1, 0 } }, { "800600", new byte[] { 0 } } };
            // Binds port 1025 on the given loopback address, the address the system under test
            // connects to.
            var udp = new UdpClient(new IPEndPoint(IPAddress.Parse(ip), 1025));
            // The loop runs until the socket is closed. The SocketException or
            // ObjectDisposedException that Receive then throws ends it without noise, and
            // IsBackground keeps a leftover thread from holding the process open.
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        IPEndPoint from = null;
                        // Characters 1–2 are the module address and rest is everything after them:
                        // "$01GPRV" gives aa "01" and rest "GPRV". n is the slot count as eight
                        // hex digits, used in the topology reply.
                        string cmd = Latin1.GetString(udp.Receive(ref from)).TrimEnd('\r'), reply, aa = cmd.Substring(1, 2), rest = cmd.Substring(3), n = slots.ToString("X8");
                        // An address counts as a slot when it sorts below the slot count in two
                        // hex digits: with slots = 2, "00" and "01" are slots and "02" is not.
                        bool slot = string.CompareOrdinal(aa, slots.ToString("X2")) < 0;
                        // An SDO read answers ">00" and the stored bytes of the object in
                        // characters 6–11. Other commands take answerOf's reply when it gives one.
                        // A null falls back to the fixed answers, where an RGT read on a slot
                        // other than 00 returns as many bytes of value 5 as the character code at
                        // position 7 of rest. Anything unmatched gets "?01".
                        if (cmd.StartsWith("#00SDO"))
                            reply = ">00" + Latin1.GetString(sdo[cmd.Substring(6, 6)]);
                        else if (cmd.StartsWith("$00SDO"))
                        {
                            // In a write the data starts at character 13, one past the key.
                            sdo[cmd.Substring(6, 6)] = Latin1.GetBytes(cmd.Substring(13));
                            // The log keeps key=bytes in decimal, the form the page test searches
                            // for, e.g. "800100=7,0".
                            writes.Add(cmd.Substring(6, 6) + "=" + string.Join(",", Latin1.GetBytes(cmd.Substring(13))));
                            reply = "!00";
                        }
                        else
                            reply = answerOf?.Invoke(cmd) ?? (cmd == "$01SN" ? "!01" + slots.ToString("X2") : cmd == "$01FIMG" ? "!01v1.4.1_70.1.034" : cmd == "$01GTS" ? "!01" + n + n + "00000000" + "00"
                                : slot && rest == "GPRV" ? "!" + aa + "000013FE0000509000010001" : slot && rest == "SM" ? "!" + aa + "50900000" : slot && rest == "SR" ? "!" + aa + "00010001"
                                : slot && rest == "SS" ? ">" + aa + "0" : cmd.StartsWith("#00PDO") ? ">00" : slot && aa != "00" && rest.StartsWith("RGT") ? ">" + aa + new string((char)5, rest[7]) : "?01");
                        // Each reply goes back with a trailing carriage return as one datagram to
                        // the sender's endpoint.
                        byte[] answer = Latin1.GetBytes(reply + "\r");
                        udp.Send(answer, answer.Length, from);
                    }
                }
                catch (SocketException) { }
                catch (ObjectDisposedException) { }
            }) { IsBackground = true }.Start();
            // The caller owns the client; disposing it closes the socket, ends the thread and
            // frees the address.
            return udp;
        }

        /// <summary>The system of the coupler at ip, its modules found.</summary>
        private static EcatSystem Connected(string ip)
        {
            var sys = new EcatSystem(AdamType.Amax5070);
            Assert.True(sys.AppendEsiFolder(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "EtherCatESI")));
            // Three 1000 ms timeouts; Connect and RefreshSystem both need the responder already
            // listening.
            Assert.True(sys.Connect(ip, new[] { 1000, 1000, 1000 }));
            Assert.True(sys.RefreshSystem());
            return sys;
        }

        private static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        [Fact]
        public void PageShowsTheModulesSettingsRefusesAFrameItLacksAndWritesOneItHas()
        {
            var writes = new List<string>();
            using (Coupler("127.0.0.72", writes))
            using (var view = new SettingAmaxComPort())
            {
                EcatSystem sys = Connected("127.0.0.72");
                Type pageType = typeof(SettingAmaxComPort).Assembly.GetType("Advantech.AmaxForm.TabAmaxComPortPage");
                // Built with the system, slot 0 and the view it fills and reads from.
                object page = Activator.CreateInstance(pageType, sys, 0, view);
                var messages = new List<string>();
                // Messages are collected as "title: text", so the asserts read the last one
                // instead of a dialog appearing.
                pageType.GetEvent("ShowErrorMessage").AddEventHandler(page, new EventHandler_ShowErrorMessage((isError, title, text) => messages.Add(title + ": " + text)));
                pageType.GetMethod("RefreshComSettings").Invoke(page, null);

                ComboBox baud = Field<ComboBox>(view, "cbxBaudrate"), dataBits = Field<ComboBox>(view, "cbxDataBits"), parity = Field<ComboBox>(view, "cbxParity");
                Assert.Equal("RS-485", Field<ComboBox>(view, "cbxInterface").Text);
                Assert.Equal("9600 bps", baud.Text);
                Assert.Equal("8 None", dataBits.Text + " " + parity.Text);
                Assert.Equal("1", Field<TextBox>(view, "txtModbusRtuPort").Text);

                // The private apply handler is called with a null sender and empty event args.
                Action apply = () => typeof(SettingAmaxComPort).GetMethod("btnApply_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view, new object[] { null, EventArgs.Empty });
                // 7 data bits with the current parity and stop bits is a frame the module
                // description lacks. Apply must report the error and leave object 800200
                // unwritten.
                dataBits.SelectedItem = "7";
                apply();
                Assert.Equal("Error: The combination of DataBits, StopBits, and Parity is not supported.", messages.Last());
                Assert.DoesNotContain(writes, w => w.StartsWith("800200"));

                // A frame the module has: the page writes the changed objects and then still shows
                // the new choices.
                baud.SelectedItem = "115200 bps";
                dataBits.SelectedItem = "8";
                parity.SelectedItem = "Even";
                apply();
                Assert.Equal("Information: Apply Setting Successfully", messages.Last());
                Assert.Contains("800100=7,0", writes);   // a USINT goes as two bytes
                Assert.Contains("800200=2,0", writes);
                Assert.Equal("115200 bps Even", baud.Text + " " + parity.Text);
            }
        }

        /// <summary>The communication diagnostics view, its messages kept instead of shown.</summary>
        private class QuietCommDiagView : CommDiagView, ICommDiagView
        {
            public readonly List<string> Messages = new List<string>();

            /// <summary>
            /// The new method hides the base one. Because the class lists ICommDiagView again,
            /// calls made through that interface map to this method, while calls through a
            /// CommDiagView reference still reach the base.
            /// </summary>
            public new void ShowMessage(string msg, bool isError) { Messages.Add(msg); }
        }

        [Fact]
        public void CommDiagnosticsKeepEachModulesColumnWhenAnEarlierModulesReadFails()
        {
            // Two slots: slot 0's register read gets "?01" and slot 1's gets bytes of value 5.
            using (Coupler("127.0.0.73", new List<string>(), 2))
            using (var view = new QuietCommDiagView())
            {
                EcatSystem sys = Connected("127.0.0.73");
                Type presType = typeof(CommDiagView).Assembly.GetType("Advantech.AmaxForm.ConfigPages.CommDiagnostics.CommDiagPres");
                // Created by name with the view, the system and a tree node; its private status
                // handler is then invoked directly.
                object pres = Activator.CreateInstance(presType, view, sys, new TreeNode());
                Assert.True((bool)presType.GetMethod("view_GetDiagnosisStatus", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(pres, null));

                Assert.Contains("Can't Get Communication Status of Module S0", view.Messages);
                DataRow row0x300 = ((DataTable)typeof(CommDiagView).GetField("m_dataTableDiagnosisStatus", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(view)).Rows[0];
                // Row 0x300 holds 0 in module 0's column and 5 in module 1's, so the failure in
                // slot 0 neither shifted nor dropped the later column.
                Assert.Equal(new object[] { "0x300", (byte)0, (byte)5 }, new[] { row0x300["Addr"], row0x300["0"], row0x300["1"] });
            }
        }

        [Fact]
        public void CommDiagnosticsLeaveTheIconAsItIsWhenAThresholdIsEmpty()
        {
            using (var view = new CommDiagView())
            {
                // With the high-level threshold box empty there is nothing to compare the error
                // sums with, and the node must keep its ImageIndex of 7.
                Field<TextBox>(view, "txbErrorHighLevel").Text = "";
                var node = new TreeNode { ImageIndex = 7 };
                view.UpdateIconByCommStatusErrorSum(node, new[] { 0, 0, 0 }, false, false);
                Assert.Equal(7, node.ImageIndex);
            }
        }
    }
}
