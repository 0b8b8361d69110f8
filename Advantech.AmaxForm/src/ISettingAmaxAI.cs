/*
 * Declares the analog input settings view. Its events cover applying burnout detection, sample
 * rate, range, under-wind-flow and CJC calibration, plus auto calibration, masking and trend
 * logging. The caller fills option lists as text, selects entries by index, refreshes current
 * values and shows or hides each section with a flag.
 */
using System.Runtime.CompilerServices;

namespace Advantech.AmaxForm
{
	public interface ISettingAmaxAI
	{
		
		/// <summary>
		/// The event name ApplyBurnoutDetectClick differs from its delegate type name,
		/// EventHandler_ApplyEnableBurnoutFcnClick.
		/// </summary>
		event SettingAmaxAI.EventHandler_ApplyEnableBurnoutFcnClick ApplyBurnoutDetectClick;

		
		event SettingAmaxAI.EventHandler_ApplySampleRateClick ApplySampleRateClick;

		
		event SettingAmaxAI.EventHandler_ApplySetRangeClick ApplySetRangeClick;

		
		event SettingAmaxAI.EventHandler_ApplyUnderWindFlowClick ApplyUnderWindFlowClick;

		
		event SettingAmaxAI.EventHandler_CalAutoClick CalAutoClick;

		
		event SettingAmaxAI.EventHandler_MaskDisableClick MaskDisableClick;

		
		event SettingAmaxAI.EventHandler_MaskEnableClick MaskEnableClick;

		
		event SettingAmaxAI.EventHandler_TrendLogClick TrendLogClick;
		
		event SettingAmaxAI.EventHandler_ApplySetCjcCalibrationClick ApplySetCjcCalibrationClick;

		
		void EnableBurnoutFcn(bool bBurnoutFcn);

		
		void RefreshBurnout(bool bBurnout);

		
		/// <summary>
		/// Takes an index, while SetSampleRateComboBox supplies the option texts.
		/// </summary>
		void RefreshSampleRate(int idx);

		
		void RefreshWindFlowEnable(bool bWindFlowEnable);

		
		void SetBurnoutDetectModeComboBox(string[] strBurnoutDetectMode);

		
		/// <summary>
		/// Carries the channel's range index, burnout enable flag and burnout mode index in one
		/// call. The range and mode options themselves come from SetRangeComboBox and
		/// SetBurnoutDetectModeComboBox.
		/// </summary>
		void SetChannelInfo(int iRangeIdx, bool bBurnoutEnable, int iBurnoutMode);

		
		void SetRangeComboBox(string[] strRanges);

		
		void SetSampleRateComboBox(string[] strSampleRate);

		
		void VisibleBurnoutSetting(bool bVisible);

		
		void VisibleSampleRateSetting(bool bVisible);

		
		void VisibleWaveScan(bool bVisible);

		
		void VisibleWindFlowSetting(bool bVisible);
		
		void VisibleCjcCalibration(bool bVisible);

		
		void IsModuleSettingSectionShown(bool isModuleSettingShown);
	}
}
