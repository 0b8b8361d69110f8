/*
 * A value for an analog output channel, held both as a raw UInt16 and as a scaled double.
 */
using System;

namespace Advantech.AmaxLib.Modules
{
    public struct AoOutputData
    {
        public UInt16 rawData;
        public double scaledData;
    }
}
