// Stand-in for an I/O module: the features of an Ethernet ADAM-6000/6200 module behind which the
// module windows hide their pages, beyond the shared core in Program.cs and Module6000.cs:
//   $AA=SntpTime,(time)     sets the module's clock, as #AATM does (GroupConfig.cs); "$AA?SntpTime"
//                           gives that clock, going on
//   $AA?SntpNextUpdate      seconds to the next time sync: the poll interval, counted from when the
//                           server or the interval was last set
//   $AA?SntpServerAddr, ?SntpPollInterval (s), ?AutoDns, ?DnsIP, ?DnsSecondaryIP, ?SnmpTrapDeadband:
//                           kept by the core when set; the module's defaults below until then
//   $AAPWE / $AAPWE0|1      enhanced password: "!AAPWE" + 0 or 1 (off until switched on) / switches it;
//                           switched off, the password keeps its first 8 characters
//   $AAPWF / $AAPWF(10 digits)  its format: the minimum length, upper case, lower case, digits and
//                           special characters, 2 digits each: "!AAPWF" + the 10 digits / sets them
//   $AAPW2(len)(password)   verifies the password; $AAPW3(len)(old)(len)(new) changes it; the
//                           length as 2 hex digits, each character XOR 0x3F as 2 hex digits. The
//                           password is the module's one, that "$AA=IsValidPasswordEx" and the
//                           setup packets check too; with enhanced password on, a new password
//                           that breaks the format is refused ("?AA")
//   %AAGETname / %AASETname(value)  kept as Module6000.cs keeps the cloud settings: MQTPC... the
//                           user topics and messages per channel (the MQTT Advanced page), SNMP...
//                           and TRAPVER the SNMP switch, communities and trap version, AHCS, AHAD,
//                           AHPW, AHID the Azure connection string and what it gives; TLSSUPCS the
//                           TLS cipher suites the module offers (a 2-digit count, 4 hex digits a suite)
//   %AAGETWPMPENBn, GETAHENBn, SETWPMPBnEN(00|01), SETAHBnEN(00|01)  the two-broker firmware's
//                           EdgeHub and Azure switches of broker n: broker 0's are the one-broker
//                           switches of CloudMqtt.cs, broker 1's are only kept (off until set)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace AdamDeviceSim
{
    partial class Module
    {
        // "%01GET/SET" names kept as the cloud settings are (Module6000.cs Cloud)
        private static readonly string[] s_featureNames = { "MQTPC", "SNMP", "TRAPVER", "TLSSUPCS", "AHCS", "AHAD", "AHPW", "AHID" };
        private DateTime m_sntpSince = DateTime.UtcNow;   // when the time server or poll interval was last set
        private bool m_enhancedPassword;
        private string m_passwordFormat = "0800000000";
        private readonly Dictionary<string, string> m_broker1 = new Dictionary<string, string>();   // broker 1's EdgeHub (WPMP) and Azure (AH) switches

        /// <summary>The features' commands; null leaves the line to the core.</summary>
        private string FeatureAnswer(char lead, string aa, string rest)
        {
            if (!Is6000)
                return null;
            if (lead == '$' && rest.StartsWith("=SntpTime,"))
                return GroupAnswer('#', aa, "TM" + rest.Substring(10)).StartsWith("?") ? "?" + aa : "!" + aa;
            if (lead == '$' && (rest.StartsWith("=SntpServerAddr,") || rest.StartsWith("=SntpPollInterval,")))
                m_sntpSince = DateTime.UtcNow;
            Match broker = Regex.Match(rest, @"^(?:GET(WPMP|AH)ENB([01])|SET(WPMP|AH)B([01])EN(\d\d))$");
            if (lead == '%' && broker.Success)
            {
                string service = broker.Groups[1].Value + broker.Groups[3].Value, value = broker.Groups[5].Value;
                if (broker.Groups[2].Value + broker.Groups[4].Value == "0")
                    return Percent(aa, (value.Length > 0 ? "SET" : "GET") + service + "EN" + value);
                if (value.Length > 0)
                {
                    m_broker1[service] = value;
                    return ">" + aa;
                }
                return "!" + (m_broker1.TryGetValue(service, out value) ? value : "00");
            }
            if (lead != '$' || rest.Length < 3 || !rest.StartsWith("PW"))
                return null;
            string arg = rest.Substring(3);
            switch (rest.Substring(0, 3))
            {
                case "PWE":
                    if (arg.Length == 0)
                        return "!" + aa + "PWE" + (m_enhancedPassword ? "1" : "0");
                    if (arg != "0" && arg != "1")
                        return "?" + aa;
                    m_enhancedPassword = arg == "1";
                    if (!m_enhancedPassword && Password.Length > 8)   // the ordinary password's 8 characters
                        Password = Password.Substring(0, 8);
                    Program.Log("enhanced password " + (m_enhancedPassword ? "on" : "off"));
                    return "!" + aa;
                case "PWF":
                    if (arg.Length == 0)
                        return "!" + aa + "PWF" + m_passwordFormat;
                    if (arg.Length != 10 || !arg.All(char.IsDigit))
                        return "?" + aa;
                    m_passwordFormat = arg;
                    return "!" + aa;
                case "PW2":
                    string password = PasswordField(ref arg);
                    return password != null && arg.Length == 0 && password == Password ? "!" + aa : "?" + aa;
                case "PW3":
                    string old = PasswordField(ref arg), changed = PasswordField(ref arg);
                    if (old == null || changed == null || arg.Length > 0 || old != Password || m_enhancedPassword && !MeetsFormat(changed))
                        return "?" + aa;
                    Password = changed;
                    Program.Log("password changed (enhanced password " + (m_enhancedPassword ? "on" : "off") + ")");
                    return "!" + aa;
            }
            return null;
        }

        /// <summary>Takes one "(len)(characters XOR 0x3F as hex)" field off the front; null when malformed.</summary>
        private static string PasswordField(ref string s)
        {
            int length;
            if (s.Length < 2 || !int.TryParse(s.Substring(0, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out length)
                || s.Length < 2 + 2 * length || !IsHex(s.Substring(2, 2 * length) + "0"))
                return null;
            string hex = s.Substring(2, 2 * length);
            byte[] b = Enumerable.Range(0, length).Select(i => (byte)(Convert.ToByte(hex.Substring(2 * i, 2), 16) ^ 0x3F)).ToArray();
            s = s.Substring(2 + 2 * length);
            return Encoding.ASCII.GetString(b);
        }

        /// <summary>Whether a password meets the format: at least so many characters, upper case, lower case, digits, others.</summary>
        private bool MeetsFormat(string password)
        {
            int[] min = Enumerable.Range(0, 5).Select(i => Int(m_passwordFormat.Substring(2 * i, 2))).ToArray();
            return password.Length >= min[0] && password.Count(char.IsUpper) >= min[1] && password.Count(char.IsLower) >= min[2]
                && password.Count(char.IsDigit) >= min[3] && password.Count(c => !char.IsLetterOrDigit(c)) >= min[4];
        }

        /// <summary>What the module reports for a feature's setting nobody has set (null: not a feature's).</summary>
        private string FeatureDefault(string name)
        {
            if (!Is6000)
                return null;
            switch (name)
            {
                case "SntpServerAddr": return "";
                case "SntpPollInterval": return "86400";
                case "SntpNextUpdate":
                    string kept;
                    int interval = Math.Max(1, Int(m_settings.TryGetValue("SntpPollInterval", out kept) ? kept : "86400"));
                    return (interval - (int)(DateTime.UtcNow - m_sntpSince).TotalSeconds % interval).ToString(CultureInfo.InvariantCulture);
                case "AutoDns": return "0";
                case "DnsIP": case "DnsSecondaryIP": return "0.0.0.0";
                case "SnmpTrapDeadband": return "100";
                case "SNMPEN": case "TRAPVER": case "MQTPCEN": case "MQTPCSEN": return "00";
                case "SNMPCOM": case "SNMPTPCOM": return "public";
                case "SNMPWRCOM": return "private";
                case "TLSSUPCS": return "04C02BC02CC02FC030";
            }
            return s_featureNames.Any(name.StartsWith) ? "" : null;
        }
    }
}
