using Advantech.AmaxLib.Core;
using Advantech.AmaxLib.Modules;
using System.Linq;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using static Advantech.AmaxLib.Modules.ModuleInfoCollecter;

namespace Advantech.AmaxLib.Protocol
{
    public struct ModbusAddrInfo
    {
        public string command;
        public uint address; // modbus standard offset address
        public int subAddress;
        public ModbusAddrInfo(string cmd , uint modAddr)
        {
            command = cmd;
            address = modAddr;
            subAddress = -1;
        }
        public override string ToString()
        {
            string info = command + address.ToString("D4");
            if (subAddress != -1)
                info += "." + subAddress.ToString();
            return info;
        }
    }
    public struct ModbusLengthInfo
    {
        public int length;
        public string unit;
        public override string ToString()
        {
            return length.ToString() + " " + unit;
        }
    }

    public class ModbusTableGenerator
    {
        private List<SlaveModbusTable> m_modbusTable4x = null;
        private List<SlaveModbusTable> m_modbusTable0x = null;
        private List<SlaveModbusTable> m_modbusTableDoPulse4x = null;
        private List<SlaveModbusTable> m_modbusTableDiCounter4x = null;

        private const uint fixedModeSubModuleStartAddress = 5001; //Address 5001 ~ 6999 for mode and sub-module modbus.
        private const uint fixedModeSubModuleDiCounterStartAddress = 7001; //For DI counter mode and sub-module, from address 7001 ~ 7999.
        private const uint fixedModeSubModuleDoPulseStartAddress = 8001; //For DO Pulse mode and sub-module, from address 8001 ~ 8999.
        private const uint fixedMode5070StartAddress = 9901; //Address 9901 onward for 5070 Mode and over/under voltage etc. Warning. Maximum Holding Register address is 9999.

        private const string modbusCommand4x = "4x";
        private const string modbusCommand0x = "0x";

        /// <summary>
        /// Instantiate a new object of ModbusTableGenerator.
        /// </summary>
        public ModbusTableGenerator()
        {
        }

        /// <summary>
        /// Clear the content of module Modbus address table that had been generated before.
        /// </summary>
        public void ClearModbusAddressTables()
        {
            m_modbusTable4x = null;
            m_modbusTable0x = null;
            m_modbusTableDoPulse4x = null;
            m_modbusTableDiCounter4x = null;
        }

        /// <summary>
        /// Get module Modbus address by using module name string.
        /// </summary>
        /// <param name="slaveModbusTable">The slave Modbus table that the output module Modbus address belong to.</param>
        /// <param name="modbusName">The module name to be search.</param>
        /// <returns>The module Modbus address formatted with modbus command and address. i.e. "4x2005" </returns>
        public static String GetModbusAddress(ref SlaveModbusTable slaveModbusTable, String modbusName)
        {
            string modbusAddress = null;
            if ( slaveModbusTable.ModbusInfoArray == null )
                return modbusAddress;
            for (int infoIndex = 0, maxInfoCount = slaveModbusTable.ModbusInfoArray.Length; infoIndex < maxInfoCount; infoIndex++)
            {
                if (slaveModbusTable.ModbusInfoArray[infoIndex].name == modbusName)
                {
                    modbusAddress = slaveModbusTable.ModbusInfoArray[infoIndex].addrInfo.ToString();
                    break;
                }
            }
            return modbusAddress;
        }

        #region 底層工具
        /// <summary>
        /// Calculate modbus address offset for input output 4x type data
        /// Ex. DI 0~9, then read 0 get DI0~DI9 and read 1 get DI8~DI15
        ///      DO 0~7, then write 0 for DO0~DO7 and write 1 for DO8~DO15
        /// </summary>
        /// <param name="startAddress"></param>
        /// <param name="offsetByteSize"></param>
        /// <returns></returns>
        private static uint AppendModbusOffset(uint startAddress, uint offsetByteSize)
        {
            // Converts a byte size to a register count, then adds one more register when the
            // byte size is odd, so a partly used register is still reserved. Example: 6 bytes
            // gives 3 registers. A 3-byte size gives 1 register by integer division, which becomes 2.
            uint value = offsetByteSize / 2;
            if (offsetByteSize % 2 > 0)
                value += 1;
            uint result = startAddress + value;
            return result;
        }

        /// <summary>
        /// Calculate modbus address offset for input output 0x type data
        /// Ex. Reg0.0 is 0, then read 0 get Reg0.0 is 1 and read 1 get Reg0.1
        /// </summary>
        /// <param name="startAddress"></param>
        /// <param name="offsetByteSize">Attention: using byte size not bit size</param>
        /// <returns></returns>
        private static uint AppendModbusOffset0x(uint startAddress, uint offsetByteSize)
        {
            // Rounds an odd byte count up to even before converting to coils at 8 per byte.
            // Example: 3 bytes becomes 4, which advances by 32 coils. This keeps the next module
            // starting on a 16-coil word boundary.
            uint value = offsetByteSize;
            if (offsetByteSize % 2 > 0)
                value += 1;
            // This is byte count times 8. It gives the same total as the coil branch of
            // GenerateModbusInfo for the same byte size, so skipped and mapped modules advance the
            // address alike.
            uint result = startAddress + value * 8;
            return result;
        }

