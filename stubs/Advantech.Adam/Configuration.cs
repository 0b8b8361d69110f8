// Stand-in for the module communication library: module settings (name, firmware, services, P2P).
// Get/Set methods are ASCII exchanges of the generic form described in ModuleObject.cs.
using System;

namespace Advantech.Adam
{
    /// <summary>
    /// Every getter sends a named exchange through Query and, only when that reports success,
    /// parses the reply fields by position into its out arguments; on failure they keep their
    /// default values. Every setter formats its arguments with Fmt and returns what Command
    /// returns. The static helpers need no module: an index or a code maps through s_baudrates,
    /// where an out-of-range index gives 0 and an unknown code gives -1. ParseVersion takes the
    /// leading non-digit text as the label, then a float value, then a build number with any
    /// leading B removed, so "Ver 1.05 B02" gives "Ver", 1.05 and 2.
    /// </summary>
    public class Configuration : ModuleObject
    {
        internal Configuration(AdamBase owner, int address) : base(owner, address)
        {
        }

        // Serial baud rates; a module's baud rate code is the rate itself.
        private static readonly int[] s_baudrates = { 1200, 2400, 4800, 9600, 19200, 38400, 57600, 115200 };

        /// <summary>The series the connection was opened for; the 6200 family (opened as Adam6200)
        /// reports its series, ADAM_26200, as the main window compares it.</summary>
        public AdamType AdamSeriesType
        {
            get
            {
                AdamSocket s = m_owner as AdamSocket;
                AdamType type = s != null ? s.AdamSeriesType : AdamType.None;
                return type == AdamType.Adam6200 ? AdamType.ADAM_26200 : type;
            }
        }

        public bool ChangePasswordEx(string oldPassword, string newPassword, int maxLength)
        {
            return Command("ChangePasswordEx", Fmt(oldPassword), Fmt(newPassword), Fmt(maxLength));
        }

        public bool ChangePasswordEx2(string oldPassword, string newPassword, int maxLength)
        {
            return Command("ChangePasswordEx2", Fmt(oldPassword), Fmt(newPassword), Fmt(maxLength));
        }

        public bool GetAIOFirmwareVer(out string version)
        {
            string[] f;
            bool ok = Query("AIOFirmwareVer", out f);
            version = ok ? ParseRest(f, 0) : default(string);
            return ok;
        }

        public bool GetAccessControl_Config(int index, out bool state, out int mode, out byte[] ipMac)
        {
            string[] f;
            bool ok = Query("AccessControl_Config", out f, Fmt(index));
            state = ok ? ParseBool(f, 0) : default(bool);
            mode = ok ? ParseInt(f, 1) : default(int);
            ipMac = ok ? ParseHex(f, 2) : default(byte[]);
            return ok;
        }

        public bool GetAutoDns(out bool autoDns)
        {
            string[] f;
            bool ok = Query("AutoDns", out f);
            autoDns = ok ? ParseBool(f, 0) : default(bool);
            return ok;
        }

        public bool GetDataStreamingIP(int index, out string ip)
        {
            string[] f;
            bool ok = Query("DataStreamingIP", out f, Fmt(index));
            ip = ok ? ParseRest(f, 0) : default(string);
            return ok;
        }

        public bool GetDataStreamingInterval(out int interval)
        {
            string[] f;
            bool ok = Query("DataStreamingInterval", out f);
            interval = ok ? ParseInt(f, 0) : default(int);
            return ok;
        }

        public bool GetDataStreamingMask(int index, out bool mask)
        {
            string[] f;
            bool ok = Query("DataStreamingMask", out f, Fmt(index));
            mask = ok ? ParseBool(f, 0) : default(bool);
            return ok;
        }

        public bool GetDatastreamPort(out int port)
        {
            string[] f;
            bool ok = Query("DatastreamPort", out f);
            port = ok ? ParseInt(f, 0) : default(int);
            return ok;
        }

        public bool GetDnsIP(out string ip)
        {
            string[] f;
            bool ok = Query("DnsIP", out f);
            ip = ok ? ParseRest(f, 0) : default(string);
            return ok;
        }

        public bool GetDnsSecondaryIP(out string ip)
        {
            string[] f;
            bool ok = Query("DnsSecondaryIP", out f);
            ip = ok ? ParseRest(f, 0) : default(string);
            return ok;
        }

