/*
 * The Modbus access kind: Coil is 0 and HoldRegister is 1.
 */
namespace Advantech.AmaxLib.Protocol
{
    public enum ModbusCommandType : int
    {
        Coil = 0,
        HoldRegister = 1
    }
}
