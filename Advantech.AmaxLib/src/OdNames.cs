/*
 * Nested static classes hold the text names of object dictionary entries for system, AI, AO, COM,
 * counter, DI, DO and power features. Because every value is const, it is copied into calling
 * assemblies at compile time, so changing one requires those callers to be rebuilt. Values
 * containing {0} are composite format strings that take a channel number, e.g.
 * string.Format(Ai.ChannelPrefix, 3) gives "AI3_". The other values are plain names with no
 * placeholder.
 */
using System;

namespace Advantech.AmaxLib
{
    public static class OdNames
    {
        /// <summary>
        /// Inside OdNames this nested class hides the System namespace. Code placed within OdNames
        /// must therefore write global::System to reach types such as System.String.
        /// </summary>
        public static class System
        {
            public const string LocateModule = "LocateModule";
        }

        public static class Ai
        {
            /// <summary>
            /// For channel 0 this formats to "AI0_". The names that follow carry no placeholder of
            /// their own.
            /// </summary>
            public const string ChannelPrefix = "AI{0}_";
            public const string Raw = "Raw";
            public const string Scale = "Scale";
            public const string Range = "Range";
            /// <summary>
            /// The value uses the short "En" form, as do the AO and DO enable names, so the
            /// constant's name and its text differ.
            /// </summary>
            public const string EnableBurnOut = "EnBurnOut";
            public const string BurnOutValue = "BurnOutValue";
            public const string BurnOut = "BurnOut";
            public const string OverRange = "OverRange";
            public const string UnderRange = "UnderRange";
            public const string UnderWindFlow = "UnderWindFlow";
            /// <summary>
            /// These two values hold their full text and no {0}, unlike the channel prefix.
            /// </summary>
            public const string SamplingRate = "AI_SamplingRate";
            public const string CjcOffset = "CJC_Offset";
        }

        public static class Ao
        {
            public const string ChannelPrefix = "AO{0}_";
            /// <summary>
            /// Differs from ChannelPrefix only by the missing underscore: channel 2 gives "AO2"
            /// here and "AO2_" there.
            /// </summary>
            public const string Output = "AO{0}";
            public const string Range = "Range";
            /// <summary>
            /// Has the same value as Ai.BurnOut, so only the containing class tells the two apart.
            /// </summary>
            public const string BurnOut = "BurnOut";
            public const string EnableOutputCurrentUnder4mA = "EnOutputCurrentUnder4mA";
            public const string EnableSlewRate = "EnSlewRate";
            public const string SlewRate = "SlewRate";
            public const string EnableSafeState = "EnSafeState";
            public const string SafeStateValue = "SafeStateValue";
            public const string OutputCurrentUnder4mA = "OutputCurrentUnder4mA";
        }

        public static class Com
        {
            public const string Baudrate = "Baudrate";
            /// <summary>
            /// Unlike the other groups, several values here are phrases that contain spaces.
            /// </summary>
            public const string DataFrame = "Data frame";
            public const string ComPortInterface = "COM port interface";
            public const string EnableTerminalResistor = "Enable terminal resistor";
            public const string ReceiveTimeOut = "Rx optimization ms of time out";
            public const string ModbusRtuPort = "Communication port number";
            public const string ComModuleMode = "COM Module mode";
        }

