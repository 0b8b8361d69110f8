/*
 * Exposes the serial communication settings of a module (baud rate, data frame, port interface,
 * terminal resistor, receive timeout, port number and mode) as typed getters and setters over the
 * wrapped EcatSubDevice. Each setting is addressed by a fixed entry-name string. Getters call
 * ReadConfigByName and convert the returned object, setters call WriteConfigByName, and the Enum
 * methods fetch the list of choices under the same name. The Name methods combine such a choice
 * list with an id to produce display text for a setting.
 */
using Advantech.AmaxLib.Core;
using System;

namespace Advantech.AmaxLib.Modules
{
    public class CommunicationModule : AmaxModuleBase
    {

        /// <param name="ecatSubDevice">EcatSubDevice class instance</param>
        public CommunicationModule(EcatSubDevice ecatSubDevice) : base(ecatSubDevice)
        {
           
        }

        /// <summary>
        /// Gets the module name.
        /// </summary>
        public override string GetModuleName()
        {
            // The module name is the ProductType from the device info, not a fixed string.
            return _ecatModule.GetDeviceInfo().ProductType;
        }

        public override uint GetChannelCount()
        {
            // The channel count is the device's COM channel count.
            return _ecatModule.GetComChannelCount();
        }

        /// <summary>
        /// These strings are the configuration entry names passed to the device. Each one is used
        /// for reading, writing and listing choices, so changing a string affects all three paths
        /// for that setting.
        /// </summary>
        private static readonly string UiControlBaudrate = "Baudrate";
        private static readonly string UiControlDataFrame = "Data frame";
        private static readonly string UiControlComPortInterface = "COM port interface";
        private static readonly string UiControlEnableTerminalResistor = "Enable terminal resistor";
        private static readonly string UiControlReceiveTimeOut = "Rx optimization ms of time out";
        private static readonly string UiControlModbusRtuPort = "Communication port number";

        private static readonly string UiControlComModuleMode = "COM Module mode";

        /// <summary>
        /// Returns true only when GetEnumItems reports AmaxSuccess. The arrays are whatever
        /// GetEnumItems placed in its out parameters.
        /// </summary>
        public bool GetBaudrateEnum(out string[] enumItems, out int[] ids)
        {
            return (_ecatModule.GetEnumItems(UiControlBaudrate, out enumItems, out ids) == AmaxErr.AmaxSuccess);
        }

        /// <summary>
        /// Per-channel sizes and offsets, here and in the three methods below, are taken from the
        /// device's Ao channel getters.
        /// </summary>
        public override uint GetChannelInputDataSize()
        {
            return _ecatModule.GetAoChannelInputDataSize();
        }

        public override uint GetChannelOutputDataSize()
        {
            return _ecatModule.GetAoChannelOutputDataSize();
        }


        public override uint GetChannelInputIndexOffset()
        {
            return _ecatModule.GetAoChannelInputIndexOffset();
        }

        public override uint GetChannelOutputIndexOffset()
        {
            return _ecatModule.GetAoChannelOutputIndexOffset();
        }

        /// <summary>
        /// The feature name is used unchanged as the entry name, and the channel argument is
        /// ignored. The two methods below behave the same way.
        /// </summary>
        public override string GetInputPdoEntryName(string featureName, int channel)
        {
            return featureName;
        }

        public override string GetOutputPdoEntryName(string featureName, int channel)
        {
            return featureName;
        }

        public override string GetCfgEntryName(string featureName, int channel)
        {
            return featureName;
        }

        /// <summary>
        /// Gets the data frame enum.
        /// </summary>
        /// <param name="ecnumString">The ecnum string.</param>
        /// <param name="enumId">The enum identifier.</param>
        public bool GetDataFrameEnum(out string[] ecnumString, out int[] enumId)//取得DataFramEnum
        {
            return (_ecatModule.GetEnumItems(UiControlDataFrame, out ecnumString, out enumId) == AmaxErr.AmaxSuccess);
        }

        public bool GetComPortInterfaceEnum(out string[] ecnumString, out int[] enumId)
        {
            return (_ecatModule.GetEnumItems(UiControlComPortInterface, out ecnumString, out enumId) == AmaxErr.AmaxSuccess);
        }

