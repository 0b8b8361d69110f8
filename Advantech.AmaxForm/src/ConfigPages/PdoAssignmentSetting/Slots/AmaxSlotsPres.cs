using System.Collections.Generic;

namespace Advantech.AmaxForm.ConfigPages.PdoAssignmentSetting.Slots
{
    /// <summary>
    /// Drives the slots dialog over a copy of the slot list, so Cancel leaves the caller's list
    /// as it was; Apply (from the view) keeps the edited copy, read back through SlotInfos.
    /// </summary>
    internal class AmaxSlotsPres
    {
        private readonly IAmaxSlotsView m_view;
        private readonly List<SlotInfo> m_edited;

        public List<SlotInfo> SlotInfos { get; private set; }

        public AmaxSlotsPres(IAmaxSlotsView view, List<SlotInfo> slotInfos)
        {
            m_view = view;
            SlotInfos = slotInfos;
            m_edited = new List<SlotInfo>();
            foreach (SlotInfo slot in slotInfos)
            {
                m_edited.Add(new SlotInfo
                {
                    SlotName = slot.SlotName,
                    Module = slot.Module,
                    ModuleIdent = slot.ModuleIdent,
                    DeviceImage = slot.DeviceImage,
                    ModuleClassInfo = slot.ModuleClassInfo
                });
            }
            m_view.ApplyClickEvent += View_ApplyClickEvent;
            m_view.InitModuleTable();
            m_view.InitSlotTable(m_edited);
        }

        /// <summary>
        /// Each slot must name a module the slot offers (or none); otherwise the view shows the
        /// slot in error and the list is not taken.
        /// </summary>
        private bool View_ApplyClickEvent()
        {
            foreach (SlotInfo slot in m_edited)
            {
                if (string.IsNullOrEmpty(slot.ModuleIdent))
                    continue;
                if (FindModule(slot, slot.ModuleIdent) == null)
                {
                    m_view.showMessageBox(string.Format("{0}: module {1} is not supported in this slot.", slot.SlotName, slot.ModuleIdent));
                    return false;
                }
            }
            SlotInfos = m_edited;
            return true;
        }

        internal static ModuleInfo FindModule(SlotInfo slot, string moduleIdent)
        {
            if (slot.ModuleClassInfo == null)
                return null;
            foreach (ModuleClassInfo moduleClass in slot.ModuleClassInfo)
            {
                if (moduleClass.ModuleInfos == null)
                    continue;
                foreach (ModuleInfo module in moduleClass.ModuleInfos)
                {
                    if (string.Equals(module.ModuleIdent, moduleIdent, System.StringComparison.OrdinalIgnoreCase))
                        return module;
                }
            }
            return null;
        }
    }
}
