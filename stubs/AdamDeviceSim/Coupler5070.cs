// Stand-in for the AMAX-5070 EtherCAT coupler (--type AMAX-5070; SIM_TYPE=AMAX-5070, or AMAX-5072
// for its EtherNet/IP sibling): the search answers with device id 50 70 (50 72) and hardware type
// "MX"; UDP 1025 carries the coupler's ASCII commands, whose process data, SDO and register
// payloads are raw bytes (one char each, ISO-8859-1). The I/O modules in its slots are the devices
// of the shipped module descriptions (Data/EtherCatESI/*.xml, copied next to this program), in file
// order, or those named by --slots (e.g. "AMAX-5051,AMAX-5056"). Inputs change with time (DI bits
// walk, analog and counter values rise; an input named as an output reads it back); outputs, SDO
// objects, registers and coupler settings keep what was written. The files the coupler windows
// read and write are on its FTP side, a served FTP server that run-with-sim.sh starts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Xml.Linq;

namespace AdamDeviceSim
{
    /// <summary>One process data entry of a module: where its bits sit in the image.</summary>
    class PdoEntry
    {
        public string Name;
        public int Index, SubIndex, BitOffset, BitLength;
    }

    /// <summary>One module in a slot, as its description gives it.</summary>
    class CouplerSlot
    {
        public string Type, ProductCode, Revision;
        public readonly List<PdoEntry> Inputs = new List<PdoEntry>(), Outputs = new List<PdoEntry>();
        public byte[] In, Out;
        public readonly Dictionary<string, byte[]> Objects = new Dictionary<string, byte[]>();

        private static int Hex(string s) { return Convert.ToInt32(s.Replace("#x", ""), 16); }

        private static int Number(string s) { return s.StartsWith("#x") ? Hex(s) : int.Parse(s, CultureInfo.InvariantCulture); }

        public static CouplerSlot Of(XElement device)
        {
            XElement type = device.Element("Type");
            CouplerSlot slot = new CouplerSlot
            {
                Type = type.Value,
                ProductCode = Hex((string)type.Attribute("ProductCode")).ToString("X8"),
                Revision = Hex((string)type.Attribute("RevisionNo")).ToString("X8"),
            };
            slot.In = Image(device.Elements("TxPdo"), slot.Inputs);
            slot.Out = Image(device.Elements("RxPdo"), slot.Outputs);
            foreach (XElement o in device.Descendants("Object"))
            {
                string data = (string)o.Descendants("DefaultData").FirstOrDefault() ?? "";
                slot.Objects[Hex(o.Element("Index").Value).ToString("X4") + "00"] =
                    Enumerable.Range(0, data.Length / 2).Select(i => Convert.ToByte(data.Substring(2 * i, 2), 16)).ToArray();
            }
            return slot;
        }

        /// <summary>Lays the entries of the PDOs that have a sync manager one after the other.</summary>
        private static byte[] Image(IEnumerable<XElement> pdos, List<PdoEntry> entries)
        {
            int bits = 0;
            foreach (XElement e in pdos.Where(p => p.Attribute("Sm") != null).SelectMany(p => p.Elements("Entry")))
            {
                int length = int.Parse(e.Element("BitLen").Value, CultureInfo.InvariantCulture);
                if (e.Element("Name") != null)
                    entries.Add(new PdoEntry { Name = e.Element("Name").Value, Index = Hex(e.Element("Index").Value), SubIndex = Number(e.Element("SubIndex").Value), BitOffset = bits, BitLength = length });
                bits += length;
            }
            return new byte[(bits + 7) / 8];
        }

        public static void SetBits(byte[] image, int offset, int length, byte[] data)
        {
            for (int i = 0; i < length && offset + i < image.Length * 8; i++)
            {
                int bit = offset + i;
                bool on = i / 8 < data.Length && (data[i / 8] & (1 << (i % 8))) != 0;
                image[bit / 8] = (byte)(on ? image[bit / 8] | (1 << (bit % 8)) : image[bit / 8] & ~(1 << (bit % 8)));
            }
        }

        public static byte[] GetBits(byte[] image, int offset, int length)
        {
            byte[] data = new byte[(length + 7) / 8];
            for (int i = 0; i < length && offset + i < image.Length * 8; i++)
                if ((image[(offset + i) / 8] & (1 << ((offset + i) % 8))) != 0)
                    data[i / 8] |= (byte)(1 << (i % 8));
            return data;
        }

