// Stand-in for the counter slots of an ADAM-5000 (a 5080: four counters; a 5081: eight counters and
// four digital outputs; --slots 5051,5080,5081,0), another part of Module beside Adam5000.cs, as the
// program's slot and channel windows read and set them:
//   "#AASsn"                      the count of counter n (8 hex digits), as a 4000 counter's "#AAn"
//   "#AASsCn"                     the count of counter n as a channel window reads a value ("+count")
//   "$AA?Values,s,n"              the first n counts, then their statuses (0: normal)
//   "$AASsCn6"                    a 5081's output n, as a one-channel window reads it ("!000100": on)
//   "#AASsCn1000", "#AASsCn1001"  sets it off or on
// Counter n counts the pulses of a steady (n + 1) Hz signal from the stand-in's start on; its count is
// kept and, for the first four, also in the slot's registers from slot x 8 + 1, two a counter, low word
// first, brought up to date before each read. A channel's alarm compares its count (Alarms.cs). A 5081's
// outputs are the slot's coils from slot x 16 + 1, as Modbus reads and writes them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace AdamDeviceSim
{
    partial class Module
    {
        private static readonly Dictionary<string, int> s_slotCounters = new Dictionary<string, int> { { "5080", 4 }, { "5081", 8 } };
        private readonly Dictionary<int, double> m_slotCounts = new Dictionary<int, double>();   // by slot x 8 + counter
        private DateTime m_slotCountedAt = DateTime.UtcNow;

        private int SlotCounters(int slot)
        {
            return Slots != null && slot >= 0 && slot < Slots.Length && s_slotCounters.ContainsKey(Slots[slot]) ? s_slotCounters[Slots[slot]] : 0;
        }

        /// <summary>Adds each counter's pulses since the last time to its count and its registers.</summary>
        private void SlotCounterRegisters()
        {
            DateTime now = DateTime.UtcNow;
            double seconds = (now - m_slotCountedAt).TotalSeconds;
            m_slotCountedAt = now;
            for (int s = 0; Model.Number == 5000 && s < Slots.Length; s++)
                for (int n = 0; n < SlotCounters(s); n++)
                {
                    double count;
                    m_slotCounts.TryGetValue(s * 8 + n, out count);
                    m_slotCounts[s * 8 + n] = count += seconds * (n + 1);
                    if (n < 4)
                    {
                        Regs[s * 8 + 2 * n] = (ushort)(uint)count;
                        Regs[s * 8 + 2 * n + 1] = (ushort)((uint)count >> 16);
                    }
                }
        }

        private float[] SlotCounts(int slot)
        {
            SlotCounterRegisters();
            return Enumerable.Range(0, SlotCounters(slot)).Select(n => (float)Math.Floor(m_slotCounts[slot * 8 + n])).ToArray();
        }

        /// <summary>A counter slot's answer, or null for other commands.</summary>
        private string SlotCounterAnswer(char lead, string aa, string rest)
        {
            string[] q = rest.StartsWith("?") ? rest.Substring(1).Split(',') : new string[0];
            if (lead == '$' && q.Length == 3 && q[0] == "Values" && SlotCounters(Int(q[1])) > 0)
            {
                float[] counts = SlotCounts(Int(q[1])).Take(Int(q[2])).ToArray();
                return "!" + aa + string.Join(";", counts.Select(c => c.ToString("R", CultureInfo.InvariantCulture)).ToArray()) + "," + string.Join(";", counts.Select(c => "0").ToArray());
            }
            int slot = rest.Length > 2 && rest[0] == 'S' && char.IsDigit(rest[1]) ? rest[1] - '0' : -1;
            string sub = slot >= 0 ? rest.Substring(2) : "";
            int n = sub.Length > 0 && char.IsDigit(sub[0]) ? sub[0] - '0' : sub.Length > 1 && sub[0] == 'C' && char.IsDigit(sub[1]) ? sub[1] - '0' : -1;
            if (SlotCounters(slot) == 0 || n < 0)
                return null;
            if (lead == '#' && sub.Length <= 2 && n < SlotCounters(slot))
                return ">" + (sub.Length == 1 ? ((uint)SlotCounts(slot)[n]).ToString("X8") : "+" + SlotCounts(slot)[n].ToString("0", CultureInfo.InvariantCulture));
            bool output = sub[0] == 'C' && n < SlotModel(slot).Do;
            if (lead == '$' && output && sub.Substring(2) == "6")
                return "!" + BitWord(slot * 16 + n, 1).ToString("X4") + "00";
            if (lead == '#' && output && (sub.Substring(2) == "1000" || sub.Substring(2) == "1001"))
            {
                Bits[slot * 16 + n] = sub.EndsWith("1");
                return ">";
            }
            return null;
        }
    }
}
