using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Advantech.Adam;

namespace Advantech.AdamForm
{
    /// <summary>What a module window reads and sets.</summary>
    public enum ModuleIoKind
    {
        /// <summary>Module information only (converters, repeaters, controllers).</summary>
        Info,
        AnalogInput,
        AnalogOutput,
        /// <summary>Digital inputs and outputs, shown as the bits of the I/O status.</summary>
        DigitalIO,
        Counter
    }

    /// <summary>
    /// Window of a module at an address on a serial port (ADAM-4000, ADAM-4500/5000 series), read
    /// with the ASCII command set or, for the Modbus variants, with Modbus RTU:
    /// analog inputs "#AA" / input registers from 1, analog outputs "$AA6" (per channel
    /// "$AA6Cn") / holding registers from 1 and set with "#AA(data)" ("#AACn(data)") / register
    /// writes, digital I/O "$AA6" / coils from 1 (a 4000 module's DI from coil 1, DO from coil 17)
    /// and set with "#AA1c(00|01)" / coil 17 + channel,
    /// counters "#AAn" / two input registers per channel.
    /// </summary>
    public partial class SerialModuleForm : ModuleFormBase
    {
        protected AdamCom adamCom;
        protected TreeView m_ComTree;
        protected int m_iAddr;
        protected bool m_bModbus;
        protected ModuleIoKind m_kind;
        /// <summary>Slot part of the ASCII commands ("" or "Si" for slot i of an ADAM-5000).</summary>
        protected string m_szSlotCmd = string.Empty;
        /// <summary>First Modbus register and coils (inputs, outputs) of the module or slot.</summary>
        protected int m_iRegBase = 1;
        protected int m_iCoilBase = 1;
        protected int m_iCoilOutBase = 17;
        /// <summary>Inputs listed before the outputs (SplitInputsOutputs); -1: the bits from coil 1.</summary>
        protected int m_iDiTotal = -1;

        public SerialModuleForm()
        {
        }

        protected SerialModuleForm(StatusStrip statusBar, TreeView tree, AdamCom com, int addr, object moduleType, ModuleIoKind kind, int chTotal, bool modbus, int interval)
            : base(statusBar, ModelName(moduleType), interval)
        {
            adamCom = com;
            m_ComTree = tree;
            m_iAddr = addr;
            m_bModbus = modbus;
            m_kind = kind;
            if (kind == ModuleIoKind.Info)
                chTotal = 0;
            string prefix = kind == ModuleIoKind.DigitalIO ? "Bit" : "Ch";
            SetChannels(ChannelNames(prefix, chTotal), kind == ModuleIoKind.AnalogOutput || kind == ModuleIoKind.DigitalIO);
            if (tree != null && !modbus && moduleType is Adam4000Type)
                AddSettings(moduleType);
        }

        /// <summary>Narrows the window to one channel: the ASCII commands address it ("Cn" after a
        /// slot, "n" on a module) and the Modbus reads start at it.</summary>
        protected void SelectChannel(int channel)
        {
            m_szSlotCmd += (m_szSlotCmd.Length > 0 ? "C" : "") + channel.ToString();
            m_iRegBase += channel;
            m_iCoilBase += channel;
            m_iCoilOutBase += channel;
            SetChannels(new string[] { "Ch" + channel.ToString() }, m_bOutput);
        }

        /// <summary>A 4000 digital module over Modbus RTU: its inputs (DI, from coil 1) and outputs (DO,
        /// from coil 17) apart, by the model's channel counts as its ASCII window shows them; only the
        /// outputs are offered for setting.</summary>
        protected void SplitInputsOutputs(Adam4000Type type)
        {
            m_iDiTotal = DigitalInput.GetChannelTotal(type);
            string[] outputs = ChannelNames("DO", DigitalOutput.GetChannelTotal(type));
            SetChannels(ChannelNames("DI", m_iDiTotal).Concat(outputs).ToArray(), outputs.Length > 0);
            cbxChannel.Items.Clear();
            cbxChannel.Items.AddRange(outputs);
            if (outputs.Length > 0)
                cbxChannel.SelectedIndex = 0;
        }

