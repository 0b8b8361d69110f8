/*
 * Builds a list of EthernetIpTable records for one direction that places every PDO entry at an
 * absolute bit position in a single concatenated image. A single startAddress is passed by ref
 * through every builder. The local I/O table comes first at bit 0, then each sub device in index
 * order through BuildEdsInfo, GenerateEipInfo and GenerateEipInfoHelper. Each module advances the
 * address by its PDO size in bits. The finished list is cached per direction on the instance.
 */
using Advantech.AmaxLib.Core;
using Advantech.AmaxLib.Modules;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;


namespace Advantech.AmaxLib.Protocol
{
    public class EthernetIpTableGenerator
    {
        /// <summary>
        /// Per-direction caches, where null means the table is not yet built. Once set they are
        /// never cleared, so the instance keeps returning the system as it was at the first call
        /// for each direction.
        /// </summary>
        List<EthernetIpTable> m_eipInputTable = null;
        List<EthernetIpTable> m_eipOutputTable = null;

        public EthernetIpTableGenerator()
        {

        }

        /// <summary>
        /// Returns the cached table when one exists. Any dataSourceType other than PdoInput selects
        /// the output cache. Callers receive the cached list object itself, so edits to it persist
        /// into later calls.
        /// </summary>
        public void GenerateEipAddressTable(EcatSystem EcatSystem, out List<EthernetIpTable> eipTable, AmaxHelper.DataSourceType dataSourceType)
        {
            if (dataSourceType == AmaxHelper.DataSourceType.PdoInput)
                eipTable = m_eipInputTable;
            else
                eipTable = m_eipOutputTable;

            if (eipTable != null)
                return;

            eipTable = new List<EthernetIpTable>();
            // The bit address of the next module. It starts at 0 and each builder advances it
            // through ref, so the call order fixes every bitStart.
            uint startAddress = 0;

            // The local I/O table is added before any sub device, so it takes the lowest
            // addresses.
            GenerateEipTableForAmax5072(EcatSystem.GroupIdOfLeadCoupler, eipTable, ref startAddress, dataSourceType);

            int subDeviceCount = EcatSystem.GetSubDeviceCount();

            for (int i = 0; i < subDeviceCount; i++)
            {
                DeviceInfo deviceInfo = new DeviceInfo();
                EcatSystem.GetDeviceInfo(i, ref deviceInfo);

                EthernetIpTable eipInfo = new EthernetIpTable();
                // Modules for which BuildEdsInfo returns false are left out of the list. Whether
                // their size was still added to startAddress depends on GenerateEipInfo.
                if (BuildEdsInfo(EcatSystem, i, dataSourceType, deviceInfo.UniqueDeviceName, ref startAddress, ref eipInfo) == true)
                {
                    eipTable.Add(eipInfo);
                }
            }

            if (dataSourceType == AmaxHelper.DataSourceType.PdoInput)
                m_eipInputTable = eipTable;
            else
                m_eipOutputTable = eipTable;
        }


        /// <summary>
        /// Fills eipTable for one sub device and reports whether it should be listed. totalBitSize
        /// is the PDO byte size times 8, e.g. a GetPdoInSize() of 6 gives 48. It stays 0 for a
        /// direction that is neither PdoInput nor PdoOutput.
        /// </summary>
        private bool BuildEdsInfo(EcatSystem EcatSystem, int subDeviceId, AmaxHelper.DataSourceType dataSourceType, string uniqueDeviceName, ref uint startAddress, ref EthernetIpTable eipTable)
        {
            Advantech.AmaxLib.Modules.GeneralModule aModule;
            List<EipInfo> eipInfos = new List<EipInfo>();


            EcatSystem.GetGeneralModule(subDeviceId, out aModule);
            EcatSystem.GetSubDeviceList();

            FunctionBitMap functionBitmap = EcatSystem.GetFunctionBitMap(subDeviceId);

            uint totalBitSize = 0;
            if (dataSourceType == AmaxHelper.DataSourceType.PdoInput)
                totalBitSize = (uint)aModule.GetPdoInSize() * 8;
            else if (dataSourceType == AmaxHelper.DataSourceType.PdoOutput)
                totalBitSize = (uint)aModule.GetPdoOutSize() * 8;

            // This is exact equality, so only a bitmap of General alone takes this path; General
            // combined with another flag goes on to entry generation. Such a module is listed with
            // an empty EipInfoArray but still reserves totalBitSize bits.
            if (functionBitmap == FunctionBitMap.General)
            {
                startAddress = AppendEipOffset(startAddress, totalBitSize);

                eipTable.TotalBitSize = totalBitSize;
                eipTable.SubDeviceId = subDeviceId;
                eipTable.ModuleNameWithID = uniqueDeviceName;
                eipTable.EipInfoArray = new EipInfo[eipInfos.Count];
                return true;
            }

            startAddress = GenerateEipInfo(aModule, dataSourceType, startAddress, ref eipInfos);
            // If every entry in the map was skipped, the address has already advanced but the
            // module is not listed, leaving a gap.
            if (eipInfos.Count > 0)
            {
                eipTable.TotalBitSize = totalBitSize;
                eipTable.SubDeviceId = subDeviceId;
                eipTable.ModuleNameWithID = uniqueDeviceName;
                eipTable.EipInfoArray = new EipInfo[eipInfos.Count];
                for (int i = 0; i < eipInfos.Count; i++)
                    eipTable.EipInfoArray[i] = eipInfos[i];
                return true;
            }
            return false;

        }


