/*
 * The Modbus entries for one module, identified by name and SubDeviceId.
 */
namespace Advantech.AmaxLib.Protocol
{
    public struct SlaveModbusTable
    {
        public string ModuleNameWithID;
        public int SubDeviceId;
        public ModbusInfo[] ModbusInfoArray;
    }
}
