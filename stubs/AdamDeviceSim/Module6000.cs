// Stand-in for an I/O module: the part of an Ethernet ADAM-6000/6200 module's answers that the
// 6000/6200 windows ask beyond the shared core in Program.cs:
//   #AAFQ1 / #AAFQ0        locate on / off, ">AA" (any Ethernet module: the 200 series, 63xx too)
//   $AAVRnn                GCL rule nn: ">AA" + the rule's bytes as hex (zeros until written)
//   #AAVRnn(hex)           writes rule nn, ">AA"
//   $AAVD / #AAVDss        logic status: ">AA" + two hex digits / sets it
//   $AAVP / $AAVe          logic monitor: 16 rules' status and change counts (Gcl.cs: from the
//                          rules kept while the logic runs); 16 flags, 16 timers and 8 counters (all zero)
//   %01GETxxx / %01SETxxx  cloud (MQTT) and security settings: a SET is kept and answers the GET
//                          of the same name ("!" + value), else the module's default is given
//   $AADMB                 readies the Modbus address table download (GroupConfig.cs: $AAD and
//                          the other kinds of download), which comes on
//   TCP 5050               the ROM monitor ("EVA MON" packets: 7-byte header, control, command,
//                          length, payload; little-endian): HELLO_A gets HELLO_B; DOWNLOAD_INIT
//                          (total length), DOWNLOAD_UPDATE (a chunk) and DOWNLOAD_FINAL (the byte
//                          sum) get ACK, or NACK when the sum or length is wrong or no download
//                          was readied (a 63xx takes firmware unreadied); a table received is the one
//                          "$AAUMBUPLD" gives from then on, any other file is kept as what it is;
//                          after "$AAUGC" the module sends instead (ModulePage.cs)
// and the 6015/6017/6018 registers that follow the channels: the average (register 9) of the
// channels chosen, the maximum (11-18) and minimum (21-28) of each channel, reset by coils
// 101-108 and 111-118.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace AdamDeviceSim
{
    partial class Module
    {
        private int GclRuleBytes   // the rule block of a 6000 module; a 5000/TCP's adds the 3 + 3 slots of inputs and outputs
        {
            get { return Model.Number == 5000 ? 99 : 93; }
        }
        private readonly Dictionary<int, string> m_gclRules = new Dictionary<int, string>();
        private readonly List<string> m_cloudSets = new List<string>();
        private byte m_logicStatus;
        public string ModbusTable;   // the address table downloaded, null for the module's own
        private bool m_maxMinKept;

        // A 6000/6200 module; also the ADAM-518E, an ADAM-500 on Ethernet with the same rules and answers,
        // and the AMAT 162xx and the 25Z1 (2501), whose window and page are the 6200's
        private bool Is6000
        {
            get { return !Serial && (Model.Number / 100 == 60 || Model.Number % 10000 / 100 == 62 || Model.Number == 2501 || Model.Number == 518); }
        }

        private static bool IsHex(string s) { return s.Length > 0 && s.All(Uri.IsHexDigit); }

        /// <summary>The 6000/6200 answers the core does not give; null leaves the line to the core.</summary>
        private string Answer6000(char lead, string aa, string rest)
        {
            if (!Serial && lead == '#' && (rest == "FQ1" || rest == "FQ0"))   // every Ethernet module locates itself
            {
                Program.Log("locate " + (rest == "FQ1" ? "on" : "off"));
                return ">" + aa;
            }
            if (!Is6000 && !(Model.Number == 5000 && !Serial && rest.StartsWith("V")))   // a 5000/TCP has the logic rules
                return null;
            if (rest.StartsWith("VR") && rest.Length >= 4 && IsHex(rest.Substring(2, 2)))
            {
                int index = Convert.ToInt32(rest.Substring(2, 2), 16);
                string rule;
                if (lead == '$' && rest.Length == 4)
                    return ">" + aa + (m_gclRules.TryGetValue(index, out rule) ? rule : Rep("00", GclRuleBytes));
                if (lead == '#' && rest.Length % 2 == 0 && IsHex(rest.Substring(4)))
                {
                    m_gclRules[index] = rest.Substring(4).ToUpperInvariant().PadRight(GclRuleBytes * 2, '0');
                    return ">" + aa;
                }
            }
            if (lead == '$' && rest == "VD")
                return ">" + aa + m_logicStatus.ToString("X2");
            if (lead == '#' && rest.Length == 4 && rest.StartsWith("VD") && IsHex(rest.Substring(2)))
            {
                m_logicStatus = Convert.ToByte(rest.Substring(2), 16);
                return ">" + aa;
            }
            if (lead == '$' && rest == "VP")
                return LogicProgress(aa);   // Gcl.cs
            if (lead == '$' && rest == "Ve")
            {
                char[] monitor = new char[108];
                monitor[0] = '>';
                monitor[1] = aa[0];
                monitor[2] = aa[1];
                monitor[6] = (char)16;
                monitor[10] = (char)16;
                monitor[75] = (char)8;
                return new string(monitor);
            }
            if (lead == '%' && (rest.StartsWith("GET") || rest.StartsWith("SET")))
                return Cloud(aa, rest.Substring(0, 3) == "SET", rest.Substring(3));
            return null;
        }

        /// <summary>A cloud or security setting: "%01SETname(value)" is kept, "%01GETname" answers
        /// the last value set under that name. Names of features this module lacks get no answer.</summary>
        private string Cloud(string aa, bool set, string name)
        {
            if (!name.StartsWith("MQTT") && !name.StartsWith("SECEN") && !s_featureNames.Any(name.StartsWith))   // ModuleFeatures.cs
                return null;
            if (set)
            {
                m_cloudSets.Add(name);
                return ">" + aa;
            }
            string kept = m_cloudSets.LastOrDefault(s => s.StartsWith(name));
            string value = kept != null ? kept.Substring(name.Length) : CloudDefault(name);
            return value == null ? null : "!" + value;
        }

        /// <summary>What a module reports for a cloud setting nobody has set (per broker as for one).</summary>
        private string CloudDefault(string name)
        {
            if (name.Length > 5 && name.StartsWith("MQTTB") && char.IsDigit(name[5]))
                name = "MQTT" + name.Substring(6);
            switch (name)
            {
                case "SECEN": case "MQTTEN": case "MQTTPR": case "MQTTWR": case "MQTTTLS": case "MQTTCER": case "MQTTVD":
                case "MQTTIOTS": case "MQTTMSGTS": case "MQTTCHDATA": case "MQTTTH": case "MQTTPQ": case "MQTTSQ":
                case "MQTTWDT": case "MQTTPV": case "MQTTMD": case "MQTTCS": case "MQTTCT":
                    return "00";
                case "MQTTAD": case "MQTTUN": case "MQTTPW": return "";
                case "MQTTPIDIS": return "0";
                case "MQTTPI": case "MQTTST": return (1000).ToString("X8");
                case "MQTTHB": return (60).ToString("X4");
                case "MQTTDB": case "MQTTUSERDB": return (1000).ToString("X8");
                case "MQTTPD": return (1000).ToString("X4");
                case "MQTTHC": return HeartCounter();   // CloudMqtt.cs
                case "MQTTDE": return "0" + (m_broker != null ? "Broker connected" : Cloud("01", false, "MQTTEN") == "!01" ? "Broker not connected" : "MQTT disabled");
                case "MQTTAICH": return ((1 << Model.Ai) - 1).ToString("X4");
                case "MQTTAOCH": return ((1 << Model.Ao) - 1).ToString("X4");
                case "MQTTDICH": return ((1 << Model.Di) - 1).ToString("X4");
                case "MQTTDOCH": return ((1 << Model.Do) - 1).ToString("X4");
            }
            return FeatureDefault(name);
        }

        private int[] AverageChannels()
        {
            string chosen;
            if (!m_settings.TryGetValue("AverageChannelEnabled", out chosen))
                chosen = "";
            return Enumerable.Range(0, Model.Ai).Where(i => i < chosen.Length && chosen[i] == '1').ToArray();
        }

        /// <summary>The average's range ("?InputRange,8"): that of the first channel it averages.</summary>
        private int AverageRange()
        {
            int[] channels = AverageChannels();
            return RangeOf(channels.Length > 0 ? channels[0] : 8);
        }

        /// <summary>Before a register read: the average of the channels chosen and each channel's
        /// maximum and minimum since its reset coil was last written; false for a module without them.</summary>
        private bool UpdateAiRegisters()
        {
            if (!Is6000 || Model.Ai == 0 || Model.Ai > 8 || Model.Ao > 0)
                return false;
            int[] channels = AverageChannels();
            Regs[8] = channels.Length == 0 ? (ushort)0 : (ushort)Model.ToRaw(AverageRange(), channels.Average(i => AiValue(i)));
            for (int i = 0; i < Model.Ai; i++)
            {
                if (!m_maxMinKept || Bits[100 + i])
                    Regs[10 + i] = Regs[i];
                if (!m_maxMinKept || Bits[110 + i])
                    Regs[20 + i] = Regs[i];
                Bits[100 + i] = Bits[110 + i] = false;
                Regs[10 + i] = Math.Max(Regs[10 + i], Regs[i]);
                Regs[20 + i] = Math.Min(Regs[20 + i], Regs[i]);
            }
            m_maxMinKept = true;
            return true;
        }

        /// <summary>An access control entry nobody has set: off, in the mode last set for all (index 255).</summary>
        private string AccessControlDefault()
        {
            string all;
            return "0," + (m_settings.TryGetValue("AccessControl_Config,255", out all) ? all.Split(',')[1] : "0") + ",000000000000";
        }

        /// <summary>The counters' startup values, as the array form of "$AA=StartupValue" last set them.</summary>
        private string CounterStartupValues()
        {
            string kept;
            return m_settings.TryGetValue("StartupValue", out kept) && kept.Contains(";") ? kept : Items("0", Model.Di);
        }

        /// <summary>The firmware text as the 6000/6200 windows read it: a letter, then the version.</summary>
        private string FirmwareText(string firmware)
        {
            return (Is6000 || Serial && Model.Number / 1000 == 4) && firmware.Length > 0 && char.IsDigit(firmware[0]) ? "A" + firmware : firmware;
        }
    }

    static partial class Program
    {
        public const int RomMonitorPort = 5050;

        /// <summary>The ROM monitor: one transfer a connection, the Modbus address table into the module.</summary>
        private static void RomMonitor(Module module)
        {
            TcpListener listener = new TcpListener(IPAddress.Any, RomMonitorPort);
            listener.Start();
            while (true)
            {
                Socket client = listener.AcceptSocket();
                Start("tcp 5050 client", () =>
                {
                    using (client)
                        RomMonitorTransfer(module, client);
                });
            }
        }

        private static bool ReadFully(Socket s, byte[] buf, int count)
        {
            for (int got = 0, n; got < count; got += n)
                if ((n = s.Receive(buf, got, count - got, SocketFlags.None)) <= 0)
                    return false;
            return true;
        }

        private static void RomMonitorTransfer(Module module, Socket client)
        {
            byte[] upload = Interlocked.Exchange(ref module.Upload, null);
            if (upload != null)   // readied by "$AAUGC" (ModulePage.cs): the module sends
            {
                RomMonitorSend(client, upload);
                return;
            }
            byte[] head = new byte[13];
            List<byte> table = new List<byte>();
            uint total = 0;
            while (ReadFully(client, head, 13) && Encoding.ASCII.GetString(head, 0, 7) == "EVA MON")
            {
                int command = BitConverter.ToUInt16(head, 9), length = BitConverter.ToUInt16(head, 11);
                byte[] msg = new byte[length];
                if (!ReadFully(client, msg, length))
                    break;
                int answer = 4;   // NACK
                if (command == 8 && module.DownloadKind == null && module.Model.Number / 100 == 63)
                    module.DownloadKind = "firmware";   // a 63xx's firmware download comes without an init command (its OPC UA window has none)
                if (command == 1)
                    answer = 2;   // HELLO_A -> HELLO_B
                else if (command == 8 && length == 4 && module.DownloadKind != null)
                {
                    total = BitConverter.ToUInt32(msg, 0);
                    table.Clear();
                    answer = 3;
                }
                else if (command == 9)
                {
                    table.AddRange(msg);
                    answer = 3;
                }
                else if (command == 10 && length == 4 && table.Count == total && BitConverter.ToUInt32(msg, 0) == (uint)table.Sum(b => b))
                {
                    string xml = Regex.Replace(Encoding.ASCII.GetString(table.ToArray()), @">\s+<", "><").Trim();
                    lock (module)
                    {
                        if (module.DownloadKind == "Modbus address table")
                            module.ModbusTable = xml;
                        else
                            module.Downloads[module.DownloadKind] = table.ToArray();
                    }
                    answer = 3;
                }
                string kept = command == 10 && answer == 3 ? ", " + module.DownloadKind + " kept (" + total + " bytes)" : "";
                if (kept != "")
                    module.DownloadKind = null;   // the next download is readied anew
                Log("tcp 5050: rom monitor command " + command + " (" + length + " bytes) -> " + (answer == 2 ? "HELLO_B" : answer == 3 ? "ACK" : "NACK") + kept);
                byte[] reply = new byte[13];
                Encoding.ASCII.GetBytes("EVA MON").CopyTo(reply, 0);
                reply[7] = 1;   // response
                reply[9] = (byte)answer;
                client.Send(reply);
            }
        }
    }
}
