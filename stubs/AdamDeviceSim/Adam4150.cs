// Stand-in for the output grouping of an ADAM-4150 (7 DI, 8 DO) and ADAM-4168 (8 DO), another part
// of Module, as the program's DIO window (FormAdam40XXDIO) reads and sets it; the outputs pair up
// (DO 0-1, 2-3, 4-5, 6-7), a grouped pair is switched as one:
//   "$AAPD", "#AAPDgggg"   which of the four pairs are grouped (1) ("!AAgggg"; "!AA")
//   "$AAPC", "#AAPCvvvv"   the pairs' values, 0, 1 or 2 for a pair whose outputs differ ("!vvvv",
//                          on a 4150 followed by its inputs' pairs DI 0-1, 2-3, 4-5, 6, as reported); the
//                          values set are driven onto the grouped pairs ("!AA")
//   "$AA7"                 each output's diagnostic flag (1: abnormal), all normal here
using System.Linq;

namespace AdamDeviceSim
{
    partial class Module
    {
        private readonly bool[] m_doGroups = new bool[4];

        private string PairValues(int start, int count)
        {
            return string.Concat(Enumerable.Range(0, 4).Select(p => ReportedBit(start + 2 * p) == ReportedBit(start + System.Math.Min(2 * p + 1, count - 1)) ? (ReportedBit(start + 2 * p) ? "1" : "0") : "2"));   // InvertMask.cs
        }

        /// <summary>The reply to a grouping command of a 4150/4168, or null for the module's other answers.</summary>
        private string DioGroupAnswer(char lead, string aa, string rest)
        {
            if (Model.Number != 4150 && Model.Number != 4168)
                return null;
            if (lead == '$' && rest == "PD")
                return "!" + aa + string.Concat(m_doGroups.Select(g => g ? "1" : "0"));
            if (lead == '$' && rest == "PC")
                return "!" + PairValues(DoStart, Model.Do) + (Model.Di > 0 ? PairValues(0, Model.Di) : "");
            if (lead == '$' && rest == "7")
                return "!" + aa + new string('0', Model.Do);
            if (lead != '#' || rest.Length != 6 || !rest.StartsWith("PD") && !rest.StartsWith("PC") || rest.Skip(2).Any(c => c != '0' && c != '1'))
                return null;
            for (int p = 0; p < 4; p++)
            {
                if (rest[1] == 'D')
                    m_doGroups[p] = rest[2 + p] == '1';
                else if (m_doGroups[p])
                    Bits[DoStart + 2 * p] = Bits[DoStart + 2 * p + 1] = rest[2 + p] == '1';
            }
            return "!" + aa;
        }
    }
}
