// Stand-in for the cloud MQTT helper library: FileTransferHelper, which opens or closes the
// inbound port of the local file server that cloud I/O modules fetch files from. Here that is an
// inbound rule of the Windows firewall (netsh); the port comes from the appSettings key
// "CloudIoFileServerPort" (8080 when unset). Where netsh is missing (Mono on Linux) the same rule
// goes into the INPUT chain of iptables, found again by its comment (needs root).
using System;
using System.Configuration;
using System.Diagnostics;

namespace Advantech.AdamMqttClientHelper
{
    public static class FileTransferHelper
    {
        private const string RuleName = "Cloud IO File Server";

        /// <summary>The file server port (appSettings "CloudIoFileServerPort", 8080 when unset).</summary>
        public static string Port
        {
            get { return ConfigurationManager.AppSettings["CloudIoFileServerPort"] ?? "8080"; }
        }

        public static bool EnableFileServerPortSetting()
        {
            DisableFileServerPortSetting();
            return Run("netsh", "advfirewall firewall add rule name=\"" + RuleName + "\" dir=in action=allow protocol=TCP localport=" + Port)
                ?? Run("iptables", IptablesRule("-A")) == true;
        }

        public static bool DisableFileServerPortSetting()
        {
            return Run("netsh", "advfirewall firewall delete rule name=\"" + RuleName + "\"") ?? Run("iptables", IptablesRule("-D")) == true;
        }

        private static string IptablesRule(string action)
        {
            return action + " INPUT -p tcp --dport " + Port + " -m comment --comment \"" + RuleName + "\" -j ACCEPT";
        }

        /// <summary>Whether the command succeeded; null when there is no such program.</summary>
        private static bool? Run(string program, string arguments)
        {
            try
            {
                ProcessStartInfo info = new ProcessStartInfo(program, arguments);
                info.UseShellExecute = false;
                info.CreateNoWindow = true;
                using (Process process = Process.Start(info))
                {
                    process.WaitForExit();
                    return process.ExitCode == 0;
                }
            }
            catch (System.ComponentModel.Win32Exception)
            {
                return null;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