        /// <summary>The live inputs: an input named as an output reads that output back; of the
        /// others each 1-bit entry walks with the seconds, wider ones rise.</summary>
        public byte[] ReadInputs()
        {
            long t = DateTime.Now.Ticks / TimeSpan.TicksPerSecond;
            for (int k = 0; k < Inputs.Count; k++)
            {
                PdoEntry e = Inputs[k], output = Outputs.FirstOrDefault(o => o.Name == e.Name);
                long value = e.BitLength == 1 ? ((t + k) / 2) % 2 : (t * 997 + k * 4099) % (1L << Math.Min(16, e.BitLength));
                SetBits(In, e.BitOffset, e.BitLength, output != null ? GetBits(Out, output.BitOffset, output.BitLength) : BitConverter.GetBytes(value));
            }
            return In;
        }

        public PdoEntry Find(int index, int subIndex, out byte[] image)
        {
            PdoEntry e = Outputs.FirstOrDefault(x => x.Index == index && x.SubIndex == subIndex);
            image = Out;
            if (e == null)
            {
                e = Inputs.FirstOrDefault(x => x.Index == index && x.SubIndex == subIndex);
                image = ReadInputs();
            }
            return e;
        }
    }

    /// <summary>The coupler: its slots, its settings and its answers to the ASCII commands.</summary>
    class Coupler5070
    {
        public const string Firmware = "v1.4.1_70.1.034";
        public readonly List<CouplerSlot> Slots;
        // Settings whose writes the coupler refuses ("--refuse RDCY"), as a device without them.
        public string[] Refused = new string[0];
        // Coupler and per-channel settings, by command name (and group or channel): what was
        // written is what is read back.
        private readonly Dictionary<string, string> m_kept = new Dictionary<string, string>();
        private readonly Dictionary<string, byte[]> m_registers = new Dictionary<string, byte[]>();
        // Per-channel values (8 hex digits) and per-channel modes or flags (one hex digit).
        private static readonly string[] s_channelValues = { "DCNTMVC", "DCNTVC", "CSPVC", "PSCCNTC", "PSNCNTC", "PSLWTC", "PSHWTC" };

        public Coupler5070(string esiFolder, string slots)
        {
            List<XElement> devices = Directory.GetFiles(esiFolder, "*.xml").OrderBy(f => f)
                .SelectMany(f => XDocument.Load(f).Descendants("Device")).ToList();
            Slots = (string.IsNullOrEmpty(slots) ? devices : slots.Split(',').Select(s => devices.First(d => d.Element("Type").Value == s.Trim())))
                .Select(CouplerSlot.Of).ToList();
            m_kept["ACG"] = "000" + string.Concat(Enumerable.Repeat("0000000000000", 8));
        }

        private string Kept(string key, string fallback)
        {
            string value;
            return m_kept.TryGetValue(key, out value) ? value : fallback;
        }

        /// <summary>The reply to one command (its '\r' taken off), or null for none.</summary>
        public string Answer(string line)
        {
            if (line.Length < 3)
                return null;
            char lead = line[0];
            string aa = line.Substring(1, 2), rest = line.Substring(3);
            int id;
            int.TryParse(aa, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out id);
            CouplerSlot slot = id < Slots.Count ? Slots[id] : null;
            string ok = "!" + aa, data = ">" + aa;
            lock (this)
            {
                string reply = SlotAnswer(lead, rest, slot, ok, data);
                return reply ?? CouplerAnswer(lead, rest, ok, data);
            }
        }

