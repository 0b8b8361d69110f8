// Stand-in for the module communication library: search and setup on the configuration port.
//
// Configuration port: UDP 5048. Requests go to 255.255.255.255:5048 (GetAdamDeviceList: to the
// module's IP) and a module answers to the sender's address and port. Every packet starts with
// a 56-byte header (the same layout the program's own search, FormUDPSearch, and the secure mode
// code, SecureModeApi, use):
//    0-3   'M' 'A' 'D' 'A'          7  0x83            8-9  protocol version (01 00; a reply of
//                                                            01 01 or more carries 280-...)
//   10-11  request 0x50 0x00; reply: device ID, series and model in BCD (0x60 0x50 = 6050,
//          0x63 0x50 = 6350, 0x50 0x00 = 5000/TCP, 0x05 = 500 series)
//   12-19  MAC as 00 m0 m1 m2 00 m3 m4 m5 (request: all zero = every module; setup: the target)
//   20-27  password, ASCII, zero padded (setup: the module's password)
//   50     message id (setup)
//   52     0x00 in a request, 0x80 in a reply (0x81: a reply relayed for a remote module)
//   53     command = AdamInfoType value: 16 (0x10) network, 0 module, 32 (0x20) serial, 48 (0x30)
//          frame timeout, 64 (0x40) wireless, 65 (0x41) wireless (WISE), 6 / 5 remote network /
//          module, 0xA0 general; setup commands 0xB0-0xBF (see Enums.cs)
//   54-55  packet size: the count of bytes from byte 54 on (>= 38 when 92-93 is there)
// A query is the header alone plus 4 zero bytes (60 bytes). Replies, offset: field
//   network (16/6), at least 92 bytes: 66 Ethernet mode (0 static, 1 DHCP, 2 auto IP),
//     74-75 host idle time s (0 = off), 76 bit 0 web page over HTTP (then 78-79 its port),
//     80-83 IP, 84-87 subnet mask, 88-91 gateway, 92-93 host idle ms part (IDs 0x60/0x62/0x63)
//   module (0/5), at least 88 bytes: 56-59 firmware version (minor, major, build), 60-61 hardware
//     type (61: 0x02 = wireless), 70-71 module status, 75 name length, 83 description length,
//     88- name then description; protocol >= 01 01: 280-281 password length, 282- password
//   serial (32), at least 104 bytes: 72-73 data bits, 74-75 parity, 76-77 stop bits, 78-79 flow
//     control, 92-95 baud rate
//   frame timeout (48), at least 96 bytes: 60-63 ms
//   wireless (64) and (65): as FormUDPSearch.GetAdamInformation reads them
// Words and double words are big-endian. A setup packet (SetAdamInformation) is the header with
// command 0xB0-0xBF and the fields of its group at the offsets of the matching reply:
//   network (IP, IPAddress, NetWork, Network, NetworkSetting, TimeoutValue): 96 bytes,
//     56-63 a new MAC in the 8-byte form when one is set (else zero), 66, 74-75, 80-91, 92-93
//   module (Module, NullPing): 88 bytes + name + description (75, 83, 88-)
//   others (Reset, RestartModule, Save, Update, ...): the 60-byte header alone.
// The module answers a setup with the 56-byte header (0x80, same command, MAC echoed at 12-19)
// and 4 result bytes at 56-59, all zero for success.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;

namespace Advantech.Adam
{
    public partial class AdamSocket
    {
        private const int ConfigPort = 5048;
        private static byte s_messageId;

        /// <summary>The IPv4 addresses of this computer's interfaces that are up (loopback only when there is no other).</summary>
        public static bool GetLocalNetwork(out string[] localIPs)
        {
            List<string> ips = new List<string>();
            List<string> loopback = new List<string>();
            try
            {
                foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (ni.OperationalStatus != OperationalStatus.Up && ni.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                        continue;
                    foreach (UnicastIPAddressInformation ua in ni.GetIPProperties().UnicastAddresses)
                    {
                        if (ua.Address.AddressFamily != AddressFamily.InterNetwork)
                            continue;
                        (IPAddress.IsLoopback(ua.Address) ? loopback : ips).Add(ua.Address.ToString());
                    }
                }
            }
            catch (Exception)
            {
            }
            if (ips.Count == 0)
                ips = loopback;
            localIPs = ips.ToArray();
            return localIPs.Length > 0;
        }

