// Stand-in for an ADAM-5000 system (--type 5000: a 5000/TCP, device ID 0x50 0x00; --serial-type
// 5000: a serial ADAM-5000), another part of Module: a main unit with I/O modules in its slots
// (--slots 5051,5056,5017,0: one model a slot, 0 for an empty one), as the program's 5000 windows
// read and set them (the slot list "$AA?SlotInfo" as for a coupler, Apax.cs; the logic rules and
// status "$AAVRnn", "#AAVRnn(hex)", "$AAVD", "#AAVDhh" as for a 6000, Module6000.cs):
//   "$AA?Values,s,n"              the analog values of slot s, then their statuses (0: normal)
//   "$AA?RangeIntegration,s", "$AA?RangeIntegrationDataFormat,s"   its range (what was set, else the model's)
//   "$AAPNssFF"                   the slot's first Modbus register (4xxxx, 4 hex digits) and length code 4 (8 registers)
//   "$AASs6", "#AASs1c(00|01)"    digital I/O of slot s (hex status word, then "00"); one output set
//   "#AASs", "#AASsCn"            all analog values of slot s; one channel
// An analog slot also has, until set ("$AA=Name,s,..." is kept): "$AA?InputRange,s,c" the model's
// range, "?DataFormat,s" and "?BurnoutMap,s" 0, "?CJCValue,s" 25.0 C ("$AA=CJCOffset,s,d" moves it
// by d), "?CalibrationValues,s" the zero and span of channel 0's range, and, as a module the slot
// list does not name ("5017P", "5018P": the library asks these), "?UnknownModuleName,s" ADAM-<model>,
// "?UnknownModuleInfo,s" (channels, range codes in hex, enabled mask, config: data formats 0-2 and
// bit 7 CJC on a 5018) and "?UnknownRangeSupport,s" (the range codes in hex).
// Slot s has the coils from s x 16 + 1 and the registers from s x 8 + 1 of the Modbus map. On Modbus
// the main unit also has its model ID 0x5485 (a 4-slot 5000) at register 10001, each slot's type code
// at 10005-10008 (high byte first: slot 0, 1, ... 7; 56 for a model without a code of its own, 0 for
// an empty slot) and each slot's first and last register at 10021 + 2 x slot, its channels' range
// codes from 10201 + 8 x slot (two a register, the odd channel's high). Read through the ASCII
// protocol instead ("$AA?AdvantechRegs,start,count", the registers' bytes in hex), 10001 + 4 x slot
// holds the slot module's name ("5018P\r", 8 bytes) and 10065 + slot its analog input channels.
using System;
using System.Globalization;
using System.Linq;

namespace AdamDeviceSim
{
    partial class Module
    {
        public const string DefaultSlots = "5051,5056,5017,0";
        // Each model's type code at registers 10005-10008, as the program's Modbus slot list reads them.
        private static readonly System.Collections.Generic.Dictionary<string, int> s_slotCodes = new System.Collections.Generic.Dictionary<string, int>
        {
            { "5017", 4 }, { "5018", 5 }, { "5024", 24 }, { "5050", 16 }, { "5051", 17 }, { "5055", 21 }, { "5056", 18 }, { "5068", 19 },
            { "5069", 105 }, { "5060", 20 }, { "5052", 15 }, { "5017H", 12 }, { "5080", 6 }, { "5081", 129 }, { "5013", 9 }, { "5017UH", 23 },
        };

