// Stand-in for an I/O module: one Ethernet module (ADAM-6000 family) and, when asked, one serial
// module (ADAM-4000 family) on a pseudo-terminal, so that the program's device jobs run on a
// machine without a module. It answers in the wire formats of the module library stand-in
// (stubs/Advantech.Adam) and of the program's own code:
//   UDP 5048  search and setup (AdamSocket.Search.cs, FormUDPSearch.GetAdamInformation): the
//             56-byte "MADA" header; queries 16 network, 0 module, 32 serial, 48 frame timeout;
//             setup commands 0xB0-0xBF for this module's MAC, applied and acknowledged.
//   UDP 1025  ASCII commands, one datagram each way ("$01M\r" -> "!016050\r"), and Modbus/TCP frames.
//   TCP 502   Modbus/TCP (MBAP header + PDU); an ASCII line on the same connection is answered too.
//   serial    ASCII lines ending in '\r' (with or without the 2-digit checksum), or Modbus RTU.
// --secure 1: a module in secure mode (SecureModule.cs: the secure UDP search, HTTPS on TCP 443).
// ASCII: $AAM the model (setup 0xB4 renames the module, not its model), $AAF firmware (6000/6200:
// with a leading letter, "A5.04"), $AA2 configuration, $AA6 DIO status "!(DO)(DI)00" (AO modules:
// "$AA6[Cn]" the output value), #AA all AI values, #AAn one AI channel (counter modules: its count),
// #AA1c(00|01) one DO, #AA00(data) the DO byte, #AA[Cn](value) an AO value,
// %AANNTTCCFF new address/type/baud/format, $AAPD / $AAUMBINIT / $AAUMBUPLD the Modbus address
// table, and the library stand-in's generic "$AA?Name,args" / "$AA=Name,values" (ModuleObject.cs).
// Modbus map, 1-based as the program numbers it: DI coils 1.., DO coils 17.. (a 6300's 33..), AI input registers
// 1.. (raw 0..65535 over the channel's range), AO holding registers 1..; FC 1 and 2 read one bit
// table, FC 3 and 4 one register table; FC 5, 6, 15, 16 write them.
// A downloaded Modbus address table moves its rows' addresses (ModbusMap.cs).
// Usage: mono AdamDeviceSim.exe --type 6050 --ip 10.77.0.2 [--mac 02:00:00:4d:00:02] [--name 6050]
//        [--fw 5.04] [--password 00000000] [--secure 1] [--hwtype 4D42] [--devid 6050] [--serial /dev/pts/N --address 01 --serial-type 4050]
//        (--serial-type WSN: a wireless coordinator with its nodes, Wsn.cs, --boot-loader 1 its radio in its boot loader; RFID: an RFID reader, Rfid.cs;
//        --address 01,03: a module of the serial type at each address on the line)
// One line per request goes to stdout; it stops on Ctrl+C or when its standard input closes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace AdamDeviceSim
{
    /// <summary>Channels of a model and the range code its analog channels start with.</summary>
    partial class Model
    {
        public int Number, Ai, Ao, Di, Do;
        public byte Range;

        // Model: analog inputs, their range code, analog outputs, digital inputs, digital outputs
        // (the channel counts and codes of the library stand-in's IoTables.cs).
        private static readonly Dictionary<int, int[]> s_models = new Dictionary<int, int[]>
        {
            { 6015, new[] { 7, 13, 0, 0, 0 } }, { 6017, new[] { 8, 1, 0, 0, 2 } }, { 6018, new[] { 8, 10, 0, 0, 8 } },
            { 6022, new[] { 6, 1, 2, 2, 2 } }, { 6024, new[] { 6, 1, 2, 2, 2 } }, { 6050, new[] { 0, 0, 0, 12, 6 } }, { 6051, new[] { 0, 0, 0, 14, 2 } },
            { 6052, new[] { 0, 0, 0, 8, 8 } }, { 6055, new[] { 0, 0, 0, 18, 0 } }, { 6060, new[] { 0, 0, 0, 6, 6 } }, { 6066, new[] { 0, 0, 0, 6, 6 } },
            { 6217, new[] { 8, 6, 0, 0, 0 } }, { 6224, new[] { 0, 0, 4, 4, 0 } }, { 6250, new[] { 0, 0, 0, 8, 7 } }, { 6251, new[] { 0, 0, 0, 16, 0 } },
            { 6256, new[] { 0, 0, 0, 0, 16 } }, { 6260, new[] { 0, 0, 0, 0, 6 } }, { 6265, new[] { 0, 0, 0, 6, 6 } }, { 6266, new[] { 0, 0, 0, 4, 4 } }, { 16268, new[] { 0, 0, 0, 18, 18 } },
            { 16266, new[] { 0, 0, 0, 6, 6 } }, { 2501, new[] { 0, 0, 0, 9, 0 } }, { 518, new[] { 8, 10, 0, 0, 0 } },
            { 4015, new[] { 6, 13, 0, 0, 0 } }, { 4017, new[] { 8, 1, 0, 0, 0 } }, { 4018, new[] { 8, 10, 0, 0, 0 } },
            { 4117, new[] { 8, 1, 0, 0, 0 } }, { 4118, new[] { 8, 10, 0, 0, 0 } },
            { 4021, new[] { 0, 0, 1, 0, 0 } }, { 4024, new[] { 0, 0, 4, 4, 0 } }, { 4050, new[] { 0, 0, 0, 7, 8 } }, { 4051, new[] { 0, 0, 0, 16, 0 } },
            { 4052, new[] { 0, 0, 0, 8, 0 } }, { 4053, new[] { 0, 0, 0, 16, 0 } }, { 4055, new[] { 0, 0, 0, 8, 8 } },
            { 4056, new[] { 0, 0, 0, 0, 12 } }, { 4060, new[] { 0, 0, 0, 0, 4 } }, { 4068, new[] { 0, 0, 0, 0, 8 } },
            { 4069, new[] { 0, 0, 0, 0, 8 } }, { 4080, new[] { 0, 0, 0, 0, 0 } }, { 4150, new[] { 0, 0, 0, 7, 8 } }, { 4168, new[] { 0, 0, 0, 0, 8 } },
            { 6350, new[] { 0, 0, 0, 18, 18 } }, { 6317, new[] { 8, 1, 0, 11, 10 } }, { 217, new[] { 8, 0, 0, 0, 0 } },
            { 250, new[] { 0, 0, 0, 8, 8 } }, { 5070, new[] { 0, 0, 0, 0, 0 } }, { 5072, new[] { 0, 0, 0, 0, 0 } },
            { 5000, new[] { 0, 0, 0, 0, 0 } }, { 5017, new[] { 8, 1, 0, 0, 0 } }, { 5018, new[] { 7, 10, 0, 0, 0 } }, { 5051, new[] { 0, 0, 0, 16, 0 } }, { 5024, new[] { 0, 0, 4, 0, 0 } },
            { 5056, new[] { 0, 0, 0, 0, 16 } }, { 5013, new[] { 3, 13, 0, 0, 0 } }, { 5080, new[] { 0, 0, 0, 0, 0 } }, { 5081, new[] { 0, 0, 0, 0, 4 } },   // counters: Adam5000Counters.cs
        };

        // Low and high end of each range code (1-14 inputs, 20-23 outputs, 323-386 the 217PN's).
        private static readonly Dictionary<int, float[]> s_ranges = new Dictionary<int, float[]>
        {
            { 1, new[] { -10f, 10f } }, { 2, new[] { -5f, 5f } }, { 3, new[] { -1f, 1f } }, { 4, new[] { -500f, 500f } },
            { 5, new[] { -150f, 150f } }, { 6, new[] { 0f, 20f } }, { 7, new[] { 4f, 20f } }, { 8, new[] { -20f, 20f } },
            { 9, new[] { 0f, 10f } }, { 10, new[] { 0f, 760f } }, { 11, new[] { 0f, 1370f } }, { 12, new[] { -100f, 400f } },
            { 13, new[] { -50f, 150f } }, { 14, new[] { 0f, 100f } }, { 20, new[] { 0f, 20f } }, { 21, new[] { 4f, 20f } },
            { 22, new[] { 0f, 10f } }, { 23, new[] { -10f, 10f } },
            // the 217PN's codes, inputs and outputs alike
            { 323, new[] { -10f, 10f } }, { 328, new[] { 0f, 10f } }, { 336, new[] { 1f, 5f } }, { 384, new[] { 4f, 20f } },
            { 385, new[] { -20f, 20f } }, { 386, new[] { 0f, 20f } },
        };

        public static Model Of(string type)
        {
            int number = int.Parse(new string(type.Where(char.IsDigit).ToArray()), CultureInfo.InvariantCulture);
            int[] m;
            if (!s_models.TryGetValue(number, out m))
                throw new ArgumentException("unknown module type " + type + " (known: " + string.Join(" ", s_models.Keys) + ")");
            return new Model { Number = number, Ai = m[0], Range = (byte)m[1], Ao = m[2], Di = m[3], Do = m[4] };
        }

        public static float ToValue(int range, int raw)
        {
            float[] r;
            if (!s_ranges.TryGetValue(range, out r))
                r = new[] { 0f, 65535f };
            return r[0] + (r[1] - r[0]) * raw / 65535f;
        }

        public static int ToRaw(int range, float value)
        {
            float[] r;
            if (!s_ranges.TryGetValue(range, out r))
                r = new[] { 0f, 65535f };
            return (int)Math.Max(0, Math.Min(65535, Math.Round((value - r[0]) * 65535f / (r[1] - r[0]))));
        }
    }

    /// <summary>The state of one module and its answers to ASCII commands and Modbus requests.</summary>
    partial class Module
    {
        // Outputs from coil 17; a module with more inputs than fit below it (the 16268's 18) keeps its outputs
        // after them, as its table says; a 6300 keeps them at coil 33, its table's "DO value" (Adam63XXModbusTable).
        public int DoStart { get { return Model.Number / 100 == 63 ? 32 : Model.Di > 16 ? Model.Di : 16; } }
        public readonly Model Model;
        public readonly bool Serial;
        public string Name, Description, Firmware, Password;
        public string ModelName;   // what "$AAM" gives: the model, apart from the name setup 0xB4 changes
        public int Address, BaudCode = 6, TypeCode, Protocol;   // Protocol: what ModuleConfig sets (0 ASCII, 1 Modbus RTU); the module answers both
        // Baud rate by the code "$AA2" and "%AANNTTCCFF" carry; the library's ModuleConfig carries the rate.
        private static readonly int[] s_baudRates = { 0, 300, 600, 1200, 2400, 4800, 9600, 19200, 38400, 57600, 115200 };
        public bool ChecksumOn;
        public bool InitState;   // started at address 00: answers there, whatever address is set, until started again
        public int AnswersAt { get { return InitState ? 0 : Address; } }
        public byte[] Mac, Ip, Subnet = { 255, 255, 255, 0 }, Gateway = { 0, 0, 0, 0 };
        public byte EthernetMode;
        public byte[] HardwareType = { 0x4D, 0x42 };   // search reply bytes 60-61: "MB" for 6000/6200 models
        public byte[] ModuleStatus = { 0, 0 };   // search reply bytes 70-71 (71 bit 0x02: secure mode, SecureModule.cs)
        public int HostIdle = 10, HostIdleMs;   // host idle (connection watchdog) time: s, ms part
        public readonly bool[] Bits = new bool[65536];
        public readonly ushort[] Regs = new ushort[65536];
        public ushort[] InputRegs;   // FC 4's own table, for a family whose input registers differ; else Regs
        private readonly Dictionary<string, string> m_settings = new Dictionary<string, string>();
        private int m_upload = -1;

        // Queries whose last argument is a channel count, not part of what is asked for.
        private static readonly string[] s_countArg = { "ChannelEnabled", "AverageChannelEnabled", "DIChannelConfigInfo", "KLVMask" };

        public Module(Model model, bool serial, string firmware)
        {
            Model = model;
            Serial = serial;
            Name = ModelName = model.Number.ToString(CultureInfo.InvariantCulture);
            Description = "I/O module stand-in";
            Firmware = FirmwareText(firmware);
            Password = "00000000";
            TypeCode = model.Ai > 0 ? model.Range : 0x40;
            for (int i = 0; i < model.Di; i++)
                Bits[i] = i % 2 == 0;
            for (int i = 0; i < model.Ai; i++)
                Regs[i] = (ushort)(0x6000 + 0x0800 * i);
            if (model.Ai > 0 && model.Ai <= 8)
                Regs[8] = (ushort)Enumerable.Range(0, model.Ai).Average(i => Regs[i]);
            byte[] fw = FirmwareBytes();
            // input register 213: the firmware as hex digits with its letter ("A4.01" 0xA4 0x01), read from its second character
            int letter = Firmware.Length > 0 && Uri.IsHexDigit(Firmware[0]) && !char.IsDigit(Firmware[0]) ? Convert.ToInt32(Firmware.Substring(0, 1), 16) : 0;
            Regs[212] = (ushort)((letter << 12) | (fw[0] << 8) | fw[1]);
            if (serial && model.Number / 1000 == 4)   // a serial 4000 module's model at input register 211 ("4050" 0x4050)
                Regs[210] = Convert.ToUInt16(model.Number.ToString(CultureInfo.InvariantCulture), 16);
        }

        /// <summary>"5.04" -> 0x05 0x04, each part read as hex digits ("A1.10" -> 0x01 0x10, "1.21 B12" -> 0x01 0x21);
        /// a minor part of three digits gives its first two ("V1.450", a 5000/TCP's, -> 0x01 0x45: 1.45);
        /// then the build number after a "B", also in hex digits ("D6.04B10" -> 0x00 0x10, none 0x00 0x00).</summary>
        public byte[] FirmwareBytes()
        {
            string[] parts = new string(Firmware.Split(' ')[0].Where(c => char.IsDigit(c) || c == '.').ToArray()).Split('.');
            byte major, minor;
            byte.TryParse(parts[0], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out major);
            byte.TryParse(parts.Length > 1 ? parts[1].Substring(0, Math.Min(2, parts[1].Length)) : "0", NumberStyles.HexNumber, CultureInfo.InvariantCulture, out minor);
            ushort build;
            int b = Firmware.LastIndexOf('B');
            ushort.TryParse(b < 0 ? "" : new string(Firmware.Substring(b + 1).TakeWhile(char.IsDigit).ToArray()), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out build);
            return new[] { major, minor, (byte)(build >> 8), (byte)build };
        }

        private static string Checksum(string text)
        {
            return (text.Sum(c => (int)c) & 0xFF).ToString("X2");
        }

        /// <summary>The address table replies end in the checksum of what comes before (the
        /// program takes a reply as whole only when it is longer than its fields).</summary>
        private static string WithSum(string reply) { return reply + Checksum(reply); }

        private static string Num(float v) { return v.ToString("+00.000;-00.000", CultureInfo.InvariantCulture); }

        /// <summary>Width of the fail-safe mask: 16 bits, 8 on a module with analog channels.</summary>
        private int WdtMaskBits { get { return Model.Ai + Model.Ao > 0 ? 8 : 16; } }

        /// <summary>Number of WDT information flags: a DO-only module reports 16, whatever is written.</summary>
        private int WdtInfoFlags { get { return Model.Di > 0 ? Model.Do : 16; } }
        private static string Rep(string s, int n) { return string.Concat(Enumerable.Repeat(s, Math.Max(0, n))); }

        private static string Items(string s, int n) { return string.Join(";", Enumerable.Repeat(s, Math.Max(0, n))); }

        private static int Int(string s)
        {
            int v;
            int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v);
            return v;
        }

        private string BitString(int start, int count)
        {
            return new string(Enumerable.Range(start, Math.Max(0, count)).Select(i => Bits[i] ? '1' : '0').ToArray());
        }

        private int BitWord(int start, int count)
        {
            int v = 0;
            for (int i = 0; i < count && i < 16; i++)
                if (Bits[start + i])
                    v |= 1 << i;
            return v;
        }

        private int RangeOf(int channel)
        {
            string code;
            return m_settings.TryGetValue("InputRange," + channel, out code) ? Int(code) : Model.Range;
        }

        private float AiValue(int channel) { return Model.ToValue(RangeOf(channel), Regs[channel]); }

        /// <summary>An analog output's range: as set, else what "?Configuration" reports.</summary>
        private int AoRangeOf(int channel)
        {
            string code;
            return Int(m_settings.TryGetValue("Configuration," + channel, out code) ? code : Default("Configuration", new string[0], 0));
        }

        private float AoValue(int channel) { return Model.ToValue(AoRangeOf(channel), Regs[channel]); }

        private string ModbusXml()
        {
            return ModbusTable ?? OwnModbusXml();
        }

        /// <summary>The module's own address table: where it keeps each kind of I/O (ModbusMap.cs); a 6015/6017/6018's
        /// AI values end in their average (register 9), as its window reads them.</summary>
        private string OwnModbusXml()
        {
            return "<Modbus><ref0x><Name>DI status</Name><Length>" + Model.Di + "</Length><Base>1</Base></ref0x>" +
                "<ref0x><Name>DO status</Name><Length>" + Model.Do + "</Length><Base>" + (DoStart + 1) + "</Base></ref0x>" +
                (Model.Ai > 0 ? Ref4x("AI value", Model.Number / 100 == 60 && Model.Ao == 0 ? 9 : Model.Ai, 1) : Model.Di == 0 || Model.Ao > 0 ? "" : "<ref0x><Name>Counter switch</Name><Length>" +
                    4 * Model.Di + "</Length><Base>33</Base></ref0x>" + Ref4x("Counter frequency", 2 * Model.Di, 1) +
                    (Model.Do > 0 ? Ref4x("Set absolute pulse", 2 * Model.Do, 2 * Model.Di + 4 * Model.Do + 1) : "")) +   // the DO pulse counts, after the pulse widths a table-less module keeps
                (Model.Ao > 0 ? Ref4x("AO value", Model.Ao, Model.Ai > 0 ? 11 : 1) : "") +
                (Model.Ai > 0 && Model.Ao > 0 ? Ref4x("AO value 16bits", Model.Ao, 11) : "") +   // where a 6024-D's window writes its outputs
                (Model.Ai > 0 && Model.Ao > 0 ? Ref4x("AI status", Model.Ai, 21) : "") + "</Modbus>";   // 0: normal
        }

        private static string Ref4x(string name, int length, int first)
        {
            return "<ref4x><Name>" + name + "</Name><Length>" + length + "</Length><Base>" + first + "</Base></ref4x>";
        }

        /// <summary>The reply to one ASCII command line (without '\r'), or null for none.</summary>
        public string Ascii(string line)
        {
            bool withChecksum = false;
            string body = line;
            // Only the serial line carries a checksum: on Ethernet, a command whose last two
            // characters happen to match the sum ("%01SETAHB0EN00") is taken whole.
            if (Serial && body.Length >= 5 && Checksum(body.Substring(0, body.Length - 2)) == body.Substring(body.Length - 2).ToUpperInvariant())
            {
                withChecksum = true;
                body = body.Substring(0, body.Length - 2);
            }
            int address;
            if (body.Length < 3 || !int.TryParse(body.Substring(1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out address))
                return null;
            if (Serial && address != AnswersAt)
                return Joined == null ? null : Joined.Select(m => m.Ascii(line)).FirstOrDefault(r => r != null);
            string reply;
            lock (this)
            {
                SerialPulseOutputs(body.Substring(3));   // PulseOutput.cs
                CountInputs4080();   // Adam4080.cs
                reply = Answer(body[0], body.Substring(1, 2), body.Substring(3));
            }
            return reply != null && withChecksum ? reply + Checksum(reply) : reply;
        }

        private string Answer(char lead, string aa, string rest)
        {
            string slotReply = Model.Number == 5000 ? SlotCounterAnswer(lead, aa, rest) ?? SlotAnswer(lead, aa, rest) ?? SlotOutputAnswer(lead, aa, rest) : null;   // Adam5000Counters.cs, Adam5000.cs, Adam5000Outputs.cs
            if (slotReply != null)
                return slotReply;
            string own = Answer6000(lead, aa, rest) ?? PageAnswer(lead, aa, rest) ?? DownloadModeAnswer(lead, aa, rest) ?? GroupAnswer(lead, aa, rest) ?? DioGroupAnswer(lead, aa, rest)
                ?? FeatureAnswer(lead, aa, rest);   // ModulePage.cs, DownloadMode.cs, GroupConfig.cs, Adam4150.cs, ModuleFeatures.cs
            if (own != null)
                return own;
            if (lead == '$')
            {
                if (rest.StartsWith("?"))
                    return Query(aa, rest.Substring(1).Split(','));
                if (rest.StartsWith("="))
                    return Command(aa, rest.Substring(1).Split(','));
                switch (rest)
                {
                    case "M":
                        return "!" + aa + ModelName;
                    case "F":
                        return "!" + aa + Firmware;
                    case "CFPX":
                        return FrequencyResolutions(aa);   // Counter4000.cs
                    case "2":
                        return "!" + aa + TypeCode.ToString("X2") + BaudCode.ToString("X2") + (ChecksumOn ? "40" : "00");
                    case "PD":
                        string xml = ModbusXml();
                        return "!" + aa + ((uint)(xml.Sum(c => (int)c) << 8 | xml.Length & 0xFF)).ToString("X8");
                    case "UMBINIT":
                        m_upload = 0;
                        return WithSum(">" + aa + ModbusXml().Length.ToString("X4"));
                    case "UMBUPLD":
                        string all = ModbusXml();
                        if (m_upload < 0)
                            return "?" + aa;
                        if (m_upload * 32 >= all.Length)
                        {
                            m_upload = -1;
                            string sum = all.Sum(c => (int)c).ToString("X4");
                            return WithSum(">" + aa + "FFFF" + sum.Substring(sum.Length - 4));
                        }
                        string chunk = all.Substring(m_upload * 32, Math.Min(32, all.Length - m_upload * 32));
                        return WithSum(">" + aa + (m_upload++ & 0xFF).ToString("X2") + chunk.Length.ToString("X2") + chunk);
                }
                if (rest == "6" || (rest.StartsWith("6C") && rest.Length == 3))
                {
                    if (Model.Ao > 0 && Model.Di + Model.Do == 0 || rest.Length == 3)
                        return "!" + aa + Num(AoValue(rest.Length == 3 ? Int(rest.Substring(2)) : 0));
                    int di = InputWord(), dout = BitWord(DoStart, Model.Do);   // InvertMask.cs
                    string status = Model.Di > 8 || Model.Do > 8 ? (Model.Di > 0 ? di : dout).ToString("X4") : dout.ToString("X2") + di.ToString("X2");
                    return "!" + status + "00";
                }
                return "?" + aa;
            }
            if (lead == '#')
            {
                int ch;
                if (rest.Length == 0 && Model.Ai > 0)
                    return ">" + string.Concat(Enumerable.Range(0, Model.Ai).Select(i => Num(AiValue(i))));
                if (rest.Length == 1 && int.TryParse(rest, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out ch))
                {
                    if (Model.Ai > 0)
                        return ch < Model.Ai ? ">" + Num(AiValue(ch)) : "?" + aa;
                    return ">" + ((uint)(Regs[2 * ch + 1] << 16 | Regs[2 * ch])).ToString("X8");
                }
                if (Model.Ao > 0 && rest.Length > 1 && (rest[0] == '+' || rest[0] == '-' || rest[0] == 'C'))
                {
                    int channel = rest[0] == 'C' ? rest[1] - '0' : 0;
                    float v;
                    if (!float.TryParse(rest.Substring(rest[0] == 'C' ? 2 : 0), NumberStyles.Float, CultureInfo.InvariantCulture, out v) || channel < 0 || channel >= Model.Ao)
                        return "?" + aa;
                    Regs[channel] = (ushort)Model.ToRaw(AoRangeOf(channel), v);
                    return ">";
                }
                int data;
                if (Model.Do > 0 && rest.Length == 4 && int.TryParse(rest.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out data))
                {
                    if (rest[0] == '1' && int.TryParse(rest.Substring(1, 1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out ch) && ch < Model.Do)
                        Bits[DoStart + ch] = data != 0;
                    else if (rest.StartsWith("00") || rest.StartsWith("0A") || rest.StartsWith("0B"))
                        for (int i = 0, first = rest[1] == 'B' ? 8 : 0; i < 8 && first + i < Model.Do; i++)
                            Bits[DoStart + first + i] = (data & (1 << i)) != 0;
                    else
                        return "?" + aa;
                    return ">";
                }
                return "?" + aa;
            }
            if (lead == '%' && rest.Length == 8 && rest.All(Uri.IsHexDigit))
            {
                Address = Convert.ToInt32(rest.Substring(0, 2), 16);
                TypeCode = Convert.ToInt32(rest.Substring(2, 2), 16);
                BaudCode = Convert.ToInt32(rest.Substring(4, 2), 16);
                ChecksumOn = (Convert.ToInt32(rest.Substring(6, 2), 16) & 0x40) != 0;
                return "!" + Address.ToString("X2");
            }
            // EdgeHub's switch (CloudMqtt.cs); commands of features this module does not have get
            // no answer.
            return lead == '%' ? Percent(aa, rest) : "?" + aa;
        }

        /// <summary>"$AA?Name,args": the live values, then what was set, then the module's defaults.</summary>
        private string Query(string aa, string[] f)
        {
            string name = f[0];
            string[] args = f.Skip(1).ToArray();
            int last = args.Length > 0 ? Int(args[args.Length - 1]) : 0;
            string value = null;
            switch (name)
            {
                case "ModuleName":
                    value = ModelName;
                    break;
                case "FirmwareVer":
                case "AIOFirmwareVer":
                case "DSPFWVer":
                    value = Firmware;
                    break;
                case "ModuleConfig":
                    value = Address + "," + s_baudRates[BaudCode] + "," + (ChecksumOn ? 1 : 0) + "," + Protocol;
                    break;
                case "Values":
                    if (args.Length == 2 && Model.Ai > 0)
                        value = string.Join(";", Enumerable.Range(0, Math.Min(last, Model.Ai)).Select(i => AiValue(i).ToString("R", CultureInfo.InvariantCulture)).ToArray());
                    else if (args.Length == 2)
                        value = InputString(Int(args[0])) + "," + BitString(DoStart, last);   // InvertMask.cs
                    break;
                case "InputRange":
                    if (args.Length == 1 && last == 8 && Is6000 && Model.Ai > 0 && Model.Ai <= 8 && Model.Ao == 0)
                        value = AverageRange().ToString(CultureInfo.InvariantCulture);   // Module6000.cs
                    break;
                case "Values[]":
                    value = string.Join(";", Enumerable.Range(0, Math.Min(last, Math.Max(Model.Ai, Model.Ao))).Select(i => Regs[i].ToString(CultureInfo.InvariantCulture)).ToArray());
                    break;
            }
            value = SlotQuery(name, args) ?? AlarmQuery(name, args) ?? CounterAnswer(name, args, false) ?? PulseCountAnswer(name, args) ?? value;   // Alarms.cs, Counter4000.cs, PulseOutput.cs
            if (value == null)
            {
                string key = string.Join(",", new[] { name }.Concat(s_countArg.Contains(name) ? args.Take(args.Length - 1) : args).ToArray());
                if (!m_settings.TryGetValue(key, out value))
                    value = Default(name, args, last);
            }
            return value == null ? "?" + aa : "!" + aa + value;
        }

        /// <summary>What a module reports for a setting nobody has set yet (null: not supported).</summary>
        private string Default(string name, string[] args, int last)
        {
            switch (name)
            {
                case "ModbusTcpPort": return "502";
                case "ModbusTcpEnable": case "WebServerEnable": return "1";
                case "WebServerPort": return "80";
                case "DatastreamPort": case "EventTriggerPort": return "5168";
                case "P2pGclPort": return "1025";
                case "PasswordMaxLength": return "8";
                case "NetworkDiagEnable": case "Rs485RtuChecksumEnable": case "ModbusAddressMode": case "BurnoutDetect6018": case "DoOperationMode":
                case "P2PValueStatus": case "Integration": case "StartupValue": return "0";
                case "InputRange": return Model.Range.ToString(CultureInfo.InvariantCulture);
                case "ChannelEnabled": return Rep("1", last);
                case "AverageChannelEnabled": return Rep("0", last);
                case "DIChannelConfigInfo": return Rep("0000", last);   // two bytes a channel: flags, operation mode
                case "IOConfig": return Model.Number == 6051 ? Rep("00", 12) + "0101" + Rep("00", Model.Do) : Model.Number / 100 == 63 || Model.Number % 10000 / 100 == 62 || Model.Number == 2501
                    ? Rep("01", CounterChannels) + Rep("00", Model.Di - CounterChannels + Model.Do) : Rep("00", Model.Di + Model.Do);   // a 6051's inputs 12, 13 are its counters (rising edge), a 6300's its first six inputs, 62xx's, AMAT's and 25Z1's counters each of its inputs
                case "InvertMask": case "CntTypeConfiguration": return Rep("0", Model.Di);
                case "KLVMask": return Rep("0", args.Length > 0 ? last : Model.Do);
                case "WDT": return "0,0";
                case "WDTMask": return "0,0," + Rep("0", WdtMaskBits);
                case "WDTInfo": return "0," + Rep("0", WdtInfoFlags);
                case "DigitalFilterMiniSignalWidth":   // a 6051 keeps 16: its 14 inputs and its 2 counters; a 6300, 62xx, AMAT and 25Z1 an input's and a counter's each
                    int widths = Model.Number == 6051 ? 16 : Model.Number / 100 == 63 || Model.Number % 10000 / 100 == 62 || Model.Number == 2501 ? Model.Di + CounterChannels : Model.Di;
                    return args.Length > 0 ? "1,1" : Items("1", widths) + "," + Items("1", widths);
                case "StartupValue[]": return Items("0", Model.Do);
                case "PulseOutputCount": return "0,0";
                case "PulseOutputWidthAndDelayTime": return "1,1,1,1";
                case "ModuleCOMConfig": return "8,0,1";
                case "SntpTime": return (DateTime.UtcNow + ClockOffset).ToString("s", CultureInfo.InvariantCulture) + "Z";
                case "VerifyAccessControl": return AccessAllowed() ? "1" : "0";   // ModulePage.cs
                case "EventTriggerMask": return Rep("0", 32);
                case "DataStreamingInterval": return "1000";
                case "DataStreamingMask": case "ChannelKeepLastValueEnabled": return "0";
                case "StartupValue16Bit": case "SafetyValue16Bit": return "0";   // an analog output's startup and safety values (raw counts)
                case "AIToAOMapperChannel": return "255";   // the output follows no input
                case "AIToAOMapperAIBoundry": case "AIToAOMapperAOBoundry": return "0,10";   // volts, inside either default range
                case "DataStreamingIP": case "SnmpTrapIP": return "0.0.0.0";
                case "SnmpTrapMask": return "0";
                case "AccessControl_Config": return AccessControlDefault();
                case "StartupValues": return CounterStartupValues();
                case "P2P_Config": return "0,0,00000000,0,0," + Rep("0", Model.Di + Model.Do + Model.Ai + Model.Ao) + ",5";   // disabled
                case "Configuration": return Model.Ao > 0 ? "22" : null;   // analog output range: 0-10 V
            }
            string value = null;
            FamilyDefault(name, args, ref value);
            return value ?? FeatureDefault(name);   // ModuleFeatures.cs
        }

        /// <summary>A module family's own settings (in the family's file).</summary>
        partial void FamilyDefault(string name, string[] args, ref string value);

        /// <summary>Keeps a family's registers that follow others in step, before each Modbus request.</summary>
        partial void FamilyRegisters();

        /// <summary>"$AA=Name,values": outputs, passwords and the serial configuration act; the
        /// rest is kept so that the matching query returns it (every leading part of the values
        /// may be the query's arguments: "InputRange,3,7" answers "?InputRange,3" with 7).</summary>
        private string Command(string aa, string[] f)
        {
            string name = f[0];
            string[] v = f.Skip(1).ToArray();
            if (CounterAnswer(name, v, true) != null)   // Counter4000.cs
                return "!" + aa;
            switch (name)
            {
                case "Value":
                case "SValue":
                    if (v.Length < 2 || Int(v[0]) < 0 || Int(v[0]) >= Model.Do)
                        return "?" + aa;
                    Bits[DoStart + Int(v[0])] = v[1] == "1";
                    return "!" + aa;
                case "IsValidPasswordEx":
                case "IsValidPasswordEx2":
                    return v.Length > 0 && v[0] == Password ? "!" + aa : "?" + aa;
                case "ChangePasswordEx":
                case "ChangePasswordEx2":
                    if (v.Length < 2 || v[0] != Password)
                        return "?" + aa;
                    Password = v[1];
                    return "!" + aa;
                case "ResetPassword":
                    Password = "00000000";
                    return "!" + aa;
                case "LatchClear":   // Alarms.cs
                    ClearLatch(v.Length > 0 ? Int(v[0]) : 0);
                    return "!" + aa;
                case "ModuleConfig":
                    if (v.Length < 3)
                        return "?" + aa;
                    Address = Int(v[0]);
                    BaudCode = Array.IndexOf(s_baudRates, Int(v[1]));
                    ChecksumOn = v[2] == "1";
                    Protocol = v.Length > 3 ? Int(v[3]) : Protocol;
                    return "!" + aa;
                case "WDTMask":   // a register of WdtMaskBits bits: the outputs not sent read 0
                    if (v.Length > 2)
                        v[2] = v[2].PadRight(WdtMaskBits, '0');
                    break;
                case "WDTInfo":   // the module keeps its own number of flags: those not sent read 0
                    if (v.Length > 1)
                        v[1] = v[1].PadRight(WdtInfoFlags, '0');
                    break;
                case "IOConfig":   // a 6300 input without a counter takes neither counter nor frequency mode (Counter4000.cs)
                    if (v.Length > 0 && !CounterModesFit(v[0]))
                        return "?" + aa;
                    break;
                case "AccessControl_Config":   // the mode for all (index 255) is every kept entry's too (ModulePage.cs)
                    if (v.Length > 2 && v[0] == "255")
                        AccessControlMode(aa, v[2]);
                    break;
            }
            for (int k = 0; k < v.Length || k == 0; k++)
                m_settings[string.Join(",", new[] { name }.Concat(v.Take(k)).ToArray())] = string.Join(",", v.Skip(k).ToArray());
            return "!" + aa;
        }

        /// <summary>The reply PDU to one Modbus request PDU.</summary>
        public byte[] Modbus(byte[] pdu)
        {
            if (pdu.Length < 5)
                return new byte[] { (byte)(pdu.Length > 0 ? pdu[0] | 0x80 : 0x80), 3 };
            byte fc = pdu[0];
            int start = (pdu[1] << 8) | pdu[2], count = (pdu[3] << 8) | pdu[4];
            lock (this)
            {
                FamilyRegisters();
                CountInputs4080();   // Adam4080.cs
                SerialModbusMap(false);   // Modbus4000.cs
                PulseOutputs(pdu);   // PulseOutput.cs
                switch (fc)
                {
                    case 1:
                    case 2:
                        if (count < 1 || count > 2000 || start + count > 65536)
                            return new byte[] { (byte)(fc | 0x80), 3 };
                        byte[] bits = new byte[2 + (count + 7) / 8];
                        bits[0] = fc;
                        bits[1] = (byte)((count + 7) / 8);
                        for (int i = 0; i < count; i++)
                            if (ReportedBit(Mapped(true, start + i)))   // InvertMask.cs
                                bits[2 + i / 8] |= (byte)(1 << (i % 8));
                        return bits;
                    case 3:
                    case 4:
                        if (count < 1 || count > 125 || start + count > 65536)
                            return new byte[] { (byte)(fc | 0x80), 3 };
                        UpdateAiRegisters();
                        SlotRangeRegisters();   // Adam5000.cs
                        SlotCounterRegisters();   // Adam5000Counters.cs
                        if (fc == 4 || Serial)
                            CountStarted(start, count);   // Counter4000.cs
                        byte[] regs = new byte[2 + 2 * count];
                        ushort[] table = fc == 4 && InputRegs != null ? InputRegs : Regs;
                        regs[0] = fc;
                        regs[1] = (byte)(2 * count);
                        for (int i = 0; i < count; i++)
                        {
                            int at = Mapped(false, start + i);
                            regs[2 + 2 * i] = (byte)(table[at] >> 8);
                            regs[3 + 2 * i] = (byte)table[at];
                        }
                        return regs;
                    case 5:
                        Bits[Mapped(true, start)] = count == 0xFF00;
                        if (count == 0xFF00)
                            ClearCounterAt(Mapped(true, start));   // Counter4000.cs
                        return pdu.Take(5).ToArray();
                    case 6:
                        Regs[Mapped(false, start)] = (ushort)count;
                        SerialModbusMap(true);   // Modbus4000.cs
                        return pdu.Take(5).ToArray();
                    case 15:
                    case 16:
                        if (pdu.Length < 6 || pdu.Length < 6 + pdu[5] || start + count > 65536)
                            return new byte[] { (byte)(fc | 0x80), 3 };
                        for (int i = 0; i < count; i++)
                        {
                            if (fc == 15)
                                Bits[Mapped(true, start + i)] = (pdu[6 + i / 8] & (1 << (i % 8))) != 0;
                            else
                                Regs[Mapped(false, start + i)] = (ushort)((pdu[6 + 2 * i] << 8) | pdu[7 + 2 * i]);
                        }
                        SerialModbusMap(true);   // Modbus4000.cs
                        return pdu.Take(5).ToArray();
                }
            }
            return new byte[] { (byte)(fc | 0x80), 1 };
        }

        public static string Describe(byte[] pdu)
        {
            if (pdu.Length < 5)
                return "fc " + (pdu.Length > 0 ? pdu[0] : 0);
            return "fc " + pdu[0] + " addr " + ((pdu[1] << 8) | pdu[2]) + " " + (pdu[0] == 5 || pdu[0] == 6 ? "value " : "count ") + ((pdu[3] << 8) | pdu[4]);
        }
    }

    /// <summary>Search and setup on UDP 5048 for the Ethernet module.</summary>
    partial class ConfigService
    {
        private readonly Module m_module;
        public Action Moved;   // with a twin, each module's own services at its own address (Twin.cs)

        public ConfigService(Module module)
        {
            m_module = module;
        }

        private byte[] Header(int size, byte command)
        {
            Module m = m_module;
            byte[] p = new byte[size];
            Array.Copy(Encoding.ASCII.GetBytes("MADA"), p, 4);
            p[7] = 0x83;
            p[8] = 0x01;
            m.SearchDeviceId.CopyTo(p, 10);
            p[13] = m.Mac[0];
            p[14] = m.Mac[1];
            p[15] = m.Mac[2];
            p[17] = m.Mac[3];
            p[18] = m.Mac[4];
            p[19] = m.Mac[5];
            byte[] pw = Encoding.ASCII.GetBytes(m.Password);
            Array.Copy(pw, 0, p, 20, Math.Min(8, pw.Length));
            p[52] = 0x80;
            p[53] = command;
            p[54] = (byte)((size - 54) >> 8);
            p[55] = (byte)(size - 54);
            return p;
        }

        private byte[] Info(byte command)
        {
            Module m = m_module;
            byte[] p;
            switch (command)
            {
                case 16:
                    p = Header(96, command);
                    p[66] = m.EthernetMode;
                    p[74] = (byte)(m.HostIdle >> 8);
                    p[75] = (byte)m.HostIdle;
                    Array.Copy(m.Ip, 0, p, 80, 4);
                    Array.Copy(m.Subnet, 0, p, 84, 4);
                    Array.Copy(m.Gateway, 0, p, 88, 4);
                    p[92] = (byte)(m.HostIdleMs >> 8);
                    p[93] = (byte)m.HostIdleMs;
                    return p;
                case 0:
                    byte[] name = Encoding.ASCII.GetBytes(m.Name), desc = Encoding.ASCII.GetBytes(m.Description);
                    p = Header(88 + name.Length + desc.Length, command);
                    byte[] fw = m.FirmwareBytes();
                    p[56] = fw[1];   // the program reads byte [1] as the major version
                    p[57] = fw[0];
                    p[58] = fw[2];   // build number
                    p[59] = fw[3];
                    Array.Copy(m.HardwareType, 0, p, 60, 2);
                    Array.Copy(m.ModuleStatus, 0, p, 70, 2);
                    p[75] = (byte)name.Length;
                    p[83] = (byte)desc.Length;
                    Array.Copy(name, 0, p, 88, name.Length);
                    Array.Copy(desc, 0, p, 88 + name.Length, desc.Length);
                    return p;
                case 32:
                    p = Header(104, command);
                    p[73] = 8;      // data bits
                    p[77] = 1;      // stop bits
                    p[94] = 9600 >> 8;
                    p[95] = 9600 & 0xFF;
                    return p;
                case 48:
                    p = Header(96, command);
                    p[62] = 1000 >> 8;
                    p[63] = 1000 & 0xFF;
                    return p;
                case 65:
                    return WiseWireless();   // Wise.cs
            }
            return null;
        }

        private bool IsOurs(byte[] b)
        {
            Module m = m_module;
            return b[13] == m.Mac[0] && b[14] == m.Mac[1] && b[15] == m.Mac[2] && b[17] == m.Mac[3] && b[18] == m.Mac[4] && b[19] == m.Mac[5];
        }

        /// <summary>Applies a setup packet; the result word is 0 for success.</summary>
        private int Apply(byte[] b, int n)
        {
            Module m = m_module;
            string pw = Encoding.ASCII.GetString(b, 20, 8).TrimEnd('\0');
            if (pw != m.Password.Substring(0, Math.Min(8, m.Password.Length)))
                return 1;
            switch (b[53])
            {
                case 178: case 179: case 181: case 182: case 190:
                    if (n < 92)
                        return 2;
                    if (b.Skip(56).Take(8).Any(x => x != 0))
                        m.Mac = new[] { b[57], b[58], b[59], b[61], b[62], b[63] };
                    m.EthernetMode = b[66];
                    m.HostIdle = (b[74] << 8) | b[75];
                    m.Ip = b.Skip(80).Take(4).ToArray();
                    m.Subnet = b.Skip(84).Take(4).ToArray();
                    m.Gateway = b.Skip(88).Take(4).ToArray();
                    if (n >= 94)
                        m.HostIdleMs = (b[92] << 8) | b[93];
                    Program.Log("config: network now " + new IPAddress(m.Ip) + "/" + new IPAddress(m.Subnet) + " gw " + new IPAddress(m.Gateway) + " mode " + m.EthernetMode + " (kept in memory)");
                    string dev = Environment.GetEnvironmentVariable("SIM_DEV");   // run-with-sim.sh's veth: the module answers at its new address, and from it
                    if (dev != null)
                        System.Diagnostics.Process.Start("sh", "-c \"ip addr add " + new IPAddress(m.Ip) + "/" + m.Subnet.Sum(x => Convert.ToString(x, 2).Count(c => c == '1')) + " dev " + dev + (Moved != null ? "" :
                            "; ip -4 route show dev " + dev + " | while read d r; do ip route replace $d dev " + dev + " src " + new IPAddress(m.Ip) + "; done") + "\"").WaitForExit();
                    if (dev != null && Moved != null)
                        Moved();   // two modules at one address (Twin.cs): the other goes on answering from the first address
                    break;
                case 180: case 183:
                    if (n < 88 || 88 + b[75] + b[83] > n)
                        return 2;
                    m.Name = Encoding.ASCII.GetString(b, 88, b[75]);
                    m.Description = Encoding.ASCII.GetString(b, 88 + b[75], b[83]);
                    Program.Log("config: name now '" + m.Name + "', description '" + m.Description + "'");
                    break;
            }
            return 0;
        }

        public void Run()
        {
            Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            s.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            s.EnableBroadcast = true;
            s.Bind(new IPEndPoint(IPAddress.Any, Program.ConfigPort));
            byte[] buf = new byte[2048];
            while (true)
            {
                EndPoint from = new IPEndPoint(IPAddress.Any, 0);
                int n = s.ReceiveFrom(buf, ref from);
                if (n >= 60 && Encoding.ASCII.GetString(buf, 0, 4) == "UCES")
                {
                    byte[] answer;
                    lock (m_module)
                        answer = SecureRequest(buf, n, from);
                    if (answer != null)
                        s.SendTo(answer, from);
                    continue;
                }
                if (Program.SlotRequest(m_module, s, buf, n, from))   // a coupler's slots asked here (ApaxUdp.cs)
                    continue;
                if (n < 56 || Encoding.ASCII.GetString(buf, 0, 4) != "MADA" || buf[52] != 0)
                {
                    Program.Log("udp 5048 from " + from + ": " + n + " bytes, not a plain request, ignored");
                    continue;
                }
                byte command = buf[53];
                bool all = buf.Skip(12).Take(8).All(x => x == 0);
                byte[] reply;
                lock (m_module)
                {
                    if (command >= 0xB0 && command <= 0xBF)
                    {
                        if (!IsOurs(buf))
                            continue;
                        int result = Apply(buf, n);
                        reply = Header(60, command);
                        reply[59] = (byte)result;
                        Program.Log("udp 5048 from " + from + ": setup 0x" + command.ToString("X2") + " -> " + (result == 0 ? "done" : "refused (" + result + ")"));
                    }
                    else
                    {
                        reply = all || IsOurs(buf) ? Info(command) : null;
                        Program.Log("udp 5048 from " + from + ": query " + command + " -> " + (reply == null ? "no answer" : reply.Length + " bytes"));
                    }
                }
                if (reply != null)
                    s.SendTo(reply, from);
            }
        }
    }

    static partial class Program
    {
        public const int ConfigPort = 5048, AsciiPort = 1025, ModbusPort = 502;
        private static readonly object s_logLock = new object();

        public static void Log(string line)
        {
            lock (s_logLock)
                Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff", CultureInfo.InvariantCulture) + " " + line);
        }

        /// <summary>ISO-8859-1, one byte a char: a coupler's binary payloads pass whole.</summary>
        public static readonly Encoding Latin1 = Encoding.GetEncoding("ISO-8859-1");

        /// <summary>A command or reply as logged: what is not printable ASCII as '.'.</summary>
        private static string Show(string s)
        {
            return s == null ? "(no answer)" : new string(s.Select(c => c < ' ' || c > '~' ? '.' : c).ToArray());
        }

        private static void Start(string name, ThreadStart body)
        {
            Thread t = new Thread(() =>
            {
                try { body(); }
                catch (ThreadAbortException) { }
                catch (Exception ex) { Log(name + " stopped: " + ex.Message); }
            });
            t.IsBackground = true;
            t.Start();
        }

        /// <summary>Commands on UDP 1025, one datagram each way; the answer is given the command without its closing '\r'.</summary>
        private static void AsciiUdp(Func<string, string> answer, Module module = null, IPAddress at = null)
        {
            Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            s.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);   // with a twin, each module binds its own address beside this (Twin.cs)
            s.Bind(new IPEndPoint(at ?? IPAddress.Any, AsciiPort));
            byte[] buf = new byte[4096];
            while (true)
            {
                EndPoint from = new IPEndPoint(IPAddress.Any, 0);
                int n = s.ReceiveFrom(buf, ref from);
                if (module != null && n > 7 && buf[2] == 0 && buf[3] == 0)
                {
                    // a Modbus/TCP frame in one datagram (a 6300 module's UDP socket)
                    s.SendTo(ModbusFrame(module, buf.Take(n).ToArray(), "udp 1025 from " + from), from);
                    continue;
                }
                string line = Latin1.GetString(buf, 0, n);
                if (line.EndsWith("\r"))
                    line = line.Substring(0, line.Length - 1);
                if (module != null)
                    module.Asker = ((IPEndPoint)from).Address;   // ModulePage.cs
                string reply = answer(line);
                Log("udp 1025 from " + from + ": " + Show(line) + " -> " + Show(reply));
                if (reply != null)
                    s.SendTo(Latin1.GetBytes(reply + "\r"), from);
            }
        }

        private static void ModbusTcp(Module module, IPAddress at = null)
        {
            TcpListener listener = new TcpListener(at ?? IPAddress.Any, ModbusPort);
            listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);   // as AsciiUdp
            listener.Start();
            while (true)
            {
                Socket client = listener.AcceptSocket();
                Start("tcp client", () => TcpClient(module, client));
            }
        }

        /// <summary>One connection: Modbus/TCP frames (bytes 2-3, the protocol id, are zero) and ASCII lines.</summary>
        private static void TcpClient(Module module, Socket client)
        {
            string peer = client.RemoteEndPoint.ToString();
            Log("tcp 502: " + peer + " connected");
            List<byte> buf = new List<byte>();
            byte[] chunk = new byte[4096];
            int n;
            using (client)
            {
                while ((n = client.Receive(chunk)) > 0)
                {
                    buf.AddRange(chunk.Take(n));
                    while (buf.Count >= 4)
                    {
                        if (buf[2] == 0 && buf[3] == 0)
                        {
                            if (buf.Count < 6 || buf.Count < 6 + ((buf[4] << 8) | buf[5]))
                                break;
                            byte[] frame = buf.Take(6 + ((buf[4] << 8) | buf[5])).ToArray();
                            buf.RemoveRange(0, frame.Length);
                            client.Send(ModbusFrame(module, frame, "tcp 502 from " + peer));
                        }
                        else
                        {
                            int cr = buf.IndexOf(13);
                            if (cr < 0)
                                break;
                            string line = Encoding.ASCII.GetString(buf.Take(cr).ToArray());
                            buf.RemoveRange(0, cr + 1);
                            string reply = module.Ascii(line);
                            Log("tcp 502 from " + peer + ": " + line + " -> " + Show(reply));
                            if (reply != null)
                                client.Send(Encoding.ASCII.GetBytes(reply + "\r"));
                        }
                    }
                }
            }
            Log("tcp 502: " + peer + " closed");
        }

        /// <summary>The module's answer to a Modbus/TCP frame (MBAP header + PDU), logged after what.</summary>
        private static byte[] ModbusFrame(Module module, byte[] frame, string what)
        {
            byte[] pdu = frame.Skip(7).ToArray();
            byte[] reply = module.Modbus(pdu);
            byte[] head = { frame[0], frame[1], 0, 0, (byte)((reply.Length + 1) >> 8), (byte)(reply.Length + 1), frame.Length > 6 ? frame[6] : (byte)0 };
            Log(what + ": modbus " + Module.Describe(pdu) + " -> " + ((reply[0] & 0x80) != 0 ? "exception " + reply[1] : "ok"));
            return head.Concat(reply).ToArray();
        }

        public static ushort Crc16(byte[] data, int count)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < count; i++)
            {
                crc ^= data[i];
                for (int j = 0; j < 8; j++)
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
            }
            return crc;
        }

        /// <summary>The serial line: ASCII lines up to '\r', else Modbus RTU frames for the module's address.</summary>
        private static void SerialLine(Module module, string path)
        {
            // One stream each way: Mono's FileStream shares one buffer between reading and
            // writing, which on a terminal sends bytes it has read back out with the next write.
            using (FileStream port = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1))
            using (FileStream output = new FileStream(path, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1))
            {
                Log("serial " + path + ": ADAM-" + module.Model.Number + " at address " + module.Address.ToString("X2"));
                List<byte> buf = new List<byte>();
                int b;
                while ((b = port.ReadByte()) >= 0)
                {
                    buf.Add((byte)b);
                    byte[] reply = null;
                    if ("$#%@~".IndexOf((char)buf[0]) >= 0)
                    {
                        if (b != '\r')
                            continue;
                        string line = Encoding.ASCII.GetString(buf.Take(buf.Count - 1).ToArray());
                        string answer = module.Ascii(line);
                        Log("serial: " + line + " -> " + Show(answer));
                        if (answer != null)
                            reply = Encoding.ASCII.GetBytes(answer + "\r");
                    }
                    else
                    {
                        // Address, function, 4 bytes, CRC; writes of several items add a byte count and the data.
                        int need = buf.Count >= 7 && (buf[1] == 15 || buf[1] == 16) ? 9 + buf[6] : 8;
                        if (buf.Count < need)
                            continue;
                        byte[] frame = buf.ToArray();
                        ushort crc = Crc16(frame, frame.Length - 2);
                        if (frame[frame.Length - 2] != (byte)crc || frame[frame.Length - 1] != (byte)(crc >> 8))
                            Log("serial: modbus frame with a bad CRC dropped");
                        else if (frame[0] == module.AnswersAt)
                        {
                            byte[] pdu = frame.Skip(1).Take(frame.Length - 3).ToArray();
                            byte[] answer = module.Modbus(pdu);
                            reply = new byte[answer.Length + 3];
                            reply[0] = frame[0];
                            Array.Copy(answer, 0, reply, 1, answer.Length);
                            crc = Crc16(reply, reply.Length - 2);
                            reply[reply.Length - 2] = (byte)crc;
                            reply[reply.Length - 1] = (byte)(crc >> 8);
                            Log("serial: modbus unit " + frame[0] + " " + Module.Describe(pdu) + " -> " + ((answer[0] & 0x80) != 0 ? "exception " + answer[1] : "ok"));
                        }
                    }
                    buf.Clear();
                    if (reply != null)
                    {
                        output.Write(reply, 0, reply.Length);
                        output.Flush();
                    }
                }
            }
        }

        private static byte[] ParseMac(string s)
        {
            return s.Split(':', '-').Select(x => Convert.ToByte(x, 16)).ToArray();
        }

        private static byte[] ParseHex(string s)
        {
            return Enumerable.Range(0, s.Length / 2).Select(i => Convert.ToByte(s.Substring(2 * i, 2), 16)).ToArray();
        }

        public static int Main(string[] args)
        {
            Dictionary<string, string> opt = new Dictionary<string, string>();
            for (int i = 0; i + 1 < args.Length; i += 2)
                opt[args[i].TrimStart('-')] = args[i + 1];
            Func<string, string, string> get = (key, def) => opt.ContainsKey(key) ? opt[key] : def;
            if (args.Length % 2 != 0 || !opt.ContainsKey("type") && !opt.ContainsKey("serial"))
            {
                Console.Error.WriteLine("usage: mono AdamDeviceSim.exe --type 6050 --ip 10.77.0.2 [--mac 02:00:00:4d:00:02] [--name 6050] [--fw 5.04] [--password 00000000] [--secure 1] [--hwtype 4D42] [--devid 6050]");
                Console.Error.WriteLine("       [--serial /dev/pts/N --address 01 --serial-type 4050 --serial-fw 1.05] [--broker host:port] [--lan off]");
                return 2;
            }
            try
            {
                if (opt.ContainsKey("type"))
                {
                    bool wise = get("type", "").StartsWith("wise", StringComparison.OrdinalIgnoreCase);
                    Model model = wise ? WiseModel() : Model.Of(get("type", "6050"));
                    Module eth = new Module(model, false, get("fw", model.Number / 100 == 63 ? "1.21 B12" : "5.04"));
                    eth.Ip = IPAddress.Parse(get("ip", "10.77.0.2")).GetAddressBytes();
                    eth.Mac = opt.ContainsKey("mac") ? ParseMac(opt["mac"]) : new byte[] { 0x02, 0x00, 0x00, eth.Ip[1], eth.Ip[2], eth.Ip[3] };
                    eth.Name = eth.ModelName = get("name", get("type", eth.Name).ToUpperInvariant());
                    if (wise)
                        PlayWise(eth);
                    eth.Password = get("password", eth.Password);
                    // "--hwtype F445", "--devid 0500": the search reply's hardware type (bytes 60-61) and device ID (10-11), in hex
                    if (opt.ContainsKey("hwtype") || eth.Model.Number == 518)   // the 518E's own: 41 00
                        eth.HardwareType = ParseHex(get("hwtype", "4100"));
                    if (opt.ContainsKey("devid"))
                        eth.DeviceId = ParseHex(opt["devid"]);
                    bool amax = get("type", "").StartsWith("amax", StringComparison.OrdinalIgnoreCase);
                    if (eth.Model.Number == 5070 && !amax)
                        eth.PlugSlots(opt.ContainsKey("hwtype"), get("slots", "5017,5028,5040,5046").Split(','));
                    eth.InitSlots(get("slots", Module.DefaultSlots), opt.ContainsKey("fw"));
                    Log("ethernet: ADAM-" + eth.Model.Number + " ip " + new IPAddress(eth.Ip) + " mac " + BitConverter.ToString(eth.Mac) + " firmware " + eth.Firmware
                        + " (DI " + eth.Model.Di + ", DO " + eth.Model.Do + ", AI " + eth.Model.Ai + ", AO " + eth.Model.Ao + "); udp 5048, udp 1025, tcp 502");
                    eth.KeepFactoryDefaults();   // ModulePage.cs
                    if (get("lan", "on") != "off")
                    {
                        ConfigService config = new ConfigService(eth);
                        Start("udp 5048", config.Run);
                        if (opt.ContainsKey("twin"))
                            StartTwin(eth, opt["twin"], config);   // Twin.cs: a second module at the same address
                        if (amax)
                            StartCoupler(eth, get("slots", null), get("refuse", ""));
                        else
                            Start("udp 1025", () => AsciiUdp(eth.Ascii, eth));
                        Start("tcp 502", () => ModbusTcp(eth));
                        Start("tcp 5050", () => RomMonitor(eth));
                        Start("stream", eth.Stream);   // DataStream.cs
                        if (get("secure", "0") == "1")
                            StartSecure(eth);
                        else if (!amax)
                            StartWeb(eth);   // WebService.cs
                    }
                    if (opt.ContainsKey("broker"))
                        eth.CloudStart(opt["broker"]);
                }
                if (opt.ContainsKey("serial"))
                {
                    string serialType = get("serial-type", "4050").ToUpperInvariant(), path = opt["serial"];
                    string[] addresses = get("address", "01").Split(',');
                    int address = Convert.ToInt32(addresses[0], 16);
                    if (serialType == "RFID")
                        Start("serial", () => RfidReader(path));   // Rfid.cs
                    else if (serialType == "WSN")
                        Start("serial", () => SerialLine(Coordinator(address, get("serial-fw", "1.05"), get("boot-loader", "0") == "1"), path));   // Wsn.cs
                    else
                    {
                        Module com = new Module(Model.Of(serialType), true, get("serial-fw", "1.05"));
                        com.Address = address;
                        com.InitState = address == 0;
                        // "--address 01,03": more modules of the type on the line, each answering its own address (Wsn.cs)
                        com.Joined = addresses.Skip(1).Select(a => Joined(serialType, Convert.ToInt32(a, 16), get("serial-fw", "1.05"))).ToArray();
                        com.InitSlots(get("slots", Module.DefaultSlots), true);
                        Start("serial", () => SerialLine(com, path));
                    }
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
                return 1;
            }
            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            Start("stdin", () =>
            {
                while (Console.In.ReadLine() != null)
                {
                }
                stop.Set();
            });
            stop.WaitOne();
            Log("stopped");
            return 0;
        }
    }
}