        private static uint GenerateModbusInfo(GeneralModule module, ModbusCommandType modbusCmdType, uint startAddress, bool isPdoOutEnabled, ref List<ModbusInfo> modbusInfos)
        {
            if (modbusCmdType == ModbusCommandType.Coil)
            {
                /* Input data */
                List<EcatOdEntry> inputPdoMap;
                module.GetInPdoMap(out inputPdoMap);
                if (inputPdoMap.Count != 0)
                {
                    uint pdoSize = GetPdoSizeFromESI(inputPdoMap); // Get pdo size by using Esi xml file.
                    GenerateModbusInfo0x(ref inputPdoMap, startAddress, ref modbusInfos, IoType.InputPDO);
                    // Coil addresses are one per bit. An odd byte size gets 8 more coils so the
                    // next block starts on a 16-bit boundary. Example: 3 bytes gives 24 coils plus
                    // 8, which is 32.
                    startAddress += pdoSize * 8;
                    if (pdoSize % 2 != 0)
                        startAddress += 8;
                }
                /* Output data */
                List<EcatOdEntry> outputPdoMap;
                module.GetOutPdoMap(out outputPdoMap);
                // Output entries are mapped and their space is reserved only while output PDO is
                // enabled. When it is disabled, the next module starts straight after the inputs.
                if (outputPdoMap.Count != 0 && isPdoOutEnabled)
                {
                    uint pdoSize = GetPdoSizeFromESI(outputPdoMap); // Get pdo size by using Esi xml file.
                    GenerateModbusInfo0x(ref outputPdoMap, startAddress, ref modbusInfos, IoType.OutputPDO);
                    startAddress += pdoSize * 8;
                    if (pdoSize % 2 != 0)
                        startAddress += 8;
                }
            }
            else
            {
                /* Input data */
                List<EcatOdEntry> inputPdoMap;
                module.GetInPdoMap(out inputPdoMap);
                if (inputPdoMap.Count != 0)
                {
                    uint pdoSize = GetPdoSizeFromESI(inputPdoMap); // Get pdo size by using Esi xml file.
                    GenerateModbusInfo4x(ref inputPdoMap, startAddress, ref modbusInfos, IoType.InputPDO);
                    // Registers are 16 bits, so an odd byte size is rounded up by one register.
                    // Example: 5 bytes gives 2 registers plus 1, which is 3. This matches
                    // AppendModbusOffset: for 6 bytes both give 3 registers.
                    startAddress += pdoSize / 2;
                    if (pdoSize % 2 != 0)
                        startAddress += 1;
                }
                /* Output data */
                List<EcatOdEntry> outputPdoMap;
                module.GetOutPdoMap(out outputPdoMap);
                if ( outputPdoMap.Count != 0 && isPdoOutEnabled) //Modbus table不應認定PDO out全數disable
                {
                    uint pdoSize = GetPdoSizeFromESI(outputPdoMap); // Get pdo size by using Esi xml file.
                    GenerateModbusInfo4x(ref outputPdoMap, startAddress, ref modbusInfos, IoType.OutputPDO);
                    startAddress += pdoSize / 2;
                    if (pdoSize % 2 != 0)
                        startAddress += 1;
                }
            }
            return startAddress;
        }

        private static uint GetPdoSizeFromESI( List<EcatOdEntry> tempPdoList )
        {
            if( tempPdoList.Count == 0 )
                return 0;
            // The size is taken from the offset plus the size of the last entry, so it relies on
            // the list being ordered by bit offset. A trailing gap or padding entry is counted,
            // but any entry placed after it is not.
            int lastPdoOffset = tempPdoList[tempPdoList.Count - 1].BitOffs;
            int lastPdoSize = tempPdoList[tempPdoList.Count - 1].BitSize;
            uint pdoTotalBitSize = (uint)(lastPdoOffset + lastPdoSize);
            if ( pdoTotalBitSize % 8 != 0 )
                pdoTotalBitSize += (8 - pdoTotalBitSize % 8); //pdo size align to byte if not.
            uint pdoByteSize = pdoTotalBitSize / 8;
            return pdoByteSize;
        }