        private static byte[] Header(int size, byte command)
        {
            byte[] p = new byte[size];
            p[0] = (byte)'M';
            p[1] = (byte)'A';
            p[2] = (byte)'D';
            p[3] = (byte)'A';
            p[7] = 0x83;
            p[8] = 0x01;
            p[10] = 0x50;
            p[53] = command;
            p[54] = (byte)((size - 54) >> 8);
            p[55] = (byte)(size - 54);
            return p;
        }

        private static void PutMac(byte[] p, int offset, byte[] mac)
        {
            p[offset + 1] = mac[0];
            p[offset + 2] = mac[1];
            p[offset + 3] = mac[2];
            p[offset + 5] = mac[3];
            p[offset + 6] = mac[4];
            p[offset + 7] = mac[5];
        }

        /// <summary>The 60-byte query for one kind of information.</summary>
        public static byte[] BuildAdamInfoCommandData(AdamInfoType infoType)
        {
            return Header(60, (byte)infoType);
        }

        /// <summary>The setup packet for the module of the given information.</summary>
        public static byte[] BuildAdamSetupCommandPacket(AdamInfoType infoType, AdamInformation info, byte messageId)
        {
            byte[] p;
            switch (infoType)
            {
                case AdamInfoType.IP:
                case AdamInfoType.IPAddress:
                case AdamInfoType.NetWork:
                case AdamInfoType.NetworkSetting:
                case AdamInfoType.TimeoutValue:
                    p = Header(96, (byte)infoType);
                    if (info.NewMac != null)
                        PutMac(p, 56, info.NewMac);
                    p[66] = (byte)info.EthernetMode;
                    p[74] = (byte)(info.HostIdleTime >> 8);
                    p[75] = (byte)info.HostIdleTime;
                    Array.Copy(info.IP, 0, p, 80, 4);
                    Array.Copy(info.Subnet, 0, p, 84, 4);
                    Array.Copy(info.Gateway, 0, p, 88, 4);
                    p[92] = (byte)(info.HostIdleTimeMsPart >> 8);
                    p[93] = (byte)info.HostIdleTimeMsPart;
                    break;
                case AdamInfoType.Module:
                case AdamInfoType.NullPing:
                    byte[] name = Encoding.ASCII.GetBytes(info.DeviceName ?? string.Empty);
                    byte[] desc = Encoding.ASCII.GetBytes(info.Description ?? string.Empty);
                    p = Header(88 + name.Length + desc.Length, (byte)infoType);
                    p[75] = (byte)name.Length;
                    p[83] = (byte)desc.Length;
                    Array.Copy(name, 0, p, 88, name.Length);
                    Array.Copy(desc, 0, p, 88 + name.Length, desc.Length);
                    break;
                default:
                    p = Header(60, (byte)infoType);
                    break;
            }
            PutMac(p, 12, info.Mac);
            byte[] pw = Encoding.ASCII.GetBytes(info.Password ?? string.Empty);
            Array.Copy(pw, 0, p, 20, Math.Min(8, pw.Length));
            p[50] = messageId;
            return p;
        }

        private static Socket OpenConfigSocket(string localIP)
        {
            Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            s.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, 1);
            s.Bind(new IPEndPoint(string.IsNullOrEmpty(localIP) ? IPAddress.Any : IPAddress.Parse(localIP), 0));
            return s;
        }

        /// <summary>Sends the packet and hands each reply to the handler until it returns true or the time is up.</summary>
        private static bool Exchange(Socket s, byte[] packet, IPEndPoint to, int timeout, Func<byte[], int, IPEndPoint, bool> handle)
        {
            if (s.SendTo(packet, to) != packet.Length)
                return false;
            byte[] buf = new byte[2048];
            DateTime end = DateTime.Now.AddMilliseconds(timeout);
            while (DateTime.Now < end)
            {
                int left = (int)(end - DateTime.Now).TotalMilliseconds;
                if (left <= 0 || !s.Poll(Math.Min(left, 100) * 1000, SelectMode.SelectRead))
                    continue;
                EndPoint from = new IPEndPoint(IPAddress.Any, 0);
                int n = s.ReceiveFrom(buf, ref from);
                if (n >= 56 && handle(buf, n, (IPEndPoint)from))
                    return true;
            }
            return false;
        }

        private static bool IsReply(byte[] b, byte command)
        {
            return b[52] == 0x80 && b[53] == command;
        }

