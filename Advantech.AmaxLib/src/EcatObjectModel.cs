/*
 * Plain data classes describe EtherCAT object entries, type information and slot module choices.
 * They hold no behaviour and check no values. TypeSubItemEntry carries the shared name, type, size
 * and offset fields. EcatOdEntry extends it with an object index, and TypeInfo groups sub-items,
 * enum values and array bounds under dictionaries keyed by name.
 */
using System;
using System.Collections.Generic;

namespace Advantech.AmaxLib
{
    /// <summary>
    /// Pairs the inherited SubIndex with an object Index. The local I/O generator sets Index from
    /// field position and SubIndex to 0.
    /// </summary>
    public class EcatOdEntry : TypeSubItemEntry
    {
        public uint Index;
    }

    public class TypeEnumEntry
    {
        public Int32 EnumValue;
        public string EnumName;
    }

    public class TypeSubItemEntry
    {
        public uint SubIndex;
        public string Name;
        public string Type;
        public Int32 BitSize;
        /// <summary>
        /// Measured in bits, as is BitSize. The local I/O generator fills it with the running sum
        /// of earlier field sizes.
        /// </summary>
        public Int32 BitOffs;
        public bool Access;
    }

    public class ArrayInfoEntry
    {
        public int LowBound;
        public int Count;
    }

    public class TypeInfo
    {
        public string Name;
        public string BasicType;
        public Int32 BitSize;
        public TypeInfoClass TypeClass;
        public Dictionary<string, TypeEnumEntry> Enums;
        public Dictionary<string, TypeSubItemEntry> SubItems;
        public List<ArrayInfoEntry> ArrayInfos;
    }

    internal class TwinCatPredefine
    {
        public string Name;
        public Int32 Index;
        public PdoAssignment[] PdoAssignmentList;
    }

    public class SlotModule
    {
        public string Name;
        public uint Identification;
        public string Description;
        public PdoAssignment[] rxPdoAssignment;
        public PdoAssignment[] txPdoAssignment;
    }

    public class SlotModuleClass
    {
        public string Name;
        public byte[] Image;
        public List<SlotModule> slotsModules;
    }

    public class EtherCatSlot
    {
        public string SlotName;
        public byte[] DeviceImage;
        public SlotModuleClass[] moduleClass;

        public uint SelectedModuleIdent;
        public string SelectedModuleName;
    }
}
