/*
 * The entries for one module. The generator uses SubDeviceId -1 for its local I/O table and
 * records the module's reserved bits in TotalBitSize.
 */
namespace Advantech.AmaxLib.Protocol
{
    public struct EthernetIpTable
    {
        public string ModuleNameWithID;
        public int SubDeviceId;
        public EipInfo[] EipInfoArray;
        public uint TotalBitSize;
    }
}