        /// <summary>
        /// Gets the com port interface.
        /// </summary>
        /// <param name="iComPortInterface">The i com port interface.</param>
        public AmaxErr GetComPortInterface(ref int iComPortInterface)
        {
            string fieldName = UiControlComPortInterface;
            // The out value is reset to 0 before the read, so a failed read leaves 0. Callers must
            // check the returned error code to tell a failure apart from a stored 0.
            iComPortInterface = 0;
            object fieldValue;
            var errCode = _ecatModule.ReadConfigByName(fieldName, out fieldValue);
            if (errCode == AmaxErr.AmaxSuccess)
            {
                iComPortInterface = Convert.ToInt32(fieldValue);
            }
            return errCode;
        }

        /// <summary>
        /// The id is used as a position in the choice-text array, not looked up in the ids array.
        /// An id at or past the end of the array leaves strComPortInterface as it was, while a
        /// negative id throws IndexOutOfRangeException.
        /// </summary>
        public void GetComPortInterfaceName(int iComPortInterface, ref string strComPortInterface)
        {
            string[] ecnumString;
            int[] enumId;
            GetComPortInterfaceEnum(out ecnumString, out enumId);
            if (iComPortInterface < ecnumString.Length)
                strComPortInterface = ecnumString[iComPortInterface];
        }

        //ComModule Mode

        public bool GetComModuleModeEnum(out string[] enumItems, out int[] ids)
        {
            return (_ecatModule.GetEnumItems(UiControlComModuleMode, out enumItems, out ids) == AmaxErr.AmaxSuccess);
        }

        /// <summary>
        /// Uses the same positional lookup as GetComPortInterfaceName, but against the mode
        /// choices.
        /// </summary>
        public void GetComModuleModeName(int iComPortInterface, ref string strComPortInterface)
        {
            string[] ecnumString;
            int[] enumId;
            GetComModuleModeEnum(out ecnumString, out enumId);
            if (iComPortInterface < ecnumString.Length)
                strComPortInterface = ecnumString[iComPortInterface];
        }

        public AmaxErr GetComModuleMode(ref int comModuleModeId)
        {
            string fieldName = UiControlComModuleMode;
            // The id is reset to 0 before the read, so a caller sees 0 when the read fails.
            comModuleModeId = 0;
            object fieldValue;
            var errCode = _ecatModule.ReadConfigByName(fieldName, out fieldValue);
            if (errCode == AmaxErr.AmaxSuccess)
            {
                comModuleModeId = Convert.ToInt32(fieldValue);
            }
            return errCode;
        }
        /// <summary>
        /// Follows the same read pattern: 0 on failure, otherwise the stored value converted with
        /// Convert.ToInt32.
        /// </summary>
        public AmaxErr GetBaudrate(ref int iBaudrateId)//取得baudrate
        {
            string fieldName = UiControlBaudrate;
            iBaudrateId = 0;
            object fieldValue;
            var errCode = _ecatModule.ReadConfigByName(fieldName, out fieldValue);
            if (errCode == AmaxErr.AmaxSuccess)
            {
                iBaudrateId = Convert.ToInt32(fieldValue);
            }
            return errCode;
        }

        /// <summary>
        /// The id is used as a position in the choice list. For example, with choices {"A","B"}, an
        /// id of 1 yields "B", while an id of 2 leaves strBaudrate unchanged.
        /// </summary>
        public void GetBaudrateName(int iBaudrateId, ref string strBaudrate)
        {
            string[] enumItems;
            int[] ids;
            GetBaudrateEnum(out enumItems, out ids);
            if (iBaudrateId < enumItems.Length)
                strBaudrate = enumItems[iBaudrateId];
        }

        /// <summary>
        /// Reads the data frame id, or 0 when ReadConfigByName does not succeed.
        /// </summary>
        public AmaxErr GetDataFrame(ref int iDataFrameId)//GetDataFrame
        {
            string fieldName = UiControlDataFrame;
            iDataFrameId = 0;
            object fieldValue;
            var errCode = _ecatModule.ReadConfigByName(fieldName, out fieldValue);
            if (errCode == AmaxErr.AmaxSuccess)
            {
                iDataFrameId = Convert.ToInt32(fieldValue);
            }
            return errCode;
        }

