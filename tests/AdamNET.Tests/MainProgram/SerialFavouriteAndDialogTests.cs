/*
 * Tests main-window dialogs by reaching their private handlers and fields by name. The covered
 * flows are adding serial devices from the tree to a favourite group and reading the row back,
 * diagnosing a group's serial rows against a module simulated on a socat pseudo-terminal pair, the
 * new-device module lists, the About box and the COM settings page. Invoke and Field look members
 * up by string, so renaming one of those members only fails when the test runs.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.AdamForm;
using AdamNET;
using Xunit;

namespace AdamNET.Tests.MainProgram
{
    public class SerialFavouriteAndDialogTests
    {
        private static object Invoke(object target, string method, params object[] args)
        {
            // GetMethod by name alone throws AmbiguousMatchException if the name is overloaded,
            // and returns null, leading to a NullReferenceException, if no non-public instance
            // method has it.
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
        }

        private static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        // The icon Open Favorite Group gives a serial row of a protocol (FormMain.Construction.cs).
        private static int FavouriteIcon(string name)
        {
            // s_2Dicons is a non-public enum of the main assembly, so it is found by its full name
            // and the member parsed to its numeric image index.
            return (int)Enum.Parse(typeof(FormMain).Assembly.GetType("AdamNET.s_2Dicons"), name);
        }

        [Fact]
        public void SerialDeviceAddedFromTheTreeOpensAtItsAddressWithThePortTimeoutAndProtocol()
        {
            TreeView tree = new TreeView();
            // The three roots are indexed 0, 1 and 2; the port goes under Nodes[0], the Serial
            // root.
            tree.Nodes.AddRange(new[] { new TreeNode("Serial"), new TreeNode("Ethernet"), new TreeNode("Favorite Group") });
            TreeNode port = new TreeNode("COM1", 5, 6);
            // Tag carries the port number, 1 for COM1.
            port.Tag = 1;
            tree.Nodes[0].Nodes.Add(port);
            port.Nodes.Add(new TreeNode("4050(1Ah)", 11, 12));     // as the serial search names it
            // as Open Favorite Group shows rows saved with the checksum on
            port.Nodes.Add(new TreeNode("4017(03h)", FavouriteIcon("Image_COM_AUTO"), 0));
            // The second favourite row uses the ADAM-5000 serial icon; it is expected to come out
            // with the same checksum protocol as the 4017 row.
            port.Nodes.Add(new TreeNode("5000(05h)", FavouriteIcon("Image_Adam5000_COM_AUTO"), 0));
            tree.SelectedNode = port;
            DataSet groups = new DataSet();
            ComSetting setting = new ComSetting();
            setting.Timeout = 250;
            using (FormAddDevicesToGroup form = new FormAddDevicesToGroup(ref tree, ref groups, ref setting))
            {
                // Called in the order a user triggers them: load, add all, then OK; AddDevicesOK
                // is what leaves rows in the NewGroup table read below.
                Invoke(form, "FormAddDevicesToGroup_Load", form, EventArgs.Empty);
                Invoke(form, "btnAddDeviceAll_Click", form, EventArgs.Empty);
                Invoke(form, "AddDevicesOK");
            }
            DataRow row = groups.Tables["NewGroup"].Rows[0];
            Assert.Equal("Adam4000", row["AdamType"]);
            // The address is kept in decimal: 1Ah from the node text 4050(1Ah) becomes 26.
            Assert.Equal("26", row["Address"]);
            // The row named as the search names it gets ADVANTECH, and both rows carrying the
            // favourite auto icons get ADVANTECH-CS.
            Assert.Equal(new[] { "ADVANTECH", "ADVANTECH-CS", "ADVANTECH-CS" }, groups.Tables["NewGroup"].Rows.Cast<DataRow>().Select(r => (string)r["Protocol"]));

            // what the favourite opener reads back from the row
            object[] args = new object[7];
            // GetCOMsetting is static with seven parameters, the row last; Invoke copies its out
            // values back into args, so args[0] holds the timeout and args[2] the baud rate.
            args[6] = row;
            typeof(FormMain).GetMethod("GetCOMsetting", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, args);
            // 250 is the Timeout given to the dialog's ComSetting, so the row carries the port
            // timeout through to the opener.
            Assert.Equal(250, args[0]);
            Assert.Equal(Baudrate.Baudrate9600, args[2]);
        }

        [Fact]
        public void GroupDiagnosisAsksEachSerialRowOnItsPortForItsModel()
        {
            string dir = Path.Combine(Path.GetTempPath(), "diag-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // socat joins two pseudo-terminals, linked as prog for the code under test and module
            // for the simulated module; socat must be on PATH.
            Process socat = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + dir + "/prog pty,raw,echo=0,link=" + dir + "/module") { UseShellExecute = false });
            try
            {
                // Waits up to 50 × 100 ms = 5 s for socat to create both links before going on.
                for (int i = 0; i < 50 && !(File.Exists(dir + "/prog") && File.Exists(dir + "/module")); i++)
                    System.Threading.Thread.Sleep(100);
                // a module at address 01 only, answering its name
                Task.Run(() =>
                {
                    using (FileStream input = new FileStream(dir + "/module", FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1))
                    using (FileStream output = new FileStream(dir + "/module", FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1))
                    {
                        StringBuilder line = new StringBuilder();
                        // Buffer size 1 makes each ReadByte reach the terminal directly; bytes
                        // gather into a command until a carriage return.
                        for (int b; (b = input.ReadByte()) >= 0; )
                        {
                            if (b != '\r')
                            {
                                line.Append((char)b);
                                continue;
                            }
                            // Only commands starting $01 get a reply, so a row at address 05 gets
                            // silence.
                            if (line.ToString().StartsWith("$01"))
                            {
                                // Eight bytes are the whole reply including its closing carriage
                                // return.
                                output.Write(Encoding.ASCII.GetBytes("!014050\r"), 0, 8);
                                output.Flush();
                            }
                            line.Clear();
                        }
                    }
                });
                // ADAM_COM8 points COM8 at the pseudo-terminal, matching ComPort 8 in every row
                // below.
                Environment.SetEnvironmentVariable("ADAM_COM8", dir + "/prog");
                DataTable table = new DataTable("Line A");
                foreach (string column in new[] { "Title", "AdamType", "ModuleType", "IP", "ComPort", "Address", "Protocol" })
                    table.Columns.Add(column);
                table.Rows.Add("answers", "Adam4000", "ADAM-4050", "0", "8", "1", "ADVANTECH");
                table.Rows.Add("none there", "Adam4000", "ADAM-4050", "0", "8", "5", "ADVANTECH");
                // Same address as the first row, so the module still answers 4050 while the row
                // expects ADAM-4017.
                table.Rows.Add("another model", "Adam4000", "ADAM-4017", "0", "8", "1", "ADVANTECH");
                TreeView tree = new TreeView();
                using (FormGroupInfo group = new FormGroupInfo(ref table, ref tree))
                {
                    group.DiagnoseConnection();
                    ListView list = group.Controls.OfType<ListView>().Single();
                    // SubItems[4] holds each row's diagnosis; the three rows give a match, a
                    // silent address and a wrong model.
                    Assert.Equal("OK (4050)", list.Items[0].SubItems[4].Text);
                    Assert.Equal("No answer at address 05h", list.Items[1].SubItems[4].Text);
                    Assert.Equal("Fail to connect correct module.", list.Items[2].SubItems[4].Text);
                }
            }
            finally
            {
                // Cleared in finally so the redirection does not leak into other tests even when
                // an assertion fails.
                Environment.SetEnvironmentVariable("ADAM_COM8", null);
                socat.Kill();
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void NewDeviceOffersTheModuleNamesTheMainWindowReadsForTheChosenType()
        {
            using (FormNewDeviceAdam dialog = new FormNewDeviceAdam())
            {
                ComboBox type = Field<ComboBox>(dialog, "cbxType"), module = Field<ComboBox>(dialog, "cbxModule");
                Assert.DoesNotContain(AdamType.None, type.Items.Cast<object>());
                type.SelectedItem = AdamType.Adam4000;
                Assert.Equal(ComboBoxStyle.DropDownList, module.DropDownStyle);
                Assert.Contains("ADAM-4050", module.Items.Cast<string>());
                Assert.Contains("ADAM-4017+", module.Items.Cast<string>());
                type.SelectedItem = AdamType.Adam500;
                // Choosing a type replaces the module list, so Adam500 leaves exactly its two
                // models.
                Assert.Equal(new[] { "ADAM-518", "ADAM-518E" }, module.Items.Cast<string>());
            }
        }

        [Fact]
        public void AboutShowsTheUtilityTitleAndVersion()
        {
            UtClass utility = new UtClass();
            using (FormHelpAdvantech about = new FormHelpAdvantech())
            {
                string[] shown = about.Controls.OfType<Label>().Select(l => l.Text).ToArray();
                Assert.Contains(utility.GetHelpTitle(), shown);
                Assert.Contains(utility.Version, shown);
            }
        }

        [Fact]
        public void ComPageListsEachSettingOnce()
        {
            ComSetting setting = new ComSetting();
            using (FormComPort page = new FormComPort(1, ref setting))
            {
                foreach (string name in new[] { "cbxBaud", "cbxData", "cbxParity", "cbxStop" })
                {
                    ComboBox combo = Field<ComboBox>(page, name);
                    // Count equals the distinct count only when no entry appears twice.
                    Assert.Equal(combo.Items.Count, combo.Items.Cast<object>().Distinct().Count());
                }
                // A fresh ComSetting shows 9600 selected.
                Assert.Equal(Baudrate.Baudrate9600, Field<ComboBox>(page, "cbxBaud").SelectedItem);
            }
        }
    }
}