        /// <summary>Puts the slot models in an ADAM-5000 (others have no slots); without a firmware
        /// given, the 5000/TCP reports one in the form "Vx.xxx".</summary>
        public void InitSlots(string slots, bool firmwareGiven)
        {
            if (Model.Number != 5000)
                return;
            Slots = slots.Split(',').Select(n => n.Trim() == "0" ? "" : Model.Of(n) != null ? n.Trim().ToUpperInvariant() : "").ToArray();   // "5017H" stays itself
            for (int s = 0; s < Slots.Length; s++)
            {
                Model m = SlotModel(s);
                for (int i = 0; m != null && i < m.Di; i++)
                    Bits[s * 16 + i] = i % 2 == 0;
                for (int i = 0; m != null && i < m.Ai; i++)
                    Regs[s * 8 + i] = (ushort)(0x6000 + 0x0800 * i);
            }
            Regs[10000] = 0x5485;
            for (int s = 0; s < Slots.Length; s++)
            {
                int code = s_slotCodes.ContainsKey(Slots[s]) ? s_slotCodes[Slots[s]] : Slots[s].Length > 0 ? 56 : 0;
                Regs[10004 + s / 2] |= (ushort)(code << (s % 2 == 0 ? 8 : 0));
                Regs[10020 + 2 * s] = (ushort)(40001 + s * 8);
                Regs[10021 + 2 * s] = (ushort)(40008 + s * 8);
            }
            if (!firmwareGiven && !Serial)
                Firmware = "V1.450";
            Program.Log("ADAM-5000 slots: " + string.Join(" ", Slots.Select(m => m.Length == 0 ? "-" : m).ToArray()));
        }

        /// <summary>Each analog slot's range codes from register 10201 + 8 x slot, two channels a register
        /// (channel 2k in the low byte, 2k + 1 in the high byte, as the per-channel slot windows read them;
        /// a slot-wide window reads the first high byte, the slot's code).</summary>
        private void SlotRangeRegisters()
        {
            for (int s = 0; Model.Number == 5000 && s < Slots.Length; s++)
                for (int k = 0; SlotModel(s) != null && SlotModel(s).Ai > 0 && k < 4; k++)
                    Regs[10200 + 8 * s + k] = (ushort)(SlotRange(s, 2 * k + 1) << 8 | SlotRange(s, 2 * k));
        }

        /// <summary>A register of the ASCII protocol's block: a slot module's name (10001 + 4 x slot) or its
        /// analog input channels (10065 + slot).</summary>
        private int AdvantechReg(int reg)
        {
            int slot = (reg - 10001) / 4;
            if (reg >= 10001 && slot < Slots.Length)
            {
                string name = (Slots[slot] + "\r").PadRight(8, '\0');
                return name[2 * ((reg - 10001) % 4)] << 8 | name[2 * ((reg - 10001) % 4) + 1];
            }
            return SlotModel(reg - 10065) != null ? SlotModel(reg - 10065).Ai : 0;
        }

        private Model SlotModel(int slot)
        {
            return slot >= 0 && slot < Slots.Length && Slots[slot].Length > 0 ? Model.Of(Slots[slot]) : null;
        }

        private int SlotRange(int slot, int ch)
        {
            string v;
            if (m_settings.TryGetValue("InputRange," + slot + "," + ch, out v))
                return Int(v);
            if (m_settings.TryGetValue("RangeIntegration," + slot, out v) || m_settings.TryGetValue("RangeIntegrationDataFormat," + slot, out v))
                return Int(v.Split(',')[0]);
            return SlotModel(slot).Range;
        }

        private float[] SlotValues(int slot)
        {
            if (SlotCounters(slot) > 0)
                return SlotCounts(slot);   // a counter slot's counts (Adam5000Counters.cs), as its channels' alarms compare them
            Model m = SlotModel(slot);
            return Enumerable.Range(0, m == null ? 0 : m.Ai).Select(ch => Model.ToValue(SlotRange(slot, ch), Regs[slot * 8 + ch])).ToArray();
        }

        /// <summary>What an analog slot reports for a setting nobody has set yet (null: not supported).</summary>
        private string SlotAiDefault(string name, int slot, Model m)
        {
            int[] codes = m.Number == 5018 ? new[] { 4, 5, 10, 11, 12 } : Enumerable.Range(1, 9).ToArray();
            string hex = string.Concat(Enumerable.Range(0, m.Ai).Select(ch => SlotRange(slot, ch).ToString("X2")));
            float low = Model.ToValue(SlotRange(slot, 0), 0), high = Model.ToValue(SlotRange(slot, 0), 65535);
            switch (name)
            {
                case "InputRange": return m.Range.ToString(CultureInfo.InvariantCulture);
                case "DataFormat": case "BurnoutMap": return "0";
                case "CJCValue": return "25.0";
                case "CalibrationValues": return Math.Max(0f, low).ToString(CultureInfo.InvariantCulture) + ",+" + high.ToString(CultureInfo.InvariantCulture);
                case "UnknownModuleName": return "ADAM-" + Slots[slot];
                case "UnknownModuleInfo": return m.Ai + "," + hex + "," + ((1 << m.Ai) - 1) + "," + (m.Number == 5018 ? 0x87 : 0x07) + "," + Slots[slot];
                case "UnknownRangeSupport": return string.Concat(codes.Select(c => c.ToString("X2")));
            }
            return null;
        }

