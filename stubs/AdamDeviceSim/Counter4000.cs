// Stand-in for the counters of a serial DI module (ADAM-4055, 4150), another part of Module, as
// the program's DI/counter window (FormDICounterSetting) reads and sets them on DI n in counter
// mode; the count sits where Modbus has it (holding registers 2n+1, 2n+2, low word first) and the
// start where its coil is (33 + 4n):
//   "$AA?Status,n", "$AA=Status,n,(0|1)"   stopped or started (stopped until started)
//   "$AA?Value,n"                          the count: one up at each poll while started
//   "$AA=Clear,n"                          back to 0
// An Ethernet module's DI/counter page reads the count over Modbus (input registers 2n+1, 2n+2):
// each such read counts a started counter one up, as "$AA?Value,n" does.
using System.Globalization;

namespace AdamDeviceSim
{
    partial class Module
    {
        /// <summary>The answer to a counter query or command, or null when it is none.</summary>
        private string CounterAnswer(string name, string[] args, bool set)
        {
            int ch;
            if ((set ? name != "Status" && name != "Clear" : name != "Status" && name != "Value")
                || Model.Di == 0 || Model.Ai > 0 || args.Length != (set && name == "Status" ? 2 : 1)
                || !int.TryParse(args[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out ch) || ch < 0 || ch >= Model.Di)
                return null;
            uint count = (uint)(Regs[2 * ch + 1] << 16 | Regs[2 * ch]);
            if (name == "Status")
            {
                if (set)
                    Bits[32 + 4 * ch] = args[1] == "1";
                return Bits[32 + 4 * ch] ? "1" : "0";
            }
            if (name == "Clear")
                count = 0;
            else if (Bits[32 + 4 * ch])
                count++;
            Regs[2 * ch] = (ushort)count;
            Regs[2 * ch + 1] = (ushort)(count >> 16);
            return count.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>A Modbus read of input registers from start (0-based): each started counter in it one up.</summary>
        private void CountStarted(int start, int count)
        {
            for (int ch = start / 2; 2 * ch < start + count && ch < Model.Di && Model.Ao == 0; ch++)
                if (Bits[32 + 4 * ch])
                    CounterAnswer("Value", new[] { ch.ToString(CultureInfo.InvariantCulture) }, false);
        }
    }
}
