/*
 * Builds, for each device group of the EcatSystem, the catalogs of Modbus functions the group
 * exposes in flexible mode, together with the data entries each function maps to. The constructor
 * records the devices of every group, and two key-view catalog lists serve as templates shared by
 * all groups. On the first request for a group's coil or register catalogs,
 * GetDeviceViewCatalogList copies the template and fills the copy. Control and status functions
 * are matched against the sub-devices' fixed-mode Modbus table, and other catalogs against each
 * sub-device's SDO feature list. Matched entries carry their source, address and sizes in bits and
 * bytes, and the filled lists are cached in the group object for later calls.
 */
using System.Collections.Generic;
using Advantech.Adam;
using Advantech.AmaxLib;
using Advantech.AmaxLib.Core;
using Advantech.AmaxLib.Protocol;
namespace Advantech.AmaxForm.ConfigPages
{
    public partial class FlexibleModeHelper
    {
        /// <summary>
        /// Register template, filled once in the constructor; each group's register device view is
        /// a copy of this list, so it must exist before any GetDeviceViewCatalogList call.
        /// </summary>
        private List<FmCatalog> m_keyViewRegCatalogList;
        /// <summary>
        /// Coil template, filled once in the constructor and copied into each group's coil device
        /// view.
        /// </summary>
        private List<FmCatalog> m_keyViewCoilCatalogList;
        private EcatSystem m_currEcat = null;
        /// <summary>
        /// One entry per GroupInfo returned by the EcatSystem, in that order, filled in the
        /// constructor.
        /// </summary>
        public List<FlexibleModeGroupInfo> m_flexibleModeGroupInfo = null;
        /// <summary>
        /// Addresses in the fixed-mode table start at 1; subtracting this and doubling turns a
        /// register address into a byte offset, as in the fixStartAddr calculation below.
        /// </summary>
        private const uint flexibleModeSubModuleStartAddress = 1;
        private const uint flexibleModeSubModuleSdoStartAddress = 4001;
        private const uint flexibleMode5070StartAddress = 4901;
        private const uint fixedMode5070StartAddress = 9901;

