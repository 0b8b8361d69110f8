/*
 * An AmaxValueRange code with its fLow and fHigh bounds and unit text.
 */
namespace Advantech.AmaxLib
{
    public struct ValueRangeInfo
    {
        public AmaxValueRange iGainCode;
        public double fLow;
        public double fHigh;
        public string strUnit;
    }
}
