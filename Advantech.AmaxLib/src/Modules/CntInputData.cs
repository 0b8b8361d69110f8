/*
 * Counter channel input data: completion and latch-valid flags, overflow and underflow flags, and
 * the states of inputs A, B, Z and L. The counter, latch and frequency values are 32-bit unsigned.
 */
namespace Advantech.AmaxLib.Modules
{
    public struct CntInputData
    {
        /// <summary>
        /// The ...Done and ...Valid flags are named after requests in CntOutputData, e.g.
        /// setCounterDone after setCounter.
        /// </summary>
        public bool setCounterDone;
        public bool latchZValid;
        public bool latchExternalValid;
        public bool overFlow;
        public bool underFlow;
        public bool statusOfInputA;
        public bool statusOfInputB;
        public bool statusOfInputZ;
        public bool statusOfInputL;

        public uint counterValue;
        public uint latchValue;
        public uint frequencyValue;

        /////////////////////////////////
        // For Expert 版 only
        public bool resetLatchValueValid;
        public bool setPositionCompareOffsetDone;
        public bool enablePositionCompareDone;
        public bool enablePulseTrainOutputDone;
    }
}