        /// <summary>
        /// The catalog templates are built first, so that they exist before any group is queried.
        /// Each group then gets the sub-devices whose ids fall in its
        /// FirstSubDeviceId..LastSubDeviceId range, added in id order; a range reaching past the
        /// device count is cut off at the last device. The PDO assignment string is read only from
        /// devices that support predefined PDOs or slots, and is left unset otherwise.
        /// </summary>
        public FlexibleModeHelper(EcatSystem currEcat)
        {
            this.m_currEcat = currEcat;
            this.InitKeyViewRegCatalogList();
            this.InitKeyViewCoilCatalogList();
            int subDeviceCount = m_currEcat.GetSubDeviceCount();
            this.m_flexibleModeGroupInfo = new List<FlexibleModeGroupInfo>();
            foreach (GroupInfo groupInfo in this.m_currEcat.GetGroupInfoList())
            {
                FlexibleModeGroupInfo group = new FlexibleModeGroupInfo();
                group.m_groupInfo = groupInfo;
                for (int i = 0; i < subDeviceCount; i++)
                {
                    if (i >= groupInfo.FirstSubDeviceId && i <= groupInfo.LastSubDeviceId)
                    {
                        FmDeviceInfo device = new FmDeviceInfo();
                        var info = m_currEcat.GetEcatSubDevice(i).GetDeviceInfo();
                        device.deviceName = info.ProductType;
                        device.productCode = info.ProductCode;
                        device.revisionNumber = info.Revision;
                        if (info.IsPreDefineSupported || info.IsSlotsSupported)
                        {
                            device.pdoAssign = m_currEcat.GetEcatSubDevice(i).Pdo.GetPdoAssignment();
                        }

                        group.AddDevice(device);
                    }
                }
                this.m_flexibleModeGroupInfo.Add(group);
            }
        }
        /// <summary>
        /// Builds the register template in a fixed catalog order, which is also the order
        /// RefreshGroupCatalogList walks and the order every device-view copy keeps.
        /// </summary>
        private void InitKeyViewRegCatalogList()
        {
            this.m_keyViewRegCatalogList = new List<FmCatalog>();
            FlexibleModbusTableHelper.RegAddDoControlCatalog(this.m_keyViewRegCatalogList);
            FlexibleModbusTableHelper.RegAddAoControlCatalog(this.m_keyViewRegCatalogList);
            FlexibleModbusTableHelper.RegAddCounterControlCatalog(this.m_keyViewRegCatalogList, FlexAlignment.SixteenBits);
            FlexibleModbusTableHelper.RegAddDiStatusCatalog(this.m_keyViewRegCatalogList);
            FlexibleModbusTableHelper.RegAddAoStatusCatalog(this.m_keyViewRegCatalogList, FlexAlignment.SixteenBits);
            FlexibleModbusTableHelper.RegAddAiStatusCatalog(this.m_keyViewRegCatalogList, FlexAlignment.SixteenBits);
            FlexibleModbusTableHelper.RegAddCounterStatusCatalog(this.m_keyViewRegCatalogList, FlexAlignment.SixteenBits);
            FlexibleModbusTableHelper.RegAddSystemStatusCatalog(this.m_keyViewRegCatalogList);
            FlexibleModbusTableHelper.RegAddDoConfigCatalog(this.m_keyViewRegCatalogList, FlexAlignment.SixteenBits);
            FlexibleModbusTableHelper.RegAddAoConfigCatalog(this.m_keyViewRegCatalogList, FlexAlignment.SixteenBits);
            FlexibleModbusTableHelper.RegAddAiConfigCatalog(this.m_keyViewRegCatalogList, FlexAlignment.SixteenBits);
            FlexibleModbusTableHelper.RegAddCounterConfigCatalog(this.m_keyViewRegCatalogList);
            FlexibleModbusTableHelper.RegAddModuleConfigCatalog(this.m_keyViewRegCatalogList, FlexAlignment.SixteenBits);
        }
        /// <summary>
        /// Builds the coil template from six catalog helpers, none of which takes an alignment
        /// argument; the coil device view of every group copies this order.
        /// </summary>
        private void InitKeyViewCoilCatalogList()
        {
            this.m_keyViewCoilCatalogList = new List<FmCatalog>();
            FlexibleModbusTableHelper.CoilAddDoControlCatalog(this.m_keyViewCoilCatalogList);
            FlexibleModbusTableHelper.CoilAddCounterControlCatalog(this.m_keyViewCoilCatalogList);
            FlexibleModbusTableHelper.CoilAddDiStatusCatalog(this.m_keyViewCoilCatalogList);
            FlexibleModbusTableHelper.CoilAddAoStatusCatalog(this.m_keyViewCoilCatalogList);
            FlexibleModbusTableHelper.CoilAddAiStatusCatalog(this.m_keyViewCoilCatalogList);
            FlexibleModbusTableHelper.CoilAddCounterStatusCatalog(this.m_keyViewCoilCatalogList);
        }
        /// <summary>
        /// Copies a template into a fresh list for one group: catalog name, type and selection, and
        /// for each function its name, type, bit map, selection and auxiliary keys. Entries, sizes
        /// and start addresses are not copied; RefreshGroupCatalogList adds them afterwards, so a
        /// copy is only complete once that has run.
        /// </summary>
        private void InitDeviceViewCatalogList(List<FmCatalog> keyViewCatalogList, out List<FmCatalog> deviceViewCatalogList)
        {
            deviceViewCatalogList = new List<FmCatalog>();
            foreach (FmCatalog tempKeyCatalog in keyViewCatalogList)
            {
                FmCatalog tempDeviceCatalog = new FmCatalog(tempKeyCatalog.catalogName, tempKeyCatalog.catalogType);
                tempDeviceCatalog.isSelected = tempKeyCatalog.isSelected;
                foreach (FmFunction tempKeyFunction in tempKeyCatalog.functionList)
                {
                    FmFunction tempDeviceFunction = new FmFunction(tempKeyFunction.functionName, tempKeyFunction.functionType, tempKeyFunction.functionBitMap);
                    tempDeviceFunction.isSelected = tempKeyFunction.isSelected;
                    tempDeviceFunction.auxiliaryKeyList.AddRange(tempKeyFunction.auxiliaryKeyList.ToArray());
                    tempDeviceCatalog.functionList.Add(tempDeviceFunction);
                }
                deviceViewCatalogList.Add(tempDeviceCatalog);
            }
        }
        /// <summary>
        /// Linear search by exact, case-sensitive name; returns true on the first match and false
        /// for an empty list.
        /// </summary>
        private bool IsCatalogExisted(string catalogName, List<FmCatalog> catalogList)
        {
            foreach (FmCatalog tempCatalog in catalogList)
            {
                if (tempCatalog.catalogName == catalogName)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Matches one template function against the fixed-mode Modbus tables of the group's
        /// sub-devices and, on a hit, adds an FmEntry to the group's device-view copy of that
        /// function. The template supplies the names; the copy, found by catalog and function name,
        /// receives the entries and the running byte totals. At most one entry is added per table,
        /// because each hit ends the scan of that table. Returns false at once if the copy cannot
        /// be found, and otherwise whether any table matched.
        /// </summary>
        private bool MatchKeyNameWithModuleModbusTable(FmCatalog catalog, FmFunction function, FlexibleModeGroupInfo groupInfo, List<SlaveModbusTable> modbusTable, ModbusCommandType modbusType)
        {
            bool isMatched = false;
            string pdoName;
            List<FmCatalog> deviceViewCatalogList;
            if (modbusType == ModbusCommandType.Coil)
            {
                deviceViewCatalogList = groupInfo.m_deviceViewCoilCatalogList;
            }
            else
            {
                deviceViewCatalogList = groupInfo.m_deviceViewRegCatalogList;
            }
            foreach (SlaveModbusTable table in modbusTable)
            {
                // Only tables for sub-devices in the group's id range count, and a SubDeviceId of
                // -1 is skipped even when it falls inside that range.
                if (table.SubDeviceId >= groupInfo.m_groupInfo.FirstSubDeviceId && table.SubDeviceId <= groupInfo.m_groupInfo.LastSubDeviceId)
                {
                    if (table.SubDeviceId != -1)
                    {
                        // The expected name is derived from the module at that sub-device, picked
                        // by the function's bit map, together with the catalog type and key name.
                        pdoName = FlexibleModbusTableHelper.GetPdoName(m_currEcat.GetModule(table.SubDeviceId, function.functionBitMap), catalog.catalogType, function.key.keyName);
                        foreach (ModbusInfo modbusInfo in table.ModbusInfoArray)
                        {
                            ModbusInfo tempModbusInfo = modbusInfo;
                            if (tempModbusInfo.name == pdoName)
                            {
                                // For aligned multi-key functions the name alone is not enough:
                                // the key's position in auxiliaryKeyList must equal the bit offset
                                // in the byte. If it does not, break leaves this table, so no
                                // later ModbusInfo of the same table is tried; a key missing from
                                // the list gives -1 and never matches.
                                if (function.functionType == FunctionType.SixteenBitAlignedKey || function.functionType == FunctionType.EightBitAlignedKey)
                                {
                                    int tempAuxiliaryKeyIndex = function.auxiliaryKeyList.IndexOf(function.key.keyName);
                                    if (tempModbusInfo.BitOffsetInByte != tempAuxiliaryKeyIndex)
                                    {
                                        break;
                                    }
                                }
                                FmCatalog matchedCatalog;
                                if (!FlexibleModbusTableHelper.GetCatalogByName(catalog.catalogName, ref deviceViewCatalogList, out matchedCatalog))
                                {
                                    return false;
                                }
                                FmFunction matchedFunction;
                                if (!FlexibleModbusTableHelper.GetFunctionByName(function.functionName, ref matchedCatalog.functionList, out matchedFunction))
                                {
                                    return false;
                                }
                                isMatched = true;
                                // The entry is named after the module and the key and records
                                // where the value sits in the fixed-mode data.
                                FmEntry flexKey = new FmEntry(table.ModuleNameWithID, function.key.keyName);
                                flexKey.subDeviceId = table.SubDeviceId;
                                flexKey.dataSourceType = AmaxHelper.DataSourceType.ModbusFixedModeTable;
                                // Input PDOs map to the fixed-mode input area, and every other I/O
                                // type maps to the output area.
                                flexKey.modbusFixedModeType = ((tempModbusInfo.IoType == Advantech.AmaxLib.Protocol.IoType.InputPDO) ? CodesysHelper.ModbusFixedModeType.Input : CodesysHelper.ModbusFixedModeType.Output);
                                // Byte offset of the value: register address minus 1, times 2
                                // bytes per register, plus 1 when the sub-address is 8 or more and
                                // so lies in the second byte. For example, address 3 with
                                // sub-address 9 gives (3 - 1) * 2 + 1 = 5.
                                flexKey.fixStartAddr = (tempModbusInfo.addrInfo.address - flexibleModeSubModuleStartAddress) * 2;
                                if (tempModbusInfo.addrInfo.subAddress >= 8)
                                {
                                    flexKey.fixStartAddr++;
                                }
                                flexKey.dataType = tempModbusInfo.dataType;
                                // paraInterval is passed by ref, so GetInstantInfo can set it
                                // along with the instance count.
                                flexKey.instantCount = FlexibleModbusTableHelper.GetInstantInfo(m_currEcat, table.SubDeviceId, catalog.catalogName, FlexibleModbusTableHelper.InstantInfoType.InstantDataSize, ref flexKey.paraInterval);
                                if (matchedFunction.functionType == FunctionType.SingleKey)
                                {
                                    // Lengths not given in bits are in 16-bit registers. For
                                    // example, length 2 gives 32 bits per key, and with
                                    // instantCount 4 totalDataSize is 4 * (32 / 8) = 16 bytes.
                                    if (tempModbusInfo.lengthInfo.unit != "bit")
                                    {
                                        flexKey.dataSizePerKey = (uint)tempModbusInfo.lengthInfo.length * 16;
                                        flexKey.instantDataSize = flexKey.dataSizePerKey;
                                        flexKey.totalDataSize = flexKey.instantCount * (flexKey.instantDataSize / 8);
                                    }
                                    else
                                    {
                                        // Bit lengths are packed across instances and rounded up
                                        // to whole bytes: 10 instances of 1 bit give 10 bits,
                                        // which is 1 byte plus 1 for the remainder, so 2 bytes.
                                        flexKey.dataSizePerKey = (uint)tempModbusInfo.lengthInfo.length;
                                        flexKey.instantDataSize = flexKey.dataSizePerKey;
                                        uint tempUint = (flexKey.instantCount * flexKey.instantDataSize) / 8;
                                        if ((flexKey.instantCount * flexKey.instantDataSize) % 8 != 0)
                                        {
                                            tempUint++;
                                        }
                                        flexKey.totalDataSize = tempUint;
                                    }
                                }
                                else
                                {
                                    if (tempModbusInfo.lengthInfo.unit != "bit")
                                    {
                                        // Every auxiliary key takes a full register span: length 1
                                        // with 3 auxiliary keys gives 16 * 3 = 48 bits per
                                        // instance, and with instantCount 2 the total is 2 * 6 =
                                        // 12 bytes.
                                        flexKey.dataSizePerKey = (uint)tempModbusInfo.lengthInfo.length * 16;
                                        flexKey.instantDataSize = flexKey.dataSizePerKey * (uint)matchedFunction.auxiliaryKeyList.Count;
                                        flexKey.totalDataSize = flexKey.instantCount * (flexKey.instantDataSize / 8);
                                    }
                                    else
                                    {
                                        flexKey.dataSizePerKey = (uint)tempModbusInfo.lengthInfo.length;
                                        if (matchedFunction.functionType == FunctionType.EightBitAlignedKey)
                                        {
                                            // For eight-bit aligned keys the keys are packed and
                                            // then rounded up to whole bytes: for example 8 keys
                                            // of 1 bit gives 1 byte, so instantDataSize is 8, and
                                            // 9 keys of 1 bit gives 2 bytes, so instantDataSize is
                                            // 16.
                                            uint tempInstantDataSize = ((flexKey.dataSizePerKey * (uint)matchedFunction.auxiliaryKeyList.Count) + 7) / 8;
                                            flexKey.instantDataSize = tempInstantDataSize * 8;
                                        }
                                        else
                                        {
                                            // Sixteen-bit alignment reserves 16 slots of the key
                                            // size per instance, whatever the number of auxiliary
                                            // keys: 1-bit keys give 16 bits, so instantCount 4
                                            // gives 8 bytes.
                                            flexKey.instantDataSize = flexKey.dataSizePerKey * 16;
                                        }
                                        // Both branches give a multiple of 8 bits per instance, so
                                        // this division loses nothing.
                                        flexKey.totalDataSize = (flexKey.instantDataSize * flexKey.instantCount) / 8;
                                    }
                                }
                                matchedFunction.entryList.Add(flexKey);
                                // 0xFFFFFFFF marks a start address not yet set, so the function
                                // and the catalog each take the start address of their first
                                // matched entry and keep it.
                                if (matchedFunction.starttAddress == 0xFFFFFFFF)
                                {
                                    matchedFunction.starttAddress = flexKey.flexStartAddr;
                                }
                                // Holding registers are two bytes wide, so an odd byte count is
                                // rounded up to the next even one before it is added, and 3 bytes
                                // count as 4. Coil totals are added unrounded.
                                uint tableSize = flexKey.totalDataSize;
                                if (modbusType == ModbusCommandType.HoldRegister)
                                {
                                    if (tableSize % 2 > 0)tableSize++;
                                }
                                matchedFunction.totalDataSize += tableSize;
                                matchedCatalog.totalDataSize += tableSize;
                                if (matchedCatalog.starttAddress == 0xFFFFFFFF)
                                {
                                    matchedCatalog.starttAddress = flexKey.flexStartAddr;
                                }
                                // Stops after the first matching name in this table; the outer
                                // loop goes on to the next table.
                                break;
                            }
                        }
                    }
                }
            }
            return isMatched;
        }
        /// <summary>
        /// Matches one template function against one SDO object-dictionary entry of a sub-device
        /// and, when the entry's name equals the expected name, adds an SDO entry to the group's
        /// device-view copy. The entry is cast to TypeSubItemEntry, so any other entry type throws
        /// InvalidCastException. Names containing "Reserve" are skipped before anything else.
        /// Unlike the Modbus-table path, this adds no byte totals or start addresses to the
        /// function or catalog.
        /// </summary>
        private void MatchKeyNameWithModuleEntry(FmCatalog catalog, FmFunction function, EcatOdEntry entry, int subDeviceId, ModbusCommandType modbusType, FlexibleModeGroupInfo groupInfo)
        {
            EcatSubDevice ecatSubDevice = m_currEcat.GetEcatSubDevice(subDeviceId);
            if (((TypeSubItemEntry)entry).Name.Contains("Reserve"))
                return;
            IAmaxModule module = m_currEcat.GetModule(subDeviceId, function.functionBitMap);
            string pdoName;
            string strMemberName = ((TypeSubItemEntry)entry).Name;
            List<FmCatalog> deviceViewCatalogList;
            if (modbusType == ModbusCommandType.Coil)
            {
                deviceViewCatalogList = groupInfo.m_deviceViewCoilCatalogList;
            }
            else
            {
                deviceViewCatalogList = groupInfo.m_deviceViewRegCatalogList;
            }
            pdoName = FlexibleModbusTableHelper.GetPdoName(module, catalog.catalogType, function.key.keyName);
            if (strMemberName == pdoName)
            {
                FmCatalog matchedCatalog = null;
                if (!FlexibleModbusTableHelper.GetCatalogByName(catalog.catalogName, ref deviceViewCatalogList, out matchedCatalog))
                {
                    return;
                }
                FmFunction matchedFunction = null;
                if (!FlexibleModbusTableHelper.GetFunctionByName(function.functionName, ref matchedCatalog.functionList, out matchedFunction))
                {
                    return;
                }
                FmEntry flexEntry = new FmEntry(ecatSubDevice.GetDeviceInfo().UniqueDeviceName, strMemberName);
                flexEntry.subDeviceId = subDeviceId;
                flexEntry.dataSourceType = AmaxHelper.DataSourceType.Sdo;
                // An Access value of true is taken as read-only, and false as read-write.
                flexEntry.sdoAccessMode = ((TypeSubItemEntry)entry).Access == true ? CodesysHelper.IoNodeAccessMode.ReadOnly : CodesysHelper.IoNodeAccessMode.ReadWrite;
                flexEntry.indexStart = entry.Index;
                flexEntry.indexSubStart = ((TypeSubItemEntry)entry).SubIndex;
                flexEntry.dataType = ((TypeSubItemEntry)entry).Type;
                // instantCount comes from the index-offset variant of GetInstantInfo; whatever
                // that call leaves in paraInterval is then replaced by 16.
                flexEntry.instantCount = FlexibleModbusTableHelper.GetInstantInfo(m_currEcat, subDeviceId, catalog.catalogName, FlexibleModbusTableHelper.InstantInfoType.InstantIndexOffset, ref flexEntry.paraInterval);
                flexEntry.paraInterval = 16;
                uint totalBytesOfCurrentFunction = 0;
                // A single key covers one sub-index, so its start and end are the same. Bits are
                // packed and rounded up: BitSize 16 with instantCount 3 gives 48 bits, or 6 bytes,
                // and BitSize 1 with 3 instances gives 1 byte.
                if (matchedFunction.functionType == FunctionType.SingleKey)
                {
                    flexEntry.indexEnd = flexEntry.indexStart;
                    flexEntry.indexSubEnd = flexEntry.indexSubStart;
                    flexEntry.dataSizePerKey = (uint)((TypeSubItemEntry)entry).BitSize;
                    flexEntry.instantDataSize = flexEntry.dataSizePerKey;
                    totalBytesOfCurrentFunction = flexEntry.instantDataSize * flexEntry.instantCount / 8;
                    if ((flexEntry.instantDataSize * flexEntry.instantCount) % 8 != 0)
                    {
                        totalBytesOfCurrentFunction += 1;
                    }
                    flexEntry.totalDataSize = totalBytesOfCurrentFunction;
                }
                else
                {
                    flexEntry.dataSizePerKey = (uint)((TypeSubItemEntry)entry).BitSize;
                    // Multi-key entries reserve 8 or 16 slots of BitSize per instance, depending
                    // on alignment; 1-bit keys with eight-bit alignment and instantCount 4 give 8
                    // * 4 / 8 = 4 bytes. These sizes are multiples of 8 bits, so the division
                    // below needs no rounding.
                    if (matchedFunction.functionType == FunctionType.EightBitAlignedKey)
                    {
                        flexEntry.instantDataSize = flexEntry.dataSizePerKey * 8;
                    }
                    else
                    {
                        flexEntry.instantDataSize = flexEntry.dataSizePerKey * 16;
                    }
                    totalBytesOfCurrentFunction = flexEntry.instantDataSize * flexEntry.instantCount / 8;
                    flexEntry.totalDataSize = totalBytesOfCurrentFunction;
                }
                matchedFunction.entryList.Add(flexEntry);
            }
        }
        /// <summary>
        /// Runs every entry of the feature list of each sub-device in the group's id range through
        /// MatchKeyNameWithModuleEntry. Negative ids in the range are skipped, and one sub-device
        /// can add several entries to the same function.
        /// </summary>
        private void MatchKeyNameWithFeatureMap(FmCatalog catalog, FmFunction function, FlexibleModeGroupInfo groupInfo, ModbusCommandType modbusType)
        {
            for (int subDeviceId = groupInfo.m_groupInfo.FirstSubDeviceId; subDeviceId <= groupInfo.m_groupInfo.LastSubDeviceId; subDeviceId++)
            {
                if (subDeviceId >= 0)
                {
                    List<EcatOdEntry> rxPdoList;
                    m_currEcat.GetEcatSubDevice(subDeviceId).Sdo.GetFeatureList(out rxPdoList);
                    foreach (EcatOdEntry rxPdo in rxPdoList)
                    {
                        MatchKeyNameWithModuleEntry(catalog, function, rxPdo, subDeviceId, modbusType, groupInfo);
                    }
                }
            }
        }
        /// <summary>
        /// Fills one group's device-view list of the given type by walking every function of every
        /// template catalog. Control and status catalogs are matched against the fixed-mode Modbus
        /// table, and all other catalog types against the SDO feature lists. The device-view list
        /// must already exist, since the match methods look the catalog up in it; the boolean from
        /// the Modbus-table match is not used.
        /// </summary>
        private void RefreshGroupCatalogList(List<SlaveModbusTable> modbusTable, FlexibleModeGroupInfo groupInfo, ModbusCommandType modbusType)
        {
            List<FmCatalog> keyViewCatalogList;
            if (modbusType == ModbusCommandType.Coil)
            {
                keyViewCatalogList = this.m_keyViewCoilCatalogList;
            }
            else
            {
                keyViewCatalogList = this.m_keyViewRegCatalogList;
            }
            foreach (FmCatalog keyCatalog in keyViewCatalogList)
            {
                foreach (FmFunction keyFunction in keyCatalog.functionList)
                {
                    if (keyCatalog.catalogType == CatalogType.catalogControl || keyCatalog.catalogType == CatalogType.catalogStatus)
                    {
                        MatchKeyNameWithModuleModbusTable(keyCatalog, keyFunction, groupInfo, modbusTable, modbusType);
                    }
                    else
                    {
                        this.MatchKeyNameWithFeatureMap(keyCatalog, keyFunction, groupInfo, modbusType);
                    }
                }
            }
        }
        /// <summary>
        /// Linear search that returns the first group with the id, or null when none has it.
        /// </summary>
        public FlexibleModeGroupInfo GetGroupInfoById(int GroupId)
        {
            FlexibleModeGroupInfo groupInfo = null;
            foreach (FlexibleModeGroupInfo tempGroupInfo in this.m_flexibleModeGroupInfo)
            {
                if (tempGroupInfo.m_groupInfo.GroupId == GroupId)
                {
                    groupInfo = tempGroupInfo;
                    break;
                }
            }
            return groupInfo;
        }

        public int GetGroupCount()
        {
            return this.m_flexibleModeGroupInfo.Count;
        }

        /// <summary>
        /// Returns one group's device-view catalogs, for coils or, with any other command type, for
        /// registers, and null when the group id is unknown. Each list is built and filled on its
        /// first request and then cached in the group, so later calls return the same list without
        /// matching again, although the Modbus table is still fetched on every call.
        /// </summary>
        public void GetDeviceViewCatalogList(int GroupId, ModbusCommandType modbusType, out List<FmCatalog> deviceViewCatalogList)
        {
            deviceViewCatalogList = null;
            FlexibleModeGroupInfo groupInfo = GetGroupInfoById(GroupId);
            if (groupInfo != null)
            {
                List<SlaveModbusTable> modbusTable;
                m_currEcat.GetModbusTable4x(out modbusTable);
                if (modbusType == ModbusCommandType.Coil)
                {
                    if (groupInfo.m_deviceViewCoilCatalogList == null)
                    {
                        // The copy is stored in the group before the refresh, because the match
                        // methods find it through groupInfo.
                        this.InitDeviceViewCatalogList(this.m_keyViewCoilCatalogList, out groupInfo.m_deviceViewCoilCatalogList);
                        this.RefreshGroupCatalogList(modbusTable, groupInfo, modbusType);
                    }
                    deviceViewCatalogList = groupInfo.m_deviceViewCoilCatalogList;
                }
                else
                {
                    if (groupInfo.m_deviceViewRegCatalogList == null)
                    {
                        this.InitDeviceViewCatalogList(this.m_keyViewRegCatalogList, out groupInfo.m_deviceViewRegCatalogList);
                        this.RefreshGroupCatalogList(modbusTable, groupInfo, modbusType);
                    }
                    deviceViewCatalogList = groupInfo.m_deviceViewRegCatalogList;
                }
            }
        }
        /// <summary>
        /// Makes sure both lists of the group exist, building them if needed, and passes them to
        /// UpdateStartAddress, coils first; for an unknown group id both lists are passed as null.
        /// </summary>
        internal void RefreshStartAddress(int groupId)
        {
            List<FmCatalog> coilCatalogList = null;
            List<FmCatalog> regCatalogList = null;
            GetDeviceViewCatalogList(groupId, ModbusCommandType.Coil, out coilCatalogList);
            GetDeviceViewCatalogList(groupId, ModbusCommandType.HoldRegister, out regCatalogList);
            UpdateStartAddress(coilCatalogList, ModbusCommandType.Coil);
            UpdateStartAddress(regCatalogList, ModbusCommandType.HoldRegister);
        }
    }
}
