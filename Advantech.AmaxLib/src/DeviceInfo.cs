/*
 * Describes one scanned sub device: its identity fields, its position (SubDeviceId, GroupId,
 * SlotId), its ErrSubDeviceState and its PDO assignment flags. EthernetIpTableGenerator fills it
 * through EcatSystem.GetDeviceInfo and uses UniqueDeviceName as the table name.
 * OverrideOutPdoEnabled is nullable, so it can be left unset.
 */
using System;

namespace Advantech.AmaxLib
{
    public struct DeviceInfo
    {
        public string VendorId;
        public string ProductType;
        public UInt32 ProductCode;
        public UInt32 Revision;
        public string Description;
        public Int32 SubDeviceId;
        public bool IsCoupler;
        public Int32 GroupId;
        public Int32 SlotId;
        public bool IsGroupIdComplict;
        public string UniqueDeviceName;
        public ErrSubDeviceState CurrentState;
        public bool IsPreDefineSupported;
        public bool IsPredefinePdoAssigned;
        public bool IsSlotsSupported;
        public bool IsSlotsPdoAssigned;
        public bool? OverrideOutPdoEnabled;
    }
}