        /// <summary>Asks the module at the IP for its network and module information.</summary>
        public static bool GetAdamDeviceList(string ip, int timeout, out ArrayList adamList)
        {
            ArrayList list = new ArrayList();
            adamList = list;
            try
            {
                using (Socket s = OpenConfigSocket(null))
                {
                    IPEndPoint to = new IPEndPoint(IPAddress.Parse(ip), ConfigPort);
                    Exchange(s, BuildAdamInfoCommandData(AdamInfoType.WISE510), to, timeout, (b, n, from) =>
                    {
                        if (!IsReply(b, 0x10) || n < 92)
                            return false;
                        AdamInformation info = new AdamInformation();
                        info.SetDeviceID(b, 10);
                        info.SetMac(b, 12);
                        info.SetPassword(b, 20);
                        info.SetAdamNetPacketSize(b, 54);
                        info.SetEthernetMode(b, 66);
                        info.SetHostIdleTime(b, 74);
                        if (info.AdamNetPacketSize >= 38 && (b[10] == 0x60 || b[10] == 0x62 || b[10] == 0x63))
                        {
                            info.SetHostIdleTimeSupportMs(true);
                            info.SetHostIdleTimeMsPart(b, 92);
                        }
                        info.SetWebHttp(b, 76);
                        if (info.SupportWebHttp)
                        {
                            info.SetNetConfigProtocol(b, 76);
                            info.SetPortNumber(b, 78);
                            info.SetClientIP(from.Address.GetAddressBytes(), 0);
                        }
                        info.SetIP(b, 80);
                        info.SetSubnet(b, 84);
                        info.SetGateway(b, 88);
                        list.Add(info);
                        return true;
                    });
                    if (list.Count == 0)
                        return false;
                    AdamInformation found = (AdamInformation)list[0];
                    Exchange(s, BuildAdamInfoCommandData(AdamInfoType.AI08E), to, timeout, (b, n, from) =>
                    {
                        if (!IsReply(b, 0x00) || n < 88)
                            return false;
                        found.SetFwVer(b, 56);
                        found.SetHardwareType(b, 60);
                        found.SetModuleStatus(b, 70);
                        int nameLen = Math.Max(0, Math.Min(b[75], n - 88));
                        int descLen = Math.Max(0, Math.Min(b[83], n - 88 - nameLen));
                        found.SetDeviceName(b, 88, nameLen);
                        found.SetDescription(b, 88 + nameLen, descLen);
                        if (((b[8] << 8) | b[9]) >= 0x0101 && n >= 282)
                        {
                            found.SetPasswordMaxLength(b, 280);
                            if (282 + found.PasswordMaxLength <= n)
                                found.SetPasswordEx(b, 282, found.PasswordMaxLength);
                        }
                        return true;
                    });
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static bool SendSetup(byte[] packet, int timeout, byte[] mac, string localIP)
        {
            try
            {
                using (Socket s = OpenConfigSocket(localIP))
                {
                    return Exchange(s, packet, new IPEndPoint(IPAddress.Broadcast, ConfigPort), timeout, (b, n, from) =>
                        n >= 60 && b[52] == 0x80 && b[53] == packet[53]
                        && b[13] == mac[0] && b[14] == mac[1] && b[15] == mac[2] && b[17] == mac[3] && b[18] == mac[4] && b[19] == mac[5]
                        && b[56] == 0 && b[57] == 0 && b[58] == 0 && b[59] == 0);
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool SetAdamInformation(AdamInfoType infoType, int timeout, AdamInformation info)
        {
            return SetAdamInformation(infoType, timeout, info, null);
        }

        /// <summary>Sends the setup from the given local address and waits for the module's success answer.</summary>
        public static bool SetAdamInformation(AdamInfoType infoType, int timeout, AdamInformation info, string localIP)
        {
            return SendSetup(BuildAdamSetupCommandPacket(infoType, info, unchecked(++s_messageId)), timeout, info.Mac, localIP);
        }

        /// <summary>Sends a control command (the header with the command's code) to the module.</summary>
        public static bool SendModuleControlCmd(ModuleControlCmdType cmdType, int timeout, AdamInformation info, string localIP)
        {
            byte[] p = Header(60, (byte)cmdType);
            PutMac(p, 12, info.Mac);
            byte[] pw = Encoding.ASCII.GetBytes(info.Password ?? string.Empty);
            Array.Copy(pw, 0, p, 20, Math.Min(8, pw.Length));
            p[50] = unchecked(++s_messageId);
            return SendSetup(p, timeout, info.Mac, localIP);
        }
    }
}
