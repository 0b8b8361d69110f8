using System.Drawing;

namespace Advantech.AmaxForm.ConfigPages.PdoAssignmentSetting.Slots
{
    /// <summary>
    /// One slot of a modular sub-device as the slots dialog edits it: the module chosen for it
    /// (name and "0x" + 8 hex digit ident, empty when none) and the module classes it can take.
    /// </summary>
    public class SlotInfo
    {
        public string SlotName { get; set; }
        public string Module { get; set; }
        public string ModuleIdent { get; set; }
        public Bitmap DeviceImage { get; set; }
        public ModuleClassInfo[] ModuleClassInfo { get; set; }
    }

    /// <summary>A class of modules a slot can take, with its image (image file bytes).</summary>
    public class ModuleClassInfo
    {
        public string ClassName { get; set; }
        public byte[] Image { get; set; }
        public ModuleInfo[] ModuleInfos { get; set; }
    }

    public class ModuleInfo
    {
        public string ModuleName { get; set; }
        public string ModuleIdent { get; set; }
        public string Description { get; set; }
    }
}
