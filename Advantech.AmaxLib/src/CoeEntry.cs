/*
 * Describes one object dictionary entry by index, name, type text and size in bits.
 */
using System;

namespace Advantech.AmaxLib
{
    public struct CoeEntry
    {
        public uint Index;
        public string Name;
        public string Type;
        public uint BitSize;
    }
}