        public static class Counter
        {
            /// <summary>
            /// A counter channel has three prefixes. For channel 1, string.Format gives "CI1_",
            /// "CO1_" and "C1_" respectively. The name parts below join their words with
            /// underscores.
            /// </summary>
            public const string InputPdoPrefix = "CI{0}_";
            public const string OutputPdoPrefix = "CO{0}_";
            public const string CfgPrefix = "C{0}_";
            public const string CounterValue = "Counter_Value";
            public const string StatusOfInputA = "Status_of_Input_A";
            public const string StatusOfInputB = "Status_of_Input_B";
            public const string StatusOfInputZ = "Status_of_Input_Z";
            public const string StatusOfExternalLatch = "Status_of_external_Latch";
            public const string FrequencyValue = "Frequency_Value";
            public const string UnderFlow = "Under_Flow";
            public const string OverFlow = "Over_Flow";
            public const string LatchValue = "Latch_Value";
            public const string LatchZValid = "Latch_Z_Valid";
            public const string LatchExternalValid = "Latch_External_Valid";
            public const string ModeSelect = "Mode_Select";
            public const string ReversionOfRotation = "Reversion_of_Rotation";
            public const string ZPulseActivePolarity = "Z_Pulse_Active_Polarity";
            public const string ZAndGateActivePolarity = "Z_And_Gate_Active_Polarity";
            public const string ExternalLatchActivePolarity = "External_Latch_Active_Polarity";
            public const string EnableLatchZ = "Enable_Latch_Z";
            public const string EnableLatchExternal = "Enable_Latch_External";
            public const string EnableLatchExternalRising = "Enable_Latch_External_Rising";
            public const string EnableLatchExternalFalling = "Enable_Latch_External_Falling";
            public const string EnableResetLatchValue = "Enable_Reset_Latch_Value";
            public const string InputFilterTime = "Input_Filter_Time";
            public const string SetCounterValue = "Set_Counter_Value";
            /// <summary>
            /// SetCounter, SetCounterValue and SetCounterDone share one stem and differ only by the
            /// "_Value" and "_Done" suffixes.
            /// </summary>
            public const string SetCounter = "Set_Counter";
            public const string SetCounterDone = "Set_Counter_Done";
            public const string EnableZPulseReset = "Enable_Z_Pulse_Reset";
            public const string EnableExternalReset = "Enable_External_Reset";
            public const string EnableRegisterReload = "Enable_Register_Reload";
            public const string ReloadCounterValues = "Reload_Counter_Values";
            public const string FrequencyMeasureInputSelect = "Frequency_Measure_Input_Select";
            public const string PositionCompareSourceSelect = "Position_Compare_Source_Select";
            public const string PositionCompareLatchPolarity = "Position_Compare_Latch_Polarity";
            public const string PositionCompareOutputPolarity = "Position_Compare_Output_Polarity";
            public const string PositionCompareOutputWidth = "Position_Compare_Output_Width";
            public const string SetPositionCompareOffset = "Set_Position_Compare_Offset";
            public const string SetPositionCompareOffsetValue = "Set_Position_Compare_Offset_Value";
            public const string SetPositionCompareDirection = "Set_Position_Compare_Direction";
            public const string EnablePositionCompare = "Enable_Position_Compare";
            public const string SetPositionCompareOffsetDone = "Set_Position_Compare_Offset_Done";
            public const string EnablePositionCompareDone = "Enable_Position_Compare_Done";
            public const string ResetLatchValueValid = "Reset_Latch_Value_Valid";
            public const string PulseTrainPosWidth = "Pulse_Train_Pos_Width";
            public const string PulseTrainNegWidth = "Pulse_Train_Neg_Width";
            public const string PulseTrainNumber = "Pulse_Train_Number";
            public const string EnablePulseTrainOutput = "Enable_Pulse_Train_Output";
            public const string EnablePulseTrainOutputDone = "Enable_Pulse_Train_Output_Done";

            /// <summary>
            /// These two end in two underscores and hold no {0}, unlike the CI and CO prefixes.
            /// </summary>
            public const string Amax5081InputPdoBitDataPrefix = "Status__";
            public const string Amax5081OutputBitDataPdoPrefix = "Control__";
        }

        public static class Di
        {
            public const string ChannelPrefix = "DI{0}_";
            /// <summary>
            /// For channel 4, ChannelPrefix gives "DI4_" and Input gives "DI4".
            /// </summary>
            public const string Input = "DI{0}";
            /// <summary>
            /// The filter settings use a fixed "DI_" text instead of the per-channel format.
            /// </summary>
            public const string EnableFilter = "DI_EnFilter";
            public const string FilterTime = "DI_FilterTime";
        }

        public static class Do
        {
            public const string ChannelPrefix = "DO{0}_";
            public const string Output = "DO{0}";
            /// <summary>
            /// Same values as Ao.EnableSafeState and Ao.SafeStateValue.
            /// </summary>
            public const string EnableSafeState = "EnSafeState";
            public const string SafeStateValue = "SafeStateValue";
        }

        public static class Power
        {
            /// <summary>
            /// Same format as Di.Input, so power DI channel 0 also formats to "DI0".
            /// </summary>
            public const string DiInput = "DI{0}";
            /// <summary>
            /// These names match the CouplerData and PowerInputData field names exactly,
            /// underscores included.
            /// </summary>
            public const string OverVoltage1 = "Over_Voltage_1";
            public const string UnderVoltage1 = "Under_Voltage_1";
            public const string OverVoltage2 = "Over_Voltage_2";
            public const string UnderVoltage2 = "Under_Voltage_2";
            public const string OverCurrent = "Over_Current";
            public const string Voltage1 = "Voltage_1";
            public const string Voltage2 = "Voltage_2";
            public const string Current = "Current";
        }
    }
}
