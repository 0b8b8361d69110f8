// Stand-in for a WISE-4050/LAN module (--type WISE-4050: 4 digital inputs, 4 digital outputs), for
// the program's WISE page (FormMain.TreeSelection.cs: images 57-59 -> AfterSelect_LoadDeviceWebPage):
//   search     device id 0x6A 0x50 (WISE-4000/LAN, model 50): the program's image 57; the page links
//              to the module's web page.
//   HTTP 80    "/" the module's web page: its inputs and outputs; "/?do<n>=0|1" sets output n first
//              (served by the module's web service, WebService.cs).
//   Modbus/TCP the module's I/O as the other modules (DI coils 1.., DO coils 17..), and holding
//              registers 0xFFFD-0xFFFF the model, 0x4050 "/L" "AN", as a favourite's connection
//              check reads them (FormMain.FavoriteDevices.cs: "WISE-4050/LAN").
//   Wi-Fi      hardware type 0x4D 0x02 (wireless), so the search asks query 65, its wireless side:
//              in access point mode (mode byte 0; 1 would be a station joined to an access point) as
//              "WISE-4050_<last three MAC bytes>", open, channel 6, 192.168.1.1/24. Its beacon is a
//              line in the folder SIM_AIR (run-with-sim.sh), as the nmcli stand-in lists it:
//              SSID, BSSID, channel, signal, security, ':' escaped as in nmcli's terse output.
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;

namespace AdamDeviceSim
{
    partial class Module
    {
        /// <summary>Device id the search reports (bytes 10-11); null: the model number in BCD.</summary>
        public byte[] DeviceId;
        public string ApSsid;   // the Wi-Fi side's access point (WISE); null: no Wi-Fi
    }

    partial class ConfigService
    {
        /// <summary>Reply to query 65: the wireless settings (FormUDPSearch reads them at these offsets).</summary>
        private byte[] WiseWireless()
        {
            if (m_module.ApSsid == null)
                return null;
            byte[] p = Header(292, 65);
            byte[] ssid = Encoding.ASCII.GetBytes(m_module.ApSsid);
            p[56] = 0;   // access point mode
            p[173] = (byte)ssid.Length;
            ssid.CopyTo(p, 174);
            p[276] = 6;   // channel
            new byte[] { 192, 168, 1, 1, 255, 255, 255, 0, 192, 168, 1, 1 }.CopyTo(p, 280);
            return p;
        }
    }

    static partial class Program
    {
        public const int WebPort = 80;

        private static Model WiseModel()
        {
            return new Model { Number = 4050, Di = 4, Do = 4 };
        }

        private static void PlayWise(Module m)
        {
            m.DeviceId = new byte[] { 0x6A, 0x50 };
            m.Regs[0xFFFC] = (ushort)int.Parse(m.Model.Number.ToString(), System.Globalization.NumberStyles.HexNumber);
            m.Regs[0xFFFD] = ('/' << 8) | 'L';
            m.Regs[0xFFFE] = ('A' << 8) | 'N';
            m.HardwareType = new byte[] { 0x4D, 0x02 };
            m.ApSsid = "WISE-" + m.Model.Number + "_" + BitConverter.ToString(m.Mac, 3).Replace("-", "");
            string air = Environment.GetEnvironmentVariable("SIM_AIR");
            if (!string.IsNullOrEmpty(air))
                System.IO.File.WriteAllText(System.IO.Path.Combine(air, BitConverter.ToString(m.Mac)),
                    m.ApSsid + ":" + BitConverter.ToString(m.Mac).Replace("-", "\\:") + ":6:80:\n");
            Log("wifi: access point " + m.ApSsid + " on channel 6");
        }

        private static string Page(Module m)
        {
            StringBuilder sb = new StringBuilder("<html><head><title>" + m.Name + "</title></head><body><h1>" + m.Name + "</h1><table border=\"1\">");
            for (int i = 0; i < m.Model.Di; i++)
                sb.Append("<tr><td>DI " + i + "</td><td>" + (m.Bits[i] ? 1 : 0) + "</td></tr>");
            for (int i = 0; i < m.Model.Do; i++)
                sb.Append("<tr><td>DO " + i + "</td><td>" + (m.Bits[m.DoStart + i] ? 1 : 0) + "</td><td><a href=\"/?do" + i + "=1\">on</a> <a href=\"/?do" + i + "=0\">off</a></td></tr>");
            return sb.Append("</table></body></html>").ToString();
        }

        /// <summary>The web page at "/" (WebService.cs serves it); "/?do(n)=0|1" sets output n first.</summary>
        public static string WisePage(Module m, string path)
        {
            lock (m)
            {
                foreach (Match set in Regex.Matches(path, @"[?&]do(\d+)=([01])"))
                {
                    int ch = int.Parse(set.Groups[1].Value);
                    if (ch < m.Model.Do)
                        m.Bits[m.DoStart + ch] = set.Groups[2].Value == "1";
                }
                return Page(m);
            }
        }
    }
}
