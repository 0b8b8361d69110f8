// Stand-in for the Modbus RTU map of a serial DI/DO module with counters and pulse outputs (ADAM-4150,
// 4168, 4055), another part of Module, as the program's DI/counter and DO pages (FormDICounterSetting,
// FormDOSetting) read and write it; the registers hold what "$AA=IOConfig" and
// "$AA=PulseOutputWidthAndDelayTime" keep, so either protocol reads what the other set (holding
// registers, 1-based):
//   each channel's IOConfig byte, one register a channel, inputs first, then outputs:
//     4150 79.. (outputs 86..), 4168 65.., 4055 81.. (outputs 89..)
//   a pulse output's low and high widths, two registers a channel, low word first, after the
//     counters: 2 x inputs + 1.. and 2 x inputs + 2 x outputs + 1.. (4150 15, 31; 4168 1, 17; 4055 17, 33)
//   an input's filter low and high widths ("$AA=DigitalFilterMiniSignalWidth"), two registers a channel,
//     low word first, after the modes (4150 94, 108; 4055 97, 113)
// The counts (Counter4000.cs) and the pulse counts after the widths (PulseOutput.cs) are kept in place.
using System.Globalization;
using System.Linq;

namespace AdamDeviceSim
{
    partial class Module
    {
        /// <summary>The first mode register (0-based) of a serial module whose map has them, else -1.</summary>
        private int SerialModeRegister
        {
            get { return !Serial ? -1 : Model.Number == 4150 ? 78 : Model.Number == 4168 ? 64 : Model.Number == 4055 ? 80 : -1; }
        }

        /// <summary>Before a Modbus request, the kept modes, pulse and filter widths into their registers;
        /// after a register write (back), the registers into what is kept.</summary>
        private void SerialModbusMap(bool back)
        {
            int modes = SerialModeRegister;
            if (modes < 0)
                return;
            string config;
            if (!m_settings.TryGetValue("IOConfig", out config))
                config = Default("IOConfig", new string[0], 0);
            if (back)
                m_settings["IOConfig"] = string.Concat(Enumerable.Range(0, Model.Di + Model.Do).Select(i => ((byte)Regs[modes + i]).ToString("X2")));
            else
                for (int i = 0; i < Model.Di + Model.Do; i++)
                    Regs[modes + i] = config.Length >= 2 * i + 2 ? ushort.Parse(config.Substring(2 * i, 2), NumberStyles.HexNumber) : (ushort)0;
            for (int ch = 0; ch < Model.Do; ch++)
                MapWidths("PulseOutputWidthAndDelayTime," + ch, Default("PulseOutputWidthAndDelayTime", new string[0], 0),
                    2 * Model.Di + 2 * Model.Do + 2 * ch, 2 * Model.Di + 2 * ch, back);
            for (int ch = 0; ch < Model.Di; ch++)
                MapWidths("DigitalFilterMiniSignalWidth," + ch, Default("DigitalFilterMiniSignalWidth", new[] { ch.ToString() }, ch),
                    modes + Model.Di + Model.Do + 2 * Model.Di + 2 * ch, modes + Model.Di + Model.Do + 2 * ch, back);
        }

        /// <summary>A kept "high,low,..." pair of widths and its high and low register pairs, as SerialModbusMap goes.</summary>
        private void MapWidths(string key, string fallback, int high, int low, bool back)
        {
            string kept;
            string[] widths = (m_settings.TryGetValue(key, out kept) ? kept : fallback).Split(',');
            for (int w = 0; w < 2; w++)   // high, then low
            {
                int at = w == 0 ? high : low;
                if (back)
                    widths[w] = ((uint)(Regs[at + 1] << 16 | Regs[at])).ToString(CultureInfo.InvariantCulture);
                else
                {
                    uint v;
                    uint.TryParse(widths[w], NumberStyles.Integer, CultureInfo.InvariantCulture, out v);
                    Regs[at] = (ushort)v;
                    Regs[at + 1] = (ushort)(v >> 16);
                }
            }
            if (back)
                m_settings[key] = string.Join(",", widths);
        }
    }
}
