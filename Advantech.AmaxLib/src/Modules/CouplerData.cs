/*
 * Coupler status words: voltage and current alarms and readings, ID switch, slave count, cable
 * redundancy state and a 32-bit Trigger_Reset. Unlike PowerInputData, the voltages and current
 * here are raw UInt16 values, not floats.
 */
using System;
using Advantech.AmaxLib.Core;

namespace Advantech.AmaxLib.Modules
{
    public struct CouplerData
    {
        public UInt16 Over_Voltage_1;
        public UInt16 Under_Voltage_1;
        public UInt16 Over_Voltage_2;
        public UInt16 Under_Voltage_2;
        public UInt16 Over_Current;
        public UInt16 Voltage_1;
        public UInt16 Voltage_2;
        public UInt16 Current;
        public UInt16 ID_Switch;
        public UInt16 Reserved; // for DI5 & DI6 on AMAX-5057
        public UInt16 Current_Slave_Count;
        public UInt16 Cable_Redundancy_Status;
        public UInt16 Cable_Redundancy_Linking;
        public UInt32 Trigger_Reset;
    }
}
