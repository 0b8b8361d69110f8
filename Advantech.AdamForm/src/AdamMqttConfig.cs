/*
 * Reads and writes a device's MQTT settings by sending short ASCII commands over an AdamSocket and
 * interpreting the replies. Every public getter and setter builds a command string and passes it
 * to one of two private helpers. QueryMqtt frames the command as %01, the command text and a
 * carriage return, and returns the payload of a reply that starts with !. SettingMqtt succeeds
 * only on the exact acknowledgement >01 followed by a carriage return. The constructor reads the
 * module name and firmware version once and sets a dual-broker flag, which switches most
 * per-client commands from a base form such as GETMQTTPI to an indexed form such as GETMQTTB1PI.
 * The nested JalvaviaConfig uses the same two helpers through delegates, so it shares the socket
 * but always sends unindexed commands.
 */
using Advantech.Adam;

namespace Advantech.AdamForm
{
    public class AdamMqttConfig
    {
        /// <summary>
        /// Firmware version string passed, together with the module's reported version, to
        /// UtClass.ChkFwDetailVersionSupport. Dual-broker mode is switched on only when that check
        /// passes for one of the module types listed in CheckDualBrokerSupport.
        /// </summary>
        private const string fwVerSupportDualBroker = "6.16 B02";

        /// <summary>
        /// These signatures match the private QueryMqtt and SettingMqtt methods, which lets the
        /// constructor hand those helpers to JalvaviaConfig without making them public. A query
        /// returns true only on an accepted reply and delivers the reply payload through the out
        /// parameter.
        /// </summary>
        public delegate bool QueryMqttDelegate(string command, out string data);
        public delegate bool SettingMqttDelegate(string command);
        /// <summary>
        /// Written only by CheckDualBrokerSupport during construction and never reset, so an
        /// instance keeps the same command layout for its whole life. While it is false, every
        /// per-client method ignores its clientIdx argument and sends the base command.
        /// </summary>
        private bool isSupportDualBroker = false;
        /// <summary>
        /// Created in the constructor and never replaced. It sends its commands through this
        /// instance's socket, and none of its commands depend on the dual-broker flag.
        /// </summary>
        public JalvaviaConfig Jalvavia { get; private set; }
        public bool IsSupportDualBroker => isSupportDualBroker;
        /// <summary>
        /// Number of broker clients this instance addresses: 2 when dual-broker commands are in
        /// use, otherwise 1. In the single-client case the clientIdx passed to per-client methods
        /// does not change the command that is sent.
        /// </summary>
        public int ClientCount => isSupportDualBroker ? 2 : 1;
        /// <summary>
        /// The socket that carries every query and setting. It is dereferenced without a null
        /// check, both in the constructor and in each transaction.
        /// </summary>
        private AdamSocket m_adamUDP = null;
        private int m_selectedClientIndex = 0;

        public AdamMqttConfig(AdamSocket adamUDP)
        {
            m_adamUDP = adamUDP;

            // Built before the dual-broker check. The order does not matter here, because the
            // nested class only stores the delegates and its commands never take a client index.
            Jalvavia = new JalvaviaConfig(queryFunc: QueryMqtt, settingFunc: SettingMqtt);

            // if fw supports two brokers, set isSupportDualBroker = true
            {
                // Stays None when the module name cannot be read. None matches no case in
                // CheckDualBrokerSupport, so such a module is treated as single-broker.
                var adamType = Adam6000Type.Adam6000_None;
                if (adamUDP.Configuration().GetModuleName(out var szModuleName))
                {
                    adamType = UtClass.GetAdam6000Type(szModuleName);
                }
                string szVer;
                string szLabel = "";
                float fVer = 0.0f;
                int nBuildNumber = 0;
                // szVer is passed to ParseVersion by ref, so the string later handed to
                // CheckDualBrokerSupport is whatever ParseVersion leaves in it.
                if (adamUDP.Configuration().GetFirmwareVer(out szVer))
                {
                    Configuration.ParseVersion(ref szVer, out szLabel, out fVer, out nBuildNumber);
                }
                CheckDualBrokerSupport(adamType, szVer);
            }
        }

