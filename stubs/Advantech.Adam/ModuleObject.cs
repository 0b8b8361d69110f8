// Stand-in for the module communication library: the common part of the module objects
// (AnalogInput, DigitalOutput, Configuration, ...): the connection they talk through, the module
// address (AA, two hex digits, "01") and the generic ASCII exchange of their Get/Set methods:
//   query:   "$AA?Name[,arg...]\r"        reply "!AA" + fields separated by ',' + "\r"
//   command: "$AA=Name[,value...]\r"      reply ">AA\r"
// (a reply may lead with "!AA" or ">AA"; "?AA" means refused)
// Name is the method name without Get/Set (GetModbusTcpPort -> "ModbusTcpPort"); where overloads
// differ only in an array reply, that one asks for "CJCValues", "StartupValues" or (raw AI counts)
// "RawValues". Query arguments are the method's inputs in order. Fields: numbers in decimal (floats
// with '.'), bool 0/1, bool[] one 0/1 digit per channel (channel 0 first), byte[] two hex digits
// per byte, other arrays their items separated by ';', strings as they are (a string reply field
// that is last takes the rest of the line).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Advantech.Adam
{
    public class ModuleObject
    {
        internal readonly AdamBase m_owner;
        internal readonly int m_address;

        internal ModuleObject(AdamBase owner, int address)
        {
            m_owner = owner;
            m_address = address;
        }

        internal string AA { get { return m_address.ToString("X2"); } }

        /// <summary>Sends "{prefix}{AA}{body}"; gives the reply between its "!AA" (or "&gt;AA") lead and the '\r'.</summary>
        internal bool Ask(char prefix, string body, out string data)
        {
            data = null;
            string reply;
            if (!m_owner.AdamTransaction(prefix + AA + body + "\r", out reply) || string.IsNullOrEmpty(reply))
                return false;
            reply = reply.TrimEnd('\r');
            if (reply.Length >= 3 && (reply[0] == '!' || reply[0] == '>') && reply.Substring(1, 2) == AA)
            {
                data = reply.Substring(3);
                return true;
            }
            m_owner.LastError = ErrorCode.COMMAND_FAILED;
            return false;
        }

        internal bool Query(string name, out string[] fields, params string[] args)
        {
            string data;
            fields = null;
            if (!Ask('$', "?" + string.Join(",", new[] { name }.Concat(args).ToArray()), out data))
                return false;
            fields = data.Split(',');
            return true;
        }

        internal bool Command(string name, params string[] values)
        {
            string data;
            return Ask('$', "=" + string.Join(",", new[] { name }.Concat(values).ToArray()), out data);
        }

        internal static string Fmt(int v) { return v.ToString(CultureInfo.InvariantCulture); }
        internal static string Fmt(long v) { return v.ToString(CultureInfo.InvariantCulture); }
        internal static string Fmt(float v) { return v.ToString("R", CultureInfo.InvariantCulture); }
        internal static string Fmt(bool v) { return v ? "1" : "0"; }
        internal static string Fmt(string v) { return v ?? string.Empty; }
        internal static string Fmt(bool[] v) { return new string(v.Select(b => b ? '1' : '0').ToArray()); }
        internal static string Fmt(byte[] v) { return BitConverter.ToString(v).Replace("-", ""); }
        internal static string Fmt(long[] v) { return string.Join(";", v.Select(Fmt).ToArray()); }
        internal static string Fmt(Adam5017UH_BurnoutMap v) { return Fmt((int)v); }
        internal static string Fmt(Adam4000Config v) { return string.Join(",", new[] { Fmt(v.Address), Fmt(v.Baudrate), Fmt((int)v.Checksum), Fmt((int)v.Protocol) }); }
        internal static string Fmt(AdamCOMConfig v) { return string.Join(",", new[] { Fmt((int)v.Databits), Fmt((int)v.Parity), Fmt((int)v.Stopbits) }); }

        private static string Field(string[] f, int i) { return i < f.Length ? f[i] : string.Empty; }
        internal static int ParseInt(string[] f, int i) { return int.Parse(Field(f, i), CultureInfo.InvariantCulture); }
        internal static long ParseLong(string[] f, int i) { return long.Parse(Field(f, i), CultureInfo.InvariantCulture); }
        internal static byte ParseByte(string[] f, int i) { return (byte)ParseInt(f, i); }
        internal static ushort ParseUShort(string[] f, int i) { return (ushort)ParseInt(f, i); }
        internal static float ParseFloat(string[] f, int i) { return float.Parse(Field(f, i), CultureInfo.InvariantCulture); }
        internal static bool ParseBool(string[] f, int i) { return Field(f, i) == "1"; }
        internal static string ParseStr(string[] f, int i) { return Field(f, i); }
        internal static string ParseRest(string[] f, int i) { return string.Join(",", f.Skip(i).ToArray()); }
        internal static bool[] ParseBools(string[] f, int i) { return Field(f, i).Select(c => c == '1').ToArray(); }
        internal static byte[] ParseHex(string[] f, int i)
        {
            string s = Field(f, i);
            byte[] b = new byte[s.Length / 2];
            for (int k = 0; k < b.Length; k++)
                b[k] = Convert.ToByte(s.Substring(2 * k, 2), 16);
            return b;
        }
        private static string[] Items(string[] f, int i) { return Field(f, i).Length == 0 ? new string[0] : Field(f, i).Split(';'); }
        internal static int[] ParseInts(string[] f, int i) { return Items(f, i).Select(s => int.Parse(s, CultureInfo.InvariantCulture)).ToArray(); }
        internal static long[] ParseLongs(string[] f, int i) { return Items(f, i).Select(s => long.Parse(s, CultureInfo.InvariantCulture)).ToArray(); }
        internal static float[] ParseFloats(string[] f, int i) { return Items(f, i).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray(); }
        internal static string[] ParseStrs(string[] f, int i) { return Items(f, i); }
        internal static T ParseEnum<T>(string[] f, int i) { return (T)Enum.ToObject(typeof(T), ParseInt(f, i)); }
        internal static T[] ParseEnums<T>(string[] f, int i) { return ParseInts(f, i).Select(v => (T)Enum.ToObject(typeof(T), v)).ToArray(); }
        internal static Adam4000Config ParseAdam4000Config(string[] f, int i)
        {
            Adam4000Config c = new Adam4000Config();
            c.Address = ParseByte(f, i);
            c.Baudrate = ParseInt(f, i + 1);
            c.Checksum = (Adam_Checksum)ParseInt(f, i + 2);
            c.Protocol = (Adam_Protocol)ParseInt(f, i + 3);
            return c;
        }
        internal static AdamCOMConfig ParseAdamCOMConfig(string[] f, int i)
        {
            AdamCOMConfig c = new AdamCOMConfig();
            c.Databits = (Databits)ParseInt(f, i);
            c.Parity = (Parity)ParseInt(f, i + 1);
            c.Stopbits = (Stopbits)ParseInt(f, i + 2);
            return c;
        }
        internal static Adam2000Config ParseAdam2000Config(string[] f, int i)
        {
            Adam2000Config c = new Adam2000Config();
            c.w430DevType = ParseInt(f, i);
            return c;
        }
    }

    /// <summary>Address, baud rate code, checksum and protocol of a serial module.</summary>
    public class Adam4000Config
    {
        public byte Address;
        public int Baudrate;
        public Adam_Checksum Checksum;
        public Adam_Protocol Protocol;
    }

    /// <summary>Character format of a module's serial port.</summary>
    public struct AdamCOMConfig
    {
        public Databits Databits;
        public Parity Parity;
        public Stopbits Stopbits;
    }

    /// <summary>What a wireless coordinator reports; bit 15 of w430DevType = boot loader mode.</summary>
    public struct Adam2000Config
    {
        public int w430DevType;
    }
}
