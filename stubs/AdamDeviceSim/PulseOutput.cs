// Stand-in for the pulse outputs of an Ethernet DI/DO module (ADAM-6050, 6051, ...), another
// part of Module, as the program's DO page (FormDOSetting) drives them. A DO in pulse output mode
// (mode 1 in its byte of "$AA=IOConfig", after the inputs' bytes) starts a pulse train when its
// absolute pulse count is written (two holding registers a channel, low word first, at the
// address table's "Set absolute pulse"): 0 pulses on until another count is written, n gives n
// pulses. Each pulse is high for the channel's high width and low for its low width
// ("$AA=PulseOutputWidthAndDelayTime,ch,high,low,...", in 0.1 ms). While the train runs the
// output follows it and the registers hold the pulses still to come; at 0 the output stays off.
// A serial DI/DO module (ADAM-4055, ...) starts the train on "$AA=PulseOutputCount,ch,continue,total"
// (its window's Start; continue 1 writes total 0), keeping the count in the same registers, and
// "$AA?PulseOutputCount,ch" answers the continue flag set and the pulses still to come. Over Modbus RTU
// (a 4150, 4168, 4055) its DO page writes the count to the same registers, as an Ethernet module's
// page does, with the mode and widths where Modbus4000.cs keeps them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace AdamDeviceSim
{
    partial class Module
    {
        /// <summary>A running pulse train: when it started and its pulses (0: on until stopped, -1: not read yet).</summary>
        private class PulseTrain
        {
            public DateTime Start;
            public long Total;
        }

        private readonly Dictionary<int, PulseTrain> m_pulseTrains = new Dictionary<int, PulseTrain>();

        /// <summary>The first absolute pulse count register (0-based), after the counters and the pulse widths (OwnModbusXml).</summary>
        private int PulseCountStart
        {
            get { return 2 * Model.Di + 4 * Model.Do; }
        }

        /// <summary>Before a Modbus request: each running train brought up to now; a request writing
        /// a pulse output's count starts its train (its count read once written).</summary>
        private void PulseOutputs(byte[] pdu)
        {
            if (!(Serial || Is6000 && Model.Di > 0) || Model.Ai + Model.Ao > 0 || Model.Do == 0)
                return;
            DateTime now = DateTime.UtcNow;
            foreach (KeyValuePair<int, PulseTrain> train in m_pulseTrains.ToArray())
                RunPulses(train.Key, train.Value, now);
            if (pdu[0] != 6 && pdu[0] != 16)
                return;
            int start = (pdu[1] << 8) | pdu[2], count = pdu[0] == 6 ? 1 : (pdu[3] << 8) | pdu[4];
            for (int i = 0; i < count; i++)
            {
                int ch = (Mapped(false, start + i) - PulseCountStart) / 2;
                if (Mapped(false, start + i) >= PulseCountStart && ch < Model.Do && IoMode(Model.Di + ch) == 1)   // Counter4000.cs
                    m_pulseTrains[ch] = new PulseTrain { Start = now, Total = -1 };
            }
        }

        /// <summary>Before an ASCII command of a serial DI/DO module: each running train brought up to
        /// now; a pulse output's "=PulseOutputCount" starts its train.</summary>
        private void SerialPulseOutputs(string rest)
        {
            if (!Serial || Model.Ai + Model.Ao > 0 || Model.Do == 0)
                return;
            DateTime now = DateTime.UtcNow;
            foreach (KeyValuePair<int, PulseTrain> train in m_pulseTrains.ToArray())
                RunPulses(train.Key, train.Value, now);
            string[] f = rest.Split(',');
            int ch;
            uint total;
            if (f.Length != 4 || f[0] != "=PulseOutputCount" || !int.TryParse(f[1], out ch) || ch < 0 || ch >= Model.Do
                || IoMode(Model.Di + ch) != 1 || !uint.TryParse(f[3], out total))   // Counter4000.cs
                return;
            Regs[PulseCountStart + 2 * ch] = (ushort)total;
            Regs[PulseCountStart + 2 * ch + 1] = (ushort)(total >> 16);
            m_pulseTrains[ch] = new PulseTrain { Start = now, Total = -1 };
        }

        /// <summary>"?PulseOutputCount,ch" of a serial DI/DO module: the continue flag set, the pulses
        /// still to come; null when it is none.</summary>
        private string PulseCountAnswer(string name, string[] args)
        {
            int ch;
            string kept;
            if (name != "PulseOutputCount" || !Serial || Model.Ai + Model.Ao > 0 || args.Length != 1
                || !int.TryParse(args[0], out ch) || ch < 0 || ch >= Model.Do)
                return null;
            int at = PulseCountStart + 2 * ch;
            return (m_settings.TryGetValue("PulseOutputCount," + ch, out kept) ? kept.Split(',')[0] : "0") + "," + ((long)Regs[at + 1] << 16 | Regs[at]);
        }

        /// <summary>Where a train is now: the pulses still to come in its registers, the output high
        /// in the high part of a pulse; a train that is done or whose output left pulse mode ends.</summary>
        private void RunPulses(int ch, PulseTrain train, DateTime now)
        {
            int at = PulseCountStart + 2 * ch;
            if (IoMode(Model.Di + ch) != 1)
            {
                m_pulseTrains.Remove(ch);
                return;
            }
            if (train.Total < 0)
                train.Total = (long)Regs[at + 1] << 16 | Regs[at];
            string kept;
            string[] widths = (m_settings.TryGetValue("PulseOutputWidthAndDelayTime," + ch, out kept) ? kept : Default("PulseOutputWidthAndDelayTime", new string[0], 0)).Split(',');
            double high = Math.Max(1, Int(widths[0])) * 0.1, period = high + Math.Max(1, Int(widths[1])) * 0.1;   // ms
            double elapsed = (now - train.Start).TotalMilliseconds;
            bool on = elapsed % period < high;
            if (train.Total > 0)
            {
                long left = Math.Max(0, train.Total - (long)(elapsed / period));
                Regs[at] = (ushort)left;
                Regs[at + 1] = (ushort)(left >> 16);
                if (left == 0)
                {
                    m_pulseTrains.Remove(ch);
                    on = false;
                }
            }
            Bits[DoStart + ch] = on;
        }
    }
}