        /// <summary>
        /// Sets isSupportDualBroker to true for the five module types named in the switch, but only
        /// when their firmware passes the version check against fwVerSupportDualBroker. Both case
        /// groups apply the same test. Any other type, including None, leaves the flag at its
        /// default false.
        /// </summary>
        private void CheckDualBrokerSupport(Adam6000Type adam6000Type, string szVer)
        {
            switch (adam6000Type)
            {
                case Adam6000Type.Adam6251:
                case Adam6000Type.Adam6266:
                case Adam6000Type.Adam6250:
                    if (UtClass.ChkFwDetailVersionSupport(szVer, fwVerSupportDualBroker))
                    {
                        isSupportDualBroker = true;
                    }
                    break;
                case Adam6000Type.Adam6066:
                case Adam6000Type.Adam6060:
                    if (UtClass.ChkFwDetailVersionSupport(szVer, fwVerSupportDualBroker))
                    {
                        isSupportDualBroker = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// Shows the pattern most per-client methods follow. With one broker the command is
        /// GETMQTTAD. In dual-broker mode the index is written in decimal between B and the field
        /// code, so clientIdx 1 gives GETMQTTB1AD. The reply payload is returned unparsed.
        /// </summary>
        public bool GetDomainName(int clientIdx, out string domainName)
        {
            var cmd = "GETMQTTAD";
            if (isSupportDualBroker)
            {
                cmd = $"GETMQTTB{clientIdx}AD";
            }
            return QueryMqtt(cmd, out domainName);
        }

        /// <summary>
        /// Returns true whenever the query itself succeeds. supported becomes true only for a
        /// payload of exactly 1, so 01, 0 or an empty payload all leave it false while the method
        /// still returns true.
        /// </summary>
        public bool GetIntervalSupportDisable(int clientIdx, out bool supported)
        {
            string cmd = "GETMQTTPIDIS";
            supported = false;
            if (isSupportDualBroker)
            {
                cmd = $"GETMQTTB{clientIdx}PIDIS";
            }

            if (QueryMqtt(cmd, out var support))
            {
                if (support == "1")
                {
                    supported = true;
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// The payload is parsed as hexadecimal, the base that SetPublishInterval writes in: a
        /// payload of 000003E8 gives 1000. A failed query or a payload that does not parse, such as
        /// an empty one, returns false with interval set to 0.
        /// </summary>
        public bool GetPublishInterval(int clientIdx, out uint interval)
        {
            var valStr = "GETMQTTPI";
            if (isSupportDualBroker)
            {
                valStr = $"GETMQTTB{clientIdx}PI";
            }

            if (QueryMqtt(valStr, out var intervalStr))
            {
                // NumberStyles.HexNumber allows leading and trailing white space but no 0x prefix
                // or sign. The null format provider means the current culture is used.
                if (uint.TryParse(intervalStr, System.Globalization.NumberStyles.HexNumber, null, out interval))
                {
                    return true;
                }
            }
            interval = 0;
            return false;
        }

        /// <summary>
        /// Encodes the interval as at least eight uppercase hex digits. 1000 becomes
        /// SETMQTTPI000003E8, or SETMQTTB0PI000003E8 for client 0 in dual-broker mode. A negative
        /// int is written in two's complement, so -1 becomes FFFFFFFF.
        /// </summary>
        public bool SetPublishInterval(int clientIdx, int interval)
        {
            var valStr = "SETMQTTPI";
            if (isSupportDualBroker)
            {
                valStr = $"SETMQTTB{clientIdx}PI";
            }

            return SettingMqtt($"{valStr}{interval:X08}");
        }

        /// <summary>
        /// The flag is sent as the two-character payload 01 or 00, the same two forms that
        /// GetAdamMqttEnable accepts when reading it back.
        /// </summary>
        public bool SetAdamMqttEnable(int clientIdx, bool enable)
        {
            var val = "SETMQTTEN";
            if (isSupportDualBroker)
            {
                val = $"SETMQTTB{clientIdx}EN";
            }

            return SettingMqtt(val + (enable ? "01" : "00"));
        }

        /// <summary>
        /// Keep-alive is written with at least four hex digits, so 60 becomes 003C. The width is
        /// only a minimum: a value above 0xFFFF, such as 70000, produces the five digits 11170.
        /// </summary>
        public bool SetKeepAliveTime(int clientIdx, int keepAliveTime)
        {
            var valStr = "SETMQTTHB";
            if (isSupportDualBroker)
            {
                valStr = $"SETMQTTB{clientIdx}HB";
            }
            return SettingMqtt($"{valStr}{keepAliveTime:X4}");
        }

        /// <summary>
        /// Written as eight hex digits. GetPublishDeadband returns the stored value as the raw
        /// reply string, so callers parse it themselves.
        /// </summary>
        public bool SetPublishDeadband(int clientIdx, int deadband)
        {
            var valStr = "SETMQTTDB";
            if (isSupportDualBroker)
            {
                valStr = $"SETMQTTB{clientIdx}DB";
            }
            return SettingMqtt($"{valStr}{deadband:X8}");
        }

        /// <summary>
        /// Uses the same eight-hex-digit encoding as SetPublishDeadband but under the USERDB code.
        /// GetUserDeadband reads the value back as a raw string.
        /// </summary>
        public bool SetUserDeadband(int clientIdx, int userDeadband)
        {
            var valStr = "SETMQTTUSERDB";
            if (isSupportDualBroker)
            {
                valStr = $"SETMQTTB{clientIdx}USERDB";
            }
            return SettingMqtt($"{valStr}{userDeadband:X8}");
        }

        /// <summary>
        /// Channel data takes at least two hex digits, so 10 is sent as 0A. A value above 0xFF
        /// widens the field past two characters.
        /// </summary>
        public bool SetChannelData(int clientIdx, int channelData)
        {
            var valStr = "SETMQTTCHDATA";
            if (isSupportDualBroker)
            {
                valStr = $"SETMQTTB{clientIdx}CHDATA";
            }
            return SettingMqtt($"{valStr}{channelData:X2}");
        }

        /// <summary>
        /// Writes four hex digits under the PD code, whereas SetPublishDeadband writes eight under
        /// DB. The two methods address different device fields.
        /// </summary>
        public bool SetPublishDeadbandShort(int clientIdx, int deadband)
        {
            var valStr = "SETMQTTPD";
            if (isSupportDualBroker)
            {
                valStr = $"SETMQTTB{clientIdx}PD";
            }
            return SettingMqtt($"{valStr}{deadband:X4}");
        }

        /// <summary>
        /// Sent as 01 or 00. GetPublishRetain returns the stored value unparsed.
        /// </summary>
        public bool SetPublishRetain(int clientIdx, bool retain)
        {
            var valStr = "SETMQTTPR";
            if (isSupportDualBroker)
            {
                valStr = $"SETMQTTB{clientIdx}PR";
            }
            return SettingMqtt(valStr + (retain ? "01" : "00"));
        }

        /// <summary>
        /// QoS is written as two hex digits, so 1 becomes 01. SetSubscribeQosSingleChar sends the
        /// subscribe command with a one-digit variant instead.
        /// </summary>
        public bool SetPublishQos(int clientIdx, int qos)
        {
            var valStr = "SETMQTTPQ";
            if (isSupportDualBroker)
            {
                valStr = $"SETMQTTB{clientIdx}PQ";
            }
            return SettingMqtt($"{valStr}{qos:X02}");
        }

        public bool SetSubscribeQos(int clientIdx, int qos)
        {
            var valStr = "SETMQTTSQ";
            if (isSupportDualBroker)
            {
                valStr = $"SETMQTTB{clientIdx}SQ";
            }
            return SettingMqtt($"{valStr}{qos:X02}");
        }

        /// <summary>
        /// The domain name is appended verbatim, with no length prefix or escaping. An empty string
        /// sends only the bare field code.
        /// </summary>
        public bool SetDomainName(int clientIdx, string domainName)
        {
            var valStr = "SETMQTTAD";
            if (isSupportDualBroker)
            {
                valStr = $"SETMQTTB{clientIdx}AD";
            }
            return SettingMqtt(valStr + domainName);
        }

        /// <summary>
        /// Unlike SetPublishRetain, this takes an int written as two hex digits, so any value can
        /// be sent, not just 0 or 1.
        /// </summary>
        public bool SetWillRetain(int clientIdx, int retain)
        {
            var valStr = "SETMQTTWR";
            if (isSupportDualBroker)
            {
                valStr = $"SETMQTTB{clientIdx}WR";
            }
            return SettingMqtt($"{valStr}{retain:X02}");
        }

        /// <summary>
        /// The user name is appended verbatim after the field code. An empty string sends only the
        /// code.
        /// </summary>
        public bool SetUserName(int clientIdx, string userName)
        {
            var valStr = "SETMQTTUN";
            if (isSupportDualBroker)
            {
                valStr = $"SETMQTTB{clientIdx}UN";
            }
            return SettingMqtt(valStr + userName);
        }

        /// <summary>
        /// Appended verbatim in the same way as the user name. GetPassword reads the value back as
        /// the raw reply payload.
        /// </summary>
        public bool SetPassword(int clientIdx, string password)
        {
            var valStr = "SETMQTTPW";
            if (isSupportDualBroker)
            {
                valStr = $"SETMQTTB{clientIdx}PW";
            }
            return SettingMqtt(valStr + password);
        }

        /// <summary>
        /// Boolean flag sent as 01 or 00. GetTlsEnable accepts only those two payloads when reading
        /// it back.
        /// </summary>
        public bool SetTlsEnable(int clientIdx, bool enable)
        {
            var valStr = "SETMQTTTLS";
            if (isSupportDualBroker)
            {
                valStr = $"SETMQTTB{clientIdx}TLS";
            }
            return SettingMqtt(valStr + (enable ? "01" : "00"));
        }

        /// <summary>
        /// Takes an int written as two hex digits rather than a bool. GetCertificateEnable reads
        /// the value back as a bool, from a payload of 01 or 00.
        /// </summary>
        public bool SetCertificateEnable(int clientIdx, int enable)
        {
            var valStr = "SETMQTTCER";
            if (isSupportDualBroker)
            {
                valStr = $"SETMQTTB{clientIdx}CER";
            }
            return SettingMqtt($"{valStr}{enable:X02}");
        }

        /// <summary>
        /// Same int-to-two-hex-digit encoding as SetCertificateEnable. GetVerifyDate reads it back
        /// as a bool, from 01 or 00.
        /// </summary>
        public bool SetVerifyDate(int clientIdx, int enable)
        {
            var valStr = "SETMQTTVD";
            if (isSupportDualBroker)
            {
                valStr = $"SETMQTTB{clientIdx}VD";
            }
            return SettingMqtt($"{valStr}{enable:X02}");
        }

        public bool SetPublishValueMode(int clientIdx, int valueMode)
        {
            var valStr = "SETMQTTPV";
            if (isSupportDualBroker)
            {
                valStr = $"SETMQTTB{clientIdx}PV";
            }
            return SettingMqtt($"{valStr}{valueMode:X02}");
        }

        /// <summary>
        /// Never takes a client index, so the same command is sent in single- and dual-broker mode.
        /// The bool is turned into 1 or 0 and formatted as two hex digits, giving 01 or 00.
        /// </summary>
        public bool SetMqttTimeStampWoRTC(bool enable)
        {
            var valStr = "SETMQTTMSGTS";
            return SettingMqtt($"{valStr}{(enable ? 1 : 0):X02}");
        }

        /// <summary>
        /// The watchdog level is written as at least two hex digits. GetWdtLevel returns it as a
        /// raw string.
        /// </summary>
        public bool SetWdtLevel(int clientIdx, int wdtLevel)
        {
            var valStr = "SETMQTTWDT";
            if (isSupportDualBroker)
            {
                valStr = $"SETMQTTB{clientIdx}WDT";
            }
            return SettingMqtt($"{valStr}{wdtLevel:X02}");
        }

        /// <summary>
        /// Returns the raw payload without any hex parsing, unlike GetPublishInterval.
        /// </summary>
        public bool GetPublishDeadband(int clientIdx, out string deadband)
        {
            var valStr = "GETMQTTDB";
            if (isSupportDualBroker)
            {
                valStr = $"GETMQTTB{clientIdx}DB";
            }
            return QueryMqtt(valStr, out deadband);
        }

        /// <summary>
        /// Always sends the unindexed GETMQTTPIDIS, even in dual-broker mode, and returns the raw
        /// payload. GetIntervalSupportDisable is the per-client variant that turns the reply into a
        /// bool.
        /// </summary>
        public bool GetPublishIntervalSupportDisable(out string supportDisable)
        {
            return QueryMqtt("GETMQTTPIDIS", out supportDisable);
        }

        public bool GetUserDeadband(int clientIdx, out string userDeadband)
        {
            var valStr = "GETMQTTUSERDB";
            if (isSupportDualBroker)
            {
                valStr = $"GETMQTTB{clientIdx}USERDB";
            }
            return QueryMqtt(valStr, out userDeadband);
        }

        public bool GetChannelData(int clientIdx, out string channelData)
        {
            var valStr = "GETMQTTCHDATA";
            if (isSupportDualBroker)
            {
                valStr = $"GETMQTTB{clientIdx}CHDATA";
            }
            return QueryMqtt(valStr, out channelData);
        }

        public bool GetPublishDeadbandShort(int clientIdx, out string deadband)
        {
            var valStr = "GETMQTTPD";
            if (isSupportDualBroker)
            {
                valStr = $"GETMQTTB{clientIdx}PD";
            }
            return QueryMqtt(valStr, out deadband);
        }

        public bool GetPublishRetain(int clientIdx, out string retain)
        {
            var valStr = "GETMQTTPR";
            if (isSupportDualBroker)
            {
                valStr = $"GETMQTTB{clientIdx}PR";
            }
            return QueryMqtt(valStr, out retain);
        }

        /// <summary>
        /// Accepts only the payloads 01 and 00. Any other payload from a successful query,
        /// including an empty one or a single 1, returns false with enabled false, exactly as a
        /// failed transaction does.
        /// </summary>
        public bool GetAdamMqttEnable(int clientIdx, out bool enabled)
        {
            var valStr = "GETMQTTEN";
            if (isSupportDualBroker)
            {
                valStr = $"GETMQTTB{clientIdx}EN";
            }
            if (QueryMqtt(valStr, out var enabledStr))
            {
                if (enabledStr == "01")
                {
                    enabled = true;
                    return true;
                }
                else if (enabledStr == "00")
                {
                    enabled = false;
                    return true;
                }
            }

            enabled = false;
            return false;
        }

        public bool GetMode(int clientIdx, out string mode)
        {
            var valStr = "GETMQTTMD";
            if (isSupportDualBroker)
            {
                valStr = $"GETMQTTB{clientIdx}MD";
            }
            return QueryMqtt(valStr, out mode);
        }

        /// <summary>
        /// Parses the payload as hex, matching SetScanTime's eight-hex-digit encoding, so 0000000A
        /// reads back as 10. On any failure scanTime is 0.
        /// </summary>
        public bool GetScanTime(int clientIdx, out uint scanTime)
        {
            var valStr = "GETMQTTST";
            if (isSupportDualBroker)
            {
                valStr = $"GETMQTTB{clientIdx}ST";
            }

            if (QueryMqtt(valStr, out var scanTimeStr))
            {
                if (uint.TryParse(scanTimeStr, System.Globalization.NumberStyles.HexNumber, null, out scanTime))
                {
                    return true;
                }
            }
            scanTime = 0;
            return false;
        }

        /// <summary>
        /// Unlike the hex parsers above, this uses int.TryParse with default decimal parsing. A
        /// payload of 01 gives 1, but a hex digit such as A makes the call return false with qos 0.
        /// </summary>
        public bool GetPublishQos(int clientIdx, out int qos)
        {
            var valStr = "GETMQTTPQ";
            if (isSupportDualBroker)
            {
                valStr = $"GETMQTTB{clientIdx}PQ";
            }

            if (QueryMqtt(valStr, out var dataStr))
            {
                if (int.TryParse(dataStr, out qos))
                {
                    return true;
                }
            }
            qos = 0;
            return false;
        }

        /// <summary>
        /// Uses the same decimal parse and failure handling as GetPublishQos, under the SQ code.
        /// </summary>
        public bool GetSubscribeQos(int clientIdx, out int qos)
        {
            var valStr = "GETMQTTSQ";
            if (isSupportDualBroker)
            {
                valStr = $"GETMQTTB{clientIdx}SQ";
            }
            if (QueryMqtt(valStr, out var dataStr))
            {
                if (int.TryParse(dataStr, out qos))
                {
                    return true;
                }
            }
            qos = 0;
            return false;
        }

        public bool GetWillRetain(int clientIdx, out string retain)
        {
            var valStr = "GETMQTTWR";
            if (isSupportDualBroker)
            {
                valStr = $"GETMQTTB{clientIdx}WR";
            }
            return QueryMqtt(valStr, out retain);
        }

        public bool GetUserName(int clientIdx, out string userName)
        {
            var valStr = "GETMQTTUN";
            if (isSupportDualBroker)
            {
                valStr = $"GETMQTTB{clientIdx}UN";
            }
            return QueryMqtt(valStr, out userName);
        }

        public bool GetPassword(int clientIdx, out string password)
        {
            var valStr = "GETMQTTPW";
            if (isSupportDualBroker)
            {
                valStr = $"GETMQTTB{clientIdx}PW";
            }
            return QueryMqtt(valStr, out password);
        }

        /// <summary>
        /// Returns the connection status as the raw reply payload, with no interpretation.
        /// </summary>
        public bool GetConnectStatus(int clientIdx,out string status)
        {
            var valStr = "GETMQTTCS";
            if (isSupportDualBroker)
            {
                valStr = $"GETMQTTB{clientIdx}CS";
            }
            return QueryMqtt(valStr, out status);
        }

        /// <summary>
        /// Strict boolean read: only 01 or 00 counts as success.
        /// </summary>
        public bool GetTlsEnable(int clientIdx, out bool enabled)
        {
            var valStr = "GETMQTTTLS";
            if (isSupportDualBroker)
            {
                valStr = $"GETMQTTB{clientIdx}TLS";
            }
            if (QueryMqtt(valStr, out var enabledStr))
            {
                if (enabledStr == "01")
                {
                    enabled = true;
                    return true;
                }
                else if (enabledStr == "00")
                {
                    enabled = false;
                    return true;
                }
            }

            enabled = false;
            return false;
        }

        public bool GetCertificateEnable(int clientIdx, out bool enabled)
        {
            var valStr = "GETMQTTCER";
            if (isSupportDualBroker)
            {
                valStr = $"GETMQTTB{clientIdx}CER";
            }
            if (QueryMqtt(valStr, out var enabledStr))
            {
                if (enabledStr == "01")
                {
                    enabled = true;
                    return true;
                }
                else if (enabledStr == "00")
                {
                    enabled = false;
                    return true;
                }
            }

            enabled = false;
            return false;
        }

        public bool GetVerifyDate(int clientIdx, out bool enabled)
        {
            var valStr = "GETMQTTVD";
            if (isSupportDualBroker)
            {
                valStr = $"GETMQTTB{clientIdx}VD";
            }
            if (QueryMqtt(valStr, out var enabledStr))
            {
                if (enabledStr == "01")
                {
                    enabled = true;
                    return true;
                }
                else if (enabledStr == "00")
                {
                    enabled = false;
                    return true;
                }
            }

            enabled = false;
            return false;
        }

        public bool GetWdtLevel(int clientIdx, out string wdtLevel)
        {
            var valStr = "GETMQTTWDT";
            if (isSupportDualBroker)
            {
                valStr = $"GETMQTTB{clientIdx}WDT";
            }
            return QueryMqtt(valStr, out wdtLevel);
        }

        public bool GetPublishValueMode(int clientIdx, out string valueMode)
        {
            var valStr = "GETMQTTPV";
            if (isSupportDualBroker)
            {
                valStr = $"GETMQTTB{clientIdx}PV";
            }
            return QueryMqtt(valStr, out valueMode);
        }

        /// <summary>
        /// Returns the counter as the raw payload string.
        /// </summary>
        public bool GetHeartCounter(int clientIdx, out string heartCounter)
        {
            var valStr = "GETMQTTCT";
            if (isSupportDualBroker)
            {
                valStr = $"GETMQTTB{clientIdx}CT";
            }
            return QueryMqtt(valStr, out heartCounter);
        }

        public bool GetDiagnosticEvent(int clientIdx, out string diagnosticEvent)
        {
            var valStr = "GETMQTTDE";
            if (isSupportDualBroker)
            {
                valStr = $"GETMQTTB{clientIdx}DE";
            }
            return QueryMqtt(valStr, out diagnosticEvent);
        }

        /// <summary>
        /// Sends the same GETMQTPCSEN command as GetPublishChannelSubscribeEnable. A payload of 01
        /// sets both outputs true, and 00 means supported but disabled. Any other payload, or a
        /// failed query, returns false with both outputs false.
        /// </summary>
        public bool GetPublishChannelSupportEnable(out bool isSupported,out bool enabled)
        {
            isSupported = false;
            if (QueryMqtt("GETMQTPCSEN", out var enabledStr))
            {
                if (enabledStr == "01")
                {
                    isSupported = true;
                    enabled = true;
                    return true;
                }
                else if (enabledStr == "00")
                {
                    isSupported = true;
                    enabled = false;
                    return true;
                }
                else
                {
                    isSupported = false;
                }
            }

            enabled = false;
            return false;
        }

        /// <summary>
        /// Channel amounts are returned as raw strings. Like the other channel-level commands
        /// further down, these never take a client index.
        /// </summary>
        public bool GetAiChannelAmount(out string aiChannelAmount)
        {
            return QueryMqtt("GETMQTTAICH", out aiChannelAmount);
        }

        public bool GetAoChannelAmount(out string aoChannelAmount)
        {
            return QueryMqtt("GETMQTTAOCH", out aoChannelAmount);
        }

        public bool GetDiChannelAmount(out string diChannelAmount)
        {
            return QueryMqtt("GETMQTTDICH", out diChannelAmount);
        }

        public bool GetDoChannelAmount(out string doChannelAmount)
        {
            return QueryMqtt("GETMQTTDOCH", out doChannelAmount);
        }

        public bool GetDataThreshold(out string threshold)
        {
            return QueryMqtt("GETMQTTTH", out threshold);
        }

        /// <summary>
        /// The threshold is written as at least two hex digits under TH, with no client index.
        /// </summary>
        public bool SetDataThreshold(int threshold)
        {
            return SettingMqtt($"SETMQTTTH{threshold:X02}");
        }

        public bool GetKeepAliveTime(int clientIdx, out string keepAliveTime)
        {
            var valStr = "GETMQTTHB";
            if (isSupportDualBroker)
            {
                valStr = $"GETMQTTB{clientIdx}HB";
            }
            return QueryMqtt(valStr, out keepAliveTime);
        }

        public bool GetIoTTimestampEnable(out string iotTimestamp)
        {
            return QueryMqtt("GETMQTTIOTS", out iotTimestamp);
        }

        /// <summary>
        /// No client index. The flag is sent as 01 or 00.
        /// </summary>
        public bool SetIoTTimestampEnable(bool enable)
        {
            return SettingMqtt($"SETMQTTIOTS{(enable ? "01" : "00")}");
        }

        public bool GetTlsSupportedCipherSuites(out string cipherSuites)
        {
            return QueryMqtt("GETTLSSUPCS", out cipherSuites);
        }

        /// <summary>
        /// Places the dual-broker index differently from the MQTT commands. The query appends B and
        /// the index after the base code, so client 1 gives GETWPMPENB1, while the setter inserts
        /// it before EN as SETWPMPB1EN. Only 01 and 00 are accepted as replies.
        /// </summary>
        public bool GetWisePaaSPmbEnable(int clientIdx, out bool enabled)
        {
            var valStr = "GETWPMPEN";
            if (isSupportDualBroker)
            {
                valStr = $"GETWPMPENB{clientIdx}";
            }

            if (QueryMqtt(valStr, out var enabledStr))
            {
                if (enabledStr == "01")
                {
                    enabled = true;
                    return true;
                }
                else if (enabledStr == "00")
                {
                    enabled = false;
                    return true;
                }
            }

            enabled = false;
            return false;
        }

        public bool SetWisePaaSPmbEnable(int clientIdx, bool enable)
        {
            var valStr = "SETWPMPEN";
            if (isSupportDualBroker)
            {
                valStr = $"SETWPMPB{clientIdx}EN";
            }

            return SettingMqtt($"{valStr}{(enable ? "01" : "00")}");
        }

        /// <summary>
        /// Follows the same split layout: GETAHENB1 for the query and SETAHB1EN for the setter in
        /// dual-broker mode. Only 01 or 00 is accepted back.
        /// </summary>
        public bool GetAzureHubEnable(int clientIdx, out bool enabled)
        {
            var valStr = "GETAHEN";
            if (isSupportDualBroker)
            {
                valStr = $"GETAHENB{clientIdx}";
            }

            if (QueryMqtt(valStr, out var enabledStr))
            {
                if (enabledStr == "01")
                {
                    enabled = true;
                    return true;
                }
                else if (enabledStr == "00")
                {
                    enabled = false;
                    return true;
                }
            }

            enabled = false;
            return false;
        }

        public bool SetAzureHubEnable(int clientIdx, bool enable)
        {
            var valStr = "SETAHEN";
            if (isSupportDualBroker)
            {
                valStr = $"SETAHB{clientIdx}EN";
            }

            return SettingMqtt($"{valStr}{(enable ? "01" : "00")}");
        }

        /// <summary>
        /// The connection-string commands take no client index and are sent the same way in both
        /// modes. The setter appends the text verbatim.
        /// </summary>
        public bool GetAzureHubConnectionString(out string connectionString)
        {
            return QueryMqtt("GETAHCS", out connectionString);
        }

        public bool SetAzureHubConnectionString(string connectionString)
        {
            return SettingMqtt($"SETAHCS{connectionString}");
        }

        /// <summary>
        /// More lenient than the other boolean getters: any successful reply counts as success.
        /// enabled is true only for 01, so 00, an empty payload or anything else reads as disabled
        /// and still returns true.
        /// </summary>
        public bool GetMqttBasicEnableTimeStampWoRTC(out bool enabled)
        {
            if (QueryMqtt("GETMQTTMSGTS", out var enabledStr))
            {
                enabled = enabledStr == "01";
                return true;
            }

            enabled = false;
            return false;
        }

        /// <summary>
        /// Strict read: only 01 or 00 is accepted, and anything else returns false with enabled
        /// false.
        /// </summary>
        public bool GetPublishChannelEnable(out bool enabled)
        {
            var cmd = "GETMQTPCEN";
            if (QueryMqtt(cmd, out var enabledStr))
            {
                if (enabledStr == "01")
                {
                    enabled = true;
                    return true;
                }
                else if (enabledStr == "00")
                {
                    enabled = false;
                    return true;
                }
            }
            enabled = false;
            return false;

        }

        /// <summary>
        /// From here on, the publish-channel getters send fixed, unindexed commands. The ones that
        /// take an index append it as at least two uppercase hex digits, so index 10 becomes 0A, as
        /// in GETMQTPCPMDI0A.
        /// </summary>
        public bool GetPublishChannelWdt(out string channelWdt) => QueryMqtt("GETMQTPCWT", out channelWdt);
        public bool GetPublishChannelWdtMask(out string channelWdtMask) => QueryMqtt("GETMQTPCWM", out channelWdtMask);
        public bool GetPublishChannelCommMask(out string channelCommMask) => QueryMqtt("GETMQTPCCM", out channelCommMask);
        public bool GetPublishChannelPublishTypeDI(out string publishType) => QueryMqtt("GETMQTPCPTD", out publishType);
        public bool GetPublishChannelPublishMaskDI(int index, out string publishMask) => QueryMqtt($"GETMQTPCPMDI{index:X02}", out publishMask);

        public bool GetPublishChannelPublishSubTypeDI(int index, out string publishSubType) =>
            QueryMqtt($"GETMQTPCPMSTDI{index:X02}", out publishSubType);

        public bool GetPublishChannelPublishMaskDO(int index, out string publishMask) => QueryMqtt($"GETMQTPCPMDO{index:X02}", out publishMask);

        public bool GetPublishChannelPublishSubTypeDO(int index, out string publishSubType) =>
            QueryMqtt($"GETMQTPCPMSTDO{index:X02}", out publishSubType);

        /// <summary>
        /// This overload sends GETMQTPCPMT with no index. The indexed overload below sends
        /// GETMQTPCPTT followed by the two-digit index, so the two overloads read different
        /// commands despite sharing a name.
        /// </summary>
        public bool GetPublishChannelPublishTypeT(out string publishType) => QueryMqtt("GETMQTPCPMT", out publishType);
        public bool GetPublishChannelPublishMaskAI(int index, out string publishMask) => QueryMqtt($"GETMQTPCPMAI{index:X02}", out publishMask);

        public bool GetPublishChannelPublishSubTypeAI(int index, out string publishSubType) =>
            QueryMqtt($"GETMQTPCPMSTAI{index:X02}", out publishSubType);

        public bool GetPublishChannelPublishTypeT(int index, out string publishType) => QueryMqtt($"GETMQTPCPTT{index:X02}", out publishType);
        
        public bool GetPublishChannelPublishAOMaskType(out string aoMaskType) => QueryMqtt("GETMQTPCPAOMT", out aoMaskType);
        public bool GetPublishChannelPublishMaskAO(int index, out string publishMask) => QueryMqtt($"GETMQTPCPMAO{index:X02}", out publishMask);

        public bool GetPublishChannelPublishSubTypeAO(int index, out string publishSubType) =>
            QueryMqtt($"GETMQTPCPMSTAO{index:X02}", out publishSubType);

        public bool GetPublishChannelPublishAOTypeT(int index, out string publishType) => QueryMqtt($"GETMQTPCPAOTT{index:X02}", out publishType);

        /// <summary>
        /// Same command as SetSubscribeQos but formatted with X01, which writes at least one hex
        /// digit. 1 becomes SETMQTTSQ1 instead of SETMQTTSQ01.
        /// </summary>
        public bool SetSubscribeQosSingleChar(int clientIdx, int qos)
        {
            var valStr = "SETMQTTSQ";
            if (isSupportDualBroker)
            {
                valStr = $"SETMQTTB{clientIdx}SQ";
            }

            return SettingMqtt($"{valStr}{qos:X01}");
        }

        /// <summary>
        /// Eight hex digits, so 10 becomes SETMQTTST0000000A, the form that GetScanTime parses
        /// back.
        /// </summary>
        public bool SetScanTime(int clientIdx, int scanTime)
        {
            var valStr = "SETMQTTST";
            if (isSupportDualBroker)
            {
                valStr = $"SETMQTTB{clientIdx}ST";
            }
            return SettingMqtt($"{valStr}{scanTime:X08}");
        }
        
        /// <summary>
        /// The mask string is appended as given. No format or length check is done here, so the
        /// caller must already have the text in its final form.
        /// </summary>
        public bool SetDiChannelMask(string channelMask)
        {
            var valStr = "SETMQTTDICH";
            return SettingMqtt($"{valStr}{channelMask}"); 
        }

        public bool SetDoChannelMask(string channelMask)
        {
            var valStr = "SETMQTTDOCH";
            return SettingMqtt($"{valStr}{channelMask}");
        }

        public bool SetAiChannelMask(string channelMask)
        {
            var valStr = "SETMQTTAICH";
            return SettingMqtt($"{valStr}{channelMask}");
        }

        public bool SetAoChannelMask(string channelMask)
        {
            var valStr = "SETMQTTAOCH";
            return SettingMqtt($"{valStr}{channelMask}");
        }

        /// <summary>
        /// Writes the value that GetPublishChannelEnable reads, as 01 or 00.
        /// </summary>
        public bool SetPublishChannelEnable(bool enabled)
        {
            var cmd = "SETMQTPCEN";
            return SettingMqtt($"{cmd}{(enabled ? "01" : "00")}");
        }

        /// <summary>
        /// Uses the SEN code that both GetPublishChannelSupportEnable and
        /// GetPublishChannelSubscribeEnable query.
        /// </summary>
        public bool SetPublishChannelSupportEnable(bool enabled)
        {
            var cmd = "SETMQTPCSEN";
            return SettingMqtt($"{cmd}{(enabled ? "01" : "00")}");
        }

        public bool SetPublishChannelWillTopic(string willTopic)
        {
            return SettingMqtt($"SETMQTPCWT{willTopic}");
        }

        public bool SetPublishChannelWillMessage(string willMessage)
        {
            return SettingMqtt($"SETMQTPCWM{willMessage}");
        }

        public bool SetPublishChannelConnectMessage(string connectMessage)
        {
            return SettingMqtt($"SETMQTPCCM{connectMessage}");
        }

        public bool SetPublishChannelPublishTopicName(string topicName)
        {
            return SettingMqtt($"SETMQTPCPTD{topicName}");
        }

        /// <summary>
        /// The index is formatted as two hex digits and the mask follows directly, so index 3 with
        /// mask FF sends SETMQTPCPMDI03FF.
        /// </summary>
        public bool SetPublishChannelPublishMaskDI(int index, string publishMask)
        {
            return SettingMqtt($"SETMQTPCPMDI{index:X02}{publishMask}");
        }

        public bool SetPublishChannelPublishStatusDI(int index, string publishStatus)
        {
            return SettingMqtt($"SETMQTPCPMSTDI{index:X02}{publishStatus}");
        }

        public bool SetPublishChannelPublishMaskDO(int index, string publishMask)
        {
            return SettingMqtt($"SETMQTPCPMDO{index:X02}{publishMask}");
        }

        public bool SetPublishChannelPublishStatusDO(int index, string publishStatus)
        {
            return SettingMqtt($"SETMQTPCPMSTDO{index:X02}{publishStatus}");
        }

        /// <summary>
        /// Not indexed. It sends SETMQTPCPMT, the code that the index-less
        /// GetPublishChannelPublishTypeT reads back.
        /// </summary>
        public bool SetPublishChannelTypeCodeMessageAI(string typeCodeMessage)
        {
            return SettingMqtt($"SETMQTPCPMT{typeCodeMessage}");
        }

        public bool SetPublishChannelPublishMaskAI(int index, string publishMask)
        {
            return SettingMqtt($"SETMQTPCPMAI{index:X02}{publishMask}");
        }

        public bool SetPublishChannelPublishStatusAI(int index, string publishStatus)
        {
            return SettingMqtt($"SETMQTPCPMSTAI{index:X02}{publishStatus}");
        }

        /// <summary>
        /// Indexed counterpart: SETMQTPCPTT plus a two-hex-digit index, matching the indexed
        /// GetPublishChannelPublishTypeT.
        /// </summary>
        public bool SetPublishChannelTopicTypeCodeAI(int index, string topicTypeCode)
        {
            return SettingMqtt($"SETMQTPCPTT{index:X02}{topicTypeCode}");
        }

        public bool SetPublishChannelTypeCodeMessageAO(string typeCodeMessage)
        {
            return SettingMqtt($"SETMQTPCPAOMT{typeCodeMessage}");
        }

        public bool SetPublishChannelPublishMaskAO(int index, string publishMask)
        {
            return SettingMqtt($"SETMQTPCPMAO{index:X02}{publishMask}");
        }

        public bool SetPublishChannelPublishStatusAO(int index, string publishStatus)
        {
            return SettingMqtt($"SETMQTPCPMSTAO{index:X02}{publishStatus}");
        }

        public bool SetPublishChannelTopicTypeCodeAO(int index, string topicTypeCode)
        {
            return SettingMqtt($"SETMQTPCPAOTT{index:X02}{topicTypeCode}");
        }
        /// <summary>
        /// Sends SETMQTPCSV with no payload. Like every other setter, it succeeds only on the exact
        /// &gt;01 acknowledgement.
        /// </summary>
        public bool SavePublishChannelSettings()
        {
            var cmd = "SETMQTPCSV";
            return SettingMqtt($"{cmd}");
        }


        /// <summary>
        /// Not indexed. The text is appended verbatim, and GetPublishChannelSubMConfig reads the
        /// same field back.
        /// </summary>
        public bool SetPublishChannelSubMConfigAI(string subMConfigAI)
        {
            return SettingMqtt($"SETMQTPCSMCFG{subMConfigAI}");
        }

        /// <summary>
        /// The index and the text follow SETMQTPCSTCFG directly. GetPublishChannelConfig reads the
        /// value back with the same two-hex-digit index.
        /// </summary>
        public bool SetPublishChannelSubTypeConfigAI(int index, string subTypeConfig)
        {
            return SettingMqtt($"SETMQTPCSTCFG{index:X02}{subTypeConfig}");
        }

        public bool SetPublishChannelSubMControlDO(string subMControl)
        {
            return SettingMqtt($"SETMQTPCSMCTL{subMControl}");
        }

        public bool SetPublishChannelSubTopicControlDO(int index, string subTopicControl)
        {
            return SettingMqtt($"SETMQTPCSTCTL{index:X02}{subTopicControl}");
        }

        public bool SetPublishChannelSubMAoControlMsg(string subMAoControl)
        {
            return SettingMqtt($"SETMQTPCSMAOCTL{subMAoControl}");
        }

        public bool SetPublishChannelSubMAoConfigMsg(string subMAoConfig)
        {
            return SettingMqtt($"SETMQTPCSMAOCFG{subMAoConfig}");
        }

        public bool SetPublishChannelSubTypeAoConfig(int index, string subTypeAoConfig)
        {
            return SettingMqtt($"SETMQTPCSTAOCFG{index:X02}{subTypeAoConfig}");
        }

        public bool SetPublishChannelSubTopicAoControl(int index, string subTopicAoControl)
        {
            return SettingMqtt($"SETMQTPCSTAOCTL{index:X02}{subTopicAoControl}");
        }

        /// <summary>
        /// Sends the same command as GetPublishChannelSupportEnable but reports only enabled. The
        /// result is true for 01 or 00 and false for anything else.
        /// </summary>
        public bool GetPublishChannelSubscribeEnable(out bool enabled)
        {
            var cmd = "GETMQTPCSEN";
            if (QueryMqtt(cmd, out var enabledStr))
            {
                if (enabledStr == "01")
                {
                    enabled = true;
                    return true;
                }
                else if (enabledStr == "00")
                {
                    enabled = false;
                    return true;
                }
            }
            enabled = false;
            return false;
        }

        /// <summary>
        /// These three setters take no client index and append their text verbatim after the field
        /// code.
        /// </summary>
        public bool SetAzureHubAddress(string address) => SettingMqtt($"SETAHAD{address}");
        public bool SetAzureHubPassword(string password) => SettingMqtt($"SETAHPW{password}");
        public bool SetAzureHubDeviceId(string deviceId) => SettingMqtt($"SETAHID{deviceId}");

        /// <summary>
        /// The indexed sub-topic getters use the same two-hex-digit index as their setters, so
        /// index 1 sends GETMQTPCSTCTL01.
        /// </summary>
        public bool GetPublishChannelControlStatus(int index, out string controlStatus) => QueryMqtt($"GETMQTPCSTCTL{index:X02}", out controlStatus);

        public bool GetPublishChannelConfig(int index, out string config) => QueryMqtt($"GETMQTPCSTCFG{index:X02}", out config);

        public bool GetPublishChannelAoConfig(int index, out string aoConfig) => QueryMqtt($"GETMQTPCSTAOCFG{index:X02}", out aoConfig);

        public bool GetPublishChannelAoControl(int index, out string aoControl) => QueryMqtt($"GETMQTPCSTAOCTL{index:X02}", out aoControl);

        public bool GetPublishChannelSubMConfig(out string subMConfig) => QueryMqtt("GETMQTPCSMCFG", out subMConfig);

        public bool GetPublishChannelSubMAoConfig(out string subMAoConfig) => QueryMqtt("GETMQTPCSMAOCFG", out subMAoConfig);

        public bool GetPublishChannelSubMAoControl(out string subMAoControl) => QueryMqtt("GETMQTPCSMAOCTL", out subMAoControl);

        public bool GetPublishChannelSubMControl(out string subMControl) => QueryMqtt("GETMQTPCSMCTL", out subMControl);

        /// <summary>
        /// Sends the framed command through AdamTransaction. The reply is accepted only if the
        /// transaction succeeds, the reply has at least two characters and the first of them is !.
        /// The payload is everything between that first character and the last one.
        /// </summary>
        private bool QueryMqtt(string szCommand, out string szData)
        {
            // Cleared first, so every failure path, and a two-character reply, hands back an empty
            // string rather than a stale value.
            szData = "";
            string szTxStr = "%01" + szCommand + "\r";
            if (m_adamUDP.AdamTransaction(szTxStr, out var szRxStr))
            {
                // Guards the Substring calls below: an empty or one-character reply is treated as
                // a failure.
                if (szRxStr.Length >= 2)
                {
                    if (szRxStr.Substring(0, 1) == "!")
                    {
                        // Drops the leading ! and the final character, so a reply of !01 followed
                        // by a carriage return yields 01. A reply of exactly two characters
                        // returns true with an empty payload.
                        if (szRxStr.Length > 2)
                            szData = szRxStr.Substring(1, szRxStr.Length - 2);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Uses the same framing as QueryMqtt but succeeds only when the whole reply is exactly
        /// &gt;01 followed by a carriage return. Any other reply, even one with extra characters,
        /// returns false, and no payload is passed back.
        /// </summary>
        private bool SettingMqtt(string szCommand)
        {
            string szTxStr = "%01" + szCommand + "\r";
            if (m_adamUDP.AdamTransaction(szTxStr, out var szRxStr))
            {
                if (szRxStr == ">01\r")
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Groups the commands whose codes start with GETWMT and SETWMT. It has no socket of its
        /// own: every call goes through the delegates supplied by the enclosing instance, and none
        /// of its commands carry a client index.
        /// </summary>
        public class JalvaviaConfig
        {
            private readonly QueryMqttDelegate queryMqtt = null;
            private readonly SettingMqttDelegate settingMqtt = null;

            /// <summary>
            /// Internal, so only code in the same assembly can create it. Both delegates are stored
            /// without a null check and are called directly by every method.
            /// </summary>
            internal JalvaviaConfig(QueryMqttDelegate queryFunc, SettingMqttDelegate settingFunc)
            {
                queryMqtt = queryFunc;
                settingMqtt = settingFunc;
            }

            public bool GetDoorNumber(out string doorNumber)
            {
                return queryMqtt("GETWMTDR", out doorNumber);
            }

            public bool GetEquipmentId(out string equipmentId)
            {
                return queryMqtt("GETWMTEID", out equipmentId);
            }

            public bool GetFacilityNumber(out string facilityNumber)
            {
                return queryMqtt("GETWMTFAC", out facilityNumber);
            }

            /// <summary>
            /// Strict boolean read: 01 or 00 gives true, and any other payload or a failed query
            /// returns false with enabled false.
            /// </summary>
            public bool GetDoorNumberEnable(out bool enabled)
            {
                var cmd = "GETWMTDNEN";
                if (queryMqtt(cmd, out var enabledStr))
                {
                    if (enabledStr == "01")
                    {
                        enabled = true;
                        return true;
                    }
                    else if (enabledStr == "00")
                    {
                        enabled = false;
                        return true;
                    }
                }
                enabled = false;
                return false;
            }

            public bool GetSubCenter(out string subCenter)
            {
                return queryMqtt("GETWMTSC", out subCenter);
            }

            public bool GetEquipmentName(out string equipmentName)
            {
                return queryMqtt("GETWMTENM", out equipmentName);
            }

            public bool GetEquipmentCp(out string equipmentCp)
            {
                return queryMqtt("GETWMTCP", out equipmentCp);
            }

            public bool GetEquipmentArea(out string equipmentArea)
            {
                return queryMqtt("GETWMTAREA", out equipmentArea);
            }
         
            public bool GetEquipmentSubArea(out string equipmentSubArea)
            {
                return queryMqtt("GETWMTSUBA", out equipmentSubArea);
            }
            

            /// <summary>
            /// The facility number is written as at least four hex digits, so 300 becomes
            /// SETWMTFAC012C. GetFacilityNumber returns the reply as a raw string, so the caller
            /// must parse it.
            /// </summary>
            public bool SetFacilityNumber(int facilityNum)
            {
                return settingMqtt($"SETWMTFAC{facilityNum:X04}");
            }


            /// <summary>
            /// Same four-hex-digit encoding, so door 12 is sent as SETWMTDR000C.
            /// </summary>
            public bool SetDoorNumber(int doorNbr)
            {
                return settingMqtt($"SETWMTDR{doorNbr:X04}");
            }

            public bool SetDoorNumberEnable(bool enable)
            {
                return settingMqtt($"SETWMTDNEN{(enable ? "01" : "00")}");
            }

            /// <summary>
            /// The text setters from here down append their argument verbatim after the field code.
            /// An empty string sends only the code.
            /// </summary>
            public bool SetSubCenter(string subCenter)
            {
                return settingMqtt($"SETWMTSC{subCenter}");
            }

            public bool SetEquipmentId(string equipmentId)
            {
                return settingMqtt($"SETWMTEID{equipmentId}");
            }

            public bool SetEquipmentName(string equipmentName)
            {
                return settingMqtt($"SETWMTENM{equipmentName}");
            }

            public bool SetEquipmentCp(string equipmentCp)
            {
                return settingMqtt($"SETWMTCP{equipmentCp}");
            }

            public bool SetEquipmentArea(string equipmentArea)
            {
                return settingMqtt($"SETWMTAREA{equipmentArea}");
            }

            public bool SetEquipmentSubArea(string equipmentSubArea)
            {
                return settingMqtt($"SETWMTSUBA{equipmentSubArea}");
            }
        }
    }
}