        /// <summary>The reply to a slot command, or null to answer as a module without slots.</summary>
        private string SlotAnswer(char lead, string aa, string rest)
        {
            string[] q = rest.StartsWith("?") ? rest.Substring(1).Split(',') : new string[0];
            int slot = q.Length > 1 ? Int(q[1]) : rest.Length > 1 && rest[0] == 'S' && char.IsDigit(rest[1]) ? rest[1] - '0' : -1;
            Model m = slot >= 0 ? SlotModel(slot) : null;
            string sub = slot >= 0 && rest[0] == 'S' ? rest.Substring(2) : null;
            if (lead == '$' && q.Length == 3 && q[0] == "AdvantechRegs")
                return "!" + aa + string.Concat(Enumerable.Range(Int(q[1]), Int(q[2])).Select(r => AdvantechReg(r).ToString("X4")));
            if (lead == '$' && q.Length > 0)
            {
                if (q[0] == "Values")
                    return m == null || m.Ai == 0 ? "?" + aa : "!" + aa + string.Join(";", SlotValues(slot).Select(f => f.ToString("R", CultureInfo.InvariantCulture)).ToArray())
                        + "," + string.Join(";", SlotValues(slot).Select(f => "0").ToArray());   // each channel's status: normal
                if ((q[0] == "RangeIntegration" || q[0] == "RangeIntegrationDataFormat") && m != null && m.Ai > 0 && !m_settings.ContainsKey(q[0] + "," + slot))
                    return "!" + aa + m.Range + (q[0] == "RangeIntegration" ? ",0" : ",0,0");
                string own = m != null && m.Ai > 0 && !m_settings.ContainsKey(string.Join(",", q)) ? SlotAiDefault(q[0], slot, m) : null;
                return own == null ? null : "!" + aa + own;
            }
            string[] c = rest.StartsWith("=CJCOffset,") ? rest.Split(',') : null;
            float offset;
            if (lead == '$' && c != null && c.Length == 3 && float.TryParse(c[2], NumberStyles.Float, CultureInfo.InvariantCulture, out offset))
            {
                string v;
                m_settings["CJCValue," + c[1]] = ((m_settings.TryGetValue("CJCValue," + c[1], out v) ? float.Parse(v, CultureInfo.InvariantCulture) : 25f) + offset).ToString(CultureInfo.InvariantCulture);
                return "!" + aa;
            }
            if (lead == '$' && rest.Length == 6 && rest.StartsWith("PN") && rest.EndsWith("FF"))
                return ">" + aa + (40001 + Convert.ToInt32(rest.Substring(2, 2), 16) * 8).ToString("X4") + "4";
            if (lead == '$' && m != null && sub == "6")
                return "!" + BitWord(slot * 16, 16).ToString("X4") + "00";
            int ch;
            if (lead == '#' && sub != null && m != null && m.Do > 0 && sub.Length == 4 && sub[0] == '1' && int.TryParse(sub.Substring(1, 1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out ch) && ch < m.Do)
            {
                Bits[slot * 16 + ch] = sub.Substring(2) != "00";
                return ">";
            }
            if (lead == '#' && sub != null && m != null && m.Ai > 0 && (sub.Length == 0 || sub.Length == 2 && sub[0] == 'C'))
            {
                float[] values = SlotValues(slot);
                return sub.Length == 0 ? ">" + string.Concat(values.Select(Num)) : sub[1] - '0' < values.Length ? ">" + Num(values[sub[1] - '0']) : "?" + aa;
            }
            return null;
        }
    }
}
