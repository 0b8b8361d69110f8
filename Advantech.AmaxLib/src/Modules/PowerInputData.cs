/*
 * Power module readings: UInt16 alarm words, float voltages and current, and DI states. MarshalAs
 * fixes DiStatus at four elements when the struct is marshalled, but the managed array starts out
 * null.
 */
using System;
using System.Runtime.InteropServices;

namespace Advantech.AmaxLib.Modules
{
    public struct PowerInputData
    {
        public UInt16 Over_Voltage_1;
        public UInt16 Under_Voltage_1;
        public UInt16 Over_Voltage_2;
        public UInt16 Under_Voltage_2;
        public UInt16 Over_Current;
        public float Voltage_1;
        public float Voltage_2;
        public float Current;    //v2.2
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)] public UInt16[] DiStatus;
    }
}
