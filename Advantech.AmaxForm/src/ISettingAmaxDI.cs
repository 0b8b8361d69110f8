/*
 * Declares the digital input settings view. Its events cover applying filter, counter startup and
 * boundary, and DI mode, plus starting and clearing counts. The caller fills the mode and filter
 * time lists, refreshes values by index or raw uint and sets status indicators and section
 * visibility with flags.
 */
using System.Runtime.CompilerServices;

namespace Advantech.AmaxForm
{
	public interface ISettingAmaxDI
	{
		
		event SettingAmaxDI.EventHandler_ApplyFilterSettingClick ApplyFilterSettingClick;
		event SettingAmaxDI.EventHandler_ApplyCntStartupAndBoundaryClick ApplyCntStartupAndBoundaryClick;
		event SettingAmaxDI.EventHandler_ApplyDiMode ApplyDiModeClick;
		event SettingAmaxDI.EventHandler_StartCountClick StartCountClick;
		event SettingAmaxDI.EventHandler_ClearCountClick ClearCountClick;

		
		/// <summary>
		/// Supplies the mode option texts and the initial selection in one call.
		/// </summary>
		void InitDiModeComboBox(string[] diModeList, int selectedIndex);
		void UpdateDiModeView(int diCntMode);

		void RefreshCNTBoundary(uint uiCurrentCntBoundaryVal);

		
		/// <summary>
		/// The filter time index refers to the list given to SetFilterTimeComboBox.
		/// </summary>
		void RefreshFilterSetting(int filterTimeidx, bool filterEnable);
		void RefreshCntStartupValue(uint setCntValue);

		
		void SetDiStatus(bool status);

		
		void SetFilterTimeComboBox(string[] strFilterTimes);

		void VisibleFilterSetting(bool bVisible);

		/// <summary>
		/// Unlike UpdateDiModeView, which also takes a mode int, this returns a bool.
		/// </summary>
		bool RefreshDiMode(int mode);

		
		void SetChannelTextBox(int iChannel);

		void SetDiLatchStatus(bool status);

		void SetCntStartStatus(bool startCount);

		void VisableModuleSetting(bool bVisible);

	}
}
