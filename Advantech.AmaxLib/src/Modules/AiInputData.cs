/*
 * One analog input sample: the raw 16-bit value, the scaled value and three burnout flags.
 */
namespace Advantech.AmaxLib.Modules
{
    public struct AiInputData
    {
        public ushort rawData;
        public double scaledData;
        public bool burnoutStatus;
        public bool burnoutUnderRange;
        public bool burnoutOverRange;
    }
}
