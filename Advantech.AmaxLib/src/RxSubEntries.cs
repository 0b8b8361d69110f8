/*
 * One mapped sub-entry: index, subindex, data type text, bit length and name.
 */
using System;

namespace Advantech.AmaxLib
{
    public struct RxSubEntries
    {
        public UInt32 Index;
        public UInt32 SubIndex;
        public string DataType;
        public UInt32 BitLen;
        public string Name;
    }
}
