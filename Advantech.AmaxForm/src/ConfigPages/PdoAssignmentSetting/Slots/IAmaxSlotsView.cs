using System.Collections.Generic;

namespace Advantech.AmaxForm.ConfigPages.PdoAssignmentSetting.Slots
{
	/// <summary>
	/// Slot assignment view; InitModuleTable comes before InitSlotTable is filled.
	/// </summary>
	public interface IAmaxSlotsView
	{
		event AmaxSlotsView.EventHandler_ApplyClick ApplyClickEvent;

		/// <summary>
		/// Init module table.
		/// </summary>
		void InitModuleTable();

		/// <summary>
		/// Init slot table.
		/// </summary>
		/// <param name="slotInfos">The slots information</param>
		void InitSlotTable(List<SlotInfo> slotInfos);

		/// <summary>
		/// Show error message
		/// </summary>
		void showMessageBox(string message);
	}
}
