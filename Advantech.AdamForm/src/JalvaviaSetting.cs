namespace Advantech.AdamForm
{
    /// <summary>
    /// The customer-specific MQTT topic fields a module supports (facility, door, sub-center and
    /// equipment data), with the values read from or to be written to it.
    /// </summary>
    public class JalvaviaSetting
    {
        public bool FacilityNumSupported { get; set; }
        public uint FacilityNum { get; set; }

        public bool DoorNbrSupported { get; set; }
        public uint DoorNbr { get; set; }

        public bool DoorNbrInTopicSupported { get; set; }
        public bool DoorNbrInTopic { get; set; }

        public bool SubCenterSupported { get; set; }
        public string SubCenter { get; set; }

        public bool EquipmentIdSupported { get; set; }
        public string EquipmentId { get; set; }

        public bool EquipmentNameSupported { get; set; }
        public string EquipmentName { get; set; }

        public bool EquipmentCpSupported { get; set; }
        public string EquipmentCp { get; set; }

        public bool EquipmentAreaSupported { get; set; }
        public string EquipmentArea { get; set; }

        public bool EquipmentSubAreaSupported { get; set; }
        public string EquipmentSubArea { get; set; }
    }
}
