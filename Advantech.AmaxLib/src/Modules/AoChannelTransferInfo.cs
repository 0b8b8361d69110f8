/*
 * Internal per-channel AO conversion settings: the value range, scaledFactor, resolution and a
 * transferedFromScaledData flag.
 */
using System;

namespace Advantech.AmaxLib.Modules
{
    struct AoChannelTransferInfo
    {
        public ValueRangeInfo rangeInfo;
        public bool transferedFromScaledData;
        public double scaledFactor;
        public UInt32 resolution;
    }

}