        private static void GenerateModbusInfo4x(ref List<EcatOdEntry> PdoInfos, uint startAddress, ref List<ModbusInfo> modbusInfos, IoType ioType)
        {
            uint address4x = 0;
            string command = modbusCommand4x;
            for (int index = 0; index < PdoInfos.Count; index++)
            {
                // Any name containing "Reserve" is left out of the table but still takes up its
                // bit space, because addresses come from BitOffs. This also drops the "Reserved"
                // entry of the 5070 table.
                if (PdoInfos[index].Name.Contains("Reserve") == true)
                    continue; //remove Reserve name from modbus info.
                ModbusInfo info = new ModbusInfo();
                info.name = PdoInfos[index].Name;
                info.BitOffsetInByte = PdoInfos[index].BitOffs % 8; //2020-1218 record byte start bit offset for app setting on image and write into BIOS
                if (ioType == IoType.InputPDO)
                {
                    // Only an entry named exactly "AO" plus one more character is renamed. Input
                    // and output copies get different suffixes so the two names stay unique within
                    // the table.
                    if (PdoInfos[index].Name.Contains("AO") && PdoInfos[index].Name.Length == (2 + 1)) //2 for "AO" + 1 for "\0"
                        info.name = PdoInfos[index].Name + "_ReadBack"; // For read back from slave for CODESYS support HMI/Host to see the Analog output values.
                }
                else if ( ioType == IoType.OutputPDO) //2020-0601 For original Analog output name complite.
                {
                    if ( PdoInfos[index].Name.Contains("AO") && PdoInfos[index].Name.Length == (2+1)) //2 for "AO" + 1 for "\0"
                        info.name = PdoInfos[index].Name + "_Raw"; // Avoid unique name error with _ReadBack for AO.
                }
                // Register offset is the entry's bit offset divided by 16. Entries that share one
                // 16-bit word get the same address and are told apart by subAddress. Example: bit
                // offset 35 gives startAddress + 2.
                address4x = startAddress + (uint)(PdoInfos[index].BitOffs / 16); //for 16 bit offset = 4x1, 32-48 bit offset = 3x3,  and so forth
                info.addrInfo = new ModbusAddrInfo(command, address4x); //ex: 4x1
                info.lengthInfo = new ModbusLengthInfo();
                if (PdoInfos[index].BitSize < 16)
                {
                    // Entries shorter than 16 bits keep their bit position inside the register.
                    // Example: bit offset 35 is .3.
                    info.addrInfo.subAddress = (int)(PdoInfos[index].BitOffs % 16); //for 1 bit offset = 4x1.0  same as above for 2 bit able be 4x1.1, etc.
                    info.lengthInfo.length = PdoInfos[index].BitSize;
                    info.lengthInfo.unit = "bit";
                }
                else
                {
                    // Integer division, so a size of 16 or more that is not a whole number of
                    // words is truncated. Example: 24 bits reports 1 word.
                    info.lengthInfo.length = (int)(PdoInfos[index].BitSize / 16);
                    info.lengthInfo.unit = "word";
                }
                info.dataType = PdoInfos[index].Type;
                info.IoType = ioType;
                info.Access = DetermineAccessMode(command, ioType, PdoInfos[index].Access); //Get r/w/r-only.
                modbusInfos.Add(info);
            }
        }
        private static CodesysHelper.IoNodeAccessMode DetermineAccessMode(string modbusCommand, IoType ioType, bool pdoAccessFlag)
        {
            CodesysHelper.IoNodeAccessMode accessMode = CodesysHelper.IoNodeAccessMode.ReadOnly;
            // Input PDO is always read-only. Output PDO is writable only as coils, so a 4x output
            // register reads back its value instead.
            if (ioType == IoType.InputPDO)
                accessMode = CodesysHelper.IoNodeAccessMode.ReadOnly; //to read slave input PDO.
            else if (ioType == IoType.OutputPDO)
            {
                if (modbusCommand == modbusCommand0x)
                    accessMode = CodesysHelper.IoNodeAccessMode.WriteOnly; //to write slave output PDO.
                else
                    accessMode = CodesysHelper.IoNodeAccessMode.ReadOnly; //2020-0622 Add AO read back for slave side update.
            }
            else if (ioType == IoType.LocalInternal)
            {
                // The Access flag matters only for LocalInternal entries. The pulse and counter
                // entries set it true to become read/write, and the 5070 status entries set it
                // false.
                if (pdoAccessFlag == true)
                    accessMode = CodesysHelper.IoNodeAccessMode.ReadWrite; //to mode and module special setting for sub-module like DO and DI.
                else
                    accessMode = CodesysHelper.IoNodeAccessMode.ReadOnly; //Read only for specific module like AMAX-5070 to read over voltage status etc.
            }
            return accessMode;
        }

