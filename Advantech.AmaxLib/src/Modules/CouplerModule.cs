/*
 * Handles a module that has no I/O channels: every channel count, size and offset is 0, and module
 * locating is reported as unsupported. Its live data comes from ASCII command transactions through
 * AdamTransaction, not from PDOs. GetCouplerData sends one info request and parses the fixed-width
 * hexadecimal reply into a CouplerData. ReadInputData and GetCoupleSwitchId each call it afresh,
 * so every call is a separate transaction.
 */
using Advantech.AmaxLib.Core;
using System;

namespace Advantech.AmaxLib.Modules
{
    public class CouplerModule : AmaxModuleBase
    {
        public CouplerModule(EcatSubDevice ecatSubDevice) : base(ecatSubDevice)
        {

        }
        public override string GetModuleName()
        {
            return _ecatModule.GetDeviceInfo().ProductType;
        }

        public override uint GetChannelCount()
        {
            return 0;
        }

        public bool Rescan()
        {
            string requestText = "";
            string responseText = "";
            // Success requires both a completed transaction and a '!' anywhere in the reply. Any
            // other outcome returns false.
            requestText = "$01RST\r";          
            if (_ecatModule.AdamTransaction(requestText, out responseText))
            {
                if (responseText.IndexOf("!") != -1)
                {                   
                    return true;
                }             
            }
            return false;
        }

        private bool GetCouplerData(out CouplerData couplerData)
        {
            couplerData = new CouplerData();
            string requestText = "";
            string responseText = "";
            string commandReponseText = "";

            requestText = "#01MINFO\r";
             if (_ecatModule.AdamTransaction(requestText, out responseText))
            {
                // Only a reply containing '>' is parsed. Otherwise the method returns false, with
                // couplerData left at its defaults.
                if (responseText.IndexOf(">") != -1)
                {
                    try
                    {
                        // Drops the first three characters and the last one to leave the payload.
                        // A reply shorter than four characters makes Substring throw, which the
                        // catch turns into false.
                        commandReponseText = responseText.Substring(3, responseText.Length - 4);
                        // The payload is read as back-to-back hex fields at offsets 0 to 48, so at
                        // least 52 characters are needed. For example, "0102" at offset 0 gives
                        // Over_Voltage_1 = 258.
                        couplerData.Over_Voltage_1 = Convert.ToUInt16(commandReponseText.Substring(0, 4), 16);
                        couplerData.Under_Voltage_1 = Convert.ToUInt16(commandReponseText.Substring(4, 4), 16);
                        couplerData.Over_Voltage_2 = Convert.ToUInt16(commandReponseText.Substring(8, 4), 16);
                        couplerData.Under_Voltage_2 = Convert.ToUInt16(commandReponseText.Substring(12, 4), 16);
                        couplerData.Over_Current = Convert.ToUInt16(commandReponseText.Substring(16, 4), 16);
                        couplerData.Voltage_1 = Convert.ToUInt16(commandReponseText.Substring(20, 4), 16);
                        couplerData.Voltage_2 = Convert.ToUInt16(commandReponseText.Substring(24, 4), 16);
                        couplerData.Current = Convert.ToUInt16(commandReponseText.Substring(28, 4), 16);
                        couplerData.ID_Switch = Convert.ToUInt16(commandReponseText.Substring(32, 4), 16);
                        // This field is eight hex digits but is parsed into a UInt16, so any value
                        // above FFFF throws OverflowException and the whole read returns false.
                        couplerData.Current_Slave_Count = Convert.ToUInt16(commandReponseText.Substring(36, 8), 16);
                        couplerData.Cable_Redundancy_Status = Convert.ToUInt16(commandReponseText.Substring(44, 4), 16);
                        couplerData.Cable_Redundancy_Linking = Convert.ToUInt16(commandReponseText.Substring(48, 4), 16);
                    }
                    catch (Exception)
                    {
                        
                        // Any parse failure, whether a short payload or a non-hex digit, ends the
                        // read with false.
                        return false;
                    }
                    return true;
                }                
            }
            return false;
        }

        public override uint GetChannelInputDataSize()
        {
            return 0;
        }
        public override uint GetChannelOutputDataSize() {
            return 0;
        }
    
        public override uint GetChannelInputIndexOffset() {
            return 0;
        }
      
        public override uint GetChannelOutputIndexOffset() {
            return 0;
        }
        /// <summary>
        /// Only the voltage and current fields are copied. The switch id, slave count and
        /// redundancy fields stay inside CouplerData.
        /// </summary>
        public bool ReadInputData(out PowerInputData powerInputData)
        {
            powerInputData = new PowerInputData();
            CouplerData couplerData;
            if (GetCouplerData(out couplerData))
            {
                powerInputData.Over_Voltage_1 = couplerData.Over_Voltage_1;
                powerInputData.Under_Voltage_1 = couplerData.Under_Voltage_1;
                powerInputData.Over_Voltage_2 = couplerData.Over_Voltage_2;
                powerInputData.Under_Voltage_2 = couplerData.Under_Voltage_2;
                powerInputData.Over_Current = couplerData.Over_Current;
                // Raw readings are divided by 1000 to give float values, so 24000 becomes 24.0.
                // The over- and under-limit fields are copied unscaled.
                powerInputData.Voltage_1 = Convert.ToSingle(couplerData.Voltage_1) / 1000;
                powerInputData.Voltage_2 = Convert.ToSingle(couplerData.Voltage_2) / 1000;
                powerInputData.Current = Convert.ToSingle(couplerData.Current) / 1000;
                return true;
            }
            return false;
        }

        public bool GetCoupleSwitchId(ref int switchId)
        {
            CouplerData couplerData;
            if (GetCouplerData(out couplerData))
            {
                // Each call makes a new info transaction just to read ID_Switch, and switchId is
                // untouched when that fails.
                switchId = couplerData.ID_Switch;
                return true;
            }            
            return false;
        }

        /// <summary>
        /// Locating is not supported, so both the getter and setter return AmaxFunctionNotSupported
        /// without contacting the device.
        /// </summary>
        public override AmaxErr GetLocateModuleEnable(ref bool enabled)
        {
            return AmaxErr.AmaxFunctionNotSupported;
        }

        public override AmaxErr SetLocateModuleEnable(bool enabled)
        {
            return AmaxErr.AmaxFunctionNotSupported;
        }

        /// <summary>
        /// Feature names are returned unchanged as entry names, and the channel is ignored.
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
    }
}
