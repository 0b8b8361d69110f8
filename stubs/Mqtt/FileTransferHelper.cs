// Stand-in for the cloud MQTT helper library: FileTransferHelper, which opens or closes the
// inbound port of the local file server that cloud I/O modules fetch files from. Here that is an
// inbound rule of the Windows firewall (netsh); the port comes from the appSettings key
// "CloudIoFileServerPort" (8080 when unset). Where netsh is missing (Mono on Linux) both fail.
using System;
using System.Configuration;
using System.Diagnostics;

namespace Advantech.AdamMqttClientHelper
{
    public static class FileTransferHelper
    {
        private const string RuleName = "Cloud IO File Server";

        private static string Port
        {
            get { return ConfigurationManager.AppSettings["CloudIoFileServerPort"] ?? "8080"; }
        }

        public static bool EnableFileServerPortSetting()
        {
            DisableFileServerPortSetting();
            return RunNetsh("advfirewall firewall add rule name=\"" + RuleName + "\" dir=in action=allow protocol=TCP localport=" + Port);
        }

        public static bool DisableFileServerPortSetting()
        {
            return RunNetsh("advfirewall firewall delete rule name=\"" + RuleName + "\"");
        }

        private static bool RunNetsh(string arguments)
        {
            try
            {
                ProcessStartInfo info = new ProcessStartInfo("netsh", arguments);
                info.UseShellExecute = false;
                info.CreateNoWindow = true;
                using (Process process = Process.Start(info))
                {
                    process.WaitForExit();
                    return process.ExitCode == 0;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