        /// <summary>
        /// Looks up the id as a position in the data frame choices. Ids at or past the end leave
        /// strDataFrame unchanged.
        /// </summary>
        public void GetDataFrameName(int m_iDataFrameId, ref string strDataFrame)
        {
            string[] ecnumString;
            int[] enumId;

            GetDataFrameEnum(out ecnumString, out enumId);

            if (m_iDataFrameId < ecnumString.Length)
                strDataFrame = ecnumString[m_iDataFrameId];
        }

        public AmaxErr GetTerminalResistor(ref bool bIsEnableTerminalResistor)//GetTerminalResistor
        {
            string fieldName = UiControlEnableTerminalResistor;
            // Defaults to false, so a failed read also reports the resistor as disabled. Check the
            // error code to tell the two apart.
            bIsEnableTerminalResistor = false;
            object fieldValue;
            var errCode = _ecatModule.ReadConfigByName(fieldName, out fieldValue);
            if (errCode == AmaxErr.AmaxSuccess)
            {
                bIsEnableTerminalResistor = Convert.ToBoolean(fieldValue);
            }
            return errCode;
        }

        public AmaxErr GetRxOptimizationTimeOut(ref int iRxOptimizationTimeOut)//GetRxOptimizationTimeOut
        {
            // Reads the timeout as an int, or 0 on failure.
            string fieldName = UiControlReceiveTimeOut;
            iRxOptimizationTimeOut = 0;
            object fieldValue;
            var errCode = _ecatModule.ReadConfigByName(fieldName, out fieldValue);
            if (errCode == AmaxErr.AmaxSuccess)
            {
                iRxOptimizationTimeOut = Convert.ToInt32(fieldValue);
            }
            return errCode;

        }



        /// <summary>
        /// Each setter passes its value straight to WriteConfigByName and returns that error code.
        /// No range or enum-membership check happens here, so ids should come from the matching
        /// Enum method.
        /// </summary>
        public AmaxErr SetComPortInterface(int comPortInterfaceId)
        {
            string fieldName = UiControlComPortInterface;
            return _ecatModule.WriteConfigByName(fieldName, comPortInterfaceId);
        }

        public AmaxErr SetBaudrate(int iBaudrateId)
        {
            string fieldName = UiControlBaudrate;
            return _ecatModule.WriteConfigByName(fieldName, iBaudrateId);
        }

        public AmaxErr SetTerminalResistor(bool terminalResistor)
        {
            string fieldName = UiControlEnableTerminalResistor;
            return _ecatModule.WriteConfigByName(fieldName, terminalResistor);
        }

        public AmaxErr SetRxOptimizationTimeOut(int receiveTimeout)
        {
            string fieldName = UiControlReceiveTimeOut;
            return _ecatModule.WriteConfigByName(fieldName, receiveTimeout);
        }

        public AmaxErr SetDataFrame(int dataFrameId)
        {
            string fieldName = UiControlDataFrame;
            return _ecatModule.WriteConfigByName(fieldName, dataFrameId);
        }

        /// <summary>
        /// Gets the modbus RTU port.
        /// </summary>
        /// <param name="modbusRtuPort">The modbus RTU port.</param>
        public AmaxErr GetModbusRtuPort(ref ushort modbusRtuPort)
        {
            string fieldName = UiControlModbusRtuPort;
            // The value is converted with Convert.ToUInt16, so a stored number outside 0 to 65535
            // throws OverflowException instead of returning an error code.
            modbusRtuPort = 0;
            object fieldValue;
            var errCode = _ecatModule.ReadConfigByName(fieldName, out fieldValue);
            if (errCode == AmaxErr.AmaxSuccess)
            {
                modbusRtuPort = Convert.ToUInt16(fieldValue);
            }
            return errCode;
        }
        public AmaxErr SetModbusRtuPort(ushort modbusRtuPort)
        {
            string fieldName = UiControlModbusRtuPort;
            // Written as a ushort, the same type the getter converts to.
            return _ecatModule.WriteConfigByName(fieldName, modbusRtuPort);
        }
    }
}
