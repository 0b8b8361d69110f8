/*
 * Input-side data for an analog output channel: raw value, scaled value and burnout status.
 */
namespace Advantech.AmaxLib.Modules
{
    public struct AoInputData
    {
        // Burnout status
        public bool burnoutStatus;
        public ushort rawData;
        public double scaledData;
    }
}