        private static void GenerateModbusInfo0x(ref List<EcatOdEntry> PdoInfos, uint startAddress, ref List<ModbusInfo> modbusInfos, IoType ioType)
        {
            uint address0x = 0;
            string command = modbusCommand0x;
            for (int index = 0; index < PdoInfos.Count; index++)
            {
                if (PdoInfos[index].Name.Contains("Reserve") == true)
                    continue; //remove Reserve name from modbus info.
                ModbusInfo info = new ModbusInfo();
                info.name = PdoInfos[index].Name;
                info.BitOffsetInByte = PdoInfos[index].BitOffs % 8; // 2020-1218 Save the offset for each bit inside one byte.
                // Only entries shorter than 16 bits become coils. Word-sized and larger entries
                // are left out of the coil table, but their bits still count toward the block
                // size.
                if (PdoInfos[index].BitSize < 16)
                {
                    // Each coil maps to one PDO bit, so the address is the start plus the raw bit
                    // offset.
                    address0x = startAddress + (uint)(PdoInfos[index].BitOffs); //address0x position shift needed//for 16 bit offset = 0x1, 32-48 bit offset = 3x3,  and so forth
                    info.addrInfo = new ModbusAddrInfo(command, address0x); //ex: 0x1
                    info.lengthInfo = new ModbusLengthInfo();
                    info.lengthInfo.length = PdoInfos[index].BitSize;
                    info.lengthInfo.unit = "bit";
                    info.dataType = PdoInfos[index].Type;
                    info.IoType = ioType;
                    info.Access = DetermineAccessMode(command, ioType, PdoInfos[index].Access); //Get r/w/r-only.
                    modbusInfos.Add(info);
                }

            }
        }
        #region Modbus info for 5070 mode
        public static String GetGroupIdFromModuleNameWithId( String modbusModuleName )
        {
            string groupIdString = "";
            // Matches the group tag "(G<digits>)" in names built like the 5070 table name, and
            // returns the digits without the "G". Returns an empty string when there is no tag.
            // The 2-second timeout makes a slow match throw RegexMatchTimeoutException.
            System.Text.RegularExpressions.Regex rg = new System.Text.RegularExpressions.Regex(@"\((G\d+)\)", System.Text.RegularExpressions.RegexOptions.None, TimeSpan.FromSeconds(2));
            System.Text.RegularExpressions.Match matchObj = rg.Match(modbusModuleName);
            if ( matchObj.Success )
            {
                // Group 1 is "G" plus digits, so Substring(1) leaves only the number.
                groupIdString = matchObj.Groups[1].Value.Substring(1); //remove G character.
            }            
            return groupIdString;
        }
        /// <summary>
        /// Add specified Modbus information to GroupInfoList if the slave is AMAX-5070.
        /// AMAX-5070 in different group need to generate its Modbus information because of they have different lead and group id.
        /// </summary>
        /// <param name="groupIdOfLeadCoupler"></param>
        /// <param name="modbusTable"></param>
        private void GenerateModbusAddressTableForAmax5070(int groupIdOfLeadCoupler, List<SlaveModbusTable> modbusTable)
        {
            List<EcatOdEntry> PdoList = new List<EcatOdEntry>();
            CouplerData couplerData = new CouplerData();

            int BitOffset = 0;
            // Each field's width comes from the marshalled size of the matching CouplerData
            // member, so the register layout follows that struct. Fields are packed back to back
            // in this order, and changing the order moves every address after it.
            int BitSize = 8 * Marshal.SizeOf(couplerData.Over_Voltage_1);
            PdoList.Add(new EcatOdEntry() { Name = "Over_Voltage_1", BitOffs = BitOffset, BitSize = BitSize, Type = "UINT", Access = false });
            BitOffset += BitSize;
            BitSize = 8 * Marshal.SizeOf(couplerData.Under_Voltage_1);
            PdoList.Add(new EcatOdEntry() { Name = "Under_Voltage_1", BitOffs = BitOffset, BitSize = BitSize, Type = "UINT", Access = false });
            BitOffset += BitSize;
            BitSize = 8 * Marshal.SizeOf(couplerData.Over_Voltage_2);
            PdoList.Add(new EcatOdEntry() { Name = "Over_Voltage_2", BitOffs = BitOffset, BitSize = BitSize, Type = "UINT", Access = false });
            BitOffset += BitSize;
            BitSize = 8 * Marshal.SizeOf(couplerData.Under_Voltage_2);
            PdoList.Add(new EcatOdEntry() { Name = "Under_Voltage_2", BitOffs = BitOffset, BitSize = BitSize, Type = "UINT", Access = false });
            BitOffset += BitSize;
            BitSize = 8 * Marshal.SizeOf(couplerData.Over_Current);
            PdoList.Add(new EcatOdEntry() { Name = "Over_Current", BitOffs = BitOffset, BitSize = BitSize, Type = "UINT", Access = false });
            BitOffset += BitSize;
            BitSize = 8 * Marshal.SizeOf(couplerData.Voltage_1);
            PdoList.Add(new EcatOdEntry() { Name = "Voltage_1", BitOffs = BitOffset, BitSize = BitSize, Type = "UINT", Access = false });
            BitOffset += BitSize;
            BitSize = 8 * Marshal.SizeOf(couplerData.Voltage_2);
            PdoList.Add(new EcatOdEntry() { Name = "Voltage_2", BitOffs = BitOffset, BitSize = BitSize, Type = "UINT", Access = false });
            BitOffset += BitSize;
            BitSize = 8 * Marshal.SizeOf(couplerData.Current);
            PdoList.Add(new EcatOdEntry() { Name = "Current", BitOffs = BitOffset, BitSize = BitSize, Type = "UINT", Access = false });
            BitOffset += BitSize;
            BitSize = 8 * Marshal.SizeOf(couplerData.ID_Switch);
            PdoList.Add(new EcatOdEntry() { Name = "ID_Switch", BitOffs = BitOffset, BitSize = BitSize, Type = "UINT", Access = false });
            BitOffset += BitSize;
            BitSize = 8 * Marshal.SizeOf(couplerData.Reserved);
            PdoList.Add(new EcatOdEntry() { Name = "Reserved", BitOffs = BitOffset, BitSize = BitSize, Type = "UINT", Access = false });
            BitOffset += BitSize;
            BitSize = 8 * Marshal.SizeOf(couplerData.Current_Slave_Count);
            PdoList.Add(new EcatOdEntry() { Name = "Current_SubDevice_Count", BitOffs = BitOffset, BitSize = BitSize, Type = "UINT", Access = false });
            BitOffset += BitSize;
            BitSize = 8 * Marshal.SizeOf(couplerData.Cable_Redundancy_Status);
            PdoList.Add(new EcatOdEntry() { Name = "Cable_Redundancy_Status", BitOffs = BitOffset, BitSize = BitSize, Type = "UINT", Access = false });
            BitOffset += BitSize;
            BitSize = 8 * Marshal.SizeOf(couplerData.Cable_Redundancy_Linking);
            PdoList.Add(new EcatOdEntry() { Name = "Cable_Redundancy_Linking", BitOffs = BitOffset, BitSize = BitSize, Type = "UINT", Access = false });
            BitOffset += BitSize;

            List<ModbusInfo> modbusInfos = new List<ModbusInfo>();
            // The status registers start at 9901 and run one register per 16 bits of the entries
            // above. They must stay within the holding register limit of 9999 noted at the
            // constant.
            uint startAddress = fixedMode5070StartAddress; //Reserve for fixed address 5070 mode.
            GenerateModbusInfo4x(ref PdoList, startAddress, ref modbusInfos, IoType.LocalInternal);
            /* Write into modbus table*/
            SlaveModbusTable modbusTable4xSlaveInfo = new SlaveModbusTable();
            // A SubDeviceId of -1 marks this table as the coupler's status block rather than a
            // sub-device.
            modbusTable4xSlaveInfo.SubDeviceId = -1;
            modbusTable4xSlaveInfo.ModuleNameWithID = String.Format("{0}(G{1})", EcatSystem.ProductNameOfAmax5070, groupIdOfLeadCoupler);
            modbusTable4xSlaveInfo.ModbusInfoArray = new ModbusInfo[modbusInfos.Count];
            for (int ix = 0; ix < modbusInfos.Count; ix++) // Copy data into array list
                modbusTable4xSlaveInfo.ModbusInfoArray[ix] = modbusInfos[ix];
            modbusTable.Add(modbusTable4xSlaveInfo);
        }
        #endregion

