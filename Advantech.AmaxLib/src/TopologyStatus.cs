/*
 * Sequential layout with Pack = 1 makes the struct 13 bytes (three UInt32 plus one byte) with no
 * padding, matching a packed native record.
 */
using System;
using System.Runtime.InteropServices;

namespace Advantech.AmaxLib
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TopologyStatus
    {
        public UInt32 TotalSlaveCount;
        public UInt32 Ring0SlaveCcount;
        public UInt32 Ring1SlaveCcount;
        public byte ScanBusy;
    }
}
