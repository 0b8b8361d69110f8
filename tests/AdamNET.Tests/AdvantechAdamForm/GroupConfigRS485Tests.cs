/*
 * Drives the RS-485 group configuration presenter against a fake serial line that acknowledges
 * every command at any address and records what was sent. The first test reads two modules and
 * confirms both may take a group upgrade. It then checks the exact command sequence and the status
 * each module reports to the view. The second test checks that the file-name check rejects a model
 * name that only begins with the modules' name.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Advantech.Adam;
using Advantech.AdamForm.FormGroupConfigRS485;
using Xunit;

namespace AdamNET.Tests.AdvantechAdamForm
{
    public class GroupConfigRS485Tests
    {
        // Two ADAM-4050 modules on the line that take every command; the commands are kept.
        private class ModulesOnTheLine : AdamCom
        {
            public readonly List<string> Sent = new List<string>();

            public ModulesOnTheLine() : base(9)
            {
            }

            public override bool AdamTransaction(string cmd, out string reply)
            {
                // Characters 1–2 of a command such as "$01?ModuleName" are the address, echoed
                // back so each module answers as itself.
                string aa = cmd.Substring(1, 2);
                // The upgrade finishes asynchronously (the test waits on Finished), so commands
                // may be added from another thread while the list is in use.
                lock (Sent)
                    Sent.Add(cmd.TrimEnd('\r'));
                // Only the model-name and firmware queries carry data ("4050" and "B1.05"). Every
                // other command gets a bare acknowledgement with the address.
                reply = "!" + aa + (cmd.Contains("?ModuleName") ? "4050" : cmd.Contains("?FirmwareVer") ? "B1.05" : "") + "\r";
                return true;
            }
        }

        private class View : FormGroupConfigRS485IView
        {
            public readonly Dictionary<int, string> Status = new Dictionary<int, string>();
            public readonly ManualResetEvent Finished = new ManualResetEvent(false);
            public void ShowMessage(bool is_error, string msg) { }
            /// <summary>
            /// Finish is the only state the tests wait on; the other states are ignored.
            /// </summary>
            public void SetUIStatus(UIStatus ui_status) { if (ui_status == UIStatus.Finish) Finished.Set(); }
            public void AddModuleDataItem(DataGridRow row_data) { }
            public void RefreshModuleList(List<DataGridRow> row_data_list) { }
            public void UpdateDeviceName(int address, string name) { }
            public void UpdateDeviceStatus(int address, string status) { lock (Status) Status[address] = status; }
            public void UpdateProgressPercentage(int max, int value) { }
        }

        [Fact]
        public void GroupUpgradeSendsOneFileToEachCheckedAsciiModule()
        {
            AdamCom com = new ModulesOnTheLine();
            View view = new View();
            FormGroupConfigRS485Presenter presenter = new FormGroupConfigRS485Presenter(view);
            Assert.True(presenter.Initialize(ref com));
            List<DeviceInfo> devices = new List<DeviceInfo>();
            foreach (int address in new[] { 1, 3 })
                devices.Add(new DeviceInfo(AdamType.Adam4000, Adam_Protocol.ADVANTECH_ASCII, false) { Address = address });
            presenter.RefreshDeviceInfo(devices);
            // RefreshDeviceInfo queries each address, and the flag read back here is derived from
            // those replies.
            Assert.True(presenter.GetDeviceInfoByAddr(3).Result.MultiFwUpgrade);
            Dictionary<int, bool> selected = new Dictionary<int, bool> { { 1, true }, { 3, true } };
            Assert.True(presenter.CheckSelectedModulesValid(selected, "ADAM-4050.BIN"));

            string file = Path.GetTempFileName();
            try
            {
                File.WriteAllBytes(file, new byte[] { 0xAB, 0xCD });
                presenter.ApplyGroupFwUpgrade(selected, file);
                // Waits at most 10 seconds for the view to receive Finish; WaitOne returns false
                // on timeout, which fails the assert.
                Assert.True(view.Finished.WaitOne(10000));
            }
            finally
            {
                File.Delete(file);
            }
            // The four commands skipped here come before the upgrade. For address 1 the upgrade
            // then sends "$01D", a DL header, one DL data line with the two file bytes as hex
            // "ABCD", and "OS".
            Assert.Equal(new[] { "$01D", "#01DL00000002000", "#01DL0001ABCD", "#01OS" }, ((ModulesOnTheLine)com).Sent.GetRange(4, 4));
            // Address 3's commands have no fixed position in the list, so only its data line is
            // looked for.
            Assert.Contains("#03DL0001ABCD", ((ModulesOnTheLine)com).Sent);
            // The status text is compared exactly, trailing space included.
            Assert.Equal("Successed ", view.Status[1]);
            Assert.Equal("Successed ", view.Status[3]);
        }

        // A file named for another model whose name begins with the modules' name is refused.
        [Fact]
        public void GroupUpgradeRefusesAFileOfALongerModelName()
        {
            AdamCom com = new ModulesOnTheLine();
            FormGroupConfigRS485Presenter presenter = new FormGroupConfigRS485Presenter(new View());
            Assert.True(presenter.Initialize(ref com));
            presenter.RefreshDeviceInfo(new List<DeviceInfo> { new DeviceInfo(AdamType.Adam4000, Adam_Protocol.ADVANTECH_ASCII, false) { Address = 1 } });
            Assert.True(presenter.GetDeviceInfoByAddr(1).Result.MultiFwUpgrade);
            Assert.False(presenter.CheckSelectedModulesValid(new Dictionary<int, bool> { { 1, true } }, "ADAM-4050P.BIN"));
        }
    }
}
