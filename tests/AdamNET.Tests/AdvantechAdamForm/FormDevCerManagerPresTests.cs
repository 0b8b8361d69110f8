/*
 * Checks that the certificate manager's open-folder action hands an existing folder to the desktop
 * opener. A throwaway xdg-open script goes first on PATH and touches a marker only when its
 * argument is a directory. The presenter's private handler is invoked by reflection, and the test
 * then polls for the marker.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using Advantech.AdamForm.SecureMode.DeviceCerManager;
using Xunit;

namespace AdamNET.Tests.AdvantechAdamForm
{
    public class FormDevCerManagerPresTests
    {
        [Fact]
        public void OpenFolderHandsTheStoreFolderToTheDesktop()
        {
            string bin = Path.Combine(Path.GetTempPath(), "xdg-test-" + Guid.NewGuid().ToString("N"));
            string opened = Path.Combine(bin, "opened"), path = Environment.GetEnvironmentVariable("PATH");
            Directory.CreateDirectory(bin);
            // the desktop's opener, taking only a folder that exists as it is named
            File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\n[ -d \"$1\" ] && touch " + opened + "\n");
            // WaitForExit makes sure the script is executable before the handler tries to launch
            // it.
            Process.Start(new ProcessStartInfo("chmod", "+x " + Path.Combine(bin, "xdg-open")) { UseShellExecute = false }).WaitForExit();
            Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
            try
            {
                using (FormDevCerManagerView view = new FormDevCerManagerView())
                {
                    FormDevCerManagerPres presenter = new FormDevCerManagerPres(view);
                    typeof(FormDevCerManagerPres).GetMethod("View_OpenCertFolder", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(presenter, null);
                    // The opener runs as a separate process, so the marker is polled for up to 5
                    // seconds (50 waits of 100 ms).
                    for (int i = 0; i < 50 && !File.Exists(opened); i++)
                        Thread.Sleep(100);
                    Assert.True(File.Exists(opened));
                }
            }
            finally
            {
                // PATH is restored and the folder removed even when the assert fails, so later
                // tests see the usual environment.
                Environment.SetEnvironmentVariable("PATH", path);
                Directory.Delete(bin, true);
            }
        }
    }
}
