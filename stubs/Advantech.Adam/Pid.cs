// Stand-in for the module communication library: the two PID loops of a loop controller module,
// over Modbus. Loop n is a block of holding registers starting at 5001 + 100 * n; every item of
// PID_Addr takes two registers at 2 * (its value) into the block, high word first, a float (IEEE
// 754) or a 32-bit integer. ModbusRefreshBuffer reads a loop's block into a buffer kept for the
// connection; GetBuffer*/SetBuffer* use that buffer; ModbusSetValue writes one item.
using System;

namespace Advantech.Adam
{
    public enum PID_Addr
    {
        PV1_Input = 0, PV1_Status, PV1_HighLimit, PV1_LowLimit, PV1_HighLabel, PV1_LowLabel,
        PV2_Input, PV2_Status, PV2_HighLimit, PV2_LowLimit, PV2_HighLabel, PV2_LowLabel, PV2_AlarmStatus,
        PV_Source, PV_Status, SP1_Value, SP2_Value, CTR_Mode,
        MV1_Value, MV1_HighLimit, MV1_LowLimit, MV_HighLimit, MV_LowLimit, MV_Status,
    }

    public class Pid : ModuleObject
    {
        private const int ItemCount = 24;
        private readonly int[][] m_buffer = { new int[ItemCount * 2], new int[ItemCount * 2] };

        internal Pid(AdamBase owner, int address) : base(owner, address)
        {
        }

        private static int Register(PID_Loop loop, PID_Addr item)
        {
            return 5001 + 100 * (int)loop + 2 * (int)item;
        }

        private Modbus Bus { get { return new Modbus(m_owner, m_address); } }

        public bool ModbusRefreshBuffer(PID_Loop loop)
        {
            int[] regs;
            if (!Bus.ReadHoldingRegs(Register(loop, 0), ItemCount * 2, out regs))
                return false;
            m_buffer[(int)loop] = regs;
            return true;
        }

        public int GetBufferInt(PID_Loop loop, PID_Addr item)
        {
            int[] b = m_buffer[(int)loop];
            return (b[2 * (int)item] << 16) | (b[2 * (int)item + 1] & 0xFFFF);
        }

        public float GetBufferFloat(PID_Loop loop, PID_Addr item)
        {
            return BitConverter.ToSingle(BitConverter.GetBytes(GetBufferInt(loop, item)), 0);
        }

        public void SetBufferInt(PID_Loop loop, PID_Addr item, int value)
        {
            m_buffer[(int)loop][2 * (int)item] = (value >> 16) & 0xFFFF;
            m_buffer[(int)loop][2 * (int)item + 1] = value & 0xFFFF;
        }

        public void SetBufferFloat(PID_Loop loop, PID_Addr item, float value)
        {
            SetBufferInt(loop, item, BitConverter.ToInt32(BitConverter.GetBytes(value), 0));
        }

        public bool ModbusSetValue(PID_Loop loop, PID_Addr item, int value)
        {
            if (!Bus.PresetMultiRegs(Register(loop, item), new int[] { (value >> 16) & 0xFFFF, value & 0xFFFF }))
                return false;
            SetBufferInt(loop, item, value);
            return true;
        }

        public bool ModbusSetValue(PID_Loop loop, PID_Addr item, float value)
        {
            return ModbusSetValue(loop, item, BitConverter.ToInt32(BitConverter.GetBytes(value), 0));
        }
    }
}
