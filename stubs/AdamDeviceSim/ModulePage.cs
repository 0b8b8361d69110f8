// Stand-in for an I/O module: what the Ethernet 6000/6200 module page (FormAdamTCPLocal2) sends
// beyond Module6000.cs:
//   $AAUGC                 readies the configuration to go out on TCP 5050 (the ROM monitor,
//                          Module6000.cs): the next connection there gets HELLO_A, DOWNLOAD_INIT
//                          (the length), the file in DOWNLOAD_UPDATE packets of 1 KB and
//                          DOWNLOAD_FINAL (the byte sum), each answered before the next. The file
//                          is the configuration last uploaded ("$AADGC0"), else the module's own:
//                          a 128-byte header (bytes 0-1 the CRC-16 of all after them, 13-14 the
//                          device ID, 15-16 the hardware type, 17 the firmware text's length and
//                          the text), then its settings, one "name=value" line each
//   $AASaFFFFGGG           P2P period time: "!AA1" on (as it starts), "!AA0" off;
//   #AASaFF..FFGGG1 / 0    turns it on / off, ">AA"
//   #AAFZFD                factory reset: the name, description, network, host idle time and
//                          password it started with; stream, P2P, access control, ports, security
//                          mode and all else set are forgotten, as is the configuration uploaded
//   $AASECCHKPW            in security mode ("%AASETSECEN01"): "!AA", then the module connects
//                          back to the asker's TLS server (TCP 5048), sends CmdTlsConnect (00 00
//                          00), reads the password (01, length, text and a zero byte) and reports
//                          00 when it is the module's, 01 when not (FF 00 01 result)
//   $AA?VerifyAccessControl  "1" when no access control entry is on, or one that is on holds the
//                          asker's IP (mode 0) or MAC (mode 1, from the ARP table); else "0".
//                          The mode set for all (index 255) is given to every entry kept.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace AdamDeviceSim
{
    partial class Module
    {
        public IPAddress Asker;   // who sent the command being answered (UDP 1025)
        public byte[] Upload;   // the file readied by "$AAUGC" for the next ROM monitor connection
        private bool m_p2pPeriodTime = true;
        private Module m_factory;   // the module as it started

        /// <summary>The device ID of the search reply: as given (--devid), else the model's digits ("6050" 60 50).</summary>
        public byte[] SearchDeviceId
        {
            get
            {
                int n = Model.Number;
                return DeviceId ?? new[] { (byte)((n / 1000 % 10) << 4 | n / 100 % 10), (byte)((n / 10 % 10) << 4 | n % 10) };
            }
        }

        /// <summary>Keeps what the module starts with, which a factory reset brings back.</summary>
        public void KeepFactoryDefaults()
        {
            m_factory = (Module)MemberwiseClone();
        }

        /// <summary>The module page's commands; null leaves the line to the others.</summary>
        private string PageAnswer(char lead, string aa, string rest)
        {
            if (!Is6000)
                return null;
            if (lead == '$' && rest == "UGC")
            {
                Upload = ConfigurationFile();
                Program.Log("configuration (" + Upload.Length + " bytes) readied to go out on tcp " + Program.RomMonitorPort);
                return "!" + aa;
            }
            if (lead == '$' && rest == "SaFFFFGGG")
                return "!" + aa + (m_p2pPeriodTime ? "1" : "0");
            if (lead == '#' && Regex.IsMatch(rest, "^SaF+GGG[01]$"))
            {
                m_p2pPeriodTime = rest.EndsWith("1");
                Program.Log("p2p period time " + (m_p2pPeriodTime ? "on" : "off"));
                return ">" + aa;
            }
            if (lead == '#' && rest == "FZFD")
            {
                FactoryReset();
                return ">" + aa;
            }
            if (lead == '$' && rest == "SECCHKPW" && Cloud(aa, false, "SECEN") == "!01")
            {
                IPAddress asker = Asker;
                ThreadPool.QueueUserWorkItem(_ => CheckPasswordOverTls(asker));
                return "!" + aa;
            }
            return null;
        }

        private void FactoryReset()
        {
            Module f = m_factory;
            Name = f.Name;
            Description = f.Description;
            Ip = f.Ip;
            Subnet = f.Subnet;
            Gateway = f.Gateway;
            EthernetMode = f.EthernetMode;
            HostIdle = f.HostIdle;
            HostIdleMs = f.HostIdleMs;
            Password = f.Password;
            m_p2pPeriodTime = true;
            m_settings.Clear();
            m_cloudSets.Clear();
            Downloads.Remove("configuration");
            Downloads.Remove("configuration (with its IP settings)");
            Program.Log("factory reset: name '" + Name + "', network " + new IPAddress(Ip) + "/" + new IPAddress(Subnet) + ", password, stream, p2p, access control, ports and security mode back to their defaults");
        }

        /// <summary>The configuration last uploaded, else the module's own made from its settings.</summary>
        private byte[] ConfigurationFile()
        {
            byte[] kept;
            if (Downloads.TryGetValue("configuration", out kept) || Downloads.TryGetValue("configuration (with its IP settings)", out kept))
                return kept;
            string settings = "Name=" + Name + "\r\nDescription=" + Description + "\r\nIP=" + new IPAddress(Ip) + "\r\nSubnet=" + new IPAddress(Subnet) +
                "\r\nGateway=" + new IPAddress(Gateway) + "\r\nHostIdle=" + HostIdle + "\r\n" +
                string.Concat(m_settings.OrderBy(s => s.Key, StringComparer.Ordinal).Select(s => s.Key + "=" + s.Value + "\r\n"));
            byte[] file = new byte[128 + Encoding.ASCII.GetByteCount(settings)];
            Encoding.ASCII.GetBytes(settings).CopyTo(file, 128);
            DateTime now = DateTime.Now;
            file[4] = 1;
            BitConverter.GetBytes((ushort)now.Year).CopyTo(file, 6);
            file[8] = (byte)now.Month;
            file[9] = (byte)now.Day;
            file[10] = (byte)now.Hour;
            file[11] = (byte)now.Minute;
            file[12] = (byte)now.Second;
            SearchDeviceId.CopyTo(file, 13);
            HardwareType.CopyTo(file, 15);
            file[17] = (byte)Firmware.Length;
            Encoding.ASCII.GetBytes(Firmware).CopyTo(file, 18);
            ushort crc = Program.Crc16(file.Skip(2).ToArray(), file.Length - 2);
            file[0] = (byte)crc;
            file[1] = (byte)(crc >> 8);
            return file;
        }

        /// <summary>"$AA?VerifyAccessControl": whether the asker may use the module.</summary>
        private bool AccessAllowed()
        {
            string[][] on = Enumerable.Range(0, 8).Select(i => Query("01", new[] { "AccessControl_Config", i.ToString(CultureInfo.InvariantCulture) }).Substring(3).Split(','))
                .Where(e => e.Length > 2 && e[0] == "1").ToArray();
            if (on.Length == 0)
                return true;
            string ip = Asker == null ? "" : BitConverter.ToString(Asker.GetAddressBytes()).Replace("-", "");
            string mac = Asker == null ? "" : MacOf(Asker);
            return on.Any(e => e[1] == "0" ? ip != "" && e[2].StartsWith(ip) : mac != "" && e[2].StartsWith(mac));
        }

        /// <summary>The MAC address of a neighbour from the ARP table, as hex digits ("" when unknown).</summary>
        private static string MacOf(IPAddress ip)
        {
            try
            {
                string line = File.ReadAllLines("/proc/net/arp").Skip(1).Select(l => l.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                    .Where(f => f.Length > 3 && f[0] == ip.ToString()).Select(f => f[3]).FirstOrDefault();
                return line == null ? "" : line.Replace(":", "").ToUpperInvariant();
            }
            catch (IOException)
            {
                return "";
            }
        }

        /// <summary>Gives every kept access control entry the mode set for all.</summary>
        private void AccessControlMode(string aa, string mode)
        {
            for (int i = 0; i < 8; i++)
            {
                string kept;
                if (m_settings.TryGetValue("AccessControl_Config," + i, out kept))
                {
                    string[] e = kept.Split(',');
                    Command(aa, new[] { "AccessControl_Config", i.ToString(CultureInfo.InvariantCulture), e[0], mode }.Concat(e.Skip(2)).ToArray());
                }
            }
        }

        /// <summary>The password check of a module in security mode: over TLS to the asker's server.</summary>
        private void CheckPasswordOverTls(IPAddress asker)
        {
            try
            {
                using (TcpClient client = new TcpClient())
                {
                    client.Connect(asker, 5048);
                    client.ReceiveTimeout = client.SendTimeout = 5000;
                    using (SslStream ssl = new SslStream(client.GetStream(), false, (a, b, c, d) => true))
                    {
                        ssl.AuthenticateAsClient(asker.ToString());
                        ssl.Write(new byte[] { 0x00, 0, 0 });
                        byte[] head = ReadExactly(ssl, 3);
                        string[] text = Encoding.ASCII.GetString(ReadExactly(ssl, head[1] << 8 | head[2])).Split('\0');
                        bool ok = head[0] == 0x01 && text[0] == Password;
                        ssl.Write(new byte[] { 0xFF, 0, 1, (byte)(ok ? 0x00 : 0x01) });
                        Program.Log("tls " + asker + ":5048: password check -> " + (ok ? "matches" : "does not match"));
                    }
                }
            }
            catch (Exception ex)
            {
                Program.Log("tls " + asker + ":5048: password check failed: " + ex.Message);
            }
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            byte[] buffer = new byte[count];
            for (int got = 0, n; got < count; got += n)
                if ((n = stream.Read(buffer, got, count - got)) <= 0)
                    throw new EndOfStreamException();
            return buffer;
        }
    }

    static partial class Program
    {
        /// <summary>Sends the file "$AAUGC" readied as the sending side of the ROM monitor: each packet is answered before the next.</summary>
        private static void RomMonitorSend(Socket client, byte[] file)
        {
            byte[] head = new byte[13];
            int sent = 0;
            for (int command = 1; command != 0; )
            {
                byte[] payload = command == 8 ? BitConverter.GetBytes((uint)file.Length) : command == 10 ? BitConverter.GetBytes((uint)file.Sum(b => b))
                    : command == 9 ? file.Skip(sent).Take(1024).ToArray() : new byte[0];
                byte[] packet = new byte[13 + payload.Length];
                Encoding.ASCII.GetBytes("EVA MON").CopyTo(packet, 0);
                BitConverter.GetBytes((ushort)command).CopyTo(packet, 9);
                BitConverter.GetBytes((ushort)payload.Length).CopyTo(packet, 11);
                payload.CopyTo(packet, 13);
                client.Send(packet);
                if (!ReadFully(client, head, 13) || !ReadFully(client, new byte[BitConverter.ToUInt16(head, 11)], BitConverter.ToUInt16(head, 11)))
                    break;
                int answer = BitConverter.ToUInt16(head, 9);
                if (answer != (command == 1 ? 2 : 3))   // HELLO_B, else ACK
                {
                    Log("tcp 5050: rom monitor command " + command + " -> " + answer + ", configuration not sent");
                    return;
                }
                if (command == 9)
                    sent += payload.Length;
                command = command == 1 ? 8 : command == 10 ? 0 : sent < file.Length ? 9 : 10;
            }
            Log("tcp 5050: rom monitor sent the configuration (" + sent + " of " + file.Length + " bytes)");
        }
    }
}
