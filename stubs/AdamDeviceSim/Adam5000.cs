// Stand-in for an ADAM-5000 system (--type 5000: a 5000/TCP, device ID 0x50 0x00; --serial-type
// 5000: a serial ADAM-5000), another part of Module: a main unit with I/O modules in its slots
// (--slots 5051,5056,5017,0: one model a slot, 0 for an empty one), as the program's 5000 windows
// read and set them (the slot list "$AA?SlotInfo" as for a coupler, Apax.cs; the logic rules and
// status "$AAVRnn", "#AAVRnn(hex)", "$AAVD", "#AAVDhh" as for a 6000, Module6000.cs):
//   "$AA?Values,s,n"              the analog values of slot s
//   "$AA?RangeIntegration,s", "$AA?RangeIntegrationDataFormat,s"   its range (what was set, else the model's)
//   "$AAPNssFF"                   the slot's first Modbus register (4xxxx, 4 hex digits) and length code 4 (8 registers)
//   "$AASs6", "#AASs1c(00|01)"    digital I/O of slot s (hex status word, then "00"); one output set
//   "#AASs", "#AASsCn"            all analog values of slot s; one channel
// Slot s has the coils from s x 16 + 1 and the registers from s x 8 + 1 of the Modbus map.
using System;
using System.Globalization;
using System.Linq;

namespace AdamDeviceSim
{
    partial class Module
    {
        public const string DefaultSlots = "5051,5056,5017,0";

        /// <summary>Puts the slot models in an ADAM-5000 (others have no slots); without a firmware
        /// given, the 5000/TCP reports one in the form "Vx.xxx".</summary>
        public void InitSlots(string slots, bool firmwareGiven)
        {
            if (Model.Number != 5000)
                return;
            Slots = slots.Split(',').Select(n => n.Trim() == "0" ? "" : Model.Of(n).Number.ToString(CultureInfo.InvariantCulture)).ToArray();
            for (int s = 0; s < Slots.Length; s++)
            {
                Model m = SlotModel(s);
                for (int i = 0; m != null && i < m.Di; i++)
                    Bits[s * 16 + i] = i % 2 == 0;
                for (int i = 0; m != null && i < m.Ai; i++)
                    Regs[s * 8 + i] = (ushort)(0x6000 + 0x0800 * i);
            }
            if (!firmwareGiven && !Serial)
                Firmware = "V1.450";
            Program.Log("ADAM-5000 slots: " + string.Join(" ", Slots.Select(m => m.Length == 0 ? "-" : m).ToArray()));
        }

        private Model SlotModel(int slot)
        {
            return slot >= 0 && slot < Slots.Length && Slots[slot].Length > 0 ? Model.Of(Slots[slot]) : null;
        }

        private int SlotRange(int slot)
        {
            string v;
            if (m_settings.TryGetValue("RangeIntegration," + slot, out v) || m_settings.TryGetValue("RangeIntegrationDataFormat," + slot, out v))
                return Int(v.Split(',')[0]);
            return SlotModel(slot).Range;
        }

        private float[] SlotValues(int slot)
        {
            Model m = SlotModel(slot);
            return Enumerable.Range(0, m == null ? 0 : m.Ai).Select(ch => Model.ToValue(SlotRange(slot), Regs[slot * 8 + ch])).ToArray();
        }

        /// <summary>The reply to a slot command, or null to answer as a module without slots.</summary>
        private string SlotAnswer(char lead, string aa, string rest)
        {
            string[] q = rest.StartsWith("?") ? rest.Substring(1).Split(',') : new string[0];
            int slot = q.Length > 1 ? Int(q[1]) : rest.Length > 1 && rest[0] == 'S' && char.IsDigit(rest[1]) ? rest[1] - '0' : -1;
            Model m = slot >= 0 ? SlotModel(slot) : null;
            string sub = slot >= 0 && rest[0] == 'S' ? rest.Substring(2) : null;
            if (lead == '$' && q.Length > 0)
            {
                if (q[0] == "Values")
                    return m == null || m.Ai == 0 ? "?" + aa : "!" + aa + string.Join(";", SlotValues(slot).Select(f => f.ToString("R", CultureInfo.InvariantCulture)).ToArray());
                if ((q[0] == "RangeIntegration" || q[0] == "RangeIntegrationDataFormat") && m != null && m.Ai > 0 && !m_settings.ContainsKey(q[0] + "," + slot))
                    return "!" + aa + m.Range + (q[0] == "RangeIntegration" ? ",0" : ",0,0");
                return null;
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
