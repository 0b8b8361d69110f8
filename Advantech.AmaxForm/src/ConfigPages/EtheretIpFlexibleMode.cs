/*
 * Builds a flexible-mode data map for an AMAX-5072 EtherCAT system, kept separately for input and
 * output. The constructor creates a key view of catalogs and functions through
 * FlexibleModbusTableHelper and copies its shape into a device view. It then matches each key-view
 * function against the processor's local PDO entries and against the PDO entries of each
 * sub-device not flagged IsGroupIdComplict. Each match adds an FmEntry, holding object indexes and
 * data sizes, to the matching device-view function. Callers then change isSelected flags and call
 * RefreshStartAddress to lay the selected entries out one after another, and read the result
 * through GetDeviceViewCatalogList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Advantech.AmaxLib;
using Advantech.AmaxLib.Core;
using System.Windows.Forms;
using AdamForm;

namespace Advantech.AmaxForm.ConfigPages
{
    class EtheretIpFlexibleMode
    {
        /// <summary>
        /// Key-view lists hold the catalogs and functions as FlexibleModbusTableHelper builds them.
        /// The device-view lists hold copies of them that also carry the matched FmEntry items and
        /// the addresses assigned by UpdateStartAddress.
        /// </summary>
        List<FmCatalog> m_keyViewInputCatalogList;
        List<FmCatalog> m_keyViewOutputCatalogList;
        List<FmCatalog> m_deviceViewInputCatalogList;
        List<FmCatalog> m_deviceViewOutputCatalogList;
        /// <summary>
        /// The input and the output layouts both start at this address; each direction is numbered
        /// on its own from this value.
        /// </summary>
        private const uint ethernetIpStartAddress = 0x0;

        Advantech.AmaxLib.Core.EcatSystem m_currEcat;
        /// <summary>
        /// PDO entries of the AMAX-5072 processor itself, matched with sub-device id -1 before the
        /// entries of any sub-device.
        /// </summary>
        private List<EcatOdEntry> m_amax5072LocalInputPdoList;
        private List<EcatOdEntry> m_amax5072LocalOutputPdoList;

        /// <summary>
        /// The order matters: the local PDO lists and both key views must exist before the
        /// device-view builders run, since those copy the key views and at once match against the
        /// PDO lists.
        /// </summary>
        public EtheretIpFlexibleMode(Advantech.AmaxLib.Core.EcatSystem currEcat)
        {
            m_currEcat = currEcat;
            Amax5072HelperFunc.GenerateAmax5072LocalIOPdoList(AmaxHelper.DataSourceType.PdoInput, out m_amax5072LocalInputPdoList);
            Amax5072HelperFunc.GenerateAmax5072LocalIOPdoList(AmaxHelper.DataSourceType.PdoOutput, out m_amax5072LocalOutputPdoList);
            InitKeyViewInputCatalogList();
            InitKeyViewOutputCatalogList();
            InitDeviceViewInputCatalogList();
            InitDeviceViewOutputCatalogList();
        }

        private void InitDeviceViewInputCatalogList()
        {
            // The out assignment happens before RefreshGroupCatalogList, which writes matched
            // entries into m_deviceViewInputCatalogList through MatchKeyNameWithModuleEntry.
            InitDeviceViewCatalogList(m_keyViewInputCatalogList, out m_deviceViewInputCatalogList);
            RefreshGroupCatalogList(AmaxHelper.DataSourceType.PdoInput);
        }

        private void InitDeviceViewOutputCatalogList()
        {
            InitDeviceViewCatalogList(m_keyViewOutputCatalogList, out m_deviceViewOutputCatalogList);
            RefreshGroupCatalogList(AmaxHelper.DataSourceType.PdoOutput);
        }

        private void InitKeyViewInputCatalogList()
        {
            // UpdateStartAddress assigns addresses in list order, and the device view keeps this
            // order, so the sequence of these calls is the layout order of the input data.
            m_keyViewInputCatalogList = new List<FmCatalog>();
            FlexibleModbusTableHelper.RegAddDiStatusCatalog(m_keyViewInputCatalogList);
            FlexibleModbusTableHelper.RegAddAoStatusCatalog(m_keyViewInputCatalogList, FlexAlignment.EightBits);
            FlexibleModbusTableHelper.RegAddAiStatusCatalog(m_keyViewInputCatalogList, FlexAlignment.EightBits);
            FlexibleModbusTableHelper.RegAddCounterStatusCatalog(m_keyViewInputCatalogList, FlexAlignment.EightBits);
            FlexibleModbusTableHelper.RegAddSystemStatusCatalog(m_keyViewInputCatalogList);
        }

        private void InitKeyViewOutputCatalogList()
        {
            m_keyViewOutputCatalogList = new List<FmCatalog>();       
            FlexibleModbusTableHelper.RegAddDoControlCatalog(m_keyViewOutputCatalogList);
            FlexibleModbusTableHelper.RegAddAoControlCatalog(m_keyViewOutputCatalogList);
            FlexibleModbusTableHelper.RegAddCounterControlCatalog(m_keyViewOutputCatalogList, FlexAlignment.EightBits);
            FlexibleModbusTableHelper.RegAddSystemControlCatalog(m_keyViewOutputCatalogList);
        }

        /// <summary>
        /// Copies catalog and function names, types, bit maps and auxiliary keys, but no entries;
        /// device-view entries come only from the PDO matching that follows.
        /// </summary>
        private void InitDeviceViewCatalogList(List<FmCatalog> keyViewCatalogList, out List<FmCatalog> deviceViewCatalogList)
        {
            deviceViewCatalogList = new List<FmCatalog>();
            foreach (FmCatalog sClog in keyViewCatalogList)
            {
                FmCatalog dClog = new FmCatalog(sClog.catalogName, sClog.catalogType);
                foreach (FmFunction sFunc in sClog.functionList)
                {
                    FmFunction dFunc = new FmFunction(sFunc.functionName, sFunc.functionType, sFunc.functionBitMap);
                    dFunc.auxiliaryKeyList.AddRange(sFunc.auxiliaryKeyList.ToArray());
                    dClog.functionList.Add(dFunc);
                }
                deviceViewCatalogList.Add(dClog);
            }
        }

      
        /// <summary>
        /// Adds one FmEntry to the device-view copy of function when entry is the PDO object that
        /// the function's key maps to on the module at subDeviceId, where -1 stands for the
        /// processor's own PDOs. An entry that does not match returns without any change.
        /// </summary>
        private void MatchKeyNameWithModuleEntry(FmCatalog catalog, FmFunction function, EcatOdEntry entry, int subDeviceId, AmaxHelper.DataSourceType dataSourceType)
        {
            string deviceUniqueName;

            // Processor entries get a fixed device name; sub-device entries take the name the
            // sub-device reports.
            if (subDeviceId == -1)
                deviceUniqueName = "AMAX-5072(G1)";
            else
                deviceUniqueName = m_currEcat.GetEcatSubDevice(subDeviceId).GetDeviceInfo().UniqueDeviceName;

            // Reserve_XX entries declared in the same byte would cause a mismatch.
            if (entry.Name.Contains("Reserve"))
                return;

            string pdoName;
            string keyName = entry.Name;

            if (dataSourceType == AmaxHelper.DataSourceType.PdoInput)
            {
                // A three-character AO name such as AO0 becomes AO0_ReadBack for input and AO0_Raw
                // for output, so that it can equal the name GetPdoName returns; longer AO names
                // are kept as they are.
                if (keyName.Contains("AO"))
                {
                    if (entry.Name.Length == 3)
                        keyName = entry.Name + "_ReadBack";
                }// Get AOx_ReadBack

            }
            else
            {
                if (keyName.Contains("AO"))
                {
                    if (entry.Name.Length == 3)
                        keyName = entry.Name + "_Raw";
                }
            }

            // The module is looked up by sub-device id and the function's bit map, and GetPdoName
            // turns the function's key into the PDO name expected on that module.
            IAmaxModule module = m_currEcat.GetModule(subDeviceId, function.functionBitMap);
            List<FmCatalog> cataLogList;
            if (dataSourceType == AmaxHelper.DataSourceType.PdoInput)
                cataLogList = m_deviceViewInputCatalogList;
            else
                cataLogList = m_deviceViewOutputCatalogList;

            if ((pdoName =  FlexibleModbusTableHelper.GetPdoName(module, catalog.catalogType, function.key.keyName)) == keyName)
            {
                if (function.functionType == FunctionType.SixteenBitAlignedKey ||
                   function.functionType == FunctionType.EightBitAlignedKey)
                {
                    // For byte- or word-aligned keys, the key's position in auxiliaryKeyList must
                    // equal the entry's bit position within its byte: a key at index 3 matches an
                    // entry at BitOffs 11 (11 % 8 = 3) but not one at BitOffs 12.
                    int auxiliaryKeyIndex = function.auxiliaryKeyList.IndexOf(function.key.keyName);
                    if ((entry.BitOffs % 8) != auxiliaryKeyIndex)
                        return;
                }
              
                FmCatalog deviceViewCatLog;
                // The catalog and the function are found by name in the device view of the same
                // direction; if either is missing, the entry is dropped.
                if (!FlexibleModbusTableHelper.GetCatalogByName(catalog.catalogName, ref cataLogList, out deviceViewCatLog)) return;
                FmFunction deviceViewFunc;
                if (!FlexibleModbusTableHelper.GetFunctionByName(function.functionName, ref deviceViewCatLog.functionList, out deviceViewFunc)) return;
                FmEntry newEntry = new FmEntry(deviceUniqueName, keyName);
                newEntry.subDeviceId = subDeviceId;
                newEntry.dataSourceType = dataSourceType;
                newEntry.indexStart = entry.Index;
                newEntry.indexSubStart = entry.SubIndex;
                newEntry.dataType = entry.Type;
                // Only sub-devices get an instance count and a parameter interval from
                // GetInstantInfo; processor entries keep the values FmEntry starts with.
                if (subDeviceId != -1)
                    newEntry.instantCount = FlexibleModbusTableHelper.GetInstantInfo(m_currEcat, subDeviceId, catalog.catalogName, FlexibleModbusTableHelper.InstantInfoType.InstantIndexOffset, ref newEntry.paraInterval);

                if (deviceViewFunc.functionType == FunctionType.SingleKey)
                {
                    
                    // A zero interval means the instances are packed in one object. For bit data,
                    // 10 instances give 2 indexes (10/8 = 1, remainder 2 adds one), a sub-index
                    // end of start+1, and 10 bits total, rounded up to 2 bytes.
                    if (newEntry.paraInterval == 0)
                    {
                        if (entry.BitSize == 1)
                        {
                            uint iBitsInArray = newEntry.instantCount /8;
                            uint iBitsIninstant = newEntry.instantCount % 8;
                            if (iBitsIninstant > 0)
                            {
                                iBitsInArray ++;
                                newEntry.indexSubEnd = newEntry.indexSubStart + (iBitsIninstant-1);
                            }
                            else
                            {
                                // An exact multiple of 8 sets the sub-index end to 8: 16 instances
                                // give 16/8 = 2 indexes, indexEnd = start + 1, and 16 bits = 2
                                // bytes.
                                newEntry.indexSubEnd =8;
                            }
                            newEntry.indexEnd = newEntry.indexStart + (iBitsInArray-1);
                            newEntry.dataSizePerKey = (uint)entry.BitSize;
                            newEntry.instantDataSize = newEntry.dataSizePerKey * newEntry.instantCount;
                            // The instances are now described as one packed block, so instantCount
                            // is reset to 1 only after the sizes have been computed from it; the
                            // non-bit branch does the same.
                            newEntry.instantCount = 1;
                            newEntry.totalDataSize = (newEntry.instantDataSize + 7) / 8;
                        }
                        else
                        {
                            // Non-bit data packed in one object uses one sub-index per instance: 4
                            // instances of 16 bits give indexSubEnd = start + 3, 64 bits and 8
                            // bytes.
                            uint iInsCounts = newEntry.instantCount;
                            newEntry.indexEnd = newEntry.indexStart;
                            newEntry.indexSubEnd = newEntry.indexSubStart + iInsCounts - 1;
                            newEntry.dataSizePerKey = (uint)entry.BitSize;
                            newEntry.instantDataSize = newEntry.dataSizePerKey * iInsCounts;
                            newEntry.instantCount = 1;
                            newEntry.totalDataSize = newEntry.instantDataSize / 8;
                        }
                    }
                    else
                    {
                        // With a nonzero interval each instance lies in its own object, so only
                        // the first object's index and sub-index are recorded, and the byte total,
                        // rounded up, covers all instances.
                        uint totalBitsSize = 0;
                        if (entry.Type == "BOOL")
                        {
                            // Each BOOL instance takes a full byte: 3 instances give 24 bits, so 3
                            // bytes.
                            newEntry.indexEnd = newEntry.indexStart;
                            newEntry.indexSubEnd = newEntry.indexSubStart;
                            newEntry.dataSizePerKey = newEntry.instantDataSize = 8;
                            totalBitsSize = newEntry.instantDataSize * newEntry.instantCount;
                            totalBitsSize /= 8;
                            if ((newEntry.instantDataSize * newEntry.instantCount) % 8 != 0)
                                totalBitsSize++;
                            newEntry.totalDataSize = totalBitsSize;
                        }
                        else
                        {
                            // Other types take BitSize bits per instance: 3 instances of 16 bits
                            // give 48 bits, so 6 bytes; 3 instances of 4 bits give 12 bits,
                            // rounded up to 2 bytes.
                            newEntry.indexEnd = newEntry.indexStart;
                            newEntry.indexSubEnd = newEntry.indexSubStart;
                            newEntry.dataSizePerKey = (uint)entry.BitSize;
                            newEntry.instantDataSize = newEntry.dataSizePerKey;
                            totalBitsSize = newEntry.instantDataSize * newEntry.instantCount;
                            totalBitsSize /= 8;
                            if ((newEntry.instantDataSize * newEntry.instantCount) % 8 != 0)
                                totalBitsSize++;
                            newEntry.totalDataSize = totalBitsSize;
                        }
                    }
                }
                else
                {
                    // For group keys and aligned keys the range stays in one index and covers one
                    // sub-index per auxiliary key: 4 keys starting at sub-index 1 end at sub-index
                    // 4.
                    if (deviceViewFunc.functionType == FunctionType.GroupKey)
                    {// Put SubIndex Only.
	                    newEntry.indexEnd = newEntry.indexStart;
	                    newEntry.indexSubEnd = newEntry.indexSubStart + (uint)function.auxiliaryKeyList.Count - 1;
                    }
                    else
                    {
	                    newEntry.indexEnd = newEntry.indexStart;
	                    newEntry.indexSubEnd = newEntry.indexSubStart + (uint)function.auxiliaryKeyList.Count - 1;
                    }
                    // Bit keys are rounded up to whole bytes: 8 keys give 1 byte, 9 keys 2 bytes.
                    if (entry.BitSize == 1)
                    {
                        newEntry.dataSizePerKey = (uint)entry.BitSize;
                        uint totalsize = (uint)((long)(newEntry.dataSizePerKey) * deviceViewFunc.auxiliaryKeyList.LongCount());
                        uint dataBytes = ((uint)(totalsize) + 7) / 8;
                        newEntry.instantDataSize = dataBytes * 8;
                        // The per-instance size is in bits, while the total is in bytes and is
                        // multiplied by the instance count.
                        newEntry.totalDataSize = (newEntry.instantDataSize / 8) *  newEntry.instantCount;
                    }
                    else
                    {
                        newEntry.dataSizePerKey = (uint)entry.BitSize;
                        // Keys wider than a bit are not rounded: 4 keys of 16 bits give 64 bits,
                        // and with 2 instances the total is 8 * 2 = 16 bytes.
                        newEntry.instantDataSize = (uint)((long)(newEntry.dataSizePerKey) * deviceViewFunc.auxiliaryKeyList.LongCount());
                        newEntry.totalDataSize = (newEntry.instantDataSize / 8) * newEntry.instantCount;
                    }
                
                }
                // Entries are appended, so the order of the matching calls becomes the order of
                // the entries and thus of their addresses.
                deviceViewFunc.entryList.Add(newEntry);
            }
        }

     
        /// <summary>
        /// Walks every candidate PDO entry of one direction for one function: processor entries
        /// first, then sub-devices by ascending index. Sub-devices whose group id is flagged as
        /// conflicting are skipped and never contribute entries.
        /// </summary>
        private void MatchKeyNameWithPdoEntries( FmCatalog catalog, FmFunction function, AmaxHelper.DataSourceType dataSourceType)
        {
            int _moduleCount;
            
            // 1. To match KeyName with AMAX5072 PDO entries belongs to Processor. (Let Module Id to be -1)
            if (dataSourceType == AmaxHelper.DataSourceType.PdoInput)
                foreach (EcatOdEntry entry in m_amax5072LocalInputPdoList)
                    MatchKeyNameWithModuleEntry(catalog, function, entry, -1, dataSourceType);
            else
                foreach (EcatOdEntry entry in m_amax5072LocalOutputPdoList)
                    MatchKeyNameWithModuleEntry(catalog, function, entry, -1, dataSourceType);
            // 2. To match KeyName with each sub-device PDO entries.
            List<EcatOdEntry> pdoEntryList = null;
            int _module;
            for (_moduleCount = m_currEcat.GetSubDeviceCount(), _module = 0; _module < _moduleCount; _module++)
                {
                    var module = m_currEcat.GetEcatSubDevice(_module);
                    if (module.GetDeviceInfo().IsGroupIdComplict)
                        continue;
                    if (dataSourceType == AmaxHelper.DataSourceType.PdoInput)
                        module.Pdo.GetInputList(out pdoEntryList);
                    else
                        module.Pdo.GetOutputList(out pdoEntryList);
                    foreach (EcatOdEntry entry in pdoEntryList)
                        MatchKeyNameWithModuleEntry(catalog, function, entry, _module, dataSourceType);
                }
            
        }

        /// <summary>
        /// Runs the matching for every function in the key view of one direction. It only appends
        /// entries and is called once per direction, from the constructor.
        /// </summary>
        private void RefreshGroupCatalogList(AmaxHelper.DataSourceType dataSourceType)
        {
            List<FmCatalog> keyViewCatLogList;
            if (dataSourceType == Advantech.AmaxLib.AmaxHelper.DataSourceType.PdoInput)
                keyViewCatLogList = m_keyViewInputCatalogList;
            else
                keyViewCatLogList = m_keyViewOutputCatalogList;

            foreach (FmCatalog sCat in keyViewCatLogList)
            {
                foreach (FmFunction sFunc in sCat.functionList)
                {
                    // get the ie name that belongs to this function.
                    MatchKeyNameWithPdoEntries(sCat, sFunc, dataSourceType);
                }
            }
        }

        /// <summary>
        /// Marks every catalog and every function of both device views as selected; entries carry
        /// no flag here and follow their function.
        /// </summary>
        public void SelectAllNodes()
        {
            SelectAllNodesHelper(m_deviceViewInputCatalogList);
            SelectAllNodesHelper(m_deviceViewOutputCatalogList);
        }

        private void SelectAllNodesHelper(List<FmCatalog> deviceViewCatalogList)
        {
            foreach (FmCatalog sCat in deviceViewCatalogList)
            {
                sCat.isSelected = true;
                foreach (FmFunction func in sCat.functionList)
                    func.isSelected = true;
            }
        }

        public void ClearSelectedNode()
        {
            CatalogProcess.ClearSelectedNode(m_deviceViewInputCatalogList);
            CatalogProcess.ClearSelectedNode(m_deviceViewOutputCatalogList);
        }

        /// <summary>
        /// Recomputes the layout of both device views; call it after selection changes, since
        /// changing a selection does not move any address by itself.
        /// </summary>
        public void RefreshStartAddress()
        {
            UpdateStartAddress(m_deviceViewInputCatalogList);
            UpdateStartAddress(m_deviceViewOutputCatalogList);
        }

        /// <summary>
        /// Assigns consecutive addresses, in list order, to the entries of selected functions in
        /// selected catalogs. uint.MaxValue marks an unassigned address; unselected catalogs and
        /// functions have all their addresses reset to it and their sizes set to 0.
        /// </summary>
        private void UpdateStartAddress(List<FmCatalog> deviceViewCatalogList)
        {
            uint totalStartAddress=ethernetIpStartAddress;
            foreach (FmCatalog sCat in deviceViewCatalogList)
            {
                sCat.starttAddress = uint.MaxValue;
                sCat.totalDataSize = 0;
                if (!sCat.isSelected)
                {// Reset All functions and entires under this sCat 
                    foreach (FmFunction func in sCat.functionList)
                    {
                        func.starttAddress = uint.MaxValue;
                        func.totalDataSize = 0;
                        foreach (FmEntry entry in func.entryList)
                            entry.flexStartAddr = uint.MaxValue;
                    }
                    continue;
                }
                // A selected function that ends up with no entries keeps start address
                // uint.MaxValue and size 0, and so does a selected catalog whose functions hold no
                // entries.
                foreach (FmFunction func in sCat.functionList)
                {
                    func.starttAddress = uint.MaxValue;
                    func.totalDataSize = 0;
                    if (!func.isSelected)
                    {// Reset every entries under this function.
                        foreach (FmEntry entry in func.entryList)
                            entry.flexStartAddr = uint.MaxValue;
                        continue;
                    }
                    foreach (FmEntry entry in func.entryList)
                    {
                        entry.flexStartAddr = totalStartAddress;
                        // Addresses advance in bits while sizes stay in bytes: entries of 2 and 4
                        // bytes get addresses 0 and 16, and the next entry starts at 48.
                        totalStartAddress += entry.totalDataSize * 8;
                        // Update function's accu total data size
                        if (func.starttAddress == uint.MaxValue)
                            func.starttAddress = entry.flexStartAddr;
                        func.totalDataSize += entry.totalDataSize;
                        // Update Key View's starttAddress
                        if (sCat.starttAddress == uint.MaxValue)
                            sCat.starttAddress = entry.flexStartAddr;
                        // Update key view's totalDataSize 
                        sCat.totalDataSize += entry.totalDataSize;
                    }
                }
            }

        }

        /// <summary>
        /// Returns the list this class holds, not a copy, so later selection changes and
        /// RefreshStartAddress results show through it; any direction other than Input gives the
        /// output list.
        /// </summary>
        public void GetDeviceViewCatalogList(EthernetIpDirection direction, out List<FmCatalog> deviceViewCatalogList)
        {
            if(direction == EthernetIpDirection.Input)
                deviceViewCatalogList = m_deviceViewInputCatalogList;
            else
                deviceViewCatalogList = m_deviceViewOutputCatalogList;
        }
    }
   
}