        /// <summary>Identity, process data, objects and registers of the module in slot aa.</summary>
        private string SlotAnswer(char lead, string rest, CouplerSlot slot, string ok, string data)
        {
            if (slot == null)
                return null;
            if (lead == '$' && rest == "GPRV")
                return ok + "000013FE" + slot.ProductCode + slot.Revision;
            if (lead == '$' && (rest == "SM" || rest == "SR"))
            {
                string code = rest == "SM" ? slot.ProductCode : slot.Revision;
                return ok + code.Substring(4) + code.Substring(0, 4);   // the halves go swapped
            }
            if (lead == '#' && rest == "SS")
                return data + "0";
            if (lead == '#' && rest == "PDOIN")
                return data + Program.Latin1.GetString(slot.ReadInputs());
            if (lead == '#' && rest == "PDOOUT")
                return data + Program.Latin1.GetString(slot.Out);
            if (lead == '$' && rest.StartsWith("PDOSET") && rest.Length > 6)
            {
                byte[] b = Program.Latin1.GetBytes(rest.Substring(7, Math.Min(rest[6], rest.Length - 7)));
                Array.Copy(b, slot.Out, Math.Min(b.Length, slot.Out.Length));
                return ok;
            }
            string name = rest.Length > 9 ? rest.Substring(0, 3) : "";
            if ((name == "PDO" || name == "SDO") && rest.Substring(3, 6).All(Uri.IsHexDigit))
            {
                string key = rest.Substring(3, 6);
                int length = rest[9];
                byte[] value = Program.Latin1.GetBytes(rest.Substring(10, Math.Min(length, rest.Length - 10)));
                if (name == "SDO")
                {
                    if (lead == '$')
                    {
                        slot.Objects[key] = value;
                        return ok;
                    }
                    byte[] stored;
                    if (!slot.Objects.TryGetValue(key, out stored) && !slot.Objects.TryGetValue(key.Substring(0, 4) + "00", out stored))
                        stored = new byte[0];
                    return data + Program.Latin1.GetString(stored.Concat(new byte[length]).Take(length).ToArray());
                }
                byte[] image;
                PdoEntry e = slot.Find(Convert.ToInt32(key.Substring(0, 4), 16), Convert.ToInt32(key.Substring(4), 16), out image);
                if (e == null)
                    return "?" + ok.Substring(1);
                if (lead == '$')
                    CouplerSlot.SetBits(slot.Out, e.BitOffset, e.BitLength, value);
                return lead == '$' ? ok : data + Program.Latin1.GetString(CouplerSlot.GetBits(image, e.BitOffset, e.BitLength));
            }
            if (rest.StartsWith("RGT") && rest.Length > 7)
            {
                bool write = rest[3] == 'S';
                string key = ok + rest.Substring(write ? 4 : 3, 4);
                int length = rest[write ? 8 : 7];
                if (write)
                {
                    m_registers[key] = Program.Latin1.GetBytes(rest.Substring(9));
                    return ok;
                }
                byte[] stored;
                if (!m_registers.TryGetValue(key, out stored))
                    stored = new byte[0];
                return data + Program.Latin1.GetString(stored.Concat(new byte[length]).Take(length).ToArray());
            }
            return ChannelAnswer(rest, slot, ok);
        }

        /// <summary>The soft DI counter and DO pulse settings of a module's channels.</summary>
        private string ChannelAnswer(string rest, CouplerSlot slot, string ok)
        {
            int channels = Math.Max(slot.Inputs.Count, slot.Outputs.Count);
            string value = s_channelValues.FirstOrDefault(rest.StartsWith);
            if (value != null && rest.Length >= value.Length + 2)
            {
                string channel = rest.Substring(value.Length, 2), v = rest.Substring(value.Length + 2);
                IEnumerable<int> all = channel == "FF" ? Enumerable.Range(0, channels) : new[] { Convert.ToInt32(channel, 16) };
                if (v.Length > 0)
                {
                    foreach (int c in all)
                        m_kept[ok + value + c] = v;
                    return ok;
                }
                return ok + string.Concat(all.Select(c => Kept(ok + value + c, "00000000")));
            }
            // modes and flags: a query gives one digit a channel; "PSC{cc}M{m}", "DIM{m}C{cc}",
            // "PSFC{cc}E{f}" and "DSFC{t}C{cc}" set them, "DCSC{s}C{cc}" starts or stops a counter
            string[] queries = { "PSM", "DIM", "PSF", "DSF" };
            if (queries.Contains(rest))
                return ok + string.Concat(Enumerable.Range(0, channels).Select(c => Kept(ok + rest + c, "0")));
            string[][] sets = { new[] { "PSC", "PSM", "cM" }, new[] { "DIM", "DIM", "vC" }, new[] { "PSFC", "PSF", "cE" }, new[] { "DSFC", "DSF", "vC" }, new[] { "DCSC", "DCS", "vC" } };
            foreach (string[] s in sets)
            {
                if (!rest.StartsWith(s[0]))
                    continue;
                string[] parts = rest.Substring(s[0].Length).Split(s[2][1]);
                if (parts.Length != 2)
                    continue;
                string channel = s[2][0] == 'c' ? parts[0] : parts[1], v = s[2][0] == 'c' ? parts[1] : parts[0];
                if (s[1] == "DSF")
                    v = "0";   // clears the flag
                IEnumerable<int> all = channel == "FF" ? Enumerable.Range(0, channels) : new[] { Convert.ToInt32(channel, 16) };
                foreach (int c in all)
                    m_kept[ok + s[1] + c] = v;
                return ok;
            }
            return null;
        }

