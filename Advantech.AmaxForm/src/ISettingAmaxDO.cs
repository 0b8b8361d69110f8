/*
 * Declares the digital output settings view. Its events cover safety value, setting the output
 * true or false, DO mode, pulse output settings and pulse start and stop. The caller fills the
 * mode list, shows pulse controls by mode and refreshes pulse counts and widths.
 */
using System.Runtime.CompilerServices;

namespace Advantech.AmaxForm
{
	public interface ISettingAmaxDO
	{
		
		event SettingAmaxDO.EventHandler_ApplySetSafetyValueClick ApplySetSafetyValueClick;
		event SettingAmaxDO.EventHandler_SetFalseClick SetFalseClick;
		event SettingAmaxDO.EventHandler_SetTrueClick SetTrueClick;
		event SettingAmaxDO.EventHandler_ApplyDoMode ApplyDoModeClick;
		event SettingAmaxDO.EventHandler_ApplyDoPulseOutSettingClick ApplyDoPulseOutSettingClick;
		event SettingAmaxDO.EventHandler_PulseOutStartClick PulseOutStartClick;
		event SettingAmaxDO.EventHandler_PulseOutStopClick PulseOutStopClick;

		
		void InitDoModeComboBox(string[] doModeList, int selectedIndex);
		/// <summary>
		/// Both flags arrive in one call: whether pulse output mode is active and whether output is
		/// single.
		/// </summary>
		void ShowPulseOutControlByMode(bool bIsPulseOutMode, bool bIsSingleOut);
		void VisibleSafetyValueSetting(bool bVisible);

		void RefreshDoMode(int doMode);
		void SetChannelTextBox(int iChannel);

		/// <summary>
		/// Counts here are uint, while RefreshPulseOutSetting takes its widths and count as int.
		/// </summary>
		void RefreshPulseOutCount(uint pulseOutCount);
		void RefreshRemainPulseOutCount(uint remainCount);

		void RefreshPulseOutStartButton(bool enable);

		void RefreshPulseOutSetting(int pulseHighWidth, int pulseLowWidth, int pulseCount);
	}
}