        /// <summary>
        /// Appends the module's entries for one direction and returns the next free bit address. It
        /// advances only when the map has entries: a start of 32 with GetPdoInSize() of 6 returns
        /// 80, while an empty map returns 32 unchanged.
        /// </summary>
        static private uint GenerateEipInfo(Advantech.AmaxLib.Modules.GeneralModule module, AmaxHelper.DataSourceType dataSourceType, uint startAddress, ref List<EipInfo> eipInfos)
        {
            uint inSize = (uint)module.GetPdoInSize();
            uint outSize = (uint)module.GetPdoOutSize();

            List<EcatOdEntry> rxPdoInfos = new List<EcatOdEntry>();
            if (dataSourceType == AmaxHelper.DataSourceType.PdoInput)
            {
                module.GetInPdoMap(out rxPdoInfos);

                if (rxPdoInfos.Count != 0)
                {
                    // Input AO channels are read-backs and get the _ReadBack suffix; output ones
                    // get _Raw.
                    GenerateEipInfoHelper(ref rxPdoInfos, startAddress, ref eipInfos, true);
                    startAddress += (inSize * 8);
                }
            }

            else
            {
                module.GetOutPdoMap(out rxPdoInfos);

                if (rxPdoInfos.Count != 0)
                {
                    GenerateEipInfoHelper(ref rxPdoInfos, startAddress, ref eipInfos, false);
                    startAddress += (outSize * 8);
                }
            }

            return startAddress;
        }


        static private uint AppendEipOffset(uint startBitAddress, uint bitLength)
        {
            return startBitAddress + (bitLength);
        }

        /// <summary>
        /// Builds the local I/O table from a fixed entry list. It advances startAddress by the
        /// Marshal.SizeOf bytes of the local input or output struct times 8, not by the entries'
        /// own extents.
        /// </summary>
        private void GenerateEipTableForAmax5072(int groupIdOfLeadCoupler, List<EthernetIpTable> modbusTable, ref uint startAddress, AmaxHelper.DataSourceType dataSourceType)
        {

            List<EcatOdEntry> pdoInfos;
            Amax5072HelperFunc.GenerateAmax5072LocalIOPdoList(dataSourceType, out pdoInfos);

            List<EipInfo> eipInfos = new List<EipInfo>();

            GenerateEipInfoHelper(ref pdoInfos, startAddress, ref eipInfos, true);

            uint totalBitSize = 0;
            if (dataSourceType == AmaxHelper.DataSourceType.PdoInput)
                totalBitSize = (uint)Marshal.SizeOf(typeof(Amax5072HelperFunc.Amax5072LocalInput)) * 8;
            else
                totalBitSize = (uint)Marshal.SizeOf(typeof(Amax5072HelperFunc.Amax5072LocalOutput)) * 8;

            startAddress += totalBitSize;
            EthernetIpTable modbusInfo = new EthernetIpTable();
            // -1 cannot collide with the sub device indices 0 to count-1 that the main loop uses.
            modbusInfo.SubDeviceId = -1;
            // For group id 2 the name ends in "(G2)".
            modbusInfo.ModuleNameWithID = $"{EcatSystem.ProductNameOfAmax5070}(G{groupIdOfLeadCoupler})";
            modbusInfo.TotalBitSize = totalBitSize;
            modbusInfo.EipInfoArray = new EipInfo[eipInfos.Count];
            for (int i = 0; i < eipInfos.Count; i++)
                modbusInfo.EipInfoArray[i] = eipInfos[i];

            modbusTable.Add(modbusInfo);
        }
        /// <summary>
        /// Converts PDO entries to EipInfo, offsetting each BitOffs by startAddress; e.g. a start
        /// of 32 and a BitOffs of 16 give a bitStart of 48. Names containing "Reserve" (an ordinal,
        /// case-sensitive match) are dropped without shifting the positions of the other entries.
        /// </summary>
        static private void GenerateEipInfoHelper(ref List<EcatOdEntry> PdoInfos, uint startAddress, ref List<EipInfo> eipInfos, bool isInput)
        {

            for (int i = 0; i < PdoInfos.Count; i++)
            {
                if (PdoInfos[i].Name.Contains("Reserve") == true)
                    continue;

                EipInfo eipInfo;
                eipInfo.name = PdoInfos[i].Name;


                if (isInput == true)
                {
                    // Only three-character names containing "AO" get the suffix, so "AO3" becomes
                    // "AO3_ReadBack" while "AO12" keeps its name.
                    if ((PdoInfos[i].Name.Contains("AO") == true) && (PdoInfos[i].Name.Length == 3))
                        eipInfo.name = PdoInfos[i].Name + "_ReadBack";
                }
                else
                {
                    if ((PdoInfos[i].Name.Contains("AO") == true) && (PdoInfos[i].Name.Length == 3))
                        eipInfo.name = PdoInfos[i].Name + "_Raw";
                }
                eipInfo.bitStart = startAddress + (uint)PdoInfos[i].BitOffs;
                eipInfo.bitLength = (uint)PdoInfos[i].BitSize;
                eipInfo.dataType = PdoInfos[i].Type;
                eipInfos.Add(eipInfo);
            }
        }


    }

}
