/*
 * Single-bit function flags that combine with |, e.g. AI | DI gives 0x0005. None (0) means no bit
 * is set.
 */
using System;

namespace Advantech.AmaxLib
{
    [Flags]
    public enum FunctionBitMap : ushort
    {
        None = 0,
        AI = 0x0001,
        AO = 0x0002,
        DI = 0x0004,
        DO = 0x0008,
        CNT = 0x0010,
        Power = 0x0020,
        General = 0x0040,
        COM = 0x0080,
    }
}
