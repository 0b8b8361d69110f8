// Stand-in for the counters of an ADAM-4080 (two counter inputs), another part of Module, as the
// program's counter window (FormAdam4080 over ASCII, FormAdam4080Mod over Modbus RTU) reads them.
// The stand-in puts a steady signal on each input, (n + 1) x 10 Hz on input n (as Counter4000.cs
// does in frequency mode), and counter n counts its pulses, brought up to now before each request;
// the count sits where a serial counter module keeps it (Counter4000.cs): holding registers
// 2n+1, 2n+2, low word first, which "#AAn" (">" and eight hex digits) and a read of input
// registers 2n+1, 2n+2 give.
using System;

namespace AdamDeviceSim
{
    partial class Module
    {
        private readonly DateTime m_signalSince = DateTime.UtcNow;
        private double m_countedTo;   // seconds of the inputs' signals counted so far

        /// <summary>A 4080's counters: each input's pulses since the last request added to its count.</summary>
        private void CountInputs4080()
        {
            if (Model.Number != 4080)
                return;
            double now = (DateTime.UtcNow - m_signalSince).TotalSeconds;
            for (int ch = 0; ch < 2; ch++)
            {
                uint count = (uint)(Regs[2 * ch + 1] << 16 | Regs[2 * ch]) + (uint)((long)(now * (ch + 1) * 10) - (long)(m_countedTo * (ch + 1) * 10));
                Regs[2 * ch] = (ushort)count;
                Regs[2 * ch + 1] = (ushort)(count >> 16);
            }
            m_countedTo = now;
        }
    }
}
