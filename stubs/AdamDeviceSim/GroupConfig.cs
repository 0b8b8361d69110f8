// Stand-in for an I/O module: what the program's group configurations send beyond the shared core
// in Program.cs:
//   $AAD                  a serial module goes into download mode for a new firmware: "!AA"
//   #AADL0000nnnnttc      the download's first packet: nnnn packets in all (this one counted),
//                         firmware type tt, c 1 for a 51 chip: "!AA"
//   #AADLpppp(hex)        packet pppp (1 to nnnn-1, in turn): up to 64 bytes of the file as hex,
//                         "!AA"; after the last one the module logs what it received (it goes on
//                         with the firmware it has) and stays in download mode until "#AAOS"
//                         (DownloadMode.cs) switches it back to normal
//                         (Tools > Group Configuration on a COM port, GroupConfigRS485.GroupFwUpgradeAsync)
//   #AATMyyyy-mm-ddThh:mm:ssZ  sets the module's clock (Group Configuration's Set Time), answered as
//                         its other '#' settings; "$AA?SntpTime" gives that time from then on
// A download packet out of turn, or outside download mode, gets "?AA".
// An Ethernet module (UDP 1025) readies a download on TCP 5050 (Module6000.cs) with "$AAD" and a
// suffix that says what comes: firmware ("", the W modules' "0" and the ADAM-500 path's "C"; "B2" in
// boot mode; a 5000/TCP first asks "#AAGD1" for the larger buffer: ">AA"), I/O
// firmware ("A", "A1"), HTML ("2"), JavaScript ("JS"), JAR ("1"), module information ("I"), X.509 CA
// ("X"), configuration ("GC0"; "GC1" applies its IP settings too) or the Modbus address table
// ("MB"): "!AA". What comes is kept as what it is; only the table replaces the module's own.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace AdamDeviceSim
{
    partial class Module
    {
        public TimeSpan ClockOffset;   // the time set by #AATM less this machine's
        private List<byte> m_download;   // the firmware received in download mode; null outside it
        private int m_downloadPackets, m_downloadNext;
        private static readonly Dictionary<string, string> s_downloadKinds = new Dictionary<string, string>
        {
            { "", "firmware" }, { "0", "firmware" }, { "C", "firmware" }, { "B2", "boot-mode firmware" }, { "A", "I/O firmware" }, { "A1", "I/O firmware" },
            { "2", "HTML file" }, { "JS", "JavaScript file" }, { "1", "JAR file" }, { "I", "module information" },
            { "X", "X.509 CA certificate" }, { "GC0", "configuration" }, { "GC1", "configuration (with its IP settings)" },
            { "MB", "Modbus address table" },
        };
        public string DownloadKind;   // what the next download on TCP 5050 is ("$AAD" + suffix), null before one is readied
        public readonly Dictionary<string, byte[]> Downloads = new Dictionary<string, byte[]>();   // the last file of each kind

        /// <summary>The group configurations' commands; null leaves the line to the core.</summary>
        private string GroupAnswer(char lead, string aa, string rest)
        {
            DateTime time;
            if (lead == '#' && rest.StartsWith("TM"))
            {
                if (!DateTime.TryParse(rest.Substring(2), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out time))
                    return "?" + aa;
                ClockOffset = time - DateTime.UtcNow;
                Program.Log("clock set to " + time.ToString("s", CultureInfo.InvariantCulture) + "Z");
                return Serial ? ">" : ">" + aa;
            }
            if (!Serial && Model.Number == 5000 && lead == '#' && rest == "GD1")
            {
                Program.Log("download buffer enlarged");
                return ">" + aa;
            }
            if (!Serial && lead == '$' && rest.StartsWith("D") && s_downloadKinds.ContainsKey(rest.Substring(1)))
            {
                DownloadKind = s_downloadKinds[rest.Substring(1)];
                Program.Log("download of the " + DownloadKind + " readied on tcp " + Program.RomMonitorPort);
                return "!" + aa;
            }
            if (!Serial)
                return null;
            if (lead == '$' && rest == "D")
            {
                m_download = new List<byte>();
                m_downloadPackets = m_downloadNext = 0;
                DownloadMode = true;   // DownloadMode.cs
                return "!" + aa;
            }
            if (lead != '#' || !rest.StartsWith("DL"))
                return null;
            if (m_download == null || rest.Length < 6 || !IsHex(rest.Substring(2)))
                return "?" + aa;
            int packet = Convert.ToInt32(rest.Substring(2, 4), 16);
            if (packet == 0 && rest.Length == 13)
            {
                m_downloadPackets = Convert.ToInt32(rest.Substring(6, 4), 16);
                m_downloadNext = 1;
                m_download.Clear();
                return "!" + aa;
            }
            if (packet != m_downloadNext || packet >= m_downloadPackets || rest.Length % 2 != 0)
                return "?" + aa;
            for (int i = 6; i < rest.Length; i += 2)
                m_download.Add(Convert.ToByte(rest.Substring(i, 2), 16));
            if (++m_downloadNext == m_downloadPackets)
            {
                Program.Log("firmware download to " + aa + ": " + m_download.Count + " bytes in " + (m_downloadPackets - 1) +
                    " packets, byte sum " + m_download.Sum(b => b).ToString("X", CultureInfo.InvariantCulture));
                m_download = null;
            }
            return "!" + aa;
        }
    }
}
