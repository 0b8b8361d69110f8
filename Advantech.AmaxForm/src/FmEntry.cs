using Advantech.AmaxLib;

namespace Advantech.AmaxForm
{
    /// <summary>
    /// One module's share of a function: where its data comes from (fixed Modbus table, PDO or
    /// SDO), its object indexes, its sizes in bits per key and per instance, its size in bytes and
    /// the addresses it got. uint.MaxValue marks an address not assigned yet.
    /// </summary>
    public class FmEntry
    {
        public string deviceName;
        public string keyName;
        public int subDeviceId;
        public AmaxHelper.DataSourceType dataSourceType;
        public CodesysHelper.ModbusFixedModeType modbusFixedModeType;
        public CodesysHelper.IoNodeAccessMode sdoAccessMode;
        public bool isManuallyAdded;
        public uint indexStart;
        public uint indexEnd;
        public uint indexSubStart;
        public uint indexSubEnd;
        public string dataType;
        public uint instantCount;
        public uint paraInterval;
        public uint dataSizePerKey;
        public uint instantDataSize;
        public uint totalDataSize;
        public uint fixStartAddr;
        public uint flexStartAddr;

        public FmEntry(string deviceName, string keyName)
        {
            this.deviceName = deviceName;
            this.keyName = keyName;
            instantCount = 1;
            paraInterval = 0;
            fixStartAddr = uint.MaxValue;
            flexStartAddr = uint.MaxValue;
        }
    }
}
