// Stand-in for the input inversion of a DI module (ADAM-4051, 4050, 4150, 6050, ...), another part of
// Module, as the program's DI/DO window (FormAdam40XXDIO, Apply invert) sets it: the mask of
// "$AA=InvertMask,bits" ('1' a channel inverted, channel 0 first) is kept, and an input whose bit is
// 1, or whose byte in "$AA=IOConfig" has the invert flag 0x40 (the DI page, FormDICounterSetting, on
// a 4150 or an Ethernet module), reads inverted where the module reports its inputs ("$AA?Values",
// "$AA6", its input coils over Modbus, function 1 or 2, its data stream and its GCL rules' inputs).
using System;
using System.Linq;

namespace AdamDeviceSim
{
    partial class Module
    {
        /// <summary>Whether the kept invert mask, or the invert flag of its "$AA=IOConfig" byte, inverts input n.</summary>
        private bool Inverted(int n)
        {
            string mask;
            return m_settings.TryGetValue("InvertMask", out mask) && n < mask.Length && mask[n] == '1' || (IoConfig(n) & 0x40) != 0;   // Counter4000.cs
        }

        /// <summary>A bit as reported over Modbus: an input's through the invert mask.</summary>
        private bool ReportedBit(int bit)
        {
            return Bits[bit] != (bit < Model.Di && Inverted(bit));
        }

        /// <summary>The first count inputs as reported, '1' or '0' each.</summary>
        private string InputString(int count)
        {
            return new string(Enumerable.Range(0, Math.Max(0, count)).Select(i => Bits[i] != Inverted(i) ? '1' : '0').ToArray());
        }

        /// <summary>The inputs as reported, input n at bit n.</summary>
        private int InputWord()
        {
            int v = BitWord(0, Model.Di);
            for (int i = 0; i < Model.Di && i < 16; i++)
                if (Inverted(i))
                    v ^= 1 << i;
            return v;
        }
    }
}