        public bool GetEventTriggerMask(Adam_EventType type, out string mask)
        {
            string[] f;
            bool ok = Query("EventTriggerMask", out f, Fmt((int)type));
            mask = ok ? ParseRest(f, 0) : default(string);
            return ok;
        }

        public bool GetRs485RtuChecksumEnable(out bool enable)
        {
            string[] f;
            bool ok = Query("Rs485RtuChecksumEnable", out f);
            enable = ok ? ParseBool(f, 0) : default(bool);
            return ok;
        }

        public bool GetEventTriggerPort(out int port)
        {
            string[] f;
            bool ok = Query("EventTriggerPort", out f);
            port = ok ? ParseInt(f, 0) : default(int);
            return ok;
        }

        public bool GetFirmwareVer(out string moduleFwVersion)
        {
            string[] f;
            bool ok = Query("FirmwareVer", out f);
            moduleFwVersion = ok ? ParseRest(f, 0) : default(string);
            return ok;
        }

        public bool GetModbusAddressMode(out bool highAddrOrder)
        {
            string[] f;
            bool ok = Query("ModbusAddressMode", out f);
            highAddrOrder = ok ? ParseBool(f, 0) : default(bool);
            return ok;
        }

        public bool GetModbusTcpEnable(out bool enabled)
        {
            string[] f;
            bool ok = Query("ModbusTcpEnable", out f);
            enabled = ok ? ParseBool(f, 0) : default(bool);
            return ok;
        }

        public bool GetModbusTcpPort(out int port)
        {
            string[] f;
            bool ok = Query("ModbusTcpPort", out f);
            port = ok ? ParseInt(f, 0) : default(int);
            return ok;
        }

        public bool GetModuleCOMConfig(out AdamCOMConfig value)
        {
            string[] f;
            bool ok = Query("ModuleCOMConfig", out f);
            value = ok ? ParseAdamCOMConfig(f, 0) : default(AdamCOMConfig);
            return ok;
        }

        public bool GetModuleConfig(out Adam4000Config value)
        {
            string[] f;
            bool ok = Query("ModuleConfig", out f);
            value = ok ? ParseAdam4000Config(f, 0) : default(Adam4000Config);
            return ok;
        }

        public bool GetModuleName(out string name)
        {
            string[] f;
            bool ok = Query("ModuleName", out f);
            name = ok ? ParseRest(f, 0) : default(string);
            return ok;
        }

        public bool GetNetworkDiagEnable(out bool enable)
        {
            string[] f;
            bool ok = Query("NetworkDiagEnable", out f);
            enable = ok ? ParseBool(f, 0) : default(bool);
            return ok;
        }

        public bool GetP2PValueStatus(out bool enable)
        {
            string[] f;
            bool ok = Query("P2PValueStatus", out f);
            enable = ok ? ParseBool(f, 0) : default(bool);
            return ok;
        }

        public bool GetP2PValueStatus(out byte status)
        {
            string[] f;
            bool ok = Query("P2PValueStatus", out f);
            status = ok ? ParseByte(f, 0) : default(byte);
            return ok;
        }

        public bool GetP2P_Config(int index, out bool state, out int periodTime, out byte[] ip, out int modbusAddr, out byte moduleID, out bool[] mask)
        {
            string[] f;
            bool ok = Query("P2P_Config", out f, Fmt(index));
            state = ok ? ParseBool(f, 0) : default(bool);
            periodTime = ok ? ParseInt(f, 1) : default(int);
            ip = ok ? ParseHex(f, 2) : default(byte[]);
            modbusAddr = ok ? ParseInt(f, 3) : default(int);
            moduleID = ok ? ParseByte(f, 4) : default(byte);
            mask = ok ? ParseBools(f, 5) : default(bool[]);
            return ok;
        }

        public bool GetP2P_Config(int index, out bool state, out int periodTime, out byte[] ip, out int modbusAddr, out byte moduleID, out bool[] mask, out int deviationRate)
        {
            string[] f;
            bool ok = Query("P2P_Config", out f, Fmt(index));
            state = ok ? ParseBool(f, 0) : default(bool);
            periodTime = ok ? ParseInt(f, 1) : default(int);
            ip = ok ? ParseHex(f, 2) : default(byte[]);
            modbusAddr = ok ? ParseInt(f, 3) : default(int);
            moduleID = ok ? ParseByte(f, 4) : default(byte);
            mask = ok ? ParseBools(f, 5) : default(bool[]);
            deviationRate = ok ? ParseInt(f, 6) : default(int);
            return ok;
        }

