/*
 * Presents and edits the serial settings of one communication module in an EtherCAT system, found
 * by slave id and the COM function bit. The constructor records the Modbus RTU ports used by the
 * other subdevices, fills the view's combo boxes from the module's enum lists and subscribes to
 * the view's apply event. The Refresh* methods read each setting from the device into the cached
 * fields, and SettingAmaxCom_ReflashSettings then turns those cached ids into combo positions for
 * the view. Applying writes the settings in a fixed order, stops at the first failure, reports the
 * outcome and reads everything back. GetConfigFromDevice and SetConfigToDevice move the same
 * cached values to and from a ModuleIOConfig.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Advantech.AmaxLib;
using Advantech.AmaxLib.Core;
using Advantech.AmaxLib.Modules;

namespace Advantech.AmaxForm
{
    internal class TabAmaxComPortPage : TabAmaxPageBase
    {
        #region Private Members
        /// <summary>
        /// Source of the module lookup and of the subdevice count used for the port clash scan.
        /// </summary>
        private EcatSystem          m_eCatSys;

        /// <summary>
        /// This slave is skipped when collecting ports used by other modules.
        /// </summary>
        private int                 m_slaveId;
        /// <summary>
        /// The fields from here to m_iComModuleMode cache the last device values read by the
        /// Refresh* methods. They hold device-side ids, which must be turned into names through the
        /// module's Get*Name calls before the view can show them.
        /// </summary>
        private int                 m_iComPortInterfaceId;
        private ushort              m_usModbusRtuPort;
        private int                 m_iBaudrateId;
        private int                 m_iDataFrameId;
        private bool                m_bIsEnableTerminalResistor;
        private int                 m_iRxOptimizationTimeOut;
        private int                 m_iComModuleMode;

        /// <summary>
        /// Every read and write in this class goes through this module, so it must be set before
        /// InitialPage or any Refresh* call runs.
        /// </summary>
        private CommunicationModule m_amaxComModule;
        /// <summary>
        /// Filled only by RefreshUsedModbusRtuPortList, which runs once in the constructor. It
        /// stays null when no other module reported a port, so every use checks for null first.
        /// </summary>
        private ushort[]            m_modbusRtuPortHasBeenAssigned = null;
        private ISettingAmaxComPort m_settingComPortView;
        #endregion

        #region Initial Page
        /// <summary>
        /// Each combo is filled only when its enum call returns true; otherwise it is left empty.
        /// The value arrays are dropped here, but later code maps a combo position back to the
        /// value at the same position, so combo order must follow enum order.
        /// </summary>
        private void InitialPage(ref CommunicationModule CommunicationModule)
        {
            int[] valueArray;
            string[] enumStringArray;

            //Populate SetBaudrateComboBox
            if (CommunicationModule.GetBaudrateEnum(out enumStringArray, out valueArray))
            {
                m_settingComPortView.SetBaudrateComboBox(enumStringArray);
            }

            //Populate SetDataFrameComboBox
            if (CommunicationModule.GetDataFrameEnum(out enumStringArray, out valueArray))
            {
                // The data frame enum is not shown as one list. It is split into three combos for
                // data bits, stop bits and parity.
                InitDataFrameComboBox(enumStringArray);
            }

            //Populate SetComPortInterfaceComboBox
            if (CommunicationModule.GetComPortInterfaceEnum(out enumStringArray, out valueArray))
            {
                m_settingComPortView.SetComPortInterfaceComboBox(enumStringArray);
            }

            //Populate TerminalResistor
            enumStringArray = new string[] { "Disable", "Enable" };
            m_settingComPortView.SetTerminalResistorComboBox(enumStringArray);

            // InitialPage runs only from the constructor, so the handler is attached once per
            // page.
            m_settingComPortView.ApplySettingClick += ApplySettingClick;
        }

        /// <summary>
        /// Maps each cached id to its name, then finds that name in the enum string list to get the
        /// combo position. If the name is missing, Array.IndexOf yields -1 and that value is passed
        /// on to the view as is.
        /// </summary>
        private void SettingAmaxCom_ReflashSettings(CommunicationModule CommunicationModule, ISettingAmaxComPort settingComPort)
        {
            string strSetting = null;
            CommunicationModule.GetComPortInterfaceName(m_iComPortInterfaceId, ref strSetting);
            string[] comPortInterfaceStr;
            int[] value;
            CommunicationModule.GetComPortInterfaceEnum(out comPortInterfaceStr, out value);
            // The position is valid only because InitialPage filled this combo from the same enum
            // in the same order. For example, a name found at position 1 selects combo item 1.
            m_settingComPortView.RefreshComPortInterface(Array.IndexOf(comPortInterfaceStr, strSetting)); //RefreshComPortInterface

            CommunicationModule.GetBaudrateName(m_iBaudrateId, ref strSetting);
            CommunicationModule.GetBaudrateEnum(out comPortInterfaceStr, out value);
            m_settingComPortView.RefreshBaudrate(Array.IndexOf(comPortInterfaceStr, strSetting)); //RefreshBaudrate

            CommunicationModule.GetDataFrameName(m_iDataFrameId, ref strSetting);
            // When the frame name has no "(a, b, c)" part, the three data frame combos are left
            // unchanged.
            if (SeprateDataFrameFields(strSetting, out string dataBits, out string stopBits, out string parity))
            {
                m_settingComPortView.RefreshDataBits(dataBits);
                m_settingComPortView.RefreshStopBits(stopBits);
                m_settingComPortView.RefreshParity(parity);
            }

            m_settingComPortView.RefreshTerminalResistor(m_bIsEnableTerminalResistor);
            m_settingComPortView.RefreshReceiveTimeout(m_iRxOptimizationTimeOut);
            bool isAssignedByOtherModule = false;

            // Flags the current port when another module already uses the same number, so the view
            // can mark the clash.
            if (m_modbusRtuPortHasBeenAssigned != null && m_modbusRtuPortHasBeenAssigned.Contains(m_usModbusRtuPort))
            {
                isAssignedByOtherModule = true;
            }
            
            m_settingComPortView.RefreshModbusRtuPort(m_usModbusRtuPort, isAssignedByOtherModule);

            // The module mode is passed to the view as a name string, not as a combo position.
            string strComModuleMode = "";
            CommunicationModule.GetComModuleModeName(m_iComModuleMode, ref strComModuleMode);
            m_settingComPortView.RefreshComModuleMode(strComModuleMode);
        }

        /// <summary>
        /// Writes in this order: interface, baudrate, terminal resistor, receive timeout, data
        /// frame, Modbus RTU port. Each step runs only when the one before succeeded, so the first
        /// failure stops the rest while earlier writes stay on the device. The device is read back
        /// at the end either way.
        /// </summary>
        private void ApplySettingClick(AmaxComSetting comSetting)
        {
            AmaxErr retErr = AmaxErr.AmaxSuccess;
            string errorMsg = "";
            try
            {
                //Set ComPort Interface
                m_amaxComModule.GetComPortInterfaceEnum(out string[] enumStringArray, out int[] valueArray);
                // Turns the selected combo position into the device value at the same enum
                // position. An out-of-range position throws, and the catch below reports it.
                int comPortInterface = valueArray[comSetting.ComPortInterfaceIdx];
                retErr = m_amaxComModule.SetComPortInterface(comPortInterface);
                if (retErr != AmaxErr.AmaxSuccess)
                {
                    errorMsg = AmaxHelper.BuildErrorMessage("Set Comm Port Interface", retErr);
                }
                else
                {
                    //Set Baudrate
                    m_amaxComModule.GetBaudrateEnum(out enumStringArray, out valueArray);
                    int baudrate = valueArray[comSetting.BaudrateIdx];
                    retErr = m_amaxComModule.SetBaudrate(baudrate);
                    if (retErr != AmaxErr.AmaxSuccess)
                    {
                        errorMsg = AmaxHelper.BuildErrorMessage("Set Baudrate", retErr);
                    }
                    else
                    {
                        //Set TerminalResistor
                        retErr = m_amaxComModule.SetTerminalResistor(comSetting.TerminalResistor);
                        if (retErr != AmaxErr.AmaxSuccess)
                        {
                            errorMsg = AmaxHelper.BuildErrorMessage("Set Terminal Resistor", retErr);
                        }
                        else
                        {
                            //Set Receive Timeout
                            retErr = m_amaxComModule.SetRxOptimizationTimeOut(comSetting.ReceiveTimeout);
                            if (retErr != AmaxErr.AmaxSuccess)
                            {
                                errorMsg = AmaxHelper.BuildErrorMessage("Set Rx Optimization TimeOut", retErr);
                            }
                            else
                            {
                                //Set Data Frame
                                int dataFrameIdx = GetDataFrameId(comSetting.DataBits, comSetting.StopBits, comSetting.Parity);
                                if (dataFrameIdx == -1)
                                {
                                    errorMsg = "The combination of DataBits, StopBits, and Parity is not supported.";
                                    retErr = AmaxErr.AmaxCommandFailed; // Return an error code
                                }
                                else
                                {
                                    retErr = m_amaxComModule.SetDataFrame(dataFrameIdx);
                                    if (retErr != AmaxErr.AmaxSuccess)
                                    {
                                        errorMsg = AmaxHelper.BuildErrorMessage("Set Data Frame", retErr);
                                    }
                                    else
                                    {
                                        //Set Modbus Rtu Port
                                        bool isAssignedByOtherModule = false;
                                        // Checked against the ports collected at construction. A
                                        // clashing port is not written, and the apply is reported
                                        // as failed.
                                        if (m_modbusRtuPortHasBeenAssigned != null && m_modbusRtuPortHasBeenAssigned.Contains(comSetting.ModbusRtuPort))
                                        {
                                            isAssignedByOtherModule = true;
                                        }

                                        if (isAssignedByOtherModule)
                                        {
                                            retErr = AmaxErr.AmaxCommandFailed; //Only show Waring
                                            // For example, if other modules use ports 1 and 3 and
                                            // the user picks 3, the message ends with "[1,3]".
                                            string strUsedModbusRtuPortList = string.Join(",", m_modbusRtuPortHasBeenAssigned);
                                            errorMsg = $"The Modbus RTU Port {comSetting.ModbusRtuPort} has been assigned to other module." +
                                                $" The occupied ports are [{strUsedModbusRtuPortList}]";
                                        }
                                        else
                                        {
                                            retErr = m_amaxComModule.SetModbusRtuPort(comSetting.ModbusRtuPort);
                                            if (retErr != AmaxErr.AmaxSuccess)
                                            {
                                                errorMsg = AmaxHelper.BuildErrorMessage("Set Modbus Rtu Port", retErr);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Any exception from the steps above, such as a bad combo position, becomes an
                // error message instead of escaping the event handler.
                errorMsg = $"Error is {exc.Message}";
                retErr = AmaxErr.AmaxCommandFailed; //If an exec has been caught, only output warning message.
            }

            if (retErr != AmaxErr.AmaxSuccess)
            {
                // The first argument marks the message as an error rather than information.
                ShowErrorMessage(true, "Error", errorMsg);
            }
            else
            {
                ShowErrorMessage(false, "Information", "Apply Setting Successfully");
            }
            // Reads the device back so the view shows the values actually in effect, including
            // after a partial apply.
            RefreshComSettings();
        }

        /// <summary>
        /// Maps the three combo box texts back to a data frame. The return value is the paired
        /// value from valueArray for the matching enum string, which SetDataFrame expects.
        /// Returns -1 when no entry matches or the enum cannot be read.
        /// </summary>
        private int GetDataFrameId(string dataBitsStr, string stopBitsStr, string parityStr)
        {
            int[] valueArray;
            string[] enumStringArray;
            if (m_amaxComModule.GetDataFrameEnum(out enumStringArray, out valueArray))
            {
                // A linear scan where the first full match wins. Entries whose text cannot be
                // split into three fields are skipped.
                for (int i = 0; i < enumStringArray.Length; i++)
                {
                    if (SeprateDataFrameFields(enumStringArray[i], out string dataBits, out string stopBits, out string parity))
                    {
                        if (dataBits == dataBitsStr && stopBits == stopBitsStr && parity == parityStr)
                        {
                            // Returns the paired device value, not the position i, even though the
                            // caller names it dataFrameIdx.
                            return valueArray[i];
                        }
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Takes the text between the first '(' and the first ')', splits it on commas and trims
        /// each part. For example, "X (8, 1, None)" gives "8", "1" and "None". It returns false
        /// when either parenthesis is missing or the inner text does not have exactly three parts.
        /// </summary>
        private bool SeprateDataFrameFields(string strDataFrame, out string dataBits,
                                            out string stopBits, out string parity)
        {
            // The out values are cleared first, so callers see empty strings on a false return.
            dataBits = "";
            stopBits = "";
            parity = "";

            int startIdx = strDataFrame.IndexOf('(');
            int endIdx = strDataFrame.IndexOf(')');
            if (startIdx == -1 || endIdx == -1)
            {
                return false;
            }

            // The length endIdx - startIdx - 1 leaves out both parentheses.
            string[] subStrings = strDataFrame.Substring(startIdx + 1, endIdx - startIdx - 1).Split(',');
            if (subStrings.Length != 3)
            {
                return false;
            }

            for (int i = 0; i < subStrings.Length; i++)
            {
                // Trimming lets " 1" from the enum text match the combo text "1" in
                // GetDataFrameId.
                subStrings[i] = subStrings[i].Trim();
            }

            dataBits = subStrings[0];
            stopBits = subStrings[1];
            parity = subStrings[2];
            return true;
        }

        /// <summary>
        /// Collects the distinct values of each field in first-seen order. The combos can therefore
        /// offer combinations that no single enum entry has; GetDataFrameId rejects those on apply.
        /// </summary>
        private void InitDataFrameComboBox(string[] ecnumString)
        {
            List<string> dataBitsList = new List<string>();
            List<string> stopBitsList = new List<string>();
            List<string> parityList = new List<string>();

            foreach (string s in ecnumString)
            {
                if (SeprateDataFrameFields(s, out string dataBits, out string stopBits, out string parity))
                {
                    if (!dataBitsList.Contains(dataBits)) { dataBitsList.Add(dataBits); }
                    if (!stopBitsList.Contains(stopBits)) { stopBitsList.Add(stopBits); }
                    if (!parityList.Contains(parity)) { parityList.Add(parity); }
                }
            }

            m_settingComPortView.SetDataBitsComboBox(dataBitsList.ToArray());
            m_settingComPortView.SetStopBitsComboBox(stopBitsList.ToArray());
            m_settingComPortView.SetParityComboBox(parityList.ToArray());
        }

        #endregion

        #region Public Members
        /// <summary>
        /// Only builds the page. Device values are not shown until RefreshComSettings runs, for
        /// example from TabSelectedIndexChanged.
        /// </summary>
        public TabAmaxComPortPage(ref EcatSystem EcatSystem, int slaveId, ISettingAmaxComPort settingComPortView)
        {
            m_eCatSys = EcatSystem;
            m_slaveId = slaveId;
            // An explicit cast, so a module of another type throws here, while null passes
            // through.
            m_amaxComModule = (CommunicationModule)m_eCatSys.GetModule(slaveId, FunctionBitMap.COM);

            m_settingComPortView = settingComPortView;
            RefreshUsedModbusRtuPortList(slaveId);
            InitialPage(ref m_amaxComModule);
        }

        /// <summary>
        /// Scans every subdevice index except this slave. It skips indexes with no COM module and
        /// ports that could not be read, and drops duplicates. For example, two other modules that
        /// both use port 2 give [2].
        /// </summary>
        private void RefreshUsedModbusRtuPortList(int slaveId)
        {
            List<ushort> modbusRtuPortList = new List<ushort>();
            // GetSubDeviceCount is called again on every pass of the loop.
            for (int i = 0; i < m_eCatSys.GetSubDeviceCount(); i++)
            {
                if (i != slaveId)
                {
                    CommunicationModule comModule = (CommunicationModule)m_eCatSys.GetModule(i, FunctionBitMap.COM);

                    if (comModule != null)
                    {
                        ushort modbusRtuPort = 0;
                        if (comModule.GetModbusRtuPort(ref modbusRtuPort) == AmaxErr.AmaxSuccess)
                        {
                            if (!modbusRtuPortList.Contains(modbusRtuPort))
                            {
                                modbusRtuPortList.Add(modbusRtuPort);
                            }
                        }
                    }
                }
            }
            // With no ports found, the field keeps its earlier value, which is null at
            // construction.
            if (modbusRtuPortList.Count > 0)
            {
                m_modbusRtuPortHasBeenAssigned = modbusRtuPortList.ToArray();
            }
        }

        /// <summary>
        /// Declared for the page contract; no code in this class raises it.
        /// </summary>
        public event EventHandler_SetTimerEnable SetTimerEnable;

        /// <summary>
        /// Raised through AppendStatusBarMesage for failures in SetConfigToDevice.
        /// </summary>
        public event EventHandler_AppendErrorMessage AppendErrorMessage;

        /// <summary>
        /// Raised directly for read errors, apply results and the mode notice, with no null check.
        /// </summary>
        public event EventHandler_ShowErrorMessage ShowErrorMessage;


        /// <summary>
        /// Refreshes first so that m_iComModuleMode holds the device's current mode before its name
        /// is checked. A mode whose name does not contain "Modbus" only triggers an information
        /// message.
        /// </summary>
        public void TabSelectedIndexChanged()
        {
            RefreshComSettings();

            string strComModuleMode = "";
            m_amaxComModule.GetComModuleModeName(m_iComModuleMode, ref strComModuleMode);
            if (!strComModuleMode.Contains("Modbus"))
            {
                string strInfo = "When using the Amax5090 with the Amax507x series Coupler, only Modbus-related modules are supported.\r\n" +
                    "Selecting other modules may result in malfunction.\r\n\r\n" +
                    "Please go to the EtherCAT Mapping page of the Amax507x main node and set the Com Module Mode to the appropriate mode.";
                ShowErrorMessage(false, "Information", strInfo);
            }
        }

        /// <summary>
        /// The Refresh* reads must come first because SettingAmaxCom_ReflashSettings pushes the
        /// cached fields to the view; calling it earlier would show stale values.
        /// </summary>
        public void RefreshComSettings()
        {
            RefreshComPortInterface();
            RefreshBaudrate();
            RefreshDataFrame();
            RefreshTernimalResistor();
            RefreshReceiveTimeout();
            RefreshModbusRtuPort();
            RefreshComModuleMode();
            SettingAmaxCom_ReflashSettings(m_amaxComModule, m_settingComPortView);
        }

        /// <summary>
        /// Like the other Refresh* methods, it reads one value straight into its cached field. A
        /// failing return code shows an error and may leave the older value in place. An exception
        /// is swallowed with no message.
        /// </summary>
        private void RefreshModbusRtuPort()
        {
            AmaxErr retErr = AmaxErr.AmaxSuccess;
            try
            {
                retErr = m_amaxComModule.GetModbusRtuPort(ref m_usModbusRtuPort);
                if (retErr != AmaxErr.AmaxSuccess)
                {
                    string errMsg = AmaxHelper.BuildErrorMessage("Get Modbus Rtu Port", retErr);
                    ShowErrorMessage(true, "Error", errMsg);
                }
            }
            catch { }
        }

        /// <summary>
        /// Stores the receive timeout that the view and GetConfigFromDevice read from the cache.
        /// </summary>
        private void RefreshReceiveTimeout()
        {
            AmaxErr retErr = AmaxErr.AmaxSuccess;
            try
            {
                retErr = m_amaxComModule.GetRxOptimizationTimeOut(ref m_iRxOptimizationTimeOut);
                if (retErr != AmaxErr.AmaxSuccess)
                {
                    string errMsg = AmaxHelper.BuildErrorMessage("Get Rx Optimization Time Out", retErr);
                    ShowErrorMessage(true, "Error", errMsg);
                }
            }
            catch { }
        }
        /// <summary>
        /// Stores the bool that RefreshTerminalResistor receives in the view.
        /// </summary>
        private void RefreshTernimalResistor()
        {
            AmaxErr retErr = AmaxErr.AmaxSuccess;
            try
            {
                retErr = m_amaxComModule.GetTerminalResistor(ref m_bIsEnableTerminalResistor);
                if (retErr != AmaxErr.AmaxSuccess)
                {
                    string errMsg = AmaxHelper.BuildErrorMessage("Get Terminal Resistor", retErr);
                    ShowErrorMessage(true, "Error", errMsg);
                }
            }
            catch { }
        }
        /// <summary>
        /// Stores the device data frame value, which SettingAmaxCom_ReflashSettings later turns
        /// into its name and three fields.
        /// </summary>
        private void RefreshDataFrame()
        {
            string strBits = "";
            AmaxErr retErr = AmaxErr.AmaxSuccess;
            try
            {
                retErr = m_amaxComModule.GetDataFrame(ref m_iDataFrameId);
                if (retErr == AmaxErr.AmaxSuccess)
                {
                    m_amaxComModule.GetDataFrameName(m_iDataFrameId, ref strBits);
                }
                else
                {
                    string errMsg = AmaxHelper.BuildErrorMessage("Get Data Frame", retErr);
                    ShowErrorMessage(true, "Error", errMsg);
                }
            }
            catch { }
        }
        /// <summary>
        /// Stores the baudrate id; SettingAmaxCom_ReflashSettings maps it to a combo position
        /// through its name.
        /// </summary>
        private void RefreshBaudrate()
        {
            string strBits = "";
            AmaxErr retErr = AmaxErr.AmaxSuccess;
            try
            {
                retErr = m_amaxComModule.GetBaudrate(ref m_iBaudrateId);
                if (retErr == AmaxErr.AmaxSuccess)
                {
                    m_amaxComModule.GetBaudrateName(m_iBaudrateId, ref strBits);
                }
                else
                {
                    string errMsg = AmaxHelper.BuildErrorMessage("Get Baudrate", retErr);
                    ShowErrorMessage(true, "Error", errMsg);
                }
            }
            catch { }
        }

        /// <summary>
        /// The mode stored here drives both the view's mode text and the Modbus check in
        /// TabSelectedIndexChanged.
        /// </summary>
        private void RefreshComModuleMode()
        {
            AmaxErr retErr = AmaxErr.AmaxSuccess;
            try
            {
                retErr = m_amaxComModule.GetComModuleMode(ref m_iComModuleMode);
                if (retErr != AmaxErr.AmaxSuccess)
                {
                    string errMsg = AmaxHelper.BuildErrorMessage("Get Com Module Mode", retErr);
                    ShowErrorMessage(true, "Error", errMsg);
                }
            }
            catch { }
        }

        /// <summary>
        /// Stores the interface id that SettingAmaxCom_ReflashSettings maps to a combo position
        /// through its name.
        /// </summary>
        private void RefreshComPortInterface()
        {
            string strBits = "";
            AmaxErr retErr = AmaxErr.AmaxSuccess;
            try
            {
                retErr = m_amaxComModule.GetComPortInterface(ref m_iComPortInterfaceId);
                if (retErr == AmaxErr.AmaxSuccess)
                {
                    m_amaxComModule.GetComPortInterfaceName(m_iComPortInterfaceId, ref strBits);
                }
                else
                {
                    string errMsg = AmaxHelper.BuildErrorMessage("Get Comm Port Interface", retErr);
                    ShowErrorMessage(true, "Error", errMsg);
                }
            }
            catch { }
        }

        /// <summary>
        /// Always returns true and reads nothing.
        /// </summary>
        public bool RefreshData()
        {
            return true;
        }

        /// <summary>
        /// Reads the device into the cached fields and copies that single set of values into one
        /// entry per channel. Read errors are shown through ShowErrorMessage, but the method still
        /// returns true. The view is not updated here.
        /// </summary>
        public bool GetConfigFromDevice(ref ModuleIOConfig moduleIOConfig)
        {
            moduleIOConfig.IsComModule = true;

            moduleIOConfig.Com = new COM();
            // The entry count comes from the module's channel count; with zero channels the
            // settings array is empty.
            moduleIOConfig.Com.ComTotal = (int)m_amaxComModule.GetChannelCount();

            RefreshComPortInterface();
            RefreshBaudrate();
            RefreshDataFrame();
            RefreshTernimalResistor();
            RefreshReceiveTimeout();
            RefreshModbusRtuPort();
            RefreshComModuleMode();

            moduleIOConfig.Com.ComPortSetting = new ComPortSetting[moduleIOConfig.Com.ComTotal];
            for (int i = 0; i < moduleIOConfig.Com.ComTotal; i++)
            {
                moduleIOConfig.Com.ComPortSetting[i] = new ComPortSetting();
                moduleIOConfig.Com.ComPortSetting[i].ComPortInterfaceId = m_iComPortInterfaceId;
                moduleIOConfig.Com.ComPortSetting[i].BaudrateId = m_iBaudrateId;
                moduleIOConfig.Com.ComPortSetting[i].DataFrameId = m_iDataFrameId;
                moduleIOConfig.Com.ComPortSetting[i].TerminalResistor = m_bIsEnableTerminalResistor;
                moduleIOConfig.Com.ComPortSetting[i].ReceiveTimeout = m_iRxOptimizationTimeOut;
                moduleIOConfig.Com.ComPortSetting[i].ModbusRtuPort = m_usModbusRtuPort;
            }

            return true;
        }

        /// <summary>
        /// Returns false only when Com or its settings array is null. Each entry is written through
        /// the same module setters, which take no channel argument. Unlike ApplySettingClick, every
        /// setter is tried even after a failure, there is no port clash check, failures go only to
        /// the status bar, and the result is true.
        /// </summary>
        public bool SetConfigToDevice(ref ModuleIOConfig moduleIOConfig)
        {
            if (null == moduleIOConfig.Com)
            {
                return false;
            }
            if (null == moduleIOConfig.Com.ComPortSetting)
            {
                return false;
            }

            for (int i = 0; i < moduleIOConfig.Com.ComTotal; i++)
            {
                AmaxErr ret = AmaxErr.AmaxSuccess;

                // Stored ids are passed straight to the setters, with no combo position mapping as
                // in ApplySettingClick.
                ret = m_amaxComModule.SetComPortInterface(moduleIOConfig.Com.ComPortSetting[i].ComPortInterfaceId);
                if (ret != AmaxErr.AmaxSuccess)
                {
                    string szMsg = AmaxHelper.BuildErrorMessage("Set Comm Port Interface", ret);
                    AppendStatusBarMesage(szMsg);
                }

                ret = m_amaxComModule.SetBaudrate(moduleIOConfig.Com.ComPortSetting[i].BaudrateId);
                if (ret != AmaxErr.AmaxSuccess)
                {
                    string szMsg = AmaxHelper.BuildErrorMessage("Set Baudrate", ret);
                    AppendStatusBarMesage(szMsg);
                }

                ret = m_amaxComModule.SetTerminalResistor(moduleIOConfig.Com.ComPortSetting[i].TerminalResistor);
                if (ret != AmaxErr.AmaxSuccess)
                {
                    string szMsg = AmaxHelper.BuildErrorMessage("Set Terminal Resistor", ret);
                    AppendStatusBarMesage(szMsg);
                }

                ret = m_amaxComModule.SetRxOptimizationTimeOut(moduleIOConfig.Com.ComPortSetting[i].ReceiveTimeout);
                if (ret != AmaxErr.AmaxSuccess)
                {
                    string szMsg = AmaxHelper.BuildErrorMessage("Set Rx Optimization TimeOut", ret);
                    AppendStatusBarMesage(szMsg);
                }

                ret = m_amaxComModule.SetDataFrame(moduleIOConfig.Com.ComPortSetting[i].DataFrameId);
                if (ret != AmaxErr.AmaxSuccess)
                {
                    string szMsg = AmaxHelper.BuildErrorMessage("Set Data Frame", ret);
                    AppendStatusBarMesage(szMsg);
                }

                ret = m_amaxComModule.SetModbusRtuPort(moduleIOConfig.Com.ComPortSetting[i].ModbusRtuPort);
                if (ret != AmaxErr.AmaxSuccess)
                {
                    string szMsg = AmaxHelper.BuildErrorMessage("Set Modbus Rtu Port", ret);
                    AppendStatusBarMesage(szMsg);
                }
            }
            return true;
        }

        /// <summary>
        /// Drops the message when nothing subscribes to AppendErrorMessage.
        /// </summary>
        private void AppendStatusBarMesage(string szMsg)
        {
            if (AppendErrorMessage != null)
                AppendErrorMessage(szMsg);
        }

        /// <summary>
        /// Always reports that load and save of this module's config is available.
        /// </summary>
        public bool IsSupportLoadSaveConfig()
        {
            return true;
        }
        #endregion

    }
}
