/*
 * Counter channel output data: a set-counter request with the value to load, latch enables, and
 * further compare, latch-reset and pulse-train controls. The value fields are uint and all other
 * fields are bool flags.
 */
namespace Advantech.AmaxLib.Modules
{
    public struct CntOutputData
    {
        public bool setCounter;
        public bool latchZEnable;
        public bool latchExternalEnable;
        public uint setCounterValue;

        /////////////////////////////////
        // For Expert 版 only
        // For EN_Latch_External_Rising
        public bool enableLatchExternalRising;
        public bool enableLatchExternalFalling;
        public bool enableResetLatchValue;
        public uint setCompareOffsetValue;
        public bool setCompareDirection;
        public bool enablePositionCompare;
        public bool setPositionCompareOffsetValue;
        public bool enablePulseTrainOutput;
    }
}
