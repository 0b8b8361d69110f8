// Stand-in for a module's channel alarms, another part of Module, as the library stand-in's Alarm
// asks them (stubs/Advantech.Adam/Alarm.cs): an analog input channel (of the module, or of an
// ADAM-5000 slot) has a high and a low alarm, each with its mode (0 disabled, 1 momentary, 2 latch)
// and limit in the channel's unit:
//   "$AA?Mode,s,c" / "$AA=Mode,s,c,h,l"        the modes (what was set, else both disabled)
//   "$AA?Limit,s,c" / "$AA=Limit,s,c,h,l"      the limits (what was set, else 0,0)
//   "$AA?Status,s,c"                           "h,l": the high alarm is on while the channel's value
//                                              is above the high limit, the low alarm below the low
//                                              one; a latched alarm stays on until cleared
//   "$AA=LatchClear,i"                         clears the latched alarms of channel i (slot x 8 + c)
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace AdamDeviceSim
{
    partial class Module
    {
        private readonly HashSet<int> m_latchedHigh = new HashSet<int>(), m_latchedLow = new HashSet<int>();

        /// <summary>A channel alarm query's answer, or null for other queries.</summary>
        private string AlarmQuery(string name, string[] args)
        {
            if (args.Length != 2 || (name != "Mode" && name != "Limit" && name != "Status"))
                return null;
            int slot = Int(args[0]), ch = Int(args[1]);
            float[] values = Model.Number == 5000 ? SlotValues(slot) : Enumerable.Range(0, Model.Ai).Select(AiValue).ToArray();
            if (ch < 0 || ch >= values.Length)
                return null;
            string[] modes = AlarmSetting("Mode", slot, ch), limits = AlarmSetting("Limit", slot, ch);
            if (name != "Status")
                return string.Join(",", name == "Mode" ? modes : limits);
            int index = slot * 8 + ch;
            bool high = AlarmOn(m_latchedHigh, index, modes[0], values[ch] > float.Parse(limits[0], CultureInfo.InvariantCulture));
            bool low = AlarmOn(m_latchedLow, index, modes[1], values[ch] < float.Parse(limits[1], CultureInfo.InvariantCulture));
            return (high ? "1" : "0") + "," + (low ? "1" : "0");
        }

        private string[] AlarmSetting(string name, int slot, int ch)
        {
            string kept;
            return (m_settings.TryGetValue(name + "," + slot + "," + ch, out kept) ? kept : "0,0").Split(',');
        }

        private static bool AlarmOn(HashSet<int> latched, int index, string mode, bool crossed)
        {
            if (mode == "0")
                latched.Remove(index);
            else if (mode == "2" && crossed)
                latched.Add(index);
            return mode != "0" && (crossed || latched.Contains(index));
        }

        private void ClearLatch(int index)
        {
            m_latchedHigh.Remove(index);
            m_latchedLow.Remove(index);
        }
    }
}
