/*
 * Enumerations for the Adam250PN digital I/O module: channel direction, reaction to a CPU stop and
 * input delay, each member with its Description display text.
 */
using System.ComponentModel;

namespace Advantech.AdamForm.Adam200.Adam250PN
{
    public enum DioOperationMode : int
    {
        [Description("DO")]
        DoMode = 0,
        [Description("DI")]
        DiMode = 1,
    }

    public enum ReactionToCpuStop : int
    {
        [Description("Shutdown")]
        HoldLastValue = 0,
        [Description("Keep last value")]
        SetToZero = 1,
        [Description("Output substitute value 1")]
        SetTo4mA = 2,
    }

    /// <summary>
    /// Values run from 0 to 8 in order and end with DelayNone = 8, so a zero value means the 0.05
    /// ms delay, not no delay.
    /// </summary>
    public enum InputDelay : int
    {
        [Description("0.05 ms")]
        Delay0_05ms = 0,
        [Description("0.1 ms")]
        Delay0_1ms = 1,
        [Description("0.4 ms")]
        Delay0_4ms = 2,
        [Description("0.8 ms")]
        Delay0_8ms = 3,
        [Description("1.6 ms")]
        Delay1_6ms = 4,
        [Description("3.2 ms")]
        Delay3_2ms = 5,
        [Description("12.8 ms")]
        Delay12_8ms = 6,
        [Description("20 ms")]
        Delay20ms = 7,
        [Description("None")]
        DelayNone = 8,
    }
}