        /// <summary>"Adam4017P", "ADam4050" or "Adam_4024" become "ADAM-4017P", "ADAM-4050", "ADAM-4024".</summary>
        public static string ModelName(object moduleType)
        {
            string name = Convert.ToString(moduleType);
            Match m = Regex.Match(name, "^(adam|apax|amax)_?(.*)$", RegexOptions.IgnoreCase);
            if (m.Success && m.Groups[2].Value.Length > 0)
                return m.Groups[1].Value.ToUpperInvariant() + "-" + m.Groups[2].Value.Replace('_', '-');
            return name;
        }

        protected string Addr
        {
            get { return m_iAddr.ToString("X02") + m_szSlotCmd; }
        }

        protected bool Transaction(string command, char okMark, out string data)
        {
            string resp;
            data = null;
            if (adamCom == null || !adamCom.AdamTransaction(command + "\r", out resp) || resp == null || resp.Length < 1 || resp[0] != okMark)
                return false;
            data = resp.Substring(1).TrimEnd('\r');
            return true;
        }

        protected override string ReadInfo()
        {
            string fw;
            string info = "Address: " + m_iAddr.ToString() + " (0x" + m_iAddr.ToString("X02") + ")" + (m_szSlotCmd.StartsWith("S") ? ", Slot: " + m_szSlotCmd.Substring(1).Split('C')[0] : "") + ", Protocol: " + (m_bModbus ? "Modbus RTU" : "ASCII");
            if (adamCom != null && adamCom.Configuration(m_iAddr).GetFirmwareVer(out fw))
                info += ", Firmware: " + fw;
            return info;
        }

        protected override string[] ReadValues()
        {
            switch (m_kind)
            {
                case ModuleIoKind.AnalogInput:
                    return m_bModbus ? ReadRegs(true, m_iChTotal) : WithUnits(ReadAsciiAnalog());
                case ModuleIoKind.AnalogOutput:
                    return m_bModbus ? ReadRegs(false, m_iChTotal) : WithUnits(ReadAsciiOutputs());
                case ModuleIoKind.DigitalIO:
                    return m_bModbus ? ReadCoils() : ReadAsciiBits();
                case ModuleIoKind.Counter:
                    return m_bModbus ? ReadCounterRegs() : ReadAsciiCounters();
            }
            return new string[0];
        }

        protected override bool WriteValue(int channel, string value)
        {
            if (m_kind == ModuleIoKind.DigitalIO)
            {
                bool on;
                string data;
                if (!TryParseOnOff(value, out on))
                    return false;
                if (m_bModbus)
                    return adamCom.Modbus(m_iAddr).ForceSingleCoil(m_iCoilOutBase + channel, on ? 1 : 0);
                return Transaction("#" + Addr + "1" + channel.ToString("X1") + (on ? "01" : "00"), '>', out data);
            }
            if (m_kind == ModuleIoKind.AnalogOutput)
            {
                float f;
                if (!float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
                    return false;
                if (m_bModbus)
                    return adamCom.Modbus(m_iAddr).PresetSingleReg(m_iRegBase + channel, (int)f);
                string data;
                string channelPart = m_iChTotal > 1 ? "C" + channel.ToString() : "";
                return Transaction("#" + Addr + channelPart + f.ToString("+00.000;-00.000", CultureInfo.InvariantCulture), '>', out data);
            }
            return false;
        }

        /// <summary>A digital output value: "1", "on" or "true", "0", "off" or "false" (any case); false for anything else.</summary>
        public static bool TryParseOnOff(string value, out bool on)
        {
            on = value == "1" || string.Compare(value, "on", true) == 0 || string.Compare(value, "true", true) == 0;
            return on || value == "0" || string.Compare(value, "off", true) == 0 || string.Compare(value, "false", true) == 0;
        }

        /// <summary>Splits "+01.234-00.500..." into its signed numbers.</summary>
        public static string[] ParseSignedValues(string data)
        {
            List<string> values = new List<string>();
            foreach (Match m in Regex.Matches(data ?? string.Empty, "[+-][0-9A-Fa-f.]+"))
                values.Add(m.Value);
            return values.ToArray();
        }

        /// <summary>Bits of the hex status "hhhh..." (low bit first), "1" or "0" for each of total channels.</summary>
        public static string[] HexToBits(string hex, int total)
        {
            ulong raw;
            string[] bits = new string[total];
            if (!ulong.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out raw))
                return null;
            for (int i = 0; i < total; i++)
                bits[i] = ((raw >> i) & 1) == 1 ? "1" : "0";
            return bits;
        }