        #region Modbus table DO Pulse mode
        private List<SlaveModbusTable> GetModbusTableDoPulse4x()
        {
            return m_modbusTableDoPulse4x;
        }
        private void SetModbusTableDoPulse4x(List<SlaveModbusTable> modbusTable)
        {
            m_modbusTableDoPulse4x = modbusTable;
        }
        /// <summary>
        /// Generate DO pulse mode modbus address table by using ENI configuration.
        /// </summary>
        /// <param name="EcatSystem">An EcatSystem object.</param>
        /// <param name="modbusTable"></param>
        public void GenerateModbusAddressTableDoPulse4x(EcatSystem EcatSystem, out List<SlaveModbusTable> modbusTable)
        {
            // Results are cached. Once a table is built, later calls return the same list until
            // ClearModbusAddressTables is called.
            modbusTable = GetModbusTableDoPulse4x();
            if (modbusTable != null)
                return;
            /* Generate module modbus address table*/
            modbusTable = new List<SlaveModbusTable>();
            int masterCount = EcatSystem.GetSubDeviceCount();
            // A group can appear more than once in the group list. Only its first occurrence is
            // mapped, and later ones are skipped.
            List<int> foundGroupIdList = new List<int>(); // use to solve duplicate modbus table creation for the same group on both host and remote.
            foreach (GroupInfo groupInfo in EcatSystem.GetGroupInfoList())
            {
                // Each group starts over at 8001, so modules in different groups can share
                // addresses. Within a group, the address keeps growing across modules through the
                // ref parameter.
                uint startAddress = fixedModeSubModuleDoPulseStartAddress;
                if (foundGroupIdList.Contains(groupInfo.GroupId) == false)
                {
                    foundGroupIdList.Add(groupInfo.GroupId);
                    for (int slaveId = 0; slaveId < masterCount; slaveId++)
                    {
                        if (slaveId >= groupInfo.FirstSubDeviceId && slaveId <= groupInfo.LastSubDeviceId)
                        {
                            DeviceInfo deviceInfo = new DeviceInfo();
                            EcatSystem.GetDeviceInfo(slaveId, ref deviceInfo);
                            if (IsModuleSupportDoPulse(deviceInfo)) //Not the module provide device info will be ignored!
                            {
                                // The cast assumes every module type accepted above returns a
                                // DoModule for the DO function. A null result here would throw on
                                // GetChannelCount.
                                DoModule DoModule = (DoModule)EcatSystem.GetModule(slaveId, ModuleInfoCollecter.FunctionBitMap.DO);
                                GenerateModbusAddressTableForDoPulse4x(ref startAddress, deviceInfo, DoModule.GetChannelCount(), modbusTable);
                            }
                        }
                    }
                }
            }
            SetModbusTableDoPulse4x(modbusTable);
        }
        private bool IsModuleSupportDoPulse(DeviceInfo deviceInfo)
        {
            return (deviceInfo.ProductType == "AMAX-5056" ||
                deviceInfo.ProductType == "AMAX-5056SO" ||
                deviceInfo.ProductType == "AMAX-5057" ||
                deviceInfo.ProductType == "AMAX-5057SO" ||
                deviceInfo.ProductType == "AMAX-5060" ||
                deviceInfo.ProductType == "ECYR-IOS056" ||
                deviceInfo.ProductType == "ECYR-IOS056SO" ||
                deviceInfo.ProductType == "ECYR-IOS057" ||
                deviceInfo.ProductType == "ECYR-IOS057SO" ||
                deviceInfo.ProductType == "ECYR-IOS060" ||
                deviceInfo.ProductType == "CPX-R-8DO-NPN" ||
                deviceInfo.ProductType == "CPX-R-16DO-NPN" ||
                deviceInfo.ProductType == "CPX-R-8DO" ||
                deviceInfo.ProductType == "CPX-R-16DO" ||
                deviceInfo.ProductType == "CPX-R-4DOR-2DI" );
        }
        private void GenerateModbusAddressTableForDoPulse4x(ref uint startAddress, DeviceInfo deviceInfo, uint doChCnt, List<SlaveModbusTable> modbusTable)
        {
            List<EcatOdEntry> PdoList = new List<EcatOdEntry>();
            /* Generate fake PDO entries for DO pulse */
            int byteSzie = 16; /*Modbus unit*/
            int BitOffset = 0;
            int BitSize = 0;

            // Each channel takes 5 registers: mode 1, count 2, high width 1 and low width 1.
            // Example: 8 channels at 8001 use 8001 to 8040, and the next module starts at 8041.
            for (int doIdx = 0; doIdx < doChCnt; doIdx++)
            {
                BitSize = byteSzie * 1;
                PdoList.Add(new EcatOdEntry() { Name = String.Format("DO{0}_ModeAndStartFlag", doIdx), BitOffs = BitOffset, BitSize = BitSize, Type = "UINT", Access = true });
                BitOffset += BitSize;

                BitSize = byteSzie * 2;
                PdoList.Add(new EcatOdEntry() { Name = String.Format("DO{0}_PulseOutCount", doIdx), BitOffs = BitOffset, BitSize = BitSize, Type = "UDINT", Access = true });
                BitOffset += BitSize;

                BitSize = byteSzie * 1;
                PdoList.Add(new EcatOdEntry() { Name = String.Format("DO{0}_PulseOutHighWidth", doIdx), BitOffs = BitOffset, BitSize = BitSize, Type = "UINT", Access = true });
                BitOffset += BitSize;

                BitSize = byteSzie * 1;
                PdoList.Add(new EcatOdEntry() { Name = String.Format("DO{0}_PulseOutLowWidth", doIdx), BitOffs = BitOffset, BitSize = BitSize, Type = "UINT", Access = true });
                BitOffset += BitSize;
            }
            /* Generate modbus info*/
            List<ModbusInfo> modbusInfos = new List<ModbusInfo>();
            GenerateModbusInfo4x(ref PdoList, startAddress, ref modbusInfos, IoType.LocalInternal);//Warning!  use LocalInternal for access mode r/w.
            /*startAddress update*/
            startAddress += (uint)(BitOffset / byteSzie);
            /* Write into modbus table*/
            SlaveModbusTable modbusTableSlaveInfo = new SlaveModbusTable();
            modbusTableSlaveInfo.SubDeviceId = deviceInfo.SubDeviceId;
            modbusTableSlaveInfo.ModuleNameWithID = deviceInfo.UniqueDeviceName ?? "";
            modbusTableSlaveInfo.ModbusInfoArray = new ModbusInfo[modbusInfos.Count];
            for (int ix = 0; ix < modbusInfos.Count; ix++) // Copy data into array list
                modbusTableSlaveInfo.ModbusInfoArray[ix] = modbusInfos[ix];
            modbusTable.Add(modbusTableSlaveInfo);
        }
        #endregion
        #region Modbus table for di counter mode
        private List<SlaveModbusTable> GetModbusTableDiCounter4x()
        {
            return m_modbusTableDiCounter4x;
        }
        private void SetModbusTableDiCounter4x(List<SlaveModbusTable> modbusTable)
        {
            m_modbusTableDiCounter4x = modbusTable;
        }
        /// <summary>
        /// Generate DI counter mode modbus address table by using ENI configuration.
        /// </summary>
        /// <param name="EcatSystem">An EcatSystem object.</param>
        /// <param name="modbusTable"></param>
        public void GenerateModbusAddressTableDiCounter4x(EcatSystem EcatSystem, out List<SlaveModbusTable> modbusTable)
        {
            modbusTable = GetModbusTableDiCounter4x();
            if (modbusTable != null)
                return;
            /* Generate module modbus address table*/
            modbusTable = new List<SlaveModbusTable>();
            int masterCount = EcatSystem.GetSubDeviceCount();
            List<int> foundGroupIdList = new List<int>(); // use to solve duplicate modbus table creation for the same group on both host and remote.
            foreach (GroupInfo groupInfo in EcatSystem.GetGroupInfoList())
            {
                // Each group starts over at 7001.
                uint startAddress = fixedModeSubModuleDiCounterStartAddress;
                if (foundGroupIdList.Contains(groupInfo.GroupId) == false)
                {
                    foundGroupIdList.Add(groupInfo.GroupId);
                    for (int slaveId = 0; slaveId < masterCount; slaveId++)
                    {
                        if (slaveId >= groupInfo.FirstSubDeviceId && slaveId <= groupInfo.LastSubDeviceId)
                        {
                            DeviceInfo deviceInfo = new DeviceInfo();
                            EcatSystem.GetDeviceInfo(slaveId, ref deviceInfo);
                            if (IsModuleSupportDiCounter(deviceInfo)) //Not the module provide device info will be ignored!
                            {
                                DiModule DiModule = (DiModule)EcatSystem.GetModule(slaveId, ModuleInfoCollecter.FunctionBitMap.DI);
                                //Some AMAX-5052 can't detect DI module info, e.g. scanning a COM port and 2COM module together shows DI info -> It should be 2COM module
                                if (DiModule != null)
                                {
                                    GenerateModbusAddressTableForDiCounter4x(ref startAddress, deviceInfo, DiModule.GetChannelCount(), modbusTable);
                                }
                            }
                        }
                    }
                }
            }
            // When no module qualifies, nothing is cached, so the next call scans again and
            // returns a new empty list.
            if (modbusTable.Count > 0) //20221107 If none of the modules is valid for counter mode skip creating modbus table at all.
            {
                SetModbusTableDiCounter4x(modbusTable);
            }
        }
        private bool IsModuleSupportDiCounter(DeviceInfo deviceInfo)
        {
            return (deviceInfo.ProductType == "AMAX-5052" ||
                deviceInfo.ProductType == "AMAX-5051" ||
                deviceInfo.ProductType == "AMAX-5060" ||
                deviceInfo.ProductType == "ECYR-IOS051" ||
                deviceInfo.ProductType == "ECYR-IOS052" ||
                deviceInfo.ProductType == "ECYR-IOS060" ||
                deviceInfo.ProductType == "CPX-R-8DI" ||
                deviceInfo.ProductType == "CPX-R-16DI" ||
                deviceInfo.ProductType == "CPX-R-4DOR-2DI" );
        }
        private void GenerateModbusAddressTableForDiCounter4x(ref uint startAddress, DeviceInfo deviceInfo, uint diChCnt, List<SlaveModbusTable> modbusTable)
        {
            List<EcatOdEntry> PdoList = new List<EcatOdEntry>();
            /* Generate fake PDO entries for DI counter */
            int byteSzie = 16; /*Modbus unit*/
            int BitOffset = 0;
            int BitSize = 0;

            // Each channel takes 5 registers: state 1, boundary 2 and value 2. Example: 16
            // channels use 80 registers from 7001.
            for (int diIdx = 0; diIdx < diChCnt; diIdx++)
            {
                BitSize = byteSzie * 1;
                PdoList.Add(new EcatOdEntry() { Name = String.Format("DI{0}_FunctionState", diIdx), BitOffs = BitOffset, BitSize = BitSize, Type = "UINT", Access = true });
                BitOffset += BitSize;

                BitSize = byteSzie * 2;
                PdoList.Add(new EcatOdEntry() { Name = String.Format("DI{0}_CounterBoundary", diIdx), BitOffs = BitOffset, BitSize = BitSize, Type = "UDINT", Access = true });
                BitOffset += BitSize;

                BitSize = byteSzie * 2;
                PdoList.Add(new EcatOdEntry() { Name = String.Format("DI{0}_CounterValue", diIdx), BitOffs = BitOffset, BitSize = BitSize, Type = "UDINT", Access = true });
                BitOffset += BitSize;
            }
            /* Generate modbus info*/
            List<ModbusInfo> modbusInfos = new List<ModbusInfo>();
            GenerateModbusInfo4x(ref PdoList, startAddress, ref modbusInfos, IoType.LocalInternal);//Warning!  use LocalInternal for access mode r/w.
            /*startAddress update*/
            startAddress += (uint)(BitOffset / byteSzie);
            /* Write into modbus table*/
            SlaveModbusTable modbusTableSlaveInfo = new SlaveModbusTable();
            modbusTableSlaveInfo.SubDeviceId = deviceInfo.SubDeviceId;
            modbusTableSlaveInfo.ModuleNameWithID = deviceInfo.UniqueDeviceName ?? "";
            modbusTableSlaveInfo.ModbusInfoArray = new ModbusInfo[modbusInfos.Count];
            for (int ix = 0; ix < modbusInfos.Count; ix++) // Copy data into array list
                modbusTableSlaveInfo.ModbusInfoArray[ix] = modbusInfos[ix];
            modbusTable.Add(modbusTableSlaveInfo);
        }
        #endregion
        #region Modbus table for normal mode
        private List<SlaveModbusTable> GetModbusTable(ModbusCommandType modbusCmdType)
        {
            if ( modbusCmdType == ModbusCommandType.Coil)
                return m_modbusTable0x;
            return m_modbusTable4x;
        }
        private void SetModbusTable(ModbusCommandType modbusCmdType, List<SlaveModbusTable> modbusTable)
        {
            if (modbusCmdType == ModbusCommandType.Coil)
                m_modbusTable0x = modbusTable;
            else
                m_modbusTable4x = modbusTable;
        }
        /// <summary>
        /// Generate modbus address table for current operation mode by using ENI configuration.
        /// </summary>
        /// <param name="EcatSystem">An EcatSystem object.</param>
        /// <param name="modbusTable">The generated table; a table generated before is returned as it is.</param>
        /// <param name="modbusCmdType">Indicate which modbus table to generate.</param>
        public void GenerateModbusAddressTable(EcatSystem EcatSystem, out List<SlaveModbusTable> modbusTable, ModbusCommandType modbusCmdType)
        {
            modbusTable = GetModbusTable(modbusCmdType);
            if (modbusTable != null)
                return;
            /* Generate module modbus address table*/
            modbusTable = new List<SlaveModbusTable>();
            // The 5070 status block goes into the holding register table only, and it comes before
            // every module entry.
            if (modbusCmdType == ModbusCommandType.HoldRegister) // For AMAX-5070 CODESYS based modbus register access 4xxxx
                GenerateModbusAddressTableForAmax5070(EcatSystem.GroupIdOfLeadCoupler, modbusTable);
            int masterCount = EcatSystem.GetSubDeviceCount();
            List<int>foundGroupIdList = new List<int>(); // use to solve duplicate modbus table creation for the same group on both host and remote.
            foreach (GroupInfo groupInfo in EcatSystem.GetGroupInfoList())
            {
                // Each group starts over at 5001.
                uint startAddress = fixedModeSubModuleStartAddress;
                if (foundGroupIdList.Contains(groupInfo.GroupId) == false)
                {
                    foundGroupIdList.Add(groupInfo.GroupId);
                    for (int slaveId = 0; slaveId < masterCount; slaveId++)
                    {
                        if (slaveId >= groupInfo.FirstSubDeviceId && slaveId <= groupInfo.LastSubDeviceId)
                        {
                            DeviceInfo deviceInfo = new DeviceInfo();
                            EcatSystem.GetDeviceInfo(slaveId, ref deviceInfo);
                            SlaveModbusTable modbusTableSlaveInfo = new SlaveModbusTable();
                            // A module is added only when BuildModbusInfo returns true. Skipped
                            // modules can still move startAddress forward.
                            if (BuildModbusInfo(EcatSystem, slaveId, modbusCmdType, deviceInfo.UniqueDeviceName, ref startAddress, ref modbusTableSlaveInfo))
                                modbusTable.Add(modbusTableSlaveInfo);
                        }
                    }
                }
            }
            SetModbusTable(modbusCmdType, modbusTable);
        }
        /// <summary>
        /// Build modbus table(Slave Modbus information) by using pdo information.
        /// </summary>
        /// <param name="EcatSystem">An EcatSystem object.</param>
        /// <param name="subDeviceId">Slave sub-device ID that to create modbus table.</param>
        /// <param name="modbusCmdType">Which type of modbus to create.</param>
        /// <param name="startAddress">Modbus start offset address.</param>
        /// <param name="modbusTable">If the sub-device dose not support modbus, this modbus table will havn't any setting.</param>
        private bool BuildModbusInfo(EcatSystem EcatSystem, int subDeviceId, ModbusCommandType modbusCmdType, string uniqueDeviceName, ref uint startAddress, ref SlaveModbusTable modbusTable)
        {
            GeneralModule module;
            List<ModbusInfo> modbusInfos = new List<ModbusInfo>();
            EcatSystem.GetGeneralModule(subDeviceId, out module); // Get module pdo information.
            FunctionBitMap functionBitMap = EcatSystem.GetFunctionBitMap(subDeviceId);
            bool isPdoOutEnabled = true;
            // When the system does not support disabling output PDO, output is treated as enabled.
            if ( EcatSystem.IsSupportDisableOutputPdo ) //isOutPDOEnable. ON use except AMAX-5070, when pdo disable must do.
            {
                EcatSystem.GetEcatSubDevice(subDeviceId).GetOutPdoEnabled(ref isPdoOutEnabled);
            }
            /* packing PDO-in and PDO-out PDO entry*/
            if ( IsModuleSupportModbus(functionBitMap) == false)
            {
                // Modules that are left out of the table still reserve address space the size of
                // their PDO, so the modules after them keep stable addresses.
                uint moduleReadSize = (uint)module.GetPdoInSize();
                uint moduleWriteSize = (uint)module.GetPdoOutSize();
                if ((moduleReadSize + moduleWriteSize) != 0)
                {
                    if (modbusCmdType == ModbusCommandType.Coil)
                    {
                        startAddress = AppendModbusOffset0x(startAddress, moduleReadSize);
                        if (isPdoOutEnabled)
                            startAddress = AppendModbusOffset0x(startAddress, moduleWriteSize);
                    }
                    else
                    {
                        startAddress = AppendModbusOffset(startAddress, moduleReadSize);
                        if (isPdoOutEnabled)
                            startAddress = AppendModbusOffset(startAddress, moduleWriteSize);
                    }
                }
                // Even though nothing is added for this module, startAddress may already have
                // moved forward.
                return false;
            }
            else
            {
                startAddress = GenerateModbusInfo(module, modbusCmdType, startAddress, isPdoOutEnabled, ref modbusInfos);
                // A module whose entries are all reserved or word-sized, in the coil table, still
                // advances the address but gets no table entry.
                if (modbusInfos.Count != 0) // Write into modbus table
                {
                    modbusTable.SubDeviceId = subDeviceId;
                    modbusTable.ModuleNameWithID = uniqueDeviceName;
                    modbusTable.ModbusInfoArray = new ModbusInfo[modbusInfos.Count];
                    for (int index = 0; index < modbusInfos.Count; index++) // Copy data into array list
                        modbusTable.ModbusInfoArray[index] = modbusInfos[index];
                    return true;
                }
                return false;
            }
        }
        #endregion
        /// <summary>
        ///  Check the the module with that functionBitMap should not be build modbus in table, exp. General, Cmd module.
        /// </summary>
        /// <param name="functionBitMap"></param>
        /// <returns></returns>
        private static bool IsModuleSupportModbus(FunctionBitMap functionBitMap)
        {
            // General modules and any module that has the COM function bit are left out of the
            // table.
            if (functionBitMap == FunctionBitMap.General)
                return false;
            if ((functionBitMap & FunctionBitMap.COM) != 0x0000)
                return false;

            return true;
        }
        #endregion
    }
}
