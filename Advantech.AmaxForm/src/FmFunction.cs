using System.Collections.Generic;
using Advantech.AmaxLib;

namespace Advantech.AmaxForm
{
    /// <summary>
    /// One function of a catalog: the key it maps, the auxiliary keys packed with it, the modules
    /// it matched (entries), its selection and its start address and byte size. uint.MaxValue
    /// marks a start address not assigned yet.
    /// </summary>
    public class FmFunction
    {
        public string functionName;
        public FunctionType functionType;
        public FunctionBitMap functionBitMap;
        public FmKey key;
        public List<string> auxiliaryKeyList;
        public List<FmEntry> entryList;
        public bool isSelected;
        public uint starttAddress;
        public uint totalDataSize;

        public FmFunction(string functionName, FunctionType functionType, FunctionBitMap functionBitMap)
        {
            this.functionName = functionName;
            this.functionType = functionType;
            this.functionBitMap = functionBitMap;
            key = new FmKey();
            auxiliaryKeyList = new List<string>();
            entryList = new List<FmEntry>();
            isSelected = false;
            starttAddress = uint.MaxValue;
            totalDataSize = 0;
        }

        public bool IsFmEntryExisted(string deviceName)
        {
            return entryList.Exists(entry => entry.deviceName == deviceName);
        }

        public void RemoveFmEntryByDeviceName(string deviceName)
        {
            entryList.RemoveAll(entry => entry.deviceName == deviceName);
        }
    }
}
