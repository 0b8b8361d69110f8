// Stand-in for the module communication library: Modbus requests to one unit, over Modbus/TCP
// (AdamSocket) or Modbus RTU (AdamCom). Addresses are the 1-based numbers the callers use
// (coil 1, register 1, 10001 ...); the request carries the number minus one.
// Functions: 1 read coils, 2 read discrete inputs, 3 read holding registers, 4 read input
// registers, 5 write single coil, 6 write single register, 16 write registers; ReadAdvantechRegs
// asks through the ASCII protocol instead.
using System;

namespace Advantech.Adam
{
    public class Modbus : AdamBase
    {
        private readonly AdamBase m_owner;

        internal Modbus(AdamBase owner, int unit)
        {
            m_owner = owner;
            m_address = unit;
        }

        private bool Request(byte function, int start, int countOrValue, byte[] extra, out byte[] data)
        {
            data = null;
            int addr = start - 1;
            byte[] pdu = new byte[5 + (extra == null ? 0 : extra.Length)];
            pdu[0] = function;
            pdu[1] = (byte)(addr >> 8);
            pdu[2] = (byte)addr;
            pdu[3] = (byte)(countOrValue >> 8);
            pdu[4] = (byte)countOrValue;
            if (extra != null)
                Array.Copy(extra, 0, pdu, 5, extra.Length);
            byte[] reply;
            bool ok = m_owner.ModbusRequest(m_address, pdu, out reply);
            LastError = m_owner.LastError;
            if (!ok)
                return false;
            if (reply.Length < 2 || reply[0] != function)
            {
                LastError = (reply.Length > 0 && reply[0] == (function | 0x80)) ? ErrorCode.MODBUS_EXCEPTION : ErrorCode.INVALID_REPLY;
                return false;
            }
            if (function <= 4)
            {
                if (reply[1] != reply.Length - 2)
                {
                    LastError = ErrorCode.INVALID_REPLY;
                    return false;
                }
                data = new byte[reply[1]];
                Array.Copy(reply, 2, data, 0, data.Length);
            }
            else
                data = new byte[0];
            LastError = ErrorCode.SOCKET_CONNECT_SUCCESSFULLY;
            return true;
        }

        private bool ReadBits(byte function, int start, int count, out bool[] values)
        {
            byte[] data;
            values = null;
            if (!Request(function, start, count, null, out data) || data.Length * 8 < count)
                return false;
            values = new bool[count];
            for (int i = 0; i < count; i++)
                values[i] = (data[i / 8] & (1 << (i % 8))) != 0;
            return true;
        }

        private bool ReadRegs(byte function, int start, int count, out byte[] bytes)
        {
            return Request(function, start, count, null, out bytes) && bytes.Length == count * 2;
        }

        private static int[] Words(byte[] bytes)
        {
            int[] w = new int[bytes.Length / 2];
            for (int i = 0; i < w.Length; i++)
                w[i] = (bytes[2 * i] << 8) | bytes[2 * i + 1];
            return w;
        }

        public bool ReadCoilStatus(int start, int count, out bool[] values) { return ReadBits(1, start, count, out values); }

        public bool ReadInputStatus(int start, int count, out bool[] values) { return ReadBits(2, start, count, out values); }

        public bool ReadHoldingRegs(int start, int count, out byte[] bytes) { return ReadRegs(3, start, count, out bytes); }

        public bool ReadHoldingRegs(int start, int count, out int[] values)
        {
            byte[] b;
            values = ReadRegs(3, start, count, out b) ? Words(b) : null;
            return values != null;
        }

        /// <summary>Reads count floats, two registers each; the high word comes first unless lowWordFirst.</summary>
        public bool ReadHoldingRegs(int start, int count, bool lowWordFirst, out float[] values)
        {
            int[] w;
            values = null;
            if (!ReadHoldingRegs(start, count * 2, out w))
                return false;
            values = new float[count];
            for (int i = 0; i < count; i++)
            {
                int hi = lowWordFirst ? w[2 * i + 1] : w[2 * i], lo = lowWordFirst ? w[2 * i] : w[2 * i + 1];
                values[i] = BitConverter.ToSingle(BitConverter.GetBytes((hi << 16) | lo), 0);
            }
            return true;
        }

        public bool ReadInputRegs(int start, int count, out byte[] bytes) { return ReadRegs(4, start, count, out bytes); }

        public bool ReadInputRegs(int start, int count, out int[] values)
        {
            byte[] b;
            values = ReadRegs(4, start, count, out b) ? Words(b) : null;
            return values != null;
        }

        /// <summary>Registers read through the Advantech (ASCII) protocol, not the Modbus map:
        /// "$AA?AdvantechRegs,start,count", answered with the registers' bytes in hex (an ADAM-5000's
        /// slot module names and channel counts).</summary>
        public bool ReadAdvantechRegs(int start, int count, out byte[] bytes)
        {
            string[] f;
            bool ok = new ModuleObject(m_owner, m_address).Query("AdvantechRegs", out f, ModuleObject.Fmt(start), ModuleObject.Fmt(count));
            LastError = m_owner.LastError;
            bytes = ok ? ModuleObject.ParseHex(f, 0) : null;
            return ok && bytes.Length == count * 2;
        }

        public bool ReadAdvantechRegs(int start, int count, out int[] values)
        {
            byte[] b;
            values = ReadAdvantechRegs(start, count, out b) ? Words(b) : null;
            return values != null;
        }

        public bool ForceSingleCoil(int address, bool on)
        {
            byte[] data;
            return Request(5, address, on ? 0xFF00 : 0x0000, null, out data);
        }

        public bool ForceSingleCoil(int address, int value) { return ForceSingleCoil(address, value != 0); }

        public bool PresetSingleReg(int address, int value)
        {
            byte[] data;
            return Request(6, address, value, null, out data);
        }

        public bool PresetMultiRegs(int start, int[] values)
        {
            byte[] extra = new byte[1 + values.Length * 2];
            extra[0] = (byte)(values.Length * 2);
            for (int i = 0; i < values.Length; i++)
            {
                extra[1 + 2 * i] = (byte)(values[i] >> 8);
                extra[2 + 2 * i] = (byte)values[i];
            }
            byte[] data;
            return Request(16, start, values.Length, extra, out data);
        }
    }
}
