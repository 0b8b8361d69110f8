// Stand-in for the analog output slots of an ADAM-5000 (a 5024: --slots 5051,5024,5017,0), another
// part of Module beside Adam5000.cs, as the slot window reads and sets them:
//   "$AA?Configuration,s,c" / "$AA=Configuration,s,c,code"   a channel's output range (what was set,
//                                                             else 22: 0~10 V)
//   "$AASs6Cc"                    the output value of channel c, in the unit of its range
//   "#AASsCc(value)"              sets it
// The value is kept as the raw count over the range in the slot's register s x 8 + c, which
// Modbus reads and writes.
using System.Globalization;

namespace AdamDeviceSim
{
    partial class Module
    {
        /// <summary>A 5000 output slot's answer, or null for other commands.</summary>
        private string SlotOutputAnswer(char lead, string aa, string rest)
        {
            string[] q = rest.StartsWith("?") ? rest.Substring(1).Split(',') : new string[0];
            if (lead == '$' && q.Length == 3 && q[0] == "Configuration")
                return SlotAo(Int(q[1]), Int(q[2])) ? "!" + aa + SlotAoRange(Int(q[1]), Int(q[2])) : null;
            int slot = rest.Length > 3 && rest[0] == 'S' && char.IsDigit(rest[1]) ? rest[1] - '0' : -1;
            string sub = slot >= 0 ? rest.Substring(2) : "";
            int ch = sub.Length > 2 && char.IsDigit(sub[sub.IndexOf('C') + 1]) ? sub[sub.IndexOf('C') + 1] - '0' : -1;
            float v;
            if (lead == '$' && sub.StartsWith("6C") && SlotAo(slot, ch))
                return "!" + aa + Num(Model.ToValue(SlotAoRange(slot, ch), Regs[slot * 8 + ch]));
            if (lead == '#' && sub.StartsWith("C") && SlotAo(slot, ch) && float.TryParse(sub.Substring(2), NumberStyles.Float, CultureInfo.InvariantCulture, out v))
            {
                Regs[slot * 8 + ch] = (ushort)Model.ToRaw(SlotAoRange(slot, ch), v);
                return ">";
            }
            return null;
        }

        private bool SlotAo(int slot, int ch)
        {
            Model m = SlotModel(slot);
            return m != null && ch >= 0 && ch < m.Ao;
        }

        private int SlotAoRange(int slot, int ch)
        {
            string code;
            return m_settings.TryGetValue("Configuration," + slot + "," + ch, out code) ? Int(code) : 22;
        }
    }
}