        public bool GetP2pGclPort(out int port)
        {
            string[] f;
            bool ok = Query("P2pGclPort", out f);
            port = ok ? ParseInt(f, 0) : default(int);
            return ok;
        }

        public bool GetPasswordMaxLength(out int maxLength)
        {
            string[] f;
            bool ok = Query("PasswordMaxLength", out f);
            maxLength = ok ? ParseInt(f, 0) : default(int);
            return ok;
        }

        public bool GetSlotInfo(out string[] slots)
        {
            string[] f;
            bool ok = Query("SlotInfo", out f);
            slots = ok ? ParseStrs(f, 0) : default(string[]);
            return ok;
        }

        public bool GetSnmpTrapDeadband(out int value)
        {
            string[] f;
            bool ok = Query("SnmpTrapDeadband", out f);
            value = ok ? ParseInt(f, 0) : default(int);
            return ok;
        }

        public bool GetSnmpTrapIP(int index, out string ip)
        {
            string[] f;
            bool ok = Query("SnmpTrapIP", out f, Fmt(index));
            ip = ok ? ParseRest(f, 0) : default(string);
            return ok;
        }

        public bool GetSnmpTrapMask(int index, out bool enable)
        {
            string[] f;
            bool ok = Query("SnmpTrapMask", out f, Fmt(index));
            enable = ok ? ParseBool(f, 0) : default(bool);
            return ok;
        }

        public bool GetSntpNextUpdate(out int seconds)
        {
            string[] f;
            bool ok = Query("SntpNextUpdate", out f);
            seconds = ok ? ParseInt(f, 0) : default(int);
            return ok;
        }

        public bool GetSntpPollInterval(out int interval)
        {
            string[] f;
            bool ok = Query("SntpPollInterval", out f);
            interval = ok ? ParseInt(f, 0) : default(int);
            return ok;
        }

        public bool GetSntpServerAddr(out string sntpServerAddr)
        {
            string[] f;
            bool ok = Query("SntpServerAddr", out f);
            sntpServerAddr = ok ? ParseRest(f, 0) : default(string);
            return ok;
        }

        public bool GetSntpTime(out string strRTC)
        {
            string[] f;
            bool ok = Query("SntpTime", out f);
            strRTC = ok ? ParseRest(f, 0) : default(string);
            return ok;
        }

        public bool GetWebServerEnable(out bool enabled)
        {
            string[] f;
            bool ok = Query("WebServerEnable", out f);
            enabled = ok ? ParseBool(f, 0) : default(bool);
            return ok;
        }

        public bool GetWebServerPort(out int port)
        {
            string[] f;
            bool ok = Query("WebServerPort", out f);
            port = ok ? ParseInt(f, 0) : default(int);
            return ok;
        }

        public bool IsValidPasswordEx(string password, int maxLength)
        {
            return Command("IsValidPasswordEx", Fmt(password), Fmt(maxLength));
        }

        public bool IsValidPasswordEx2(string password, int maxLength)
        {
            return Command("IsValidPasswordEx2", Fmt(password), Fmt(maxLength));
        }

        public bool ResetPassword()
        {
            return Command("ResetPassword");
        }

        public bool SetAccessControl_Config(int index, bool enable, int mode, byte[] ipMac)
        {
            return Command("AccessControl_Config", Fmt(index), Fmt(enable), Fmt(mode), Fmt(ipMac ?? new byte[0]));   // the mode alone (index 255) comes without addresses
        }

        public bool SetAutoDns(bool autoDns)
        {
            return Command("AutoDns", Fmt(autoDns));
        }

        public bool SetDataStreamingIP(int index, string ip)
        {
            return Command("DataStreamingIP", Fmt(index), Fmt(ip));
        }

        public bool SetDataStreamingInterval(int interval)
        {
            return Command("DataStreamingInterval", Fmt(interval));
        }

        public bool SetDataStreamingMask(int index, bool streamMask)
        {
            return Command("DataStreamingMask", Fmt(index), Fmt(streamMask));
        }

        public bool SetDatastreamPort(int port)
        {
            return Command("DatastreamPort", Fmt(port));
        }

        public bool SetDnsIP(string ip)
        {
            return Command("DnsIP", Fmt(ip));
        }

        public bool SetDnsSecondaryIP(string ip)
        {
            return Command("DnsSecondaryIP", Fmt(ip));
        }

