// Stand-in for an I/O module: the ADAM-6022 (--type 6022), a controller of two PID loops beside
// its 6 analog inputs, 2 analog outputs, 2 DI and 2 DO (those as the shared core keeps them), as
// its window (FormAdam6022 and its Setting and Tuning dialogs) reads and writes the loops over
// Modbus. Loop n's items are the holding registers from 5001 + 100 x n, two a item (high word
// first) in the order of the library stand-in's PID_Addr (Pid.cs): floats, but for the status,
// source and mode items, which are integers. What is written is kept; before each Modbus request
// the loops run for the time gone by: in Auto mode (CTR_Mode 1) MV moves to close the gap between
// SP and PV (PV1/SP1, or PV2/SP2 with PV source 1) within the MV limits, and both PVs follow MV
// over their label spans; the PV status items tell a PV limit passed (2 high, 3 low), MV status
// an MV limit reached (1 high, 2 low).
using System;

namespace AdamDeviceSim
{
    partial class Module
    {
        private const int LoopBase = 5000, LoopSize = 100;
        // PID_Addr's items by their place in a loop's block; a PV's status, high and low limit and
        // high and low label follow it (PV + 1 .. PV + 5)
        private const int Pv1 = 0, Pv2 = 6, Pv2Alarm = 12, PvSource = 13, PvStatus = 14, Sp1 = 15, Sp2 = 16, CtrMode = 17,
            Mv1 = 18, Mv1High = 19, Mv1Low = 20, MvHigh = 21, MvLow = 22, MvStatus = 23;
        private DateTime m_loopsRun;

        private int LoopInt(int loop, int item)
        {
            int r = LoopBase + LoopSize * loop + 2 * item;
            return Regs[r] << 16 | Regs[r + 1];
        }

        private void SetLoopInt(int loop, int item, int value)
        {
            int r = LoopBase + LoopSize * loop + 2 * item;
            Regs[r] = (ushort)(value >> 16);
            Regs[r + 1] = (ushort)value;
        }

        private float LoopFloat(int loop, int item)
        {
            return BitConverter.ToSingle(BitConverter.GetBytes(LoopInt(loop, item)), 0);
        }

        private void SetLoopFloat(int loop, int item, float value)
        {
            SetLoopInt(loop, item, BitConverter.ToInt32(BitConverter.GetBytes(value), 0));
        }

        /// <summary>The loops' settings when the module starts: Auto mode, PV labels 0~100 within
        /// the limits -50~150, SP 50, MV 0~100.</summary>
        private void StartLoops()
        {
            for (int loop = 0; loop < 2; loop++)
            {
                foreach (int pv in new[] { Pv1, Pv2 })
                {
                    SetLoopFloat(loop, pv, 20f);
                    SetLoopFloat(loop, pv + 2, 150f);
                    SetLoopFloat(loop, pv + 3, -50f);
                    SetLoopFloat(loop, pv + 4, 100f);
                    SetLoopFloat(loop, pv + 5, 0f);
                }
                SetLoopFloat(loop, Sp1, 50f);
                SetLoopFloat(loop, Sp2, 50f);
                SetLoopInt(loop, CtrMode, 1);
                SetLoopFloat(loop, Mv1High, 100f);
                SetLoopFloat(loop, MvHigh, 100f);
            }
            m_loopsRun = DateTime.UtcNow;
        }

        private void RunLoops()
        {
            if (m_loopsRun == DateTime.MinValue)
                StartLoops();
            float dt = (float)Math.Min(5, (DateTime.UtcNow - m_loopsRun).TotalSeconds);
            m_loopsRun = DateTime.UtcNow;
            for (int loop = 0; loop < 2; loop++)
            {
                int pv = LoopInt(loop, PvSource) == 0 ? Pv1 : Pv2;
                float mv = LoopFloat(loop, Mv1), mvSpan = LoopFloat(loop, Mv1High) - LoopFloat(loop, Mv1Low);
                float span = LoopFloat(loop, pv + 4) - LoopFloat(loop, pv + 5);
                if (LoopInt(loop, CtrMode) == 1 && span != 0)
                {
                    float gap = LoopFloat(loop, pv == Pv1 ? Sp1 : Sp2) - LoopFloat(loop, pv);
                    mv = Math.Max(LoopFloat(loop, MvLow), Math.Min(LoopFloat(loop, MvHigh), mv + gap / span * mvSpan * 0.5f * dt));
                    SetLoopFloat(loop, Mv1, mv);
                }
                SetLoopInt(loop, MvStatus, mv >= LoopFloat(loop, MvHigh) ? 1 : mv <= LoopFloat(loop, MvLow) ? 2 : 0);
                foreach (int p in new[] { Pv1, Pv2 })
                {
                    float value = LoopFloat(loop, p), low = LoopFloat(loop, p + 5);
                    if (mvSpan != 0)
                        value += (low + (mv - LoopFloat(loop, Mv1Low)) / mvSpan * (LoopFloat(loop, p + 4) - low) - value) * Math.Min(1f, 0.3f * dt);
                    SetLoopFloat(loop, p, value);
                    int status = value >= LoopFloat(loop, p + 2) ? 2 : value <= LoopFloat(loop, p + 3) ? 3 : 0;
                    SetLoopInt(loop, p + 1, status);
                    SetLoopInt(loop, p == Pv1 ? PvStatus : Pv2Alarm, status);
                }
            }
        }
    }
}
