/*
 * Checks that the WISE access-point scanner builds its list from nmcli. A fake nmcli script is put
 * first on PATH and prints a home network and a module's access point. Only the module's row is
 * expected.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Advantech.Wise;
using Xunit;

namespace AdamNET.Tests.MainProgram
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
            // The original PATH is put back and the directory removed in finally.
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
    }
}
