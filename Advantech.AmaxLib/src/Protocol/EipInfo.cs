/*
 * One entry of an EthernetIpTable: its name, type text, absolute bitStart and bitLength.
 */
namespace Advantech.AmaxLib.Protocol
{
    public struct EipInfo
    {
        public string name;
        public string dataType;
        public uint bitStart;
        public uint bitLength;
    }
}