        /// <summary>The coupler's own commands: topology, settings, downloads, alarms.</summary>
        private string CouplerAnswer(char lead, string rest, string ok, string data)
        {
            int count = Slots.Count;
            if (lead == '$' && Refused.Any(r => r.Length > 0 && rest.StartsWith(r)))
                return "?" + ok.Substring(1);
            switch (rest)
            {
                case "SN":
                    return ok + count.ToString("X2");
                case "GTS":
                    return ok + count.ToString("X8") + count.ToString("X8") + "00000000" + "00";
                case "FIMG":
                    return ok + Firmware;
                case "MINFO":   // over/under voltage and current flags, 24 V twice, 0.5 A, switch id 1
                    return data + "000000000000000000005DC05DC001F40001" + count.ToString("X8") + Kept("RDCY", "0").PadLeft(4, '0') + "0000";
                case "RDCYS":
                    return data + Kept("RDCY", "0");
                case "RDCYL":
                    return data + "0";
                case "ACG":
                    return ok + m_kept["ACG"];
                case "ALAGS":
                    return ok + Kept("ALAGS", new string('0', 128));
                case "CFCHK":
                    return data + "00";
                case "WDT":
                case "WDTEN":
                case "MBT":
                    return data + Kept(rest, rest == "WDT" ? "00000" : rest == "MBT" ? "0000" : "0");
                case "MGEITS":
                    return data + "01";
                case "MGEICM":
                    return data + Kept("MGEICM", "00");
            }
            string[] kept = { "WDTEN", "WDT", "MBT", "RDCY" };
            string name = kept.FirstOrDefault(rest.StartsWith);
            if (name != null)
            {
                m_kept[name] = rest.Substring(name.Length);
                return ok;
            }
            if (rest.StartsWith("MBFMG") && rest.Length >= 7)
            {
                if (rest.Length > 7)
                    m_kept[rest.Substring(0, 7)] = rest.Substring(7);
                return rest.Length > 7 ? ok : ok + Kept(rest, "00");
            }
            if (rest.StartsWith("GETMBCFG"))
                return ok + Kept("MBCFG" + rest.Substring(8), "00");
            if (rest.StartsWith("ATRG"))
                return data + "0";   // the slot's output process data is on
            if (rest.StartsWith("MTG"))
                return data + "01";
            if (rest.StartsWith("MSEICM"))
            {
                m_kept["MGEICM"] = rest.Substring(6).PadLeft(2, '0');
                return data;
            }
            if (rest.StartsWith("ACM") && rest.Length == 4)
            {
                m_kept["ACG"] = rest.Substring(3) + m_kept["ACG"].Substring(1);
                return ok;
            }
            if (rest.StartsWith("ACL") && rest.Length == 17)
            {
                int index = Convert.ToInt32(rest.Substring(3, 1), 16);
                string acg = m_kept["ACG"];
                acg = acg.Substring(0, 3 + index * 13) + rest.Substring(4) + acg.Substring(3 + (index + 1) * 13);
                int mask = Enumerable.Range(0, 8).Sum(i => acg[3 + i * 13] == '1' ? 1 << i : 0);
                m_kept["ACG"] = acg.Substring(0, 1) + mask.ToString("X2") + acg.Substring(3);
                return ok;
            }
            if (rest.StartsWith("ALACLR") && rest.Length == 9)
            {
                char[] flags = Kept("ALAGS", new string('0', 128)).ToCharArray();
                int index = int.Parse(rest.Substring(6), CultureInfo.InvariantCulture);
                if (index < flags.Length)
                    flags[index] = '0';
                m_kept["ALAGS"] = new string(flags);
                return ok;
            }
            if (rest == "DSMS" || rest == "EUPS")
                return data + Kept(ok + rest, "00");
            if (rest.StartsWith("DSM") || rest.StartsWith("EUP"))
            {
                m_kept[ok + rest.Substring(0, 3) + "S"] = "03";   // the download is done at once
                return ok;
            }
            string[] acted = { "RST", "SYNC", "SRST", "ESCRST", "MFTP", "MIMGU", "MCHKFSV", "MCHKMB", "MCHKAL", "MCHKPLS", "MCHKDIF", "MEIRMP" };
            if (acted.Any(a => rest.StartsWith(a)))
                return ok;
            return lead == '%' ? null : "?" + ok.Substring(1);
        }
    }

    static partial class Program
    {
        /// <summary>The coupler on the module's search side, with its own command port.</summary>
        private static void StartCoupler(Module eth, string slots, string refused)
        {
            eth.HardwareType = new byte[] { 0x4D, 0x58 };   // "MX"
            eth.Firmware = Coupler5070.Firmware;   // the search gives 1.4
            eth.Description = "AMAX-5000 EtherCAT coupler stand-in";
            Coupler5070 coupler = new Coupler5070(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "EtherCatESI"), slots);
            coupler.Refused = refused.Split(',');
            Log("coupler: firmware " + Coupler5070.Firmware + ", slots " + string.Join(" ", coupler.Slots.Select(s => s.Type)));
            Start("udp 1025", () => AsciiUdp(coupler.Answer));
        }
    }
}
