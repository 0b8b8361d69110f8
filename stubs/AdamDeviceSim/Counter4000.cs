// Stand-in for the counters of a serial DI module (ADAM-4055, 4150), another part of Module, as
// the program's DI/counter window (FormDICounterSetting) reads and sets them on DI n in counter
// mode; the count sits where Modbus has it (holding registers 2n+1, 2n+2, low word first) and the
// start where its coil is (33 + 4n):
//   "$AA?Status,n", "$AA=Status,n,(0|1)"   stopped or started (stopped until started)
//   "$AA?Value,n"                          the count: one up at each poll while started
//   "$AA=Clear,n"                          back to 0
// An Ethernet module's DI/counter page reads the count over Modbus (input registers 2n+1, 2n+2):
// each such read counts a started counter one up, as "$AA?Value,n" does (a serial module's page over
// Modbus RTU reads them as holding registers, which count the same); a 1 written to its clear
// coil (34 + 4n) sets it to 0. A 6300 keeps its six counters where its table (Adam63XXModbusTable)
// has them, one coil a channel: start at coil 65 + n, clear at 73 + n, the count at input registers
// 33 + 2n, 34 + 2n (in frequency mode, the frequency at 45 + 2n, 46 + 2n); its other inputs have no
// counter, so a "$AA=IOConfig" that puts one of them in counter or frequency mode (1, 4) is refused.
// An input in frequency mode (mode 4 in its byte of "$AA=IOConfig") gives instead, started or not,
// the frequency of the steady signal the stand-in puts on input n, (n + 1) x 10 Hz, in 0.1 Hz (the count
// is kept meanwhile and goes on back in counter mode):
//   "$AACFPX"                              each input's frequency resolution, "0" (0.1 Hz) or
//                                          "1" (0.01 Hz) an input: "0" on every input
using System;
using System.Collections.Generic;
using System.Globalization;

namespace AdamDeviceSim
{
    partial class Module
    {
        private readonly Dictionary<int, uint> m_countUnderFrequency = new Dictionary<int, uint>();   // a count while frequency mode shows the frequency in its registers

        /// <summary>The answer to a counter query or command, or null when it is none.</summary>
        private string CounterAnswer(string name, string[] args, bool set)
        {
            int ch;
            if ((set ? name != "Status" && name != "Clear" : name != "Status" && name != "Value")
                || Model.Di == 0 || Model.Ai > 0 && !Is6300 || args.Length != (set && name == "Status" ? 2 : 1)
                || !int.TryParse(args[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out ch) || ch < 0 || ch >= CounterChannels)
                return null;
            int at = CounterRegister(ch);
            uint count = (uint)(Regs[at + 1] << 16 | Regs[at]), kept;
            if (m_countUnderFrequency.TryGetValue(ch, out kept))   // its registers show the frequency
                count = kept;
            if (name == "Status")
            {
                if (set)
                    Bits[CounterStartBit(ch)] = args[1] == "1";
                return Bits[CounterStartBit(ch)] ? "1" : "0";
            }
            if (name == "Clear")
                count = 0;
            else if (IoMode(ch) != 4 && Bits[CounterStartBit(ch)])
                count++;
            m_countUnderFrequency.Remove(ch);
            if (IoMode(ch) == 4 && !Is6300)
                m_countUnderFrequency[ch] = count;
            uint shown = IoMode(ch) == 4 ? (uint)(ch + 1) * 100 : count;
            Regs[at] = (ushort)shown;
            Regs[at + 1] = (ushort)(shown >> 16);
            return shown.ToString(CultureInfo.InvariantCulture);
        }

        private bool Is6300 { get { return Model.Number / 100 == 63; } }
        private int CounterChannels { get { return Is6300 ? System.Math.Min(6, Model.Di) : Model.Di; } }
        // 0-based: a counter's start/stop coil, its clear coil and its first (low) register
        private int CounterStartBit(int ch) { return Is6300 ? 64 + ch : 32 + 4 * ch; }
        private int CounterClearBit(int ch) { return Is6300 ? 72 + ch : 33 + 4 * ch; }
        private int CounterRegister(int ch) { return Is6300 ? (IoMode(ch) == 4 ? 44 : 32) + 2 * ch : 2 * ch; }

        /// <summary>A Modbus read of input registers (a serial module's registers) from start (0-based): each started counter in it one up.</summary>
        private void CountStarted(int start, int count)
        {
            for (int ch = 0; ch < CounterChannels && Model.Ao == 0; ch++)
                if (CounterRegister(ch) + 1 >= start && CounterRegister(ch) < start + count && (Bits[CounterStartBit(ch)] || IoMode(ch) == 4 || m_countUnderFrequency.ContainsKey(ch)))
                    CounterAnswer("Value", new[] { ch.ToString(CultureInfo.InvariantCulture) }, false);
        }

        /// <summary>A 1 written to a coil (0-based): on a counter's clear coil, its count back to 0.</summary>
        private void ClearCounterAt(int bit)
        {
            for (int ch = 0; ch < CounterChannels && Model.Ao == 0; ch++)
                if (bit == CounterClearBit(ch))
                    CounterAnswer("Clear", new[] { ch.ToString(CultureInfo.InvariantCulture) }, true);
        }

        /// <summary>The byte of I/O channel n in "$AA=IOConfig" (inputs, then outputs): its mode in the low
        /// four bits, an input's invert flag 0x40 (InvertMask.cs).</summary>
        private int IoConfig(int index)
        {
            string config;
            if (!m_settings.TryGetValue("IOConfig", out config))
                config = Default("IOConfig", new string[0], 0) ?? "";
            return config.Length >= 2 * index + 2 ? Convert.ToInt32(config.Substring(2 * index, 2), 16) : 0;
        }

        /// <summary>The mode of I/O channel n: the low four bits of its IOConfig byte.</summary>
        private int IoMode(int index) { return IoConfig(index) & 0x0F; }

        /// <summary>Whether a "$AA=IOConfig" value puts counter or frequency mode (1, 4) only on inputs with a counter.</summary>
        private bool CounterModesFit(string config)
        {
            for (int ch = CounterChannels; ch < Model.Di && config.Length >= 2 * ch + 2; ch++)
                if (config[2 * ch + 1] == '1' || config[2 * ch + 1] == '4')
                    return false;
            return true;
        }

        /// <summary>"$AACFPX": the frequencies come in 0.1 Hz on every input.</summary>
        private string FrequencyResolutions(string aa)
        {
            return Model.Di > 0 && (Model.Ai == 0 || Is6300) ? "!" + aa + Rep("0", Model.Di) : "?" + aa;
        }
    }
}
