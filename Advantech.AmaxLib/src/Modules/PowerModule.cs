/*
 * Reads a power module's status from its input PDOs: over- and under-voltage values, over-current,
 * voltages, current and a variable number of digital input states. ReadInputData first refreshes
 * the input buffer with ReadInputPdoToBuffer and only then reads each field by name. The module
 * has no per-channel data, so sizes and offsets are 0, PDO and config names pass through
 * unchanged, and locating is not supported.
 */
using System;
using Advantech.AmaxLib.Core;

namespace Advantech.AmaxLib.Modules
{
    public class PowerModule:AmaxModuleBase
    {
        /// <param name="ecatSubDevice">EcatSubDevice class instance</param>
        public PowerModule(EcatSubDevice ecatSubDevice) : base(ecatSubDevice)
        {
            _ecatModule.GetPwrDiChannelCount();
        }
        /// <summary>
        /// Gets power module name
        /// </summary>
        public override string GetModuleName()
        {
            return _ecatModule.GetDeviceInfo().ProductType;
        }
        public override uint GetChannelCount()
        {
            
            // The channel count is the number of power DI channels, which also sizes DiStatus in
            // ReadInputData.
            return _ecatModule.GetPwrDiChannelCount();
        }
        /// <summary>
        /// No per-channel data is exposed, so this size and the size and offsets below are all 0.
        /// </summary>
        public override uint GetChannelInputDataSize()
        {
            return 0;
        }
        public override uint GetChannelOutputDataSize()
        {
            return 0;
        }
       
        public override uint GetChannelInputIndexOffset()
        {
            return 0;
        }
        public override uint GetChannelOutputIndexOffset()
        {
            return 0;
        }
        
        /// <summary>
        /// Reads the input data.
        /// </summary>
        /// <param name="powerInputData">The power input data.</param>
        public bool ReadInputData(out PowerInputData powerInputData)
        {
            // A new PowerInputData is created first, so the out value is set even when the buffer
            // read fails and false is returned.
            powerInputData = new PowerInputData();
            object outputValue;
            //get pwr di channel count
            var diChannelCount = _ecatModule.GetPwrDiChannelCount();
            //read all pdo data
            if (_ecatModule.ReadInputPdoToBuffer() == AmaxErr.AmaxSuccess)
            {
                _ecatModule.GetInputPdoField(InputPdoFieldOverVoltage1, out outputValue);
                powerInputData.Over_Voltage_1 = Convert.ToUInt16(outputValue);

                _ecatModule.GetInputPdoField(InputPdoFieldUnderVoltage1, out outputValue);
                powerInputData.Under_Voltage_1 = Convert.ToUInt16(outputValue);

                _ecatModule.GetInputPdoField(InputPdoFieldOverVoltage2, out outputValue);
                powerInputData.Over_Voltage_2 = Convert.ToUInt16(outputValue);

                _ecatModule.GetInputPdoField(InputPdoFieldUnderVoltage2, out outputValue);
                powerInputData.Under_Voltage_2 = Convert.ToUInt16(outputValue);

                _ecatModule.GetInputPdoField(InputPdoFieldOverCurrent, out outputValue);
                powerInputData.Over_Current = Convert.ToUInt16(outputValue);
                _ecatModule.GetInputPdoField(InputPdoFieldVoltage1, out outputValue);
                // Voltages and current are converted straight to float with no scaling, unlike
                // CouplerModule, which divides its raw values by 1000.
                powerInputData.Voltage_1 = Convert.ToSingle(outputValue);

                _ecatModule.GetInputPdoField(InputPdoFieldVoltage2, out outputValue);
                powerInputData.Voltage_2 = Convert.ToSingle(outputValue);

                _ecatModule.GetInputPdoField(InputPdoFieldCurrent, out outputValue);
                powerInputData.Current = Convert.ToSingle(outputValue);
                // With zero DI channels, DiStatus keeps PowerInputData's default value.
                if (diChannelCount > 0)
                {
                    //di
                    powerInputData.DiStatus=new ushort[diChannelCount];
                    for (int pdoIdx = 0; pdoIdx < diChannelCount; pdoIdx++)
                    {
                        // Field names come from the DI{0} pattern, so channels 0, 1 and 2 read
                        // DI0, DI1 and DI2.
                        var fieldName = string.Format(InputPdoFieldDi, pdoIdx);
                        _ecatModule.GetInputPdoField(fieldName, out outputValue);
                        powerInputData.DiStatus[pdoIdx] = Convert.ToUInt16(outputValue);
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// These are the input PDO field names read by ReadInputData. Changing one changes which
        /// field is looked up.
        /// </summary>
        private static readonly string InputPdoFieldOverVoltage1="Over_Voltage_1";
        private static readonly string InputPdoFieldUnderVoltage1= "Under_Voltage_1";
        private static readonly string InputPdoFieldOverVoltage2="Over_Voltage_2";
        private static readonly string InputPdoFieldUnderVoltage2 ="Under_Voltage_2";
        private static readonly string InputPdoFieldOverCurrent ="Over_Current";
        private static readonly string InputPdoFieldVoltage1 ="Voltage_1";
        private static readonly string InputPdoFieldVoltage2 ="Voltage_2";
        private static readonly string InputPdoFieldCurrent ="Current";
        /// <summary>
        /// Public so other code can build the same DI field names with string.Format.
        /// </summary>
        public static readonly string InputPdoFieldDi = "DI{0}";//Power Module use this as data tag

        /// <summary>
        /// Locating is not supported, so both accessors return AmaxFunctionNotSupported.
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
        /// Names are returned unchanged, and the channel is ignored.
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
