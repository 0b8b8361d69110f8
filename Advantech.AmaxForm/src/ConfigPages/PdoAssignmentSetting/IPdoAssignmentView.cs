using System.Collections.Generic;

namespace Advantech.AmaxForm.ConfigPages.PdoAssignmentSetting
{
	public interface IPdoAssignmentView
	{
		/// <summary>
		/// Raised to write the changed process-data assignment to the ENI setting.
		/// </summary>
		event PdoAssignmentView.EventHandler_UpdateEniSetting UpdateEniSettingEvent;

		/// <summary>
		/// Event trigger when user click SlotsButton for AmaxSlotsView
		/// </summary>
		event PdoAssignmentView.EventHandler_SlotsButtonClick SlotsButtonClickEvent;

		/// <summary>
		/// Initialize PdoAssignmentView.
		/// </summary>
		/// <param name="devicePdoAssignmentList">Device Pdo Information.</param>
		void InitView(List<DevicePdoAssignment> devicePdoAssignmentList);

		/// <summary>
		/// Show system message.
		/// </summary>
		/// <param name="msg">Showing message</param>
		/// <param name="isError">Showing Message as Error Color or Not</param>
		void ShowMessage(string msg, bool isError);

		/// <summary>
		/// Update PdoMapping of a sub device.
		/// </summary>
		/// <param name="subDeviceId">Sub device id for id use</param>
		/// <param name="currentPdoMapping">Current Pdo Mapping info</param>
		void UpdatePdoMapping(int subDeviceId, string currentPdoMapping);
	}
}
