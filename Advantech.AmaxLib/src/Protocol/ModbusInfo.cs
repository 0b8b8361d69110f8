/*
 * One Modbus-mapped entry: its name, address and length info, type text, bit offset within its
 * byte, IoType source and access mode.
 */
using Advantech.AmaxLib.Core;

namespace Advantech.AmaxLib.Protocol
{
    public struct ModbusInfo
    {
        public string name;
        public ModbusAddrInfo addrInfo;
        public ModbusLengthInfo lengthInfo;
        public string dataType;
        public int BitOffsetInByte;
        public IoType IoType;
        public CodesysHelper.IoNodeAccessMode Access;
    }
}