        private string[] ReadAsciiAnalog()
        {
            string data;
            if (!Transaction("#" + Addr, '>', out data))
                return null;
            return ParseSignedValues(data);
        }

        private string[] ReadAsciiOutputs()
        {
            string[] values = new string[m_iChTotal];
            for (int i = 0; i < m_iChTotal; i++)
            {
                string data;
                if (!Transaction("$" + Addr + "6" + (m_iChTotal > 1 ? "C" + i.ToString() : ""), '!', out data))
                    return null;
                values[i] = data.Length > 2 ? data.Substring(2) : data;
            }
            return values;
        }

        private string[] ReadAsciiBits()
        {
            string data;
            if (!Transaction("$" + Addr + "6", '!', out data))
                return null;
            // "!(DO)(DI)00": the status bytes, the outputs first
            string status = data.Length >= 4 ? data.Substring(0, 4) : data;
            return HexToBits(status, m_iChTotal);
        }

        private string[] ReadAsciiCounters()
        {
            string[] values = new string[m_iChTotal];
            for (int i = 0; i < m_iChTotal; i++)
            {
                string data;
                uint count;
                if (!Transaction("#" + Addr + i.ToString(), '>', out data))
                    return null;
                values[i] = uint.TryParse(data, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out count) ? count.ToString() : data;
            }
            return values;
        }

        private string[] ReadRegs(bool input, int total)
        {
            int[] regs;
            bool ok = input ? adamCom.Modbus(m_iAddr).ReadInputRegs(m_iRegBase, total, out regs) : adamCom.Modbus(m_iAddr).ReadHoldingRegs(m_iRegBase, total, out regs);
            if (!ok || regs == null)
                return null;
            return Array.ConvertAll(regs, r => r.ToString());
        }

        private string[] ReadCoils()
        {
            bool[] coils = new bool[0], outputs = new bool[0];
            int inputs = m_iDiTotal < 0 ? m_iChTotal : m_iDiTotal;
            if ((inputs > 0 && !adamCom.Modbus(m_iAddr).ReadCoilStatus(m_iCoilBase, inputs, out coils))
                || (m_iChTotal > inputs && !adamCom.Modbus(m_iAddr).ReadCoilStatus(m_iCoilOutBase, m_iChTotal - inputs, out outputs)))
                return null;
            return Array.ConvertAll(coils.Concat(outputs).ToArray(), c => c ? "1" : "0");
        }

        private string[] ReadCounterRegs()
        {
            int[] regs;
            if (!adamCom.Modbus(m_iAddr).ReadInputRegs(m_iRegBase, m_iChTotal * 2, out regs) || regs == null)
                return null;
            string[] values = new string[m_iChTotal];
            for (int i = 0; i < m_iChTotal && 2 * i + 1 < regs.Length; i++)
                values[i] = (((uint)regs[2 * i + 1] << 16) | (uint)(regs[2 * i] & 0xFFFF)).ToString();
            return values;
        }
    }
}
