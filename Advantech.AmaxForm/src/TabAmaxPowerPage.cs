/*
 * Displays live readings from a power input on an EtherCAT system, using both a tree view and a
 * settings view. The source is either the local coupler (slave id -1) or a power-module slave. The
 * constructor picks the module, and InitialPage then builds one root per reading group: current,
 * two voltages, and one root per DI channel. It records each field's row index and fills a second
 * column with a Modbus address (5070 device type) or an EtherNet/IP offset string (5072 fixed
 * mapping mode). RefreshData then reads one PowerInputData sample and writes it into those rows
 * through the recorded index maps, so initialisation must already have run exactly once.
 */
using Advantech.IOUserCtl;
using Advantech.AmaxLib;
using Advantech.AmaxLib.Core;
using Advantech.AmaxLib.Modules;
using Advantech.AmaxLib.Protocol;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Advantech.AmaxForm
{
    internal class TabAmaxPowerPage : TabAmaxPageBase
    {
        #region Event / Delegate
        /// <summary>
        /// Handlers added to this event are not stored, so subscribing has no effect and this class
        /// never raises it.
        /// </summary>
        public event EventHandler_SetTimerEnable SetTimerEnable
        {
            add { }
            remove { }
        }

        /// <summary>
        /// Raised by AppendStatusBarMesage to pass read-failure text outward; nothing happens if no
        /// handler is attached.
        /// </summary>
        public event EventHandler_AppendErrorMessage AppendErrorMessage;
        /// <summary>
        /// Raised by ShowMesageByMessageBox, which is used when building the EtherNet/IP offset
        /// column throws.
        /// </summary>
        public event EventHandler_ShowErrorMessage ShowErrorMessage;
        #endregion

        private Advantech.AmaxLib.Core.EcatSystem m_eCatSys;
        /// <summary>
        /// Holds either the lead coupler module (local slave) or a PowerModule; RefreshData casts
        /// it back using the same slave id test.
        /// </summary>
        private Advantech.AmaxLib.IAmaxModule m_pwrInterface;
        /// <summary>
        /// LocalSlaveId selects the coupler's own I/O; other values index EtherCAT sub-devices and
        /// are also used to sum PDO input sizes.
        /// </summary>
        private int m_slaveId;
        private Advantech.AmaxLib.Modules.GeneralModule m_amaxGeneralModule;
        private IAmaxModuleInfoData m_infoDataView;
        private ISettingAmaxPower m_settingPwrView;
        /// <summary>
        /// Changed only for the 5072 device type, and only when the mapping-mode query succeeds;
        /// otherwise it keeps the fixed value 0.
        /// </summary>
        private int m_amax5072CurrentMappingMode = 0;
        private const int amax5072ModeFixed = 0;
        private const string digitalFormat = "0.000";
        private const string PowerModulePageText = "Power";
        /// <summary>
        /// Tree root indices used by every update; they must match the order in which InitialPage
        /// creates the roots, with DI channel i at DiRootIndex + i.
        /// </summary>
        private const int CurrentRootIndex = 0;
        private const int Voltage1RootIndex = 1;
        private const int Voltage2RootIndex = 2;
        private const int DiRootIndex = 3;
        private const int LocalSlaveId = -1;
        private const int amax5070DeviceTypeCode = 35070;
        private const int amax5072DeviceTypeCode = 35072;
        /// <summary>
        /// Enum values serve as keys into the field name maps and field index maps below.
        /// </summary>
        private enum CurrentField
        {
            Type = 0,
            Current,
            OverCurrent
        }

        private enum DiField
        {
            Type = 0,
            DiStatus
        }

        private enum Voltage1Field
        {
            Type = 0,
            Voltage1,
            OverVoltage1,
            UnderVoltage1
        }

        private enum Voltage2Field
        {
            Type = 0,
            Voltage2,
            OverVoltage2,
            UnderVoltage2
        }

        /// <summary>
        /// The Current root takes its title from the first entry of the first row.
        /// </summary>
        private readonly List<string[]> DataAreaSpecialChannels = new List<string[]>()
                        { new string[] { "Current", "Voltage_1", "Voltage_2" },
                          new string[] { "Over_Current", "Over_Volrage_1", "Over_Volrage_2"},
                          new string[] { null, "Under_Volrage_1", "Under_Volrage_2" } };



        /// <summary>
        /// Maps a field key to its row index under the root. InitialCurrentField fills it once and
        /// UpdateCurrentData reads it; Add throws on a repeated key, so initialisation cannot run
        /// twice on one instance.
        /// </summary>
        private Dictionary<int, int> m_currentFieldIndexMap =
            new Dictionary<int, int>();

        private Dictionary<int, int> m_voltage1FieldIndexMap =
            new Dictionary<int, int>();

        private Dictionary<int, int> m_voltage2FieldIndexMap =
            new Dictionary<int, int>();

        private Dictionary<int, int> m_diFieldIndexMap =
            new Dictionary<int, int>();

        /// <summary>
        /// Maps a field key to its display name; the names double as Modbus table keys and PDO
        /// entry names when the address column is filled.
        /// </summary>
        private readonly Dictionary<int, string> m_currentFieldNameMap =
            new Dictionary<int, string>()
            {
                {(int) CurrentField.Type, "Type" },
                {(int) CurrentField.Current, "Current"},
                {(int) CurrentField.OverCurrent, "Over_Current"}
            };

        private readonly Dictionary<int, string> m_voltage1FieldNameMap =
            new Dictionary<int, string>()
            {
                {(int) Voltage1Field.Type, "Type" },
                {(int) Voltage1Field.Voltage1, "Voltage_1"},
                {(int) Voltage1Field.OverVoltage1, "Over_Voltage_1"},
                {(int) Voltage1Field.UnderVoltage1, "Under_Voltage_1"}
            };

        private readonly Dictionary<int, string> m_voltage2FieldNameMap =
            new Dictionary<int, string>()
            {
                {(int) Voltage2Field.Type, "Type" },
                {(int) Voltage2Field.Voltage2, "Voltage_2" },
                {(int) Voltage2Field.OverVoltage2, "Over_Voltage_2" },
                {(int) Voltage2Field.UnderVoltage2, "Under_Voltage_2" }
            };

        private readonly Dictionary<int, string> m_diFieldNameMap =
            new Dictionary<int, string>()
            {
                {(int) DiField.Type, "Type" },
                {(int) DiField.DiStatus, "Status"}
            };

        private readonly string[] DataAreaColumnNames = new string[] { "Type", "Value"
        };

        /// <summary>
        /// Creates the Current root, assigns each field a row index, writes "Power" into the Type
        /// row's value column, and fills column 2 with address text.
        /// </summary>
        private void InitialCurrentField(ref SlaveModbusTable slaveModbusTable)
        {
            int itemIndex = 0;
            ArrayList columnList = new ArrayList();

            // The counter assigns row indices in the order the name map is enumerated. The same
            // loop builds the column list, so row index k and column name k always belong to the
            // same field.
            foreach (KeyValuePair<int, string> kvp in m_currentFieldNameMap)
            {
                m_currentFieldIndexMap.Add(kvp.Key, itemIndex++);
                columnList.Add(kvp.Value);
            }
            string[] columns = (string[])columnList.ToArray(typeof(string));
            m_infoDataView.InitColumnTreeViewNode(
                DataAreaSpecialChannels[CurrentRootIndex][0], columns);

            // Column 1 holds values and column 2 holds the address text.
            int dataColumnIndex = 1;
            m_infoDataView.UpdateColumnTreeViewNode(CurrentRootIndex, dataColumnIndex,
                m_currentFieldIndexMap[(int)CurrentField.Type],
                PowerModulePageText.ToString());

            int modbusColumnIndex = 2;
            // On the 5070 path a Modbus address is looked up by display name for every field,
            // including Type; a table with a null ModbusInfoArray leaves column 2 blank.
            if ((int)m_eCatSys.AdamDeviceType == amax5070DeviceTypeCode)
            {
                if (slaveModbusTable.ModbusInfoArray != null)
                {
                    foreach (KeyValuePair<int, int> kvp in m_currentFieldIndexMap)
                    {
                        string modbusAddressStr = ModbusTableGenerator.GetModbusAddress(ref slaveModbusTable, m_currentFieldNameMap[kvp.Key]);

                        m_infoDataView.UpdateColumnTreeViewNode(CurrentRootIndex, modbusColumnIndex,
                            m_currentFieldIndexMap[kvp.Key], modbusAddressStr);
                    }
                }
            }
            else if (m_amax5072CurrentMappingMode == amax5072ModeFixed)
            {
                // Any device type other than 5070 reaches this call while the mapping mode still
                // has the fixed value 0; other modes leave column 2 blank.
                InitFieldForAmax5072Module(m_currentFieldIndexMap, m_currentFieldNameMap, CurrentRootIndex, modbusColumnIndex);
            }
        }

        /// <summary>
        /// Writes an EtherNet/IP input offset string into column dataColumnIdx for each field that
        /// has a matching PDO entry; fields with no entry are left untouched. Any exception is
        /// reported through ShowErrorMessage and skips the remaining fields.
        /// </summary>
        private void InitFieldForAmax5072Module(Dictionary<int, int> fieldIndexMap, Dictionary<int, string> fieldNameMap, int rootNodeIdx, int dataColumnIdx)
        {
            EcatSubDevice subDevice = m_eCatSys.GetEcatSubDevice(m_slaveId);

            int pdoStartIdx = 0;
            List<EcatOdEntry> amax5072EcatOdEntryList = null;
            try
            {
                if (m_slaveId == LocalSlaveId)
                {
                    Amax5072HelperFunc.GenerateAmax5072LocalIOPdoList(AmaxHelper.DataSourceType.PdoInput, out amax5072EcatOdEntryList);
                }
                else
                {
                    // A sub-device's input image starts after the local input block and the inputs
                    // of every lower-numbered sub-device. For example, slave 2 starts at
                    // sizeof(Amax5072LocalInput) + input size of slave 0 + input size of slave 1;
                    // the local slave starts at 0.
                    pdoStartIdx += System.Runtime.InteropServices.Marshal.SizeOf(typeof(Amax5072HelperFunc.Amax5072LocalInput));
                    for (int idx = 0; idx < m_slaveId; idx++)
                    {
                        pdoStartIdx += m_eCatSys.GetEcatSubDevice(idx).Pdo.GetInputSize();
                    }
                }

                foreach (KeyValuePair<int, int> kvp in fieldIndexMap)
                {
                    string fieldNameStr = fieldNameMap[kvp.Key];

                    EcatOdEntry entry;
                    if (m_slaveId == LocalSlaveId)
                    {
                        // Local I/O entries come from the generated PDO input list, while other
                        // slaves look the name up in their own input PDO.
                        entry = GetAmax5072LocalIoEcatOdEntry(amax5072EcatOdEntryList, fieldNameStr);
                    }
                    else
                    {
                        entry = subDevice.Pdo.GetInPdoOdEntry(fieldNameStr);
                    }

                    if (entry != null)
                    {
                        // Combines the entry's bit offset and bit size with the slave's starting
                        // byte to form the displayed text.
                        string ethernetIpOffsetStr = Amax5072HelperFunc.BuildEthernetIpAddressOffsetString(pdoStartIdx, entry.BitOffs, entry.BitSize, Amax5072HelperFunc.EthernetIpInputTitle);

                        m_infoDataView.UpdateColumnTreeViewNode(rootNodeIdx, dataColumnIdx, fieldIndexMap[kvp.Key], ethernetIpOffsetStr);
                    }
                }
            }
            catch (Exception ex)
            {
                ShowMesageByMessageBox(true, "Error", ex.Message);
            }
        }

        /// <summary>
        /// Linear search that returns the first entry whose Name exactly equals pdoKeyName; it
        /// returns null for a null list or when nothing matches.
        /// </summary>
        private EcatOdEntry GetAmax5072LocalIoEcatOdEntry(List<EcatOdEntry> amax5072EcatOdEntryList, string pdoKeyName)
        {
            if (amax5072EcatOdEntryList == null)
            {
                return null;
            }

            foreach (EcatOdEntry odEntry in amax5072EcatOdEntryList)
            {
                if (odEntry.Name == pdoKeyName)
                {
                    return odEntry;
                }
            }

            return null;
        }

        /// <summary>
        /// Same steps as InitialCurrentField, applied to the Voltage1 root, whose title is the
        /// literal "Voltage1".
        /// </summary>
        private void InitialVoltage1Field(ref SlaveModbusTable slaveModbusTable)
        {
            int itemIndex = 0;
            ArrayList columnList = new ArrayList();

            foreach (KeyValuePair<int, string> kvp in m_voltage1FieldNameMap)
            {
                m_voltage1FieldIndexMap.Add(kvp.Key, itemIndex++);
                columnList.Add(kvp.Value);
            }
            string[] columns = (string[])columnList.ToArray(typeof(string));
            m_infoDataView.InitColumnTreeViewNode(
                "Voltage1", columns);

            int dataColumnIndex = 1;
            m_infoDataView.UpdateColumnTreeViewNode(Voltage1RootIndex, dataColumnIndex,
                m_voltage1FieldIndexMap[(int)Voltage1Field.Type],
                PowerModulePageText.ToString());

            int modbusColumnIndex = 2;
            if ((int)m_eCatSys.AdamDeviceType == amax5070DeviceTypeCode)
            {
                if (slaveModbusTable.ModbusInfoArray != null)
                {
                    foreach (KeyValuePair<int, int> kvp in m_voltage1FieldIndexMap)
                    {
                        string modbusAddressStr = ModbusTableGenerator.GetModbusAddress(ref slaveModbusTable, m_voltage1FieldNameMap[kvp.Key]);

                        m_infoDataView.UpdateColumnTreeViewNode(Voltage1RootIndex, modbusColumnIndex,
                            m_voltage1FieldIndexMap[kvp.Key], modbusAddressStr);
                    }
                }
            }
            else if (m_amax5072CurrentMappingMode == amax5072ModeFixed)
            {
                InitFieldForAmax5072Module(m_voltage1FieldIndexMap, m_voltage1FieldNameMap, Voltage1RootIndex, modbusColumnIndex);
            }
        }

        /// <summary>
        /// Same steps as InitialVoltage1Field, applied to the Voltage2 root at Voltage2RootIndex.
        /// </summary>
        private void InitialVoltage2Field(ref SlaveModbusTable slaveModbusTable)
        {
            int itemIndex = 0;
            ArrayList columnList = new ArrayList();

            foreach (KeyValuePair<int, string> kvp in m_voltage2FieldNameMap)
            {
                m_voltage2FieldIndexMap.Add(kvp.Key, itemIndex++);
                columnList.Add(kvp.Value);
            }
            string[] columns = (string[])columnList.ToArray(typeof(string));
            m_infoDataView.InitColumnTreeViewNode(
                "Voltage2", columns);

            int dataColumnIndex = 1;
            m_infoDataView.UpdateColumnTreeViewNode(Voltage2RootIndex, dataColumnIndex,
                m_voltage2FieldIndexMap[(int)Voltage2Field.Type],
                PowerModulePageText.ToString());

            int modbusColumnIndex = 2;
            if ((int)m_eCatSys.AdamDeviceType == amax5070DeviceTypeCode)
            {
                if (slaveModbusTable.ModbusInfoArray != null)
                {
                    foreach (KeyValuePair<int, int> kvp in m_voltage2FieldIndexMap)
                    {
                        string modbusAddressStr = ModbusTableGenerator.GetModbusAddress(ref slaveModbusTable, m_voltage2FieldNameMap[kvp.Key]);

                        m_infoDataView.UpdateColumnTreeViewNode(Voltage2RootIndex, modbusColumnIndex,
                            m_voltage2FieldIndexMap[kvp.Key], modbusAddressStr);
                    }
                }
            }
            else if (m_amax5072CurrentMappingMode == amax5072ModeFixed)
            {
                InitFieldForAmax5072Module(m_voltage2FieldIndexMap, m_voltage2FieldNameMap, Voltage2RootIndex, modbusColumnIndex);
            }
        }

        /// <summary>
        /// Creates one root per DI channel, named DI0, DI1 and so on, all sharing one field index
        /// map. A channelCount of 0 creates none, which is why RefreshData skips UpdateDiData when
        /// the count is 0.
        /// </summary>
        private void InitialDiField(uint channelCount, ref SlaveModbusTable slaveModbusTable)
        {
            int itemIndex = 0;
            ArrayList columnList = new ArrayList();

            // The index map is filled once, outside the channel loop, because every DI root has
            // the same fields.
            foreach (KeyValuePair<int, string> kvp in m_diFieldNameMap)
            {
                m_diFieldIndexMap.Add(kvp.Key, itemIndex++);
                columnList.Add(kvp.Value);
            }
            string[] columns = (string[])columnList.ToArray(typeof(string));
            for (int i = 0; i < channelCount; i++)
            {
                string diRootName = string.Format("DI{0}", i);
                m_infoDataView.InitColumnTreeViewNode(
                    diRootName, columns);

                int dataColumnIndex = 1;
                // The Type row shows the enum name of FunctionBitMap.DI.
                m_infoDataView.UpdateColumnTreeViewNode(
                    DiRootIndex + i, dataColumnIndex,
                    m_diFieldIndexMap[(int)DiField.Type],
                    FunctionBitMap.DI.ToString());

                int modbusColumnIndex = 2;
                if ((int)m_eCatSys.AdamDeviceType == amax5070DeviceTypeCode)
                {
                    if (slaveModbusTable.ModbusInfoArray != null)
                    {
                        // The Modbus address is looked up by the root name (for example "DI0") and
                        // written into the Status row, not the Type row.
                        string modbusAddressStr = ModbusTableGenerator.GetModbusAddress(
                            ref slaveModbusTable, diRootName);

                        m_infoDataView.UpdateColumnTreeViewNode(
                            DiRootIndex + i, modbusColumnIndex,
                            m_diFieldIndexMap[(int)DiField.DiStatus],
                            modbusAddressStr);
                    }
                }
                else if (m_amax5072CurrentMappingMode == amax5072ModeFixed)
                {
                    // The DI node's status field is keyed by the node name itself, such as "DI0".
                    InitFieldForAmax5072Module(
                        new Dictionary<int, int> { { (int)DiField.DiStatus, m_diFieldIndexMap[(int)DiField.DiStatus] } },
                        new Dictionary<int, string> { { (int)DiField.DiStatus, diRootName } },
                        DiRootIndex + i, modbusColumnIndex);
                }
            }
        }

        /// <summary>
        /// Selects this slave's Modbus table, sizes the DI LEDs, and reads the 5072 mapping mode.
        /// It then builds every root between a single BeginUpdate/EndUpdate pair so the tree
        /// repaints once.
        /// </summary>
        private void InitialPage(ref IAmaxModule ipwrModule)
        {
            List<SlaveModbusTable> modbusList;
            m_eCatSys.GetModbusTable4x(out modbusList);
            SlaveModbusTable slaveModbusTable = new SlaveModbusTable();
            // The loop does not stop at a match, so if several tables share the SubDeviceId the
            // last one wins; if none match, the default-constructed table is used.
            foreach (SlaveModbusTable modbusTable in modbusList)
            {
                if (modbusTable.SubDeviceId == m_slaveId)
                {
                    slaveModbusTable = modbusTable;
                }
            }

            uint channelCount = ipwrModule.GetChannelCount();
            if (channelCount > 0)
            {
                m_settingPwrView.InitialDiLed(channelCount);
            }

            // The mapping mode must be read before the Initial*Field calls, because they decide
            // the address column's content from it.
            if ((int)m_eCatSys.AdamDeviceType == amax5072DeviceTypeCode)
            {
                // The value -1 is only a placeholder; the result is stored only when the query
                // reports success.
                int mappingMode = -1;
                if (m_eCatSys.Amax5072GetMappingMode(ref mappingMode))
                {
                    m_amax5072CurrentMappingMode = mappingMode;
                }
            }

            this.m_infoDataView.DataListTreeView.BeginUpdate();
            {
                // This call order fixes the root order (Current, Voltage1, Voltage2, then DI
                // channels) and must match the root index constants.
                InitialCurrentField(ref slaveModbusTable);
                InitialVoltage1Field(ref slaveModbusTable);
                InitialVoltage2Field(ref slaveModbusTable);

                InitialDiField(channelCount, ref slaveModbusTable);
            }
            this.m_infoDataView.DataListTreeView.EndUpdate();
            this.m_infoDataView.AdjustListViewColumns();
            this.m_infoDataView.SetDockingModeFill();
        }

        /// <summary>
        /// Forwards to ShowErrorMessage when a handler is attached; otherwise the message is
        /// dropped.
        /// </summary>
        private void ShowMesageByMessageBox(bool isError, string title, string szMsg)
        {
            if (ShowErrorMessage != null)
            {
                ShowErrorMessage(isError, title, szMsg);
            }
        }

        public void AppendStatusBarMesage(string szMsg)
        {
            if (AppendErrorMessage != null)
            {
                AppendErrorMessage(szMsg);
            }
        }

        /// <summary>
        /// Resolves the power interface for the slave, stores both views, and then builds the page;
        /// the views must be assigned before InitialPage because it writes to them.
        /// </summary>
        public TabAmaxPowerPage
            (ref EcatSystem EcatSystem, int slaveId,
             IAmaxModuleInfoData infoDataView, ISettingAmaxPower settingPwrView)
        {
            m_eCatSys = EcatSystem;
            m_slaveId = slaveId;
            if (slaveId == LocalSlaveId)
            {
                // The local slave has no PowerModule, so the lead coupler supplies the power
                // readings.
                CouplerModule couplerModule;
                m_eCatSys.GetLeadCouplerModule(out couplerModule);
                m_pwrInterface = couplerModule;

            }
            else
            {
                // The cast throws InvalidCastException if GetModule returns a non-null object that
                // is not a PowerModule.
                PowerModule pwrModule =
                  (PowerModule)m_eCatSys.GetModule(slaveId, FunctionBitMap.Power);
                m_pwrInterface = pwrModule;
                m_eCatSys.GetGeneralModule(slaveId, out this.m_amaxGeneralModule);
            }

            m_infoDataView = infoDataView;
            m_settingPwrView = settingPwrView;
            InitialPage(ref m_pwrInterface);
        }

        /// <summary>
        /// Formats the current to three decimals (1.23456 becomes "1.235"), passes it with the
        /// over-current flag to the settings view, and writes the value and the raw flag into their
        /// rows.
        /// </summary>
        private void UpdateCurrentData
            (ISettingAmaxPower settingPower, ref PowerInputData powerInputData)
        {
            int dataColumnIdx = 1;
            string strCurrent = powerInputData.Current.ToString(digitalFormat);
            // Only bit 0 of the flag is tested: 3 gives true and 2 gives false.
            settingPower.SetCurrentInfo(strCurrent,
                ((int)powerInputData.Over_Current & 0x01) == 0x01);

            m_infoDataView.UpdateColumnTreeViewNodeMainData(
                CurrentRootIndex, dataColumnIdx,
                m_currentFieldIndexMap[(int)CurrentField.Current],
                strCurrent);

            // The tree shows the raw flag value, while the settings view receives the bit-0
            // result.
            m_infoDataView.UpdateColumnTreeViewNode(
                CurrentRootIndex, dataColumnIdx,
                m_currentFieldIndexMap[(int)CurrentField.OverCurrent],
                powerInputData.Over_Current.ToString());

        }

        /// <summary>
        /// Same as UpdateCurrentData, applied to voltage 1; the settings view receives it as
        /// voltage index 0, together with its over and under flags.
        /// </summary>
        private void UpdateVoltage1Data
            (ISettingAmaxPower settingPower, ref PowerInputData powerInputData)
        {
            int dataColumnIdx = 1;
            string strVoltage = powerInputData.Voltage_1.ToString(digitalFormat);
            settingPower.SetVoltageInfo(0, strVoltage,
                ((int)powerInputData.Over_Voltage_1 & 0x01) == 0x01,
                ((int)powerInputData.Under_Voltage_1 & 0x01) == 0x01);

            m_infoDataView.UpdateColumnTreeViewNodeMainData(
                Voltage1RootIndex, dataColumnIdx,
                m_voltage1FieldIndexMap[(int)Voltage1Field.Voltage1],
                strVoltage);

            m_infoDataView.UpdateColumnTreeViewNode(
                Voltage1RootIndex, dataColumnIdx,
                m_voltage1FieldIndexMap[(int)Voltage1Field.OverVoltage1],
                powerInputData.Over_Voltage_1.ToString());

            m_infoDataView.UpdateColumnTreeViewNode(
                Voltage1RootIndex, dataColumnIdx,
                m_voltage1FieldIndexMap[(int)Voltage1Field.UnderVoltage1],
                powerInputData.Under_Voltage_1.ToString());
        }

        /// <summary>
        /// Voltage 2 uses settings index 1 and the Voltage2 root.
        /// </summary>
        private void UpdateVoltage2Data
            (ISettingAmaxPower settingPower, ref PowerInputData powerInputData)
        {
            int dataColumnIdx = 1;
            string strVoltage = powerInputData.Voltage_2.ToString(digitalFormat);
            settingPower.SetVoltageInfo(1, strVoltage,
                ((int)powerInputData.Over_Voltage_2 & 0x01) == 0x01,
                ((int)powerInputData.Under_Voltage_2 & 0x01) == 0x01);

            m_infoDataView.UpdateColumnTreeViewNodeMainData(
                Voltage2RootIndex, dataColumnIdx,
                m_voltage2FieldIndexMap[(int)Voltage2Field.Voltage2],
                strVoltage);

            m_infoDataView.UpdateColumnTreeViewNode(
                Voltage2RootIndex, dataColumnIdx,
                m_voltage2FieldIndexMap[(int)Voltage2Field.OverVoltage2],
                powerInputData.Over_Voltage_2.ToString());

            m_infoDataView.UpdateColumnTreeViewNode(
                Voltage2RootIndex, dataColumnIdx,
                m_voltage2FieldIndexMap[(int)Voltage2Field.UnderVoltage2],
                powerInputData.Under_Voltage_2.ToString());
        }

        /// <summary>
        /// The row count comes from DiStatus.Length, not the channel count, and channel i goes to
        /// root DiRootIndex + i; for example, three entries update roots 3, 4 and 5.
        /// </summary>
        private void UpdateDiData
            (ISettingAmaxPower settingPower, ref PowerInputData powerInputData)
        {
            int dataColumnIdx = 1;
            int diStatusCount = powerInputData.DiStatus.Length;
            bool[] diStatus = new bool[diStatusCount];

            for (int i = 0; i < diStatusCount; i++)
            {
                diStatus[i] = (powerInputData.DiStatus[i] & 0x01) == 0x01;
                m_infoDataView.UpdateColumnTreeViewNodeMainData(
                    DiRootIndex + i, dataColumnIdx,
                    m_diFieldIndexMap[(int)DiField.DiStatus],
                    diStatus[i].ToString());
            }
            // The settings view receives all DI bits at once, after the tree rows are written.
            settingPower.SetDiStatus(diStatus);
        }

        /// <summary>
        /// Reads one sample and pushes it to both views. It returns false on a read failure, after
        /// posting a status message, or on any exception, which is swallowed without a message.
        /// </summary>
        public bool RefreshData()
        {
            PowerInputData powerInputData = new PowerInputData();

            try
            {
                // The cast must match the constructor's choice, which used the same slave id test.
                if (m_slaveId == LocalSlaveId)
                {
                    if (((CouplerModule)m_pwrInterface).ReadInputData(out powerInputData) == false)
                    {
                        AppendStatusBarMesage("Read Power Data Error!");
                        return false;
                    }
                }
                else
                {
                    if (((PowerModule)m_pwrInterface).ReadInputData(out powerInputData) == false)
                    {
                        AppendStatusBarMesage("Read Power Data Error!");
                        return false;
                    }
                }
                uint channelCount = m_pwrInterface.GetChannelCount();

                // The finally block guarantees EndUpdate even if an update throws, before the
                // outer catch turns the exception into false.
                this.m_infoDataView.DataListTreeView.BeginUpdate();
                try
                {
                    UpdateCurrentData(m_settingPwrView, ref powerInputData);
                    UpdateVoltage1Data(m_settingPwrView, ref powerInputData);
                    UpdateVoltage2Data(m_settingPwrView, ref powerInputData);
                    if (channelCount != 0)
                    {
                        UpdateDiData(m_settingPwrView, ref powerInputData);
                    }
                }
                finally
                {
                    this.m_infoDataView.DataListTreeView.EndUpdate();
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        public void TabSelectedIndexChanged()
        {

        }

        /// <summary>
        /// This page has no device configuration: the get and set methods return false without
        /// touching moduleIOConfig, and IsSupportLoadSaveConfig reports no support.
        /// </summary>
        public bool GetConfigFromDevice(ref ModuleIOConfig moduleIOConfig)
        {

            return false;
        }

        public bool SetConfigToDevice(ref ModuleIOConfig moduleIOConfig)
        {
            return false;
        }

        public bool IsSupportLoadSaveConfig()
        {
            return false;
        }

    }
}
