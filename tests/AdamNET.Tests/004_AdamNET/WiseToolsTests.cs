using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Advantech.Adam;
using Advantech.Wise;
using Xunit;

namespace AdamNET.Tests.Part004
{
    public class WiseToolsTests
    {
        [Fact]
        public void ApScannerListsTheAccessPointsOfWiseModulesTheDesktopSees()
        {
            string bin = Path.Combine(Path.GetTempPath(), "nmcli-test-" + Guid.NewGuid().ToString("N")), path = Environment.GetEnvironmentVariable("PATH");
            Directory.CreateDirectory(bin);
            // the desktop's Wi-Fi tool, seeing a home network and a module's access point
            File.WriteAllText(Path.Combine(bin, "nmcli"), "#!/bin/sh\nprintf 'Home:AA\\\\:BB\\\\:CC\\\\:DD\\\\:EE\\\\:FF:1:70:WPA2\\nWISE-4050_4D0002:02\\\\:00\\\\:00\\\\:4D\\\\:00\\\\:02:6:80:\\n'\n");
            Process.Start(new ProcessStartInfo("chmod", "+x " + Path.Combine(bin, "nmcli")) { UseShellExecute = false }).WaitForExit();
            Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
            try
            {
                using (WiseScanner scanner = new WiseScanner())
                {
                    ListView list = scanner.Controls.OfType<ListView>().Single();
                    Assert.Equal(new[] { "WISE-4050_4D0002 02:00:00:4D:00:02 6 80 Open" },
                        list.Items.Cast<ListViewItem>().Select(i => string.Join(" ", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))));
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
                Directory.Delete(bin, true);
            }
        }

        private static AdamInformation Module(byte id, byte hardware, string name, int mode, string ssid)
        {
            AdamInformation adam = new AdamInformation { DeviceID = new byte[] { id, 0x50 }, HardwareType = new byte[] { 0x4D, hardware }, DeviceName = name, WirelessMode = mode };
            adam.IP = new byte[] { 10, 0, 0, (byte)name.Length };
            adam.WiseWirelessInformation.ApModeSSID = Encoding.ASCII.GetBytes(mode == 0 ? ssid : "other");
            adam.WiseWirelessInformation.InfrastructureModeSSID = Encoding.ASCII.GetBytes(mode == 1 ? ssid : "other");
            return adam;
        }

        [Fact]
        public void TopologyHangsEachWiseModuleUnderTheAccessPointItIsReachedThrough()
        {
            ArrayList found = new ArrayList
            {
                Module(0x6A, 0x02, "WISE-4050", 0, "WISE-4050_A"),     // in access point mode
                Module(0x60, 0x42, "6050", 0, ""),                      // no WISE module
                Module(0x6A, 0x42, "WISE-4050/LAN", 0, ""),             // no Wi-Fi
                Module(0x6B, 0x02, "WISE-4012", 1, "WISE-4050_A"),      // a station joined to it
            };
            using (WiseTopology topology = new WiseTopology())
            {
                topology.ShowModules(found);
                List<KeyValuePair<string, List<string>>> groups = (List<KeyValuePair<string, List<string>>>)typeof(WiseTopology)
                    .GetField("m_groups", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(topology);
                Assert.Equal(new[] { "Access point WISE-4050_A: WISE-4050, WISE-4012", "LAN: WISE-4050/LAN" },
                    groups.Select(g => g.Key + ": " + string.Join(", ", g.Value.Select(m => m.Substring(0, m.IndexOf("  "))))));
            }
        }
    }
}
