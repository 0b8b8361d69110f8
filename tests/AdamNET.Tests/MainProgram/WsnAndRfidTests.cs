/*
 * Exercises the wireless sensor network forms and the RFID pages. The WSN tests run on
 * AnsweringCom, an AdamCom that logs each command and looks its reply up in a dictionary. Network
 * fills that dictionary for a coordinator 01 with modules 02, 03 and 04. The RFID tests use
 * WithReader, which opens the RFID library on a socat pseudo-terminal pair, answers each line
 * through a function and returns the lines received.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.RFID;
using Advantech.WsnForm;
using Xunit;

namespace AdamNET.Tests.MainProgram
{
    public class WsnAndRfidTests
    {
        // A serial port whose modules answer from a table of ASCII commands.
        internal class AnsweringCom : AdamCom
        {
            public readonly Dictionary<string, string> Answers = new Dictionary<string, string>();
            public readonly List<string> Sent = new List<string>();

            public AnsweringCom() : base(9)
            {
            }

            /// <summary>
            /// Stands in for the serial round trip: the trailing carriage return is stripped before
            /// logging and lookup, so keys hold bare commands; a command without an entry returns
            /// false with reply left null by TryGetValue.
            /// </summary>
            public override bool AdamTransaction(string cmd, out string reply)
            {
                Sent.Add(cmd.TrimEnd('\r'));
                return Answers.TryGetValue(cmd.TrimEnd('\r'), out reply);
            }
        }

        /// <summary>A coordinator 01 with the end devices 02 (through the router 04) and 03 and the router 04.</summary>
        private static AnsweringCom Network()
        {
            AnsweringCom com = new AnsweringCom();
            // The ,0 id and parent lists pair up by position: 02's parent is 04 and 03's is 01;
            // the ,1 pair gives router 04 with parent 01.
            com.Answers["$01?NodeIds,0"] = "!012;3\r";
            com.Answers["$01?NodeParents,0"] = "!014;1\r";
            com.Answers["$01?NodeIds,1"] = "!014\r";
            com.Answers["$01?NodeParents,1"] = "!011\r";
            foreach (string id in new[] { "02", "03", "04" })
            {
                // 03 answers model 4017, 02 and 04 answer 4015; every reply is ! plus the address,
                // then the data.
                com.Answers["$" + id + "?ModuleName"] = "!" + id + (id == "03" ? "4017" : "4015") + "\r";
                com.Answers["$" + id + "?FirmwareVer"] = "!" + id + "1.05\r";
                com.Answers["$" + id + "?ModuleConfig"] = "!" + id + id + ",9600,0,0\r";
                // Only this exact write has a reply, for example $03=ModuleConfig,3,19200,1,0; any
                // other setting makes the transaction return false.
                com.Answers["$" + id + "=ModuleConfig," + int.Parse(id) + ",19200,1,0"] = "!" + id + "\r";
            }
            return com;
        }

        [Fact]
        public void TopologyLinksEachModuleToItsRouterOrCoordinator()
        {
            AdamCom com = Network();
            StatusStrip bar = new StatusStrip();
            FormAdamTopology topology = new FormAdamTopology(ref bar, 1, "01", ref com, false);
            // Coordinator, router and end-device nodes are added before LineRelationUpdate, which
            // draws the parent links from them.
            topology.AddCoordinatorNode("01");
            Assert.True(topology.AddRouterNode());
            Assert.True(topology.AddEndDeviceNode("01"));
            topology.LineRelationUpdate("01");
            ListView links = topology.Controls.OfType<ListView>().Single();
            // Each entry is the node text plus SubItems[2], the parent; the coordinator has no
            // parent, so its entry ends in a space.
            Assert.Equal(new[] { "Coordinator(01h) ", "4015(04h) Coordinator(01h)", "4015(02h) 4015(04h)", "4017(03h) Coordinator(01h)" },
                links.Items.Cast<ListViewItem>().Select(i => i.Text + " " + i.SubItems[2].Text));
        }

        [Fact]
        public void GroupConfigurationReadsTheModulesAndSetsTheCheckedOnes()
        {
            AnsweringCom network = Network();
            AdamCom com = network;
            TreeView tree = new TreeView();
            TreeNode port = tree.Nodes.Add("COM1");
            port.Tag = 1;
            // The selected node names the coordinator being configured, as the form title below
            // shows.
            tree.SelectedNode = port.Nodes.Add("Coordinator(01h)");
            ArrayList coordinators = new ArrayList { "1" };
            using (FormWsnGroupConfig config = new FormWsnGroupConfig(ref com, ref tree, ref coordinators, 1, false))
            {
                config.Show();
                Assert.Equal("Group Configuration - COM1, Coordinator 01h", config.Text);
                ListView list = config.Controls.OfType<ListView>().Single();
                // SubItems 2, 3 and 5 give address, model and baud, all read through ?ModuleName
                // and ?ModuleConfig.
                Assert.Equal(new[] { "02h 4015 9600", "03h 4017 9600", "04h 4015 9600" }, list.Items.Cast<ListViewItem>().Select(i => i.SubItems[2].Text + " " + i.SubItems[3].Text + " " + i.SubItems[5].Text));
                // Only the 03 row is checked, so Apply should send a single write.
                list.Items[1].Checked = true;
                ComboBox[] boxes = config.Controls.OfType<ComboBox>().ToArray();
                // The first combo is taken as baud and the second as checksum, going by their
                // order in the Controls collection.
                boxes[0].SelectedItem = "19200";
                boxes[1].SelectedItem = Adam_Checksum.Enable;
                config.Controls.OfType<Button>().Single(b => b.Text == "Apply").PerformClick();
            }
            // Keeping commands containing = leaves only writes: one for 03, with its decimal
            // address 3, 19200 and checksum 1.
            Assert.Equal(new[] { "$03=ModuleConfig,3,19200,1,0" }, network.Sent.Where(c => c.Contains("=")));
        }

        [Fact]
        public void CoordinatorInItsBootLoaderListsNoModules()
        {
            AdamCom com = Network();
            TreeView tree = new TreeView();
            tree.SelectedNode = tree.Nodes.Add("Coordinator(01h)");
            StatusStrip bar = new StatusStrip();
            using (FormAdamCoordinator coordinator = new FormAdamCoordinator(ref bar, 1000, ref tree, 1, 1, false, ref com))
            {
                // Set before Show, so loading skips querying the network and lists only the
                // coordinator's own row.
                coordinator.MSP430UnderBootloderMode = true;
                coordinator.Show();
                ListView list = coordinator.Controls.OfType<ListView>().Single();
                Assert.Equal("Coordinator", list.Items.Cast<ListViewItem>().Single().Text);
            }
        }

        [Fact]
        public void CoordinatorListsTheModulesItReportsAndAnEndDeviceShowsItsValues()
        {
            AnsweringCom com = new AnsweringCom();
            com.Answers["$01?NodeIds,0"] = "!012;3\r";
            com.Answers["$01?NodeIds,1"] = "!01\r";
            com.Answers["$02?ModuleName"] = "!024015\r";
            com.Answers["$03?ModuleName"] = "!034017\r";
            com.Answers["$02?FirmwareVer"] = "!021.05\r";
            // Values replies carry readings split by semicolons; each is shown with three
            // decimals, 25.5 becoming 25.500.
            com.Answers["$02?Values,0,8"] = "!0225.5;30\r";
            com.Answers["$01?FirmwareVer"] = "!011.10\r";
            com.Answers["$01?ModuleConfig"] = "!0101,9600,0,0\r";
            AdamCom adamCom = com;
            TreeView tree = new TreeView();
            tree.SelectedNode = tree.Nodes.Add("Coordinator(01h)");
            StatusStrip bar = new StatusStrip();
            ArrayList coordinators = new ArrayList();
            FormAdamCoordinator coordinator = new FormAdamCoordinator(ref bar, 1000, ref tree, 1, 1, false, ref adamCom);
            coordinator.InsertAdam2kFolderAndNode();
            // End devices from NodeIds,0 fill the first folder and routers from NodeIds,1 the
            // second; !01 lists none, so that folder stays empty.
            Assert.True(coordinator.RefreshEndDeviceNode("1", ref coordinators));
            Assert.True(coordinator.RefreshRouterNode("1"));
            Assert.Equal(new[] { "4015(02h)", "4017(03h)" }, new[] { tree.SelectedNode.Nodes[0].Nodes[0].Text, tree.SelectedNode.Nodes[0].Nodes[1].Text });
            Assert.Empty(tree.SelectedNode.Nodes[1].Nodes);
            // The coordinator's row joins its firmware and ModuleConfig reply, the third field 0
            // shown as checksum Disable.
            Assert.Equal(new[] { "Firmware 1.10, 9600 bps, checksum Disable", "End Device", "End Device" },
                ((ListView)coordinator.Controls[1]).Items.Cast<ListViewItem>().Select(i => i.SubItems[2].Text));
            // With the ,1 answer gone the transaction fails and RefreshRouterNode reports false.
            com.Answers.Remove("$01?NodeIds,1");
            Assert.False(coordinator.RefreshRouterNode("1"));

            tree.SelectedNode = tree.SelectedNode.Nodes[0].Nodes[0];
            FormAdamEndDevice endDevice = new FormAdamEndDevice(ref bar, 1000, ref tree, 1, "02", ref adamCom, false);
            Assert.True(endDevice.InitialBeforeFormShow());
            ListView list = (ListView)endDevice.Controls[1];
            Assert.Equal(new[] { "Firmware 1.05", "25.500", "30.000" }, new[] { list.Items[0].SubItems[2].Text, list.Items[1].SubItems[2].Text, list.Items[2].SubItems[2].Text });
            com.Answers["$02?Values,0,8"] = "!0226;30\r";   // read again at the scan interval
            // Called directly rather than waiting for the scan timer.
            typeof(FormAdamEndDevice).GetMethod("RefreshValues", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(endDevice, null);
            Assert.Equal("26.000", list.Items[1].SubItems[2].Text);
        }

        [Fact]
        public void EndDeviceAtScanIntervalZeroReadsAgainEachSecond()
        {
            AdamCom com = Network();
            TreeView tree = new TreeView();
            StatusStrip bar = new StatusStrip();
            using (FormAdamEndDevice endDevice = new FormAdamEndDevice(ref bar, 0, ref tree, 1, "02", ref com, false))
                Assert.Equal(1000, ((Timer)typeof(FormAdamEndDevice).GetField("m_timer", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(endDevice)).Interval);
        }

        /// <summary>Runs act with the reader on COM9, a pseudo-terminal pair whose other end answers each
        /// line with answer's reply; gives the lines the reader got.</summary>
        private static List<string> WithReader(Func<string, string> answer, Action<RFIDReaderObj> act)
        {
            string dir = Path.Combine(Path.GetTempPath(), "rfid-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // Same pseudo-terminal pair as the diagnosis test, the far end linked as reader.
            Process socat = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + dir + "/prog pty,raw,echo=0,link=" + dir + "/reader") { UseShellExecute = false });
            List<string> lines = new List<string>();
            try
            {
                for (int i = 0; i < 50 && !(File.Exists(dir + "/prog") && File.Exists(dir + "/reader")); i++)
                    System.Threading.Thread.Sleep(100);
                Task.Run(() =>
                {
                    using (FileStream input = new FileStream(dir + "/reader", FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1))
                    using (FileStream output = new FileStream(dir + "/reader", FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1))
                    {
                        StringBuilder line = new StringBuilder();
                        int b;
                        while ((b = input.ReadByte()) >= 0)
                        {
                            if (b != '\r')
                            {
                                line.Append((char)b);
                                continue;
                            }
                            // Locked because the caller reads lines on another thread once act
                            // ends.
                            lock (lines)
                                lines.Add(line.ToString());
                            // Each reply gets a carriage return appended, the same terminator the
                            // lines are split on.
                            byte[] reply = Encoding.ASCII.GetBytes(answer(line.ToString()) + "\r");
                            line.Clear();
                            output.Write(reply, 0, reply.Length);
                            output.Flush();
                        }
                    }
                });
                // ADAM_COM9 points comPort 9 at the pseudo-terminal; it is cleared in finally.
                Environment.SetEnvironmentVariable("ADAM_COM9", dir + "/prog");
                RFIDReaderObj rfid = new RFIDReaderObj { comPort = 9 };
                Assert.Equal(RFIDReaderLib.RET_OK, RFIDReaderLib.OpenRfidComPort(ref rfid));
                act(rfid);
                RFIDReaderLib.CloseRfidComPort(ref rfid);
                return lines;
            }
            finally
            {
                Environment.SetEnvironmentVariable("ADAM_COM9", null);
                socat.Kill();
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void TagSearchReadsTheTagsThroughTheReaderOnTheComPort()
        {
            // Every line gets the same reply: ! then tag entries split by semicolons, each an EPC
            // and a module id split by a comma.
            List<string> lines = WithReader(line => "!E2001,4117;E2002,4150", rfid =>
            {
                TreeView tree = new TreeView();
                tree.SelectedNode = tree.Nodes.Add("RFID").Nodes.Add("COM9");
                FormRfidInventory inventory = new FormRfidInventory(ref tree, ref rfid);
                Assert.True(inventory.StartTagInventory());
                Assert.Equal("4150", inventory.GetTagList()[1].moduleId);
                // The selected COM node gets a Batch node first, then one node per tag EPC.
                Assert.Equal(new[] { "Batch", "E2001", "E2002" }, new[] { tree.SelectedNode.Nodes[0].Text, tree.SelectedNode.Nodes[1].Text, tree.SelectedNode.Nodes[2].Text });
            });
            // The first line sent on opening the inventory is :INV.
            Assert.Equal(":INV", lines[0]);
        }

        [Fact]
        public void TagIoPageShowsTheModulesInputsAndSetsAnOutput()
        {
            // the 4150 behind the tag: DI 0x55, DO 3 on ("!(DO)(DI)00")
            List<string> lines = WithReader(line => line.EndsWith("$016") ? "!085500" : ">", rfid =>
            {
                StatusStrip bar = new StatusStrip();
                RFIDTagObj tag = new RFIDTagObj { epc = "E2002", moduleId = "4150", bIsOnLineMode = true };
                using (FormAdamIO page = new FormAdamIO(Adam4000Type.Adam4150, rfid, tag, ref bar))
                {
                    MethodInfo read = typeof(FormAdamIO).GetMethod("ReadValues", BindingFlags.Instance | BindingFlags.NonPublic);
                    // The first eight entries are DI 0x55 read from bit 0 upward: 1,0,1,0,1,0,1,0.
                    Assert.Equal(new[] { "1", "0", "1", "0", "1", "0", "1", "0", "0", "0", "1", "0", "0", "0", "0" }, (string[])read.Invoke(page, null));
                    MethodInfo write = typeof(FormAdamIO).GetMethod("WriteValue", BindingFlags.Instance | BindingFlags.NonPublic);
                    // WriteValue(5, "on") sends #011501 to the module.
                    Assert.True((bool)write.Invoke(page, new object[] { 5, "on" }));
                }
            });
            // Each line to the reader is the tag's EPC and a colon, then the module command, so
            // the reply to $016 is routed by tag.
            Assert.Equal(new[] { "E2002:$016", "E2002:#011501" }, lines);
        }
    }
}
