/*
 * Exercises FormMain's helpers and several of the utility's windows without opening the main
 * window. Most tests create a FormMain whose constructor never ran, set through reflection only
 * the fields the method under test needs, and call the private method directly. By-ref results
 * come back through the argument array given to Invoke. The remaining tests drive static parsers,
 * the registry-backed display mode and loopback UDP exchanges with simulated modules.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.AdamForm;
using Advantech.IOUserCtl;
using AdamNET;
using Xunit;

namespace AdamNET.Tests.MainProgram
{
    public class MainWindowTests
    {
        private const string UtilityKey = "SOFTWARE\\Advantech\\Adam.NET Utility";

        // FormMain's helpers that need no window: called on an object whose constructor did not run.
        private static object Call(string method, params object[] args)
        {
            // A new uninitialized form per call, so no state carries over between calls and every
            // field the method reads is null.
            object form = FormatterServices.GetUninitializedObject(typeof(FormMain));
            // Static is included so static helpers are found too. GetMethod throws if the name is
            // overloaded.
            MethodInfo m = typeof(FormMain).GetMethod(method, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic);
            return m.Invoke(form, args);
        }

        [Fact]
        public void TreeNodeNameGivesTheSerialModuleType()
        {
            // The node text is the model, with an optional '+', followed by the address in
            // parentheses; the second argument is the firmware version.
            Assert.Equal(Adam4000Type.Adam4017P, Call("GetAdam4000Type", "4017+(01)", null));
            Assert.Equal(Adam4000Type.Adam4115D, Call("GetAdam4000Type", "4115(02)", "D1.00"));
            // Only an upper-case 'D' at the start of the version picks the D variant.
            Assert.Equal(Adam4000Type.Adam4115, Call("GetAdam4000Type", "4115(02)", "d1.00"));
            // Without the parenthesised part no type is found, and the result is the enum's zero
            // value.
            Assert.Equal(0, Convert.ToInt32(Call("GetAdam4000Type", "4017", null)));
        }

        [Fact]
        public void StartReadsTheDisplayModeAndWritesTheDefaultWhenMissing()
        {
            MethodInfo get = typeof(FormMain).Assembly.GetType("AdamNET.Program").GetMethod("GetDisplayModeRegistrySetting", BindingFlags.Static | BindingFlags.NonPublic);
            object[] args = { 0 };
            // An empty value counts as missing: the call must still succeed, report mode 2 and
            // store "2" in the registry.
            ClassBasicFcn.SetRegistryKeyContext(UtilityKey, "DisplayMode", "");
            Assert.True((bool)get.Invoke(null, args));
            Assert.Equal(2, args[0]);
            string stored = null;
            Assert.True(ClassBasicFcn.GetRegistryKeyContext(UtilityKey, "DisplayMode", ref stored));
            Assert.Equal("2", stored);

            ClassBasicFcn.SetRegistryKeyContext(UtilityKey, "DisplayMode", "1");
            Assert.True((bool)get.Invoke(null, args));
            Assert.Equal(1, args[0]);
            // Puts the value back to the default for later runs.
            ClassBasicFcn.SetRegistryKeyContext(UtilityKey, "DisplayMode", "2");
        }

        [Fact]
        public void SearchSendsFromTheLocalPortTheUserFixed()
        {
            TreeView tree = new TreeView();
            tree.Nodes.Add(MainNodeID.EthernetNode.ToString(), "Ethernet");
            ArrayList list = new ArrayList(), netList = new ArrayList();
            // The simulated module binds port 5048; the search is told to send from local port
            // 15048.
            using (UdpClient module = new UdpClient(new IPEndPoint(IPAddress.Broadcast, 5048)))
            using (FormUDPSearch search = new FormUDPSearch(ref tree, ref list, ref netList, 100, SearchType.Local, null, 15048))
            {
                // GetAdamInformation is called directly for one address, without the search loop;
                // its datagram must reach port 5048.
                typeof(FormUDPSearch).GetMethod("GetAdamInformation", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(search, new object[] { "127.0.0.1", 16, list });
                IPEndPoint from = null;
                // Receive throws after two seconds instead of blocking forever if nothing arrives.
                module.Client.ReceiveTimeout = 2000;
                module.Receive(ref from);
                Assert.Equal(15048, from.Port);
            }
        }

        [Fact]
        public void SavedSerialDeviceRowGivesThePortSettings()
        {
            DataTable table = new DataTable();
            foreach (string column in new[] { "Timeout2", "Timeout3", "Baudrate", "Databits", "Parity", "Stopbits" })
                table.Columns.Add(column);
            // Valid timeouts, a baud rate that cannot be read, and empty port settings.
            DataRow row = table.Rows.Add("500", "250", "nonsense", "", "", "");
            object[] args = { 0, 0, null, null, null, null, row };
            // Arguments 0-5 are by-ref outputs that the row fills in; index 6 is the row.
            Call("GetCOMsetting", args);
            Assert.Equal(500, args[0]);
            Assert.Equal(250, args[1]);
            // A baud rate that cannot be read falls back to 9600, and an empty stop-bits value
            // falls back to one stop bit.
            Assert.Equal(Baudrate.Baud_9600, args[2]);
            Assert.Equal(Stopbits.OneBit, args[5]);
        }

        [Fact]
        public void SerialWindowParsesAsciiReplies()
        {
            // Values are split at each sign, and each sign stays with its number.
            Assert.Equal(new[] { "+01.234", "-00.500", "+99.999" }, SerialModuleForm.ParseSignedValues("+01.234-00.500+99.999"));
            // "05" gives its four lowest bits, lowest first: 0101 read from bit 0 is 1, 0, 1, 0.
            Assert.Equal(new[] { "1", "0", "1", "0" }, SerialModuleForm.HexToBits("05", 4));
            // Text that is not hex gives null rather than an empty array.
            Assert.Null(SerialModuleForm.HexToBits("ZZ", 4));
            Assert.Equal("ADAM-4024", SerialModuleForm.ModelName("Adam_4024"));
        }

        [Fact]
        public void UpdateCheckWithoutAddressReportsNoUpdate()
        {
            // With an empty address, Check reports no update instead of throwing.
            ClassAutomaticUpdateChecker.CommonRevisionInfo info = new ClassAutomaticUpdateChecker("").Check();
            Assert.False(info.bUpdatesAvailable);

            info = new ClassAutomaticUpdateChecker.CommonRevisionInfo { sCurrentVersion = "1.2.0.0" };
            Assert.True(ClassAutomaticUpdateChecker.Parse("1.3;http://host/setup.exe", info).bUpdatesAvailable);
            // The same info object is passed on, so the flag is cleared to make the next results
            // show only what Parse sets.
            info.bUpdatesAvailable = false;
            Assert.False(ClassAutomaticUpdateChecker.Parse("1.1;http://host/setup.exe", info).bUpdatesAvailable);
            // A reply without the separator reports no update.
            Assert.False(ClassAutomaticUpdateChecker.Parse("garbage", info).bUpdatesAvailable);
        }

        [Fact]
        public void WirelessTreeReadsIdsAndFindsConflicts()
        {
            // The id is the hex number before 'h' inside the parentheses, with any leading '*'
            // skipped. A name without an id gives -1.
            Assert.Equal(0xF7, Advantech.WsnForm.WsnTree.IdOf("Coordinator(*F7h)"));
            Assert.Equal(0x1A, Advantech.WsnForm.WsnTree.IdOf("Node(1Ah)"));
            Assert.Equal(-1, Advantech.WsnForm.WsnTree.IdOf("Topology"));
            TreeNode endDevices = new TreeNode("End Device"), routers = new TreeNode("Router");
            endDevices.Nodes.Add("A(01h)");
            endDevices.Nodes.Add("B(02h)");
            routers.Nodes.Add("C(02h)");
            // Id 2 appears under both groups, so it is the only duplicate; ids are compared across
            // groups, not just within one.
            Assert.Equal(new[] { 2 }, Advantech.WsnForm.WsnTree.DuplicateIds(new[] { endDevices, routers }).ToArray());
        }

        [Fact]
        public void CloudSearchTakesDevicesFromStatusTopics()
        {
            // The MAC id is the topic's middle part and the name comes from the JSON payload;
            // status "disconnect" means not connected.
            var info = Advantech.Cloud.FormCloudSearch.ParseStatus("Advantech/00D0C9AABBCC/Device_Status", "{\"status\":\"disconnect\",\"name\":\"ADAM6017\"}", null);
            Assert.Equal("00D0C9AABBCC", info.MacId);
            Assert.Equal("ADAM6017", info.DeviceName);
            Assert.False(info.Connected);
            // A topic other than the status topic gives null.
            Assert.Null(Advantech.Cloud.FormCloudSearch.ParseStatus("Advantech/00D0C9AABBCC/data", "{}", null));
        }

        [Fact]
        public void Adam6017OnFirmware5OpensTheAnalogInputWindowWithItsChannelNodes()
        {
            object main = FormatterServices.GetUninitializedObject(typeof(FormMain));
            // Sets a private field of main by name. The fields below are the ones
            // AfterSelect_ADAM6000DeviceSub is given on this uninitialized form.
            Action<string, object> set = (name, value) => typeof(FormMain).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(main, value);
            StatusStrip status = new StatusStrip();
            // The status strip gets three labels; the first of them is checked below.
            status.Items.AddRange(new ToolStripItem[] { new ToolStripStatusLabel(), new ToolStripStatusLabel(), new ToolStripStatusLabel() });
            set("statusStripMain", status);
            set("treeView1", new TreeView());
            set("panelActive", new Panel());
            set("allowCalibrationToolStripMenuItem", new ToolStripMenuItem());
            set("m_adamUDP", new AdamSocket());
            set("m_adamModbusSocket", new AdamSocket());
            set("m_szLastModbusXml", "<Modbus><ref4x><Name>AI value</Name><Length>8</Length><Base>31</Base></ref4x></Modbus>");   // the module's table
            AdamInformation info = new AdamInformation();
            info.FwVer = new byte[] { 0x04, 0x05 };   // 5.04
            ArrayList list = new ArrayList { info };
            TreeNode node = new TreeNode("6017");
            typeof(FormMain).GetMethod("AfterSelect_ADAM6000DeviceSub", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(main, new object[] { Adam6000Type.Adam6017, node, list, 0, new[] { 100, 100, 100, 1000 } });
            // The window the method opened is read back from m_frmActive.
            Form active = (Form)typeof(FormMain).GetField("m_frmActive", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(main);
            Assert.IsType<Form60XXAIDOSetting>(active);
            Assert.Equal("ADAM-6017:", status.Items[0].Text);
            // Eight channel nodes, Ch-0 to Ch-7, followed by an Average node at index 8.
            Assert.Equal(new[] { "Ch-0", "Ch-7", "Average" }, new[] { node.Nodes[0].Text, node.Nodes[7].Text, node.Nodes[8].Text });
            active.Dispose();
        }

        [Fact]
        public void ModbusTableDownloadRetriedAfterABrokenTransferGivesTheWholeTable()
        {
            const string xml = "<Modbus><ref0x><Base>17</Base></ref0x></Modbus>";
            // Appends the low byte of the sum of all characters as two hex digits; every reply
            // ends with this checksum.
            Func<string, string> withSum = r => r + (r.Sum(c => (int)c) & 0xFF).ToString("X2");
            int chunk = 0;
            bool broken = false;
            using (UdpClient device = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                // The first transfer stops after one chunk; the retry sends the whole table.
                AdamSocket udp = AdamNET.Tests.AdvantechAdamForm.EthernetModulePagesTests.Module(device, cmd =>
                {
                    // UMBINIT starts a transfer: the chunk counter goes back to 0, and the reply
                    // gives the table length as four hex digits (47 characters, so 002F).
                    if (cmd == "$01UMBINIT") { chunk = 0; return withSum(">01" + xml.Length.ToString("X4")); }
                    // The first request made at chunk 1 gets an error reply and the counter does
                    // not advance, so the first transfer breaks after chunk 0.
                    if (chunk == 1 && !broken) { broken = true; return "?01"; }
                    // After the last chunk (16 + 16 + 15 = 47 characters, so at chunk 3), the
                    // reply is FFFF followed by the last four hex digits of the table's character
                    // sum.
                    if (chunk * 16 >= xml.Length) { string sum = xml.Sum(c => (int)c).ToString("X4"); return withSum(">01FFFF" + sum.Substring(sum.Length - 4)); }
                    // Requests are not parsed: chunks are handed out in order. Each reply gives
                    // the chunk number and its length as two hex digits each, then up to 16
                    // characters.
                    string part = xml.Substring(chunk * 16, Math.Min(16, xml.Length - chunk * 16));
                    return withSum(">01" + (chunk++).ToString("X2") + part.Length.ToString("X2") + part);
                });
                object main = FormatterServices.GetUninitializedObject(typeof(FormMain));
                typeof(FormMain).GetField("m_adamUDP", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(main, udp);
                // The downloaded text must be exactly the table, with nothing from the broken
                // transfer doubled or lost.
                Assert.Equal(xml, typeof(FormMain).GetMethod("DownloadModbusAddrViaUdp", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(main, null));
                Assert.True(broken);
                udp.Disconnect();
            }
        }
    }
}
