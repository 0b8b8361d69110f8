// Stand-in for the module communication library: the information a module reports on the
// configuration port (UDP 5048). Each SetX(buffer, offset) reads its field from a reply at the
// offset the caller gives; the offsets and sizes are listed in AdamSocket.Search.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Advantech.Adam
{
    public class AdamInformation
    {
        private List<byte[]> m_localIPs = new List<byte[]>();
        private WiseWirelessInformation m_wise = new WiseWirelessInformation();

        public byte[] DeviceID = new byte[2];
        public byte[] Mac = new byte[6];
        public byte[] NewMac;
        public byte[] IP = new byte[4];
        public byte[] Subnet = new byte[4];
        public byte[] Gateway = new byte[4];
        public byte[] ClientIP = new byte[4];
        public byte[] FwVer = new byte[4];
        public byte[] HardwareType = new byte[2];
        public byte[] ModuleStatus = new byte[2];
        public string Password = string.Empty;
        public string PasswordCache = string.Empty;
        public int PasswordMaxLength;
        public string DeviceName = string.Empty;
        public string Description = string.Empty;
        public int EthernetMode;
        public int HostIdleTime;
        public int HostIdleTimeMsPart;
        public int AdamNetPacketSize;
        public int PortNumber;
        public int NetConfigProtocol;

        // Fields that are set from replies and sent back in setup packets.
        internal int Databits, Parity, Stopbits, FlowControl, Baudrate, FrameTimeout;
        internal byte[] HeaderReserved = new byte[4];
        internal byte[] InitSSID = new byte[0], SSID = new byte[0];
        internal int InitSSIDLength, SSIDLength;
        public int WirelessRegionFlag, WirelessRegion, WirelessModeFlag, WirelessMode, WirelessChannel, BasicRate;
        internal int WEP, WEPKeyIndex;
        internal byte[] WEPKey64 = new byte[8], WEPKey64_2 = new byte[8], WEPKey64_3 = new byte[8], WEPKey64_4 = new byte[8];

        /// <summary>The family, from the first device ID byte (0x50 5000/TCP, 0x60-0x63 6000, 0x05 500).</summary>
        public AdamType Type
        {
            get
            {
                if (DeviceID[0] == 0x50) return AdamType.Adam5000Tcp;
                if (DeviceID[0] >= 0x60 && DeviceID[0] <= 0x63) return AdamType.ADAM6000;
                if (DeviceID[0] == 0x05) return AdamType.ADAM500;
                return AdamType.None;
            }
        }
        public bool HostIdle { get { return HostIdleTime > 0; } }
        public bool SupportWebHttp { get; private set; }
        public bool SupportHostIdleTimeMs { get; private set; }
        public WiseWirelessInformation WiseWirelessInformation { get { return m_wise; } }

        internal static int Word(byte[] buf, int offset)
        {
            return (buf[offset] << 8) | buf[offset + 1];
        }

        internal static int DWord(byte[] buf, int offset)
        {
            return (buf[offset] << 24) | (buf[offset + 1] << 16) | (buf[offset + 2] << 8) | buf[offset + 3];
        }

        internal static byte[] Bytes(byte[] buf, int offset, int length)
        {
            byte[] r = new byte[Math.Max(0, length)];
            Array.Copy(buf, offset, r, 0, r.Length);
            return r;
        }

        internal static string Text(byte[] buf, int offset, int length)
        {
            string s = Encoding.ASCII.GetString(buf, offset, Math.Max(0, length));
            int i = s.IndexOf('\0');
            return i >= 0 ? s.Substring(0, i) : s;
        }

        public void AddLocalIP(byte[] ip)
        {
            if (!ContainsLocalIP(ip))
                m_localIPs.Add((byte[])ip.Clone());
        }

        public bool ContainsLocalIP(byte[] ip)
        {
            foreach (byte[] b in m_localIPs)
                if (b.Length == ip.Length && BitConverter.ToString(b) == BitConverter.ToString(ip))
                    return true;
            return false;
        }

        /// <summary>Copies this information into target (a new object when target is null); the copy shares no array with this one.</summary>
        public void CopyTo(ref AdamInformation target)
        {
            if (target == null)
                target = new AdamInformation();
            foreach (System.Reflection.FieldInfo field in typeof(AdamInformation).GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
            {
                object value = field.GetValue(this);
                if (value is byte[])
                    value = ((byte[])value).Clone();
                field.SetValue(target, value);
            }
            target.m_localIPs = new List<byte[]>(m_localIPs);
            target.m_wise = (WiseWirelessInformation)m_wise.Clone();
        }

        public void SetDeviceID(byte[] buf, int offset) { DeviceID = Bytes(buf, offset, 2); }
        /// <summary>MAC field of 8 bytes: 00 m0 m1 m2 00 m3 m4 m5.</summary>
        public void SetMac(byte[] buf, int offset)
        {
            Mac = new byte[] { buf[offset + 1], buf[offset + 2], buf[offset + 3], buf[offset + 5], buf[offset + 6], buf[offset + 7] };
        }
        public void SetPassword(byte[] buf, int offset) { Password = Text(buf, offset, 8); }
        public void SetPasswordMaxLength(byte[] buf, int offset) { PasswordMaxLength = Word(buf, offset); }
        public void SetPasswordEx(byte[] buf, int offset, int length) { Password = Text(buf, offset, length); }
        public void SetAdamNetPacketSize(byte[] buf, int offset) { AdamNetPacketSize = Word(buf, offset); }
        public void SetFwVer(byte[] buf, int offset) { FwVer = Bytes(buf, offset, 4); }
        public void SetHardwareType(byte[] buf, int offset) { HardwareType = Bytes(buf, offset, 2); }
        public void SetEthernetMode(byte[] buf, int offset) { EthernetMode = buf[offset]; }
        public void SetModuleStatus(byte[] buf, int offset) { ModuleStatus = Bytes(buf, offset, 2); }
        /// <summary>The host idle time in seconds: a word, 0 when the host idle check is off.</summary>
        public void SetHostIdle(byte[] buf, int offset) { HostIdleTime = Word(buf, offset); }
        public void SetHostIdleTime(byte[] buf, int offset) { HostIdleTime = Word(buf, offset); }
        public void SetHostIdleTimeMsPart(byte[] buf, int offset) { HostIdleTimeMsPart = Word(buf, offset); }
        public void SetHostIdleTimeSupportMs(bool support) { SupportHostIdleTimeMs = support; }
        /// <summary>Bit 0 of the byte: the module serves its web page over HTTP.</summary>
        public void SetWebHttp(byte[] buf, int offset) { SupportWebHttp = (buf[offset] & 0x01) != 0; }
        public void SetNetConfigProtocol(byte[] buf, int offset) { NetConfigProtocol = buf[offset]; }
        public void SetPortNumber(byte[] buf, int offset) { PortNumber = Word(buf, offset); }
        public void SetClientIP(byte[] buf, int offset) { ClientIP = Bytes(buf, offset, 4); }
        public void SetIP(byte[] buf, int offset) { IP = Bytes(buf, offset, 4); }
        public void SetSubnet(byte[] buf, int offset) { Subnet = Bytes(buf, offset, 4); }
        public void SetGateway(byte[] buf, int offset) { Gateway = Bytes(buf, offset, 4); }
        public void SetDeviceName(byte[] buf, int offset, int length) { DeviceName = Text(buf, offset, length); }
        public void SetDescription(byte[] buf, int offset, int length) { Description = Text(buf, offset, length); }

        public void SetDatabits(byte[] buf, int offset) { Databits = Word(buf, offset); }
        public void SetParity(byte[] buf, int offset) { Parity = Word(buf, offset); }
        public void SetStopbits(byte[] buf, int offset) { Stopbits = Word(buf, offset); }
        public void SetFlowControl(byte[] buf, int offset) { FlowControl = Word(buf, offset); }
        public void SetBaudrate(byte[] buf, int offset) { Baudrate = DWord(buf, offset); }
        public void SetFrameTimeout(byte[] buf, int offset) { FrameTimeout = DWord(buf, offset); }

        public void SetHeaderReserved(byte[] buf, int offset) { HeaderReserved = Bytes(buf, offset, 4); }
        public void SetInitSSIDLength(byte[] buf, int offset) { InitSSIDLength = buf[offset]; }
        public void SetInitSSID(byte[] buf, int offset, int length) { InitSSID = Bytes(buf, offset, length); }
        public void SetWirelessRegionFlag(byte[] buf, int offset) { WirelessRegionFlag = buf[offset]; }
        public void SetWirelessRegion(byte[] buf, int offset) { WirelessRegion = buf[offset]; }
        public void SetWirelessModeFlag(byte[] buf, int offset) { WirelessModeFlag = buf[offset]; }
        public void SetWirelessMode(byte[] buf, int offset) { WirelessMode = buf[offset]; }
        public void SetWirelessChannel(byte[] buf, int offset) { WirelessChannel = buf[offset]; }
        public void SetBasicRate(byte[] buf, int offset) { BasicRate = buf[offset]; }
        public void SetSSIDLength(byte[] buf, int offset) { SSIDLength = buf[offset]; }
        public void SetSSID(byte[] buf, int offset, int length) { SSID = Bytes(buf, offset, length); }
        public void SetWEP(byte[] buf, int offset) { WEP = buf[offset]; }
        public void SetWEPKeyIndex(byte[] buf, int offset) { WEPKeyIndex = buf[offset]; }
        public void SetWEPKey64(byte[] buf, int offset) { WEPKey64 = Bytes(buf, offset, 8); }
        public void SetWEPKey64_2(byte[] buf, int offset) { WEPKey64_2 = Bytes(buf, offset, 8); }
        public void SetWEPKey64_3(byte[] buf, int offset) { WEPKey64_3 = Bytes(buf, offset, 8); }
        public void SetWEPKey64_4(byte[] buf, int offset) { WEPKey64_4 = Bytes(buf, offset, 8); }
    }

    /// <summary>Wireless settings of a wireless module (reply to query 65).</summary>
    public class WiseWirelessInformation
    {
        internal int InfrastructureModeSSIDLength, InfrastructureModeSecurityType, InfrastructureModeSecurityKeyLength;
        public byte[] InfrastructureModeSSID = new byte[0], InfrastructureModeSecurityKey = new byte[0];
        internal byte[] InfrastructureModeIP = new byte[4], InfrastructureModeSubnet = new byte[4], InfrastructureModeGateway = new byte[4], InfrastructureModeDNS = new byte[4];
        internal int ApModeSSIDHiddenFlag, ApModeSSIDLength, ApModeSecurityType, ApModeSecurityKeyLength;
        public byte[] ApModeSSID = new byte[0], ApModeSecurityKey = new byte[0];
        internal byte[] ApModeIP = new byte[4], ApModeSubnet = new byte[4], ApModeGateway = new byte[4];

        internal object Clone() { return MemberwiseClone(); }

        public void SetInfrastructureModeSSIDLength(byte[] buf, int offset) { InfrastructureModeSSIDLength = buf[offset]; }
        public void SetInfrastructureModeSSID(byte[] buf, int offset, int length) { InfrastructureModeSSID = AdamInformation.Bytes(buf, offset, length); }
        public void SetInfrastructureModeSecurityType(byte[] buf, int offset) { InfrastructureModeSecurityType = buf[offset]; }
        public void SetInfrastructureModeSecurityKeyLength(byte[] buf, int offset) { InfrastructureModeSecurityKeyLength = buf[offset]; }
        public void SetInfrastructureModeSecurityKey(byte[] buf, int offset, int length) { InfrastructureModeSecurityKey = AdamInformation.Bytes(buf, offset, length); }
        public void SetInfrastructureModeIP(byte[] buf, int offset) { InfrastructureModeIP = AdamInformation.Bytes(buf, offset, 4); }
        public void SetInfrastructureModeSubnet(byte[] buf, int offset) { InfrastructureModeSubnet = AdamInformation.Bytes(buf, offset, 4); }
        public void SetInfrastructureModeGateway(byte[] buf, int offset) { InfrastructureModeGateway = AdamInformation.Bytes(buf, offset, 4); }
        public void SetInfrastructureModeDNS(byte[] buf, int offset) { InfrastructureModeDNS = AdamInformation.Bytes(buf, offset, 4); }
        public void SetApModeSSIDHiddenFlag(byte[] buf, int offset) { ApModeSSIDHiddenFlag = buf[offset]; }
        public void SetApModeSSIDLength(byte[] buf, int offset) { ApModeSSIDLength = buf[offset]; }
        public void SetApModeSSID(byte[] buf, int offset, int length) { ApModeSSID = AdamInformation.Bytes(buf, offset, length); }
        public void SetApModeSecurityType(byte[] buf, int offset) { ApModeSecurityType = buf[offset]; }
        public void SetApModeSecurityKeyLength(byte[] buf, int offset) { ApModeSecurityKeyLength = buf[offset]; }
        public void SetApModeSecurityKey(byte[] buf, int offset, int length) { ApModeSecurityKey = AdamInformation.Bytes(buf, offset, length); }
        public void SetApModeIP(byte[] buf, int offset) { ApModeIP = AdamInformation.Bytes(buf, offset, 4); }
        public void SetApModeSubnet(byte[] buf, int offset) { ApModeSubnet = AdamInformation.Bytes(buf, offset, 4); }
        public void SetApModeGateway(byte[] buf, int offset) { ApModeGateway = AdamInformation.Bytes(buf, offset, 4); }
    }

    /// <summary>Orders AdamInformation objects by MAC address, byte by byte.</summary>
    public class AdamMacComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            byte[] a = ((AdamInformation)x).Mac, b = ((AdamInformation)y).Mac;
            for (int i = 0; i < 6; i++)
                if (a[i] != b[i])
                    return a[i].CompareTo(b[i]);
            return 0;
        }
    }
}