        public bool SetEventTriggerMask(Adam_EventType type, string mask)
        {
            return Command("EventTriggerMask", Fmt((int)type), Fmt(mask));
        }

        public bool SetEventTriggerPort(int port)
        {
            return Command("EventTriggerPort", Fmt(port));
        }

        public bool SetModbusTcpEnable(bool enable)
        {
            return Command("ModbusTcpEnable", Fmt(enable));
        }

        public bool SetModbusTcpPort(int port)
        {
            return Command("ModbusTcpPort", Fmt(port));
        }

        public bool SetModuleCOMConfig(AdamCOMConfig value)
        {
            return Command("ModuleCOMConfig", Fmt(value));
        }

        public bool SetModuleConfig(Adam4000Config value)
        {
            return Command("ModuleConfig", Fmt(value));
        }

        public bool SetModuleLocated(bool enable)
        {
            return Command("ModuleLocated", Fmt(enable));
        }

        public bool SetNetworkDiagEnable(bool enable)
        {
            return Command("NetworkDiagEnable", Fmt(enable));
        }

        public bool SetP2PValueStatus(bool enable)
        {
            return Command("P2PValueStatus", Fmt(enable));
        }

        public bool SetP2PValueStatus(byte code)
        {
            return Command("P2PValueStatus", Fmt(code));
        }

        public bool SetP2P_Config(int index, bool state, int periodTime, byte[] ip, int modbusAddr, byte moduleID, bool[] mask)
        {
            return Command("P2P_Config", Fmt(index), Fmt(state), Fmt(periodTime), Fmt(ip), Fmt(modbusAddr), Fmt(moduleID), Fmt(mask));
        }

        public bool SetP2P_Config(int index, bool state, int periodTime, byte[] ip, int modbusAddr, byte moduleID, bool[] mask, int deviationRate)
        {
            return Command("P2P_Config", Fmt(index), Fmt(state), Fmt(periodTime), Fmt(ip), Fmt(modbusAddr), Fmt(moduleID), Fmt(mask), Fmt(deviationRate));
        }

        public bool SetP2pGclPort(int port)
        {
            return Command("P2pGclPort", Fmt(port));
        }

        public bool SetSnmpTrapDeadband(int deadband)
        {
            return Command("SnmpTrapDeadband", Fmt(deadband));
        }

        public bool SetSnmpTrapIP(int index, string ip)
        {
            return Command("SnmpTrapIP", Fmt(index), Fmt(ip));
        }

        public bool SetSnmpTrapMask(int index, bool mask)
        {
            return Command("SnmpTrapMask", Fmt(index), Fmt(mask));
        }

        public bool SetSntpPollInterval(int interval)
        {
            return Command("SntpPollInterval", Fmt(interval));
        }

        public bool SetSntpServerAddr(string address)
        {
            return Command("SntpServerAddr", Fmt(address));
        }

        public bool SetSntpTime(string dateTime)
        {
            return Command("SntpTime", Fmt(dateTime));
        }

        public bool SetWebServerEnable(bool enable)
        {
            return Command("WebServerEnable", Fmt(enable));
        }

        public bool SetWebServerPort(int port)
        {
            return Command("WebServerPort", Fmt(port));
        }

        public bool VerifyAccessControl(out bool accessControl)
        {
            string[] f;
            bool ok = Query("VerifyAccessControl", out f);
            accessControl = ok ? ParseBool(f, 0) : default(bool);
            return ok;
        }

        public static int GetBaudrateCode(int index)
        {
            return index >= 0 && index < s_baudrates.Length ? s_baudrates[index] : 0;
        }

        public static int GetBaudrateIndex(int code)
        {
            return Array.IndexOf(s_baudrates, code);
        }

        public static string GetBaudrateName(int code)
        {
            return code.ToString();
        }

        public static int GetBaudrateTotal()
        {
            return s_baudrates.Length;
        }

        public static void ParseVersion(ref string version, out string label, out float value, out int build)
        {
            string text = (version ?? string.Empty).Trim();
            int digit = 0;
            while (digit < text.Length && !char.IsDigit(text[digit]))
                digit++;
            label = text.Substring(0, digit).Trim();
            string[] parts = text.Substring(digit).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            value = 0;
            build = 0;
            if (parts.Length > 0)
                float.TryParse(parts[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value);
            if (parts.Length > 1)
                int.TryParse(parts[1].TrimStart('B', 'b'), out build);
            version = text;
        }
    }
}
