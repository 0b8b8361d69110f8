// Stand-in for an I/O module: the 200 series PROFINET modules 217PN (8 analog channels, the last
// two also outputs) and 250PN (8 digital channels, each an input or an output), as their windows
// (Form217pnSetting, Form250pnSetting) read and write them over Modbus (register n at index n - 1;
// the 217PN's holding and input registers are one table, the 250PN's input registers a table of
// their own); what is written is kept.
//   217PN: 1.. AI raw, 17.. AO raw, 33.. each channel's value as a float (two registers, high word
//          first, from its raw value and range), 65.. AO fail-safe value, 301.. AI range, 317.. AO
//          range, 333.. operation mode (0 off, 1 AI, 2 AO), 349.. frequency suppression, 365..
//          diagnostics enabled, 401.. AO fail-safe mode, 601.. diagnostic status.
//   250PN: input registers 301 the DI word, 303 the DO word, 309 the channels in DI mode as bits,
//          331.. diagnostic status; holding registers 303 the DO word to set (the same outputs as
//          coils 17..), 333.. operation mode (0 DO, 1 DI), 349.. input delay, 365.. diagnostics
//          enabled, 401.. reaction to CPU stop; coils 1.. DI, 17.. DO.
using System;

namespace AdamDeviceSim
{
    partial class Module
    {
        private const int Channels200 = 8, AioOffset = 6;   // 217PN: channels 6 and 7 may be outputs
        private bool m_200Ready;
        private ushort m_doWord;

        partial void FamilyRegisters()
        {
            if (Model.Number == 217)
                Registers217();
            else if (Model.Number == 250)
                Registers250();
            else if (Model.Number == 6022)
                RunLoops();   // Adam6022.cs
            else if (Model.Number == 6317)
                Registers6317();   // Module6317.cs
        }

        private void Registers217()
        {
            if (!m_200Ready)
            {
                m_200Ready = true;
                for (int ch = 0; ch < Channels200; ch++)
                {
                    Regs[332 + ch] = (ushort)(ch < AioOffset ? 1 : 2);
                    Regs[300 + ch] = 323;
                }
                for (int i = 0; i < Channels200 - AioOffset; i++)
                    Regs[316 + i] = 386;
            }
            for (int ch = 0; ch < Channels200; ch++)
            {
                bool ao = Regs[332 + ch] == 2 && ch >= AioOffset;
                float v = Regs[332 + ch] == 0 ? 0f : ao ? Model.ToValue(Regs[316 + ch - AioOffset], Regs[16 + ch - AioOffset]) : Model.ToValue(Regs[300 + ch], Regs[ch]);
                int bits = BitConverter.ToInt32(BitConverter.GetBytes(v), 0);
                Regs[32 + 2 * ch] = (ushort)(bits >> 16);
                Regs[33 + 2 * ch] = (ushort)bits;
            }
        }

        private void Registers250()
        {
            if (!m_200Ready)
            {
                m_200Ready = true;
                InputRegs = new ushort[Regs.Length];
                for (int ch = 0; ch < Channels200 / 2; ch++)
                    Regs[332 + ch] = 1;
                Regs[302] = m_doWord = (ushort)BitWord(DoStart, Channels200);
            }
            if (Regs[302] != m_doWord)
                for (int ch = 0; ch < Channels200; ch++)
                    Bits[DoStart + ch] = (Regs[302] & (1 << ch)) != 0;
            InputRegs[302] = Regs[302] = m_doWord = (ushort)BitWord(DoStart, Channels200);
            InputRegs[300] = (ushort)BitWord(0, Channels200);
            int diMode = 0;
            for (int ch = 0; ch < Channels200; ch++)
                diMode |= Regs[332 + ch] == 1 ? 1 << ch : 0;
            InputRegs[308] = (ushort)diMode;
        }
    }
}
