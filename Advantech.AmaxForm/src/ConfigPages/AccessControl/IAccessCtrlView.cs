/*
 * Declares the view side of an access control page. It raises four events for refresh and apply
 * actions, and it reads and writes the controlled mode and each entry's enable flag and text
 * fields by index.
 */
using Advantech.Adam;

namespace Advantech.AmaxForm.ConfigPages.AccessControl
{
	public interface IAccessCtrlView
	{
		event AccessCtrlView.EventHandler_RefreshSetting RefreshSettingEvent;
		event AccessCtrlView.EventHandler_ApplyMode ApplyModeEvent;
		event AccessCtrlView.EventHandler_ApplyEntry ApplyEntryEvent;
		event AccessCtrlView.EventHandler_ApplyAll ApplyAllEvent;

		int ControlledMode { get; set; }

		bool GetEntryEnable(int index);
		void SetEntryEnable(int index, bool enable);
		/// <summary>
		/// Entry fields travel as a string array in both directions, so any parsing happens outside
		/// the view.
		/// </summary>
		string[] GetEntryFields(int index);
		void SetEntryFields(int index, string[] fields);
		void ApplyModeToUI(int mode);

		void ShowMessage(string msg, bool isError);
	}
}
