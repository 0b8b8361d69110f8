/*
 * Has the same fields as AoChannelTransferInfo. Both structs have no access modifier, so they are
 * internal to the assembly.
 */
using System;

namespace Advantech.AmaxLib.Modules
{
    struct ChannelTransferInfo
    {
        public ValueRangeInfo rangeInfo;
        public bool transferedFromScaledData;
        public double scaledFactor;
        public UInt32 resolution;
    }

}
