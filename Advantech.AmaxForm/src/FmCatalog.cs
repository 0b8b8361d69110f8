using System.Collections.Generic;
using Advantech.AmaxLib;
using Advantech.AmaxLib.Core;

namespace Advantech.AmaxForm
{
    /// <summary>
    /// One catalog of the flexible mapping tree (for example "AI Status"): its functions, whether
    /// it is selected, and the start address and byte size it was given. uint.MaxValue marks a
    /// start address not assigned yet.
    /// </summary>
    public class FmCatalog
    {
        public string catalogName;
        public CatalogType catalogType;
        public List<FmFunction> functionList;
        public bool isSelected;
        public uint starttAddress;
        public uint totalDataSize;

        public FmCatalog(string catalogName, CatalogType catalogType)
        {
            this.catalogName = catalogName;
            this.catalogType = catalogType;
            functionList = new List<FmFunction>();
            isSelected = false;
            starttAddress = uint.MaxValue;
            totalDataSize = 0;
        }

        /// <summary>
        /// Returns null when the catalog has no function of that name.
        /// </summary>
        public FmFunction GetFmFunction(string functionName)
        {
            foreach (FmFunction function in functionList)
            {
                if (function.functionName == functionName)
                    return function;
            }
            return null;
        }

        /// <summary>
        /// Adds a manually chosen SDO object of one device under the function named after it. The
        /// function is created (selected) when missing; a device already listed is not added twice.
        /// </summary>
        public void AddSdoEntryToFmFunction(EcatOdEntry odEntry, string functionName, string deviceName, int subDeviceId)
        {
            FmFunction function = GetFmFunction(functionName);
            if (function == null)
            {
                function = new FmFunction(functionName, FunctionType.SingleKey, FunctionBitMap.General);
                function.isSelected = true;
                functionList.Add(function);
            }
            if (function.IsFmEntryExisted(deviceName))
                return;

            FmEntry entry = new FmEntry(deviceName, odEntry.Name);
            entry.subDeviceId = subDeviceId;
            entry.dataSourceType = AmaxHelper.DataSourceType.Sdo;
            entry.isManuallyAdded = true;
            entry.sdoAccessMode = odEntry.Access == true ? CodesysHelper.IoNodeAccessMode.ReadOnly : CodesysHelper.IoNodeAccessMode.ReadWrite;
            entry.indexStart = odEntry.Index;
            entry.indexEnd = odEntry.Index;
            entry.indexSubStart = odEntry.SubIndex;
            entry.indexSubEnd = odEntry.SubIndex;
            entry.dataType = odEntry.Type;
            entry.paraInterval = 16;
            entry.instantCount = 1;
            entry.dataSizePerKey = (uint)odEntry.BitSize;
            entry.instantDataSize = entry.dataSizePerKey;
            // One object rounded up to whole bytes, e.g. 12 bits take 2 bytes.
            entry.totalDataSize = (entry.instantDataSize + 7) / 8;
            function.entryList.Add(entry);
        }
    }
}
