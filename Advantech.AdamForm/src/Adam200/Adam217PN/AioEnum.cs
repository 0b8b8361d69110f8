/*
 * Enumerations for the Adam217PN analog I/O module: channel operation mode, signal range, sample
 * rate with filter, fail-safe behaviour, channel status and diagnostic bits. Each member carries a
 * Description attribute with its display text. ISettingAIO's Init methods receive these enum
 * types, as a Type or as a List of Diagnostic, to fill their selectors. The integer values are
 * fixed codes rather than positions, so converting between a member and its number needs a cast,
 * not a list index.
 */
using System;
using System.ComponentModel;

namespace Advantech.AdamForm.Adam200.Adam217PN
{
    public enum AioOperationMode : int
    {
        [Description("Deactivated")]
        Deactivated = 0,
        [Description("Analog Input")]
        AiMode = 1,
        [Description("Analog Ouput")]
        AoMode = 2,
    }

    /// <summary>
    /// Values are not consecutive (323 to 386, with gaps), so a combo box index cannot be cast to a
    /// range. RefreshAIORangeComboBox in ISettingAIO receives the range as a raw int together with
    /// the mode.
    /// </summary>
    public enum AioRangeType : int
    {
        [Description("+/- 10 V")]
        V_Neg10To10 = 323,
        [Description("0~10 V")]
        V_0To10 = 328,
        [Description("1~5 V")]
        V_1To5 = 336,
        [Description("4~20 mA")]
        mA_4To20 = 384,
        [Description("+/- 20 mA")]
        mA_Neg20To20 = 385,
        [Description("0~20 mA")]
        mA_0To20 = 386,
    }

    public enum Sample_Rate : int
    {
        [Description("50SPS+Sinc3 (54 ms)")]
        R_50SPS_SIN3 = 0,
        [Description("60SPS+Sinc3 (64 ms)")]
        R_60SPS_SIN3 = 1,
        [Description("16SPS+Sinc3 (184 ms)")]
        R_16SPS_SIN3 = 2,

        [Description("50SPS+Sinc1 (21 ms)")]
        R_50SPS_SIN1 = 3,
        [Description("60SPS+Sinc1 (24 ms)")]
        R_60SPS_SIN1 = 4,
        [Description("16SPS+Sinc1 (64 ms)")]
        R_16SPS_SIN1 = 5,
        [Description("7200SPS+Sinc3 (4 ms)")]
        R_7200SPS_SIN3 = 6,
    }

    /// <summary>
    /// Value 2 has no member. A raw 2 cast to this type is not defined, so Enum.IsDefined returns
    /// false and the value has no Description.
    /// </summary>
    public enum FailSafeMode : int
    {
        [Description("Shut down")]
        Shut_Down = 0,
        [Description("Maintain last value")]
        Maintain_Last_Value = 1,
        [Description("Output value")]
        Output_Value = 3,
    }

    public enum Channel_Status : int
    {
        [Description("Normal")]
        Normal = 0,
        [Description("Under Flow")]
        Under_Flow = 1,
        [Description("Under Range")]
        Under_Range = 2,
        [Description("Open Circuit")]
        Open_Circuit = 4,
        [Description("Over Range")]
        Over_Range = 8,
        [Description("Over Flow")]
        Over_Flow = 16,
    }

    /// <summary>
    /// Each of the 14 members is a distinct single bit from 0x1 to 0x2000, so a mask can be tested
    /// one member at a time with a bitwise AND.
    /// </summary>
    public enum Diagnostic : int
    {
        [Description("AI Sensor Supply short")]
        Diag_AiSensorSupplyShort = 0x1,
        [Description("AO Short-Circuit ground to Supply")]
        Diag_AoShortGroundToSupply = 0x2,
        [Description("AO Short-Circuit ground to Channel")]
        Diag_AoShortGroundToChannel = 0x4,
        [Description("Low Voltage 1L+ Fault")]
        Diag_LowVoltage1LFault = 0x8,
        [Description("Over current")]
        Diag_OverCurrent = 0x10,
        [Description("Over voltage 1L+")]
        Diag_OverVoltage1L = 0x20,
        [Description("AI Over current")]
        Diag_AiOverCurrent = 0x40,
        [Description("Parameter Error")]
        Diag_ParameterError = 0x80,
        [Description("AI Wire Break")]
        Diag_AiWireBreak = 0x100,
        [Description("AI Under Flow")]
        Diag_AiUnderFlow = 0x200,
        [Description("AI Over Flow")]
        Diag_AiOverFlow = 0x400,
        [Description("AO Wire Break")]
        Diag_AoWireBreak = 0x800,
        [Description("AO Under Flow")]
        Diag_AoUnderFlow = 0x1000,
        [Description("AO Over Flow")]
        Diag_AoOverFlow = 0x2000,
    }
}
